/// <summary>
/// Currency kinds, with None first, so default(GoodsType) is None.
/// </summary>
public enum GoodsType
{
    None,
    Gold,
    Crystal
}
