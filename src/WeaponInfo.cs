/// <summary>
/// Weapon table row. PublicAbility lists one AbilityValue id per Weapon.Ability.GunValue column, in
/// that order. modelName is the weapon model's name ("Weapon_...").
/// </summary>
public class WeaponInfo : ObjectInfo
{
    public string modelName = string.Empty;
}
