/// <summary>
/// Ability levels of one weapon, character, pet or skill. abilityType selects the list (0 innate,
/// 1 public: the hundreds digit of an ability code), index the column (its two lowest digits).
/// Each column holds the AbilityValue.levelValue of the matching id of the ObjectInfo row.
/// </summary>
public class ObjectAbility
{
    protected float[][] innateAbilitys;
    protected int[] innateAbilityLevel;
    protected float[][] publicAbilitys;
    protected int[] publicAbilityLevel;

    public ObjectAbility(ObjectInfo info)
    {
        innateAbilitys = LoadValues(info.InnateAbility);
        innateAbilityLevel = new int[innateAbilitys.Length];
        publicAbilitys = LoadValues(info.PublicAbility);
        publicAbilityLevel = new int[publicAbilitys.Length];
    }

    static float[][] LoadValues(string[] ids)
    {
        float[][] values = new float[ids.Length][];
        for (int i = 0; i < ids.Length; i++)
        {
            values[i] = TableMgr.GetAbilityValue(ids[i]).levelValue;
        }
        return values;
    }

    int[] Levels(int abilityType)
    {
        return abilityType == 0 ? innateAbilityLevel : publicAbilityLevel;
    }

    public int GetAbilityLevel(int abilityType, int index)
    {
        return Levels(abilityType)[index];
    }

    /// <summary>
    /// Sets the level (absolute, not added).
    /// </summary>
    public void SetLevelUp(int abilityType, int index, int level)
    {
        Levels(abilityType)[index] = level;
    }

    /// <summary>
    /// The column's value at its current level.
    /// </summary>
    public float GetValue(int abilityType, int index)
    {
        float[][] values = abilityType == 0 ? innateAbilitys : publicAbilitys;
        return values[index][Levels(abilityType)[index]];
    }
}
