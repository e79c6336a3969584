/// <summary>
/// Character table row. PublicAbility columns: 0 health, 1 move speed (percent).
/// </summary>
public class CCharacterInfo : ObjectInfo
{
}
