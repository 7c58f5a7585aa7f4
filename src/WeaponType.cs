/// <summary>
/// Weapon types as ints, since callers compare them with ObscuredInt wpn_type without a cast;
/// the values of GameDefine.EN_WPN_TYPE.
/// </summary>
public static class WeaponType
{
    public const int WT_SNIPE = 2;
    /// <summary>
    /// The scoped sniper: the dark-kill scan needs the scope (m_IsFirst), which only snipers use.
    /// </summary>
    public const int AWP = 2;
}
