/// <summary>
/// 活动任务条件, the active_mission column active_mission_complete.
/// </summary>
public enum EN_CDTYPE
{
    /// <summary>
    /// Numbered from 1 in this order to match the column's values, so never reorder.
    /// </summary>
    KillEnemy = 1,      //杀敌
    HeadShoot,          //爆头
    Grenade,            //手雷
    CureBag,            //医疗包
    Act_Chapter,        //通关
    Act_Strength,       //消耗体力
    joinEndless,        //参加无尽模式
    UpgradeWeaponPart,  //武器部件升级
    UpgradeEquip,       //装备升级
    GetGattlingGun,     //获得加特林
    GetInfWeapon,       //获得武器1304
    GetPlatinumWeapon,  //获得武器1205
    PlayerLevelUp,      //角色等级
}
