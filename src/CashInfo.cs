/// <summary>
/// Cash shop pack: Id (also the store SKU for crystal packs), icon, amount granted and, for gold
/// packs, the crystal price.
/// </summary>
public class CashInfo
{
    public string Id = string.Empty;
    public string iconName = string.Empty;
    public int value;
    public int buyValue;
}
