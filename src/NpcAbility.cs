/// <summary>
/// Enemy table row plus the level of one enemy. levelValue holds the level-1 values by LevelValue,
/// levelUpValue what each level above 1 adds; otherValue holds the experience (index 0) and the
/// drop weights of drop001..drop009 (indexes 1..9). modalName is "mesh_skin" or one name for both.
/// </summary>
public class NpcAbility
{
    public enum LevelValue
    {
        Damage,
        Health,
        MoveSpeed,
        Score
    }

    public enum OtherValue
    {
        Experience
    }

    public string Id = string.Empty;
    public string nameId = string.Empty;
    public string modalName = string.Empty;
    public int petOrder;
    public float[] levelValue;
    public float[] levelUpValue;
    public float[] otherValue;

    int level = 1;

    public NpcAbility Clone()
    {
        return (NpcAbility)MemberwiseClone();
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }

    public float GetAbilityLevel(LevelValue value)
    {
        return levelValue[(int)value] + levelUpValue[(int)value] * (level - 1);
    }

    public float GetAbilityOther(OtherValue value)
    {
        return otherValue[(int)value];
    }
}
