/*
 * Holds one player's combat state and derives its stats and weapon from data tables. An initAll
 * overload fills this state through LoadPlayerData, which builds HeroData and applies the battle
 * buff, and then LoadWeapenData, which loads the current weapon with those stats. After that the
 * item slots are created and HP is set to full. HP writes through Hero_CurHP drive hurt events,
 * the low-HP heartbeat sound and the UI warning. Start expects WeaponData to be loaded already so
 * it can attach the laser. The component listens to global "CurAngle" and "IsFirst" events between
 * Awake and OnDestroy.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData : MonoBehaviour
{
    #region private field
    HeroData m_heroData;

    /// <summary>
    /// 英雄数据
    /// </summary>
    public GameDefine.P_RoleData P_playerdata;

    /// <summary>
    /// 武器数据
    /// </summary>
    public GameDefine.P_WeaponData[] P_weapondata;

    HeroWeaponData m_weaponData;
    /// <summary>
    /// Slots one to three hold items 401 to 403, built by initAll; slot four holds the battle buff
    /// item created in AddBattlebuff.
    /// </summary>
    ItemUseData m_itemData1;
    ItemUseData m_itemData2;
    ItemUseData m_itemData3;
    ItemUseData m_itemData4;

    public ObscuredInt m_PlayerRoleID;
    public ObscuredInt hero_CurLevel;

    //当前血量
    ObscuredInt hero_CurHP;

    //当前经验
    public ObscuredInt hero_CurEXP;

    //造成伤害
    public ObscuredInt hero_Damage;

    public Vector3 m_cureentOrAngles;

    public bool m_IsFirst;

    public Vector3 m_TargetPos;

    public Vector3 m_TarAngle;

    public bool m_ShouldStop = false;

    private HitPoint m_hitPoint;

    private BodyPoint m_bodyPoint;

    private LaserOwer m_laserOwer;

    private PlayerRootController m_rootCtl;
    public GameDefine.RoleActionType m_actionState;

    #endregion
    #region caotor

    /// <summary>
    /// 所有数据封装成一个类的好处是：
    /// 以后添加新的数据项时，不影响接口，结构清晰。
    /// </summary>
    public HeroData HeroData1
    {
        get
        {
            return m_heroData;
        }

        set
        {
            m_heroData = value;
        }
    }

    public HeroWeaponData WeaponData
    {
        get
        {
            return m_weaponData;
        }

        set
        {
            m_weaponData = value;
        }
    }

    public ItemUseData ItemData1
    {
        get
        {
            return m_itemData1;
        }

        set
        {
            m_itemData1 = value;
        }
    }

    public ItemUseData ItemData2
    {
        get
        {
            return m_itemData2;
        }

        set
        {
            m_itemData2 = value;
        }
    }

    public ItemUseData ItemData3
    {
        get
        {
            return m_itemData3;
        }

        set
        {
            m_itemData3 = value;
        }
    }

    public ItemUseData ItemData4
    {
        get
        {
            return m_itemData4;
        }
        set
        {
            m_itemData4 = value;
        }
    }

    public ObscuredInt Hero_CurHP
    {
        get
        {
            return hero_CurHP;
        }

        set
        {
            // In these two states every write is ignored, so damage and healing both leave HP
            // unchanged.
            if (PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God || PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_Dead)
            {
                return;
            }
            // Only a drop in HP counts as being hurt; equal or higher values raise no event.
            if (value < hero_CurHP)
            {
                vp_GlobalEvent.Send(EventName.PLAYER_HURT);
            }
            hero_CurHP = value;
            // The low-HP zone includes the 30% mark itself: with 1000 total HP, a value of 300
            // starts the heartbeat and the UI warning, while 301 stops them.
            if (hero_CurHP <= HeroData1.hero_total_HP * 0.3)
            {
                if (!AudioMusicManager.CheckIsPlayingEffect("fight_heart")
                    && !PlayerDataManager.GetInstance().m_IsGameOver)
                {
                    // The heartbeat plays on this object's AudioSource, which is set to loop so it
                    // keeps sounding until HP leaves the low zone.
                    if (!GetComponent<AudioSource>().loop)
                    {
                        GetComponent<AudioSource>().loop = true;
                    }
                    AudioMusicManager.PlayEffectByID("fight_heart",
                        GetComponent<AudioSource>(), 0.0f, true);
                }

                vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, true);
            }
            else
            {
                AudioMusicManager.StopEffectByID("fight_heart");
                vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, false);
            }
        }
    }

    public HitPoint HitPoint
    {
        get
        {
            return m_hitPoint;
        }

        set
        {
            m_hitPoint = value;
        }
    }

    public BodyPoint BodyPoint
    {
        get
        {
            return m_bodyPoint;
        }

        set
        {
            m_bodyPoint = value;
        }
    }

    public LaserOwer LaserOwer
    {
        get
        {
            return m_laserOwer;
        }

        set
        {
            m_laserOwer = value;
        }
    }

    public PlayerRootController PlayerRoot
    {
        get
        {
            return m_rootCtl;
        }

        set
        {
            m_rootCtl = value;
        }
    }


    #endregion

    #region Monobehavior
    void Awake()
    {
        //注册事件
        RegisterAllEvent();
        // Role ID starts at 0 until the UI overload of initAll copies it from the role data.
        m_PlayerRoleID = 0;
        m_hitPoint = GetComponentInChildren<HitPoint>();
        m_bodyPoint = GetComponentInChildren<BodyPoint>();
        m_laserOwer = GetComponentInChildren<LaserOwer>();
        // The setter is used here, while the other references are assigned straight to their
        // fields; both store the result the same way.
        PlayerRoot = GetComponentInParent<PlayerRootController>();
    }

    void Start()
    {
        // Each child collider's object is mapped to this player object in ColliderCache, so a hit
        // on any body part can be traced back to the player.
        Collider[] colliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            ColliderCache.Instance.Add(colliders[i].gameObject, gameObject);
        }
        // Runs in Start, so initAll must already have loaded WeaponData; if it has not, only a
        // warning is logged and no laser is created.
        InitWeapon();
    }

    private void InitWeapon()
    {
        if (m_laserOwer != null)
        {
            Transform slot = m_laserOwer.transform;

            if (WeaponData != null)
            {
                WeaponData.CreateLaser(gameObject, slot);
            }
            else
            {
                LogSystem.Logger.LogWarning("WeaponData is null when create laser!");
            }
        }
        else
        {
            LogSystem.Logger.LogWarning("slot is null");
        }
    }

    void OnDestroy()
    {
        UnRegisterAllEvent();
    }
    #endregion

    #region public function

    /// <summary>
    /// 开始关卡初始化数据层
    /// </summary>
    public void initAll()
    {
        // LoadPlayerData must come first, because LoadWeapenData reads hero_cur_weaponID and
        // passes the new HeroData into the weapon. Both read P_weapondata[0], so that array needs
        // at least one entry before this runs.
        LoadPlayerData();
        LoadWeapenData();
        m_IsFirst = false;
        // These assignments write the field directly and skip the Hero_CurHP setter, so no hurt
        // event, sound or UI update fires and the God or Dead state does not block them.
        hero_CurHP = HeroData1.hero_total_HP;
        HeroData1.hero_cur_weaponID = PlayerDataManager.GetInstance().P_weaponData[0].m_weaponID;
        hero_CurEXP = 0;
        hero_Damage = 0;

        m_itemData1 = new ItemUseData();
        m_itemData1.LoadDataById("401");
        // Each item's factor is raised by the hero's total item power after the table data loads,
        // so the bonus stacks on top of the table value.
        m_itemData1.AddFactor += (float)HeroData1.hero_total_item_power;
        m_itemData2 = new ItemUseData();
        m_itemData2.LoadDataById("402");
        m_itemData2.AddFactor += (float)HeroData1.hero_total_item_power;
        m_itemData3 = new ItemUseData();
        m_itemData3.LoadDataById("403");
        m_itemData3.AddFactor += (float)HeroData1.hero_total_item_power;
    }

    /// <summary>
    /// 复活时初始化
    /// </summary>
    public void ResurgenceInit()
    {
        m_IsFirst = false;
        // HP is restored through the field, not the setter, so revival works even while the game
        // state is E_Dead. The progress bar is then sent the total HP.
        hero_CurHP = HeroData1.hero_total_HP;
        if (hero_CurHP < 0)
        {
            LogSystem.Logger.LogWarning("HP == 0");
        }
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, (float)HeroData1.hero_total_HP);
    }

    /// <summary>
    /// 从UI界面获取当前角色数据
    /// </summary>
    public void initAll(GameDefine.P_RoleData _PlayerData, GameDefine.P_WeaponData[] _weaponIDs, GameDefine.P_ItemData[] _itemIDs)
    {
        // Cloning gives the player its own array, so later changes to the caller's array do not
        // change the weapon list.
        P_weapondata = (GameDefine.P_WeaponData[])_weaponIDs.Clone();
        P_playerdata = _PlayerData;
        hero_CurLevel = _PlayerData.m_level;
        hero_CurEXP = _PlayerData.m_curExp;
        m_PlayerRoleID = _PlayerData.m_roleID;
        LoadPlayerData();
        LoadWeapenData();

        //T道具
        m_itemData1 = new ItemUseData();
        m_itemData1.LoadDataById("401");
        m_itemData1.AddFactor += (float)HeroData1.hero_total_item_power;
        m_itemData2 = new ItemUseData();
        m_itemData2.LoadDataById("402");
        m_itemData2.AddFactor += (float)HeroData1.hero_total_item_power;
        m_itemData3 = new ItemUseData();
        m_itemData3.LoadDataById("403");
        m_itemData3.AddFactor += (float)HeroData1.hero_total_item_power;

        hero_CurHP = HeroData1.hero_total_HP;
        hero_Damage = 0;
        m_IsFirst = false;
    }
    #endregion

    #region 事件系统

    protected void RegisterAllEvent()
    {
        vp_GlobalEvent<Vector3>.Register("CurAngle", SetCurAngles);
        vp_GlobalEvent<bool>.Register("IsFirst", SetIsFirst);
    }

    protected void UnRegisterAllEvent()
    {
        vp_GlobalEvent<Vector3>.Unregister("CurAngle", SetCurAngles);
        vp_GlobalEvent<bool>.Unregister("IsFirst", SetIsFirst);
    }

    /// <summary>
    /// 设置当前角度
    /// </summary>
    /// <param name="_value"></param>
    public void SetCurAngles(Vector3 _value)
    {
        m_cureentOrAngles = _value;
    }
    #endregion 事件

    #region 内部接口
    /// <summary>
    /// 天赋影响数值
    /// </summary>
    public void LoadPlayerData()
    {
        LoadPlayerData(m_PlayerRoleID);
    }

    public void LoadPlayerData(int _heroID)
    {

        // Role ID and level come from PlayerDataManager's data, while the weapon comes from this
        // component's P_weapondata[0] and the equipment ID comes from P_playerdata.
        HeroData1 = new HeroData(PlayerDataManager.GetInstance().P_playerData.m_roleID, PlayerDataManager.GetInstance().P_playerData.m_level,
            P_weapondata[0].m_weaponID, P_playerdata.m_equipID);

        HeroData1.hero_cur_weaponID = P_weapondata[0].m_weaponID;
        // The buff is applied to the newly built HeroData, so each reload starts from fresh stats
        // and applies the buff exactly once.
        AddBattlebuff(PlayerDataManager.GetInstance().m_battlebuffID, PlayerDataManager.GetInstance().m_battlebuffValue);

    }

    public void LoadWeapenData()
    {
        if (m_weaponData == null)
        {
            m_weaponData = new HeroWeaponData();
        }
        // Weapon IDs whose last three digits are above 1 load under their full ID; the others load
        // under the ID divided by 1000. For example, 2005 loads "2005", while 2001 and 2000 both
        // load "2".
        if (HeroData1.hero_cur_weaponID % 1000 > 1)
        {
            m_weaponData.LoadDataById(HeroData1.hero_cur_weaponID.ToString());
        }
        else
        {
            m_weaponData.LoadDataById(HeroData1.hero_cur_weaponID / 1000 + "");
        }
        // Hero stats are applied on every reload, so the weapon reflects the current HeroData.
        m_weaponData.PlayerAdd(m_heroData);
    }
    //------------------------------------------------------------
    //修改HP值
    public void ChangeHp(ObscuredInt _value)
    {
        // Both writes go through the setter, so events fire. Healing past the maximum briefly
        // stores the higher value and then clamps it: with 900 HP of 1000, adding 200 gives 1100,
        // which is then set to 1000.
        Hero_CurHP += _value;
        if (Hero_CurHP > HeroData1.hero_total_HP)
        {
            Hero_CurHP = HeroData1.hero_total_HP;
        }
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, (float)Hero_CurHP);
    }

    public bool AddExp(float _exp)
    {
        HeroData1.HeroAddExp(_exp);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        // Experience goes to HeroData and listeners get PLAYERDATACHANGE. The result is always
        // false.
        return false;
    }

    /// <summary>
    /// 获取伤害
    /// </summary>
    /// <returns></returns>
    public float GetDamage(bool _crit)
    {
        // Random.Range with floats includes both ends, so the roll is between 1 and hero_cur_crit.
        float damage = m_weaponData.Weapon_fire_power * UnityEngine.Random.Range(1.0f, HeroData1.hero_cur_crit);
        if (_crit)
        {
            // With fire power 100, a roll of 1.2, cur_crit 1.5 and total_crit 0.2, damage is 100 ×
            // 1.2 × 1.5 × 1.2 = 216.
            damage = damage * HeroData1.hero_cur_crit * (HeroData1.hero_total_crit + 1);
        }
        else
        {
            // The non-crit path discards the first roll and returns a new one from the
            // parameterless overload.
            damage = GetDamage();
        }
        return damage;
    }

    /// <summary>
    /// 获取伤害
    /// </summary>
    /// <returns></returns>
    public float GetDamage()
    {
        return m_weaponData.Weapon_fire_power * UnityEngine.Random.Range(1.0f, HeroData1.hero_cur_crit);
    }

    public void SetIsFirst(bool _value)
    {
        m_IsFirst = _value;
    }

    public void ChangeWeapon(int _value)
    {
        // With only one weapon the current ID is left unchanged, but the weapon data is still
        // reloaded. The index is not checked against the array length.
        if (P_weapondata.Length > 1)
        {
            HeroData1.hero_cur_weaponID = P_weapondata[_value].m_weaponID;
        }
        LoadWeapenData();
    }

    public void ChangeWeaponByID(int _id)
    {
        HeroData1.hero_cur_weaponID = _id;
        LoadWeapenData();
    }

    public void AddBattlebuff(int _id, float m_buffvalue)
    {
        m_itemData4 = new ItemUseData();
        m_itemData4.LoadDataById(_id.ToString());
        switch (_id)
        {
            case 601:
                // The cast truncates: 1000 HP with a 0.25 buff gives 1250, while 999 with 0.1
                // gives 1098.
                HeroData1.hero_total_HP = (int)((float)HeroData1.hero_total_HP * (1.0f + m_buffvalue));
                break;
            case 602:
                HeroData1.hero_total_def += m_buffvalue;
                break;
            case 603:
                HeroData1.hero_total_wpn += m_buffvalue;
                break;
            case 604:
                HeroData1.hero_total_crit += m_buffvalue;
                break;
            case 605:
                HeroData1.hero_total_ExpAdd += m_buffvalue;
                break;
            case 606:
                // This sets total HP to a fixed 9999, whatever the earlier value was.
                HeroData1.hero_total_HP = 9999;
                break;
            case 607:
            case 608:
            case 609:
            // IDs 607 to 609 and any unknown ID still create the item in slot four but leave
            // HeroData unchanged.
            default:
                break;
        }

    }
    /// <summary>
    /// 死亡清除buff
    /// </summary>
    public void DataGameOver()
    {
        // Delegates to HeroData.InitTotalData. The item slots and current HP are left as they are.
        HeroData1.InitTotalData();
    }
    #endregion
}
