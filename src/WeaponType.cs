/// <summary>
/// Weapon types as ints, compared with ObscuredInt wpn_type; the values of GameDefine.EN_WPN_TYPE.
/// </summary>
public static class WeaponType
{
    public const int WT_SNIPE = 2;
    /// <summary>
    /// The scoped sniper, which the dark-kill scan asks for.
    /// </summary>
    public const int AWP = 2;
}
