/// <summary>
/// 关卡目标, the level column obj_N_type.
/// </summary>
public enum MissionType
{
    /// <summary>
    /// Numbered from 1 to match obj_N_type values; inserting or reordering shifts every later
    /// value.
    /// </summary>
    KillAll = 1,            //消灭所有敌人
    CommboKill,             //连续击杀
    HeadShootEnemy,         //爆头
    HitExplotion,           //爆炸油桶
    HeadShootGrenadeEnemy,  //爆头手榴弹兵
    HeadShootSnipeEnemy,    //爆头狙击手
    HpLess,                 //血量
    TimeLess,               //时间
    UseGrenade,             //使用手榴弹
    UseCureBag,             //使用医疗箱
    UseRPG,                 //使用火箭筒
    HeadShootAddHPEnemy,    //爆头医疗兵
    HeadShootRPGEnemy,      //爆头火箭兵
    HeadShootMACHI,         //爆头机枪兵
    OnlyUseWeapon,          //只用某类武器
}
