/*
 * Performs one explosion whenever the EXPLOSION_CREATE target event reaches this object. Create
 * sets the radius from the item data. It rolls damage between the item's lower and upper bounds
 * and scales that by AddFactor; with bounds 100 and 200 and AddFactor 1.5, damage falls between
 * 150 and 300. DoExplode spawns a visual effect chosen by item type and removes it after 5
 * seconds. It then chooses the layers to hit from the damage type and passes the damage, radius
 * and mask to BattleUtil.AttackMulti.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class Explosion : MonoBehaviour
{
    [SerializeField]
    private float m_damageF = 1000;
    private float m_Radius = 5;

    private Quaternion m_rotation = Quaternion.Euler(270, 0, 0);
    private DamageInfo.DamageType m_ExplosionType;
    private ItemUseData m_itemData;
    void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(gameObject,EventName.EXPLOSION_CREATE,Create);
    }

    void Create(DamageInfo.DamageType t, ItemUseData itemData) 
    {
        m_ExplosionType = t;
        m_itemData = itemData;
        m_Radius = m_itemData.Item_range;
        m_damageF = UnityEngine.Random.Range(m_itemData.Item_damage_lower, m_itemData.Item_damage_upper);
        m_damageF *= m_itemData.AddFactor;
        DoExplode();
    }
    void DoExplode()
    {
        GameObject effectPre =null ;
        // How many seconds the spawned effect lives before Disapear returns it.
        float time = 5;
        if (m_itemData.Item_type == CommanDefine.ItemType_Oil)   //油桶
        {
            effectPre = ResoucesLoading.Instance.Instantiate( ResoucesLoading.OIL_BOMB);
        }
        else if (m_itemData.Item_type == CommanDefine.ItemType_RPG)   //火箭
        {
            effectPre = ResoucesLoading.Instance.Instantiate(ResoucesLoading.RPG_BOMB);
        }
        else if (m_itemData.Item_type == CommanDefine.ItemType_LandMine_New)   //地雷
        {
            effectPre = ResoucesLoading.Instance.Instantiate(ResoucesLoading.OIL_BOMB);
        }
        else if (m_itemData.Item_type == CommanDefine.ItemType_GyroMissle_Jet || m_itemData.Item_type == CommanDefine.ItemType_GyroMissileAim)   //追踪导弹
        {
        }
        else if (m_itemData.Item_type == CommanDefine.ItemType_GoldMan)   //金身人炸弹
        {
            effectPre = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AVATAR_BOMBEFFECT);
        }

        else
        {
            effectPre = ResoucesLoading.Instance.Instantiate( ResoucesLoading.RPG_BOMB);
        }

        if (effectPre != null)
        {
            effectPre.transform.position = transform.position;
            effectPre.transform.rotation = transform.rotation;
            // Applied last, so the fixed Euler(270, 0, 0) sets the effect's local orientation in
            // place of the copied rotation.
            effectPre.transform.localRotation = m_rotation;
            TimerUtil.In(time, Disapear, effectPre);
        }

        // Damage types not matched below keep the BulletBlockers mask.
        int attackLayer = Layers.Mask.BulletBlockers;
        if (m_ExplosionType == DamageInfo.DamageType.PlayerExplosion)
        {
            CSVReader leveldata = EnemyBornManager.Instance.GetLevelData();
            string id = EnemyBornManager.Instance.GetLevelId();
            // Player explosions also scale by the current level's "items_multiply"; with a
            // multiplier of 2, a roll of 300 becomes 600.
            float itemMutiply =(float)leveldata.getFloatById(id, "items_multiply");
               m_damageF *= itemMutiply;
            attackLayer = Layers.Mask.PlayerBlockers;
        }
        else if (m_ExplosionType == DamageInfo.DamageType.EnemyExplosion)
        {
            attackLayer = Layers.Mask.EnemyBlockers;
        }
        else if (m_ExplosionType == DamageInfo.DamageType.ZombieExplosion)
        {
            // Each shift turns a layer index into its bit, and OR combines them into a single
            // mask.
            attackLayer = 1 << Layers.People | 1 << Layers.Police;
        }
        else if (m_ExplosionType == DamageInfo.DamageType.OilExplosion)
        {
            attackLayer = 1 << Layers.Enemy;
        }
        else if (m_ExplosionType == DamageInfo.DamageType.MineExplosion)
        {
            attackLayer = Layers.Mask.BulletBlockers;
        }
        else if (m_ExplosionType == DamageInfo.DamageType.AllExplosion)
        {
            attackLayer = 1 << Layers.Enemy | 1 << Layers.People | 1 << Layers.Police;
        }


        BattleUtil.AttackMulti(new DamageInfo(this, m_ExplosionType, transform, m_damageF) ,m_Radius,attackLayer,m_itemData);
        if (effectPre != null)
        {
            AudioMusicManager.Play3DEffectByID("fight_bomb", effectPre.GetComponent<AudioSource>());
        }
       
    }

    void Disapear(object bom)
    {
        GameObject effectPre = (GameObject)bom;
        // The instance goes back through ResoucesLoading.Remove, the same loader that created it.
        ResoucesLoading.Instance.Remove(effectPre.transform);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(gameObject, EventName.EXPLOSION_CREATE, Create);
    }
}
