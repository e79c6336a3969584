/// <summary>
/// Purchase categories, with the same names and order as ShopModel.
/// </summary>
public enum BuyType
{
    Weapon,
    Character,
    Pet,
    Item,
    Skill
}
