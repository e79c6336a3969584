using System;

/// <summary>
/// IDisposable base for plain data holders.
/// </summary>
public abstract class Disposable : IDisposable
{
    public bool isDisposed { get; private set; }

    public virtual void Dispose()
    {
        isDisposed = true;
    }
}
