[System.Flags]
public enum Debuff
{
    None = 0,
    Stun = 1,
    Freezing = 2
}
