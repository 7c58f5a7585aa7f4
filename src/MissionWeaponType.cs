/// <summary>
/// The weapon of an OnlyUseWeapon goal, compared with wpn_type: the values of GameDefine.EN_WPN_TYPE.
/// </summary>
public enum MissionWeaponType
{
    Rifle = 1,
    Snip = 2,
    MACHI = 3,
}
