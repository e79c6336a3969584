using System;

/// <summary>
/// IDisposable base for plain data holders.
/// </summary>
public abstract class Disposable : IDisposable
{
    public virtual void Dispose()
    {
    }
}
