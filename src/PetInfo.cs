/// <summary>
/// Pet table row. PublicAbility columns: 0 damage, 1 attack interval (seconds).
/// </summary>
public class PetInfo : ObjectInfo
{
}
