/// <summary>
/// An ability in the level-up pool: its table row, its values per level and the level reached.
/// </summary>
public class AbilityBind
{
    public AbilityInfo aInfo;
    public AbilityValue aValue;
    public int level;

    public AbilityBind(AbilityInfo aInfo, AbilityValue aValue)
    {
        this.aInfo = aInfo;
        this.aValue = aValue;
        level = 0;
    }
}
