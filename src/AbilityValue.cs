/// <summary>
/// Table row: the value of one ability at each level (index 0 is the base value). infoId names
/// its AbilityInfo row.
/// </summary>
public class AbilityValue
{
    public string Id = string.Empty;
    public string infoId = string.Empty;
    public float[] levelValue;
}
