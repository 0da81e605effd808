/// <summary>
/// The kinds of weapon a WeaponProperties asset can describe.
/// </summary>
public enum WeaponType
{
    Firearm,
    Laser
}
