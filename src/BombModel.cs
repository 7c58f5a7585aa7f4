/*
 * Drives an exploding enemy's effect. A cached "Flash" child is shown by OpenFlash and hidden on
 * enable and on explosion. OpenExplode sends an explosion event to this object, then one second
 * later reports game failure with the EnemyModel passed to SetModel, so SetModel must be called
 * first.
 */
using static DamageInfo;
using UnityEngine;

public class BombModel : MonoBehaviour
{
    GameObject m_falsh;
    EnemyModel m_enemyModel;

    void Awake()
    {
        m_falsh = transform.Find("Flash").gameObject;
        
    }

    void OnEnable()
    {
        m_falsh.SetActive(false);
    }

    public void SetModel(EnemyModel model)
    {
        m_enemyModel = model;
    }

    public void OpenFlash()
    {
        m_falsh.SetActive(true);
    }

    public void OpenExplode()
    {
        print("爆炸");
        m_falsh.SetActive(false);
        //爆炸
        var damageType = DamageType.AllExplosion;
        ItemUseData item_use = new ItemUseData();
        item_use.Item_type = (int)WZZ_ItemType.All;
        item_use.Item_range = 100;
        // Equal bounds make the damage a fixed 100.
        item_use.Item_damage_lower = 100;
        item_use.Item_damage_upper = 100;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, damageType, item_use, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent.Send(EventName.NO_REBORN);
        TimerUtil.In(1.0f, DelaySendFailed);
    }

    void DelaySendFailed()
    {
        print("自爆怪死亡");
        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, m_enemyModel);
    }
}
