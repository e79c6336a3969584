/// <summary>
/// Item origin kind, with Shop as 0 and Drop as 1.
/// </summary>
public enum EItemType
{
    Shop,
    Drop
}
