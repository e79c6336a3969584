/// <summary>
/// Bit flags for status effects, so Stun plus Freezing combine as 3.
/// </summary>
[System.Flags]
public enum Debuff
{
    Stun = 1,
    Freezing = 2
}
