/// <summary>
/// Hit kinds; the only member, Normal, has value 0.
/// </summary>
public enum HitType
{
    Normal
}
