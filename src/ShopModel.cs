/// <summary>
/// Shop sections, matching BuyType member for member, numeric values included.
/// </summary>
public enum ShopModel
{
    Weapon,
    Character,
    Pet,
    Item,
    Skill
}
