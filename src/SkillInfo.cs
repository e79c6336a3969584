/// <summary>
/// Skill table row. InnateAbility columns: 0 duration, 1 cooldown (seconds). modelName is the shop
/// model's name.
/// </summary>
public class SkillInfo : ObjectInfo
{
    public string modelName = string.Empty;
}
