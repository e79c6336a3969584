/// <summary>
/// Empty abstract base for close-range weapons; all behaviour comes from Weapon.
/// </summary>
public abstract class Shortrange : Weapon
{
}
