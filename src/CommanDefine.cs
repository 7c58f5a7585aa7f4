/// <summary>
/// ItemUseData.Item_type values, those of GameDefine.EN_ITEM_TYPE (PlaySkills gives the avatar
/// bomb 9). Land mines and homing missiles have no EN_ITEM_TYPE; they are numbered after it.
/// </summary>
public static class CommanDefine
{
    public const int ItemType_RPG = 2;
    public const int ItemType_Oil = 5;
    public const int ItemType_GoldMan = 9;
    public const int ItemType_LandMine_New = 11;
    public const int ItemType_GyroMissle_Jet = 12;
    public const int ItemType_GyroMissileAim = 13;
}
