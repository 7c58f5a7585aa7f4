/*
 * Holds the player's weapon ownership and part-upgrade state behind one shared instance. It also
 * tracks which weapon the weapon screen is showing. The tuji, sniper and machine weapons live in
 * sorted dictionaries keyed by ids 1101+, 1201+ and 1301+. weaponDataInitLocal must create these
 * dictionaries before loadDiction adds entries to them, and saveDiction writes them back to saved
 * arrays and PlayerPrefs. Navigation methods update m_currentWeaponType and m_currentUiWeapon, and
 * getWeaponId derives the shown weapon id from those two fields. Part methods read config rows
 * whose ids are weaponId*1000 + part*100 + level, which are kept in m_parts; upgrades change
 * m_parts and then save the levels.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Rendering;

//武器信息类
public class WeaponDataManager
{
    /// <summary>
    /// The only instance, because the constructor is private.
    /// </summary>
    public static readonly WeaponDataManager instance = new WeaponDataManager();
    /// <summary>
    /// Set to true only inside saveDiction, when it meets an unlocked weapon whose config
    /// highest_star is 5; read by IsHaveFiveStarGun.
    /// </summary>
    bool m_haveFiveStarGun = false;

    public static int WEAPONALLNUM = 18;
    /// <summary>
    /// Mutable static: weponChange overwrites it with the current type's count, and every
    /// m_currentDataIndex calculation uses it as the stride, including in weponChangeType and
    /// weaponGotoIndex.
    /// </summary>
    public static int WEAPONNUM = 4;
    public static int WEAPON_TYPE_NUM = 4;//图鉴、狙、机、喷栏数量
    /// <summary>
    /// Part levels sit in the last two digits of a part config id, so this cap is compared against
    /// id % 100.
    /// </summary>
    public static int WEAPONMAXLEVEL = 40;

    /// <summary>
    /// Matches the seven EN_WEAPONPART values and the length of each ST_SAVEPARTS.m_level array.
    /// </summary>
    public static int WEAPONPARTALLNUM = 7;     //配件总类数量

    /// <summary>
    /// Default value of m_compareModel; weaponChangeCompareMode switches between modes and
    /// refreshes the UI only on a real change.
    /// </summary>
    public static int WEAPONCOMPARELEVEL = 0;

    public static int WEAPONCOMPAREMAX = 1;

    /// <summary>
    /// Per-type slot counts: they size the load and save arrays and bound the loops that build ids
    /// like 1101 + i.
    /// </summary>
    private int WEAPON_TUJI_NUM = 6;
    private int WEAPON_SNIPER_NUM = 6;
    private int WEAPON_MACHINE_NUM = 6;

    /// <summary>
    /// Save key prefixes: saved under key+"Id" and key+"lock", and loadDiction compares against
    /// them to choose the id prefix 11, 12 or 13.
    /// </summary>
    private string KeyTujiGun = "tujiGun";
    private string KeySniperGun = "sniperGun";
    private string KeyMachineGun = "machineGun";

    private WeaponDataManager()
    {

    }

    /// <summary>
    /// 界面当前武器信息
    /// </summary>
    public CL_WEAPONINFO m_curUiWeapon;

    /// <summary>
    /// 当前数据武器信息
    /// </summary>
    public CL_WEAPONINFO m_curWeapon;

    /// <summary>
    /// Per-weapon record; m_id equals its dictionary key, and m_isLock true means the weapon is not
    /// owned yet.
    /// </summary>
    public class CL_WEAPONINFO
    {
        public int m_id;

        public bool m_isLock;

        public int m_star;

        public int m_partsNum;

        // 新获得武器， Open Upgrade View 后清除状态
        // 0:未获得，不显示红点； 1：新获得，显示红点； 2：已升级，不显示红点
        public int m_obtainState = 0;

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_weaponParts;

        public bool Lock
        {
            set
            {
                this.m_isLock = value;
            }
            get
            {
                return this.m_isLock;
            }
        }
    }

    /// <summary>
    /// When true, weponChange may move past the end of type 0 into type 1, and before the start of
    /// type 1 back into type 0.
    /// </summary>
    public bool m_showAllWeapon;
    //对应uiwencity
    //0:图鉴；1：狙；2：机枪；3：霰弹
    public int m_currentUiWeapon;
    /// <summary>
    /// Types 0, 1 and 2 have dictionaries; any other value leaves m_curUiWeapon unchanged in the
    /// navigation switches.
    /// </summary>
    public int m_currentWeaponType;
    /// <summary>
    /// Computed as type * WEAPONNUM + slot; for example, type 1, slot 2 with WEAPONNUM 6 gives 8.
    /// </summary>
    public int m_currentDataIndex;      //全局当前武器数据index

    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponTuji;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponSniper;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponMachine;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponShot;

    /// <summary>
    /// Creates fresh empty dictionaries before loading, because loadDiction uses Add, which throws
    /// on a key already present.
    /// </summary>
    public void weaponDataInitLocal()
    {
        m_dicWeaponTuji = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponSniper = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponMachine = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponShot = new SortedDictionary<int, CL_WEAPONINFO>();

        SaveManager.Instance.loadWeaponData();

        return;
    }

    public void weaponDataSave()
    {
        return;
    }

    public bool weponCanEquip()
    {
        return true;
    }

    /// <summary>
    /// 武器装备
    /// </summary>
    /// <returns></returns>
    public bool weponEquip()
    {
        // Refuses a locked weapon and one already equipped; the id checked and equipped is the
        // level-encoded id, for example 1201 → 1201001.
        if (m_curUiWeapon.m_isLock)
            return false;

        if (PlayerDataManager.GetInstance().IsEquipedWeapon(getCurrentWeaponWithLevelId()))
            return false;

        // The package slot equals m_currentWeaponType, so sniper weapons go to slot 1 and machine
        // weapons to slot 2.
        PlayerDataManager.GetInstance().ChangeWeaponInPackage(m_currentWeaponType, getCurrentWeaponWithLevelId());

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);

        return true;
    }

    /// <summary>
    /// 切换武器信息
    /// </summary>
    /// <param name="id"></param>
    public void weponChange(int idsrc)
    {
        // Defaults to the tuji count; type 3 and unknown types keep it.
        WEAPONNUM = WEAPON_TUJI_NUM;
        switch (m_currentWeaponType)
        {
            case 1:
                WEAPONNUM = WEAPON_SNIPER_NUM;
                break;
            case 2:
                WEAPONNUM = WEAPON_MACHINE_NUM;
                break;
            case 3:
                break;
            default:
                break;
        }

        // idsrc is a step from the current slot. For example, slot 5 + 1 = 6 reaches WEAPONNUM 6
        // and is clamped below.
        int id = m_currentUiWeapon + idsrc;

        // The slot is clamped before the type changes. Moving past slot 5 of type 0 with
        // m_showAllWeapon set therefore lands on slot 5 of type 1, not slot 0.
        if (id >= WEAPONNUM)
        {
            id = WEAPONNUM - 1;
            if (m_showAllWeapon)
            {
                if (m_currentWeaponType < 1)
                    m_currentWeaponType++;
                else
                    id = WEAPONNUM - 1;
            }
        }
        else if (id < 0)
        {
            // Going below slot 0 of type 1 with m_showAllWeapon set moves to slot 0 of type 0;
            // type 0 stays at slot 0.
            id = 0;
            if (m_showAllWeapon)
            {
                if (m_currentWeaponType > 0)
                    m_currentWeaponType--;
                else
                    id = 0;
            }
        }
        m_currentUiWeapon = id;
        // WEAPONNUM here still holds the count of the type the call started with, even if the type
        // just changed.
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // Recomputed from the updated fields; type 1, slot 2 gives 1000 + 200 + 3 = 1203. A key
        // missing from the dictionary makes the indexer throw KeyNotFoundException.
        int weaponId = getWeaponId();
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[weaponId];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[weaponId];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[weaponId];
                break;

        }

        return;
    }

    /// <summary>
    /// 切换武器类型
    /// </summary>
    /// <param name="id"></param>
    public void weponChangeType(int id)
    {
        // Resets to the first slot of the new type and keeps WEAPONNUM as the last weponChange
        // left it.
        m_currentWeaponType = id;
        m_currentUiWeapon = 0;
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;
        // First weapon id of the type; for example, 2 → 1000 + 300 + 1 = 1301.
        int weaponId = 1000 + (id + 1) * 100 + 1;
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[weaponId];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[weaponId];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[weaponId];
                break;

        }
        vp_GlobalEvent.Send(EventName.WEAPONTYPECHANGE);
    }

    public void weaponGotoIndex(int index)
    {
        // index is not range-checked; an index with no matching key throws in the dictionary
        // lookup below.
        m_currentUiWeapon = index;

        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // Same formula as getWeaponId; type 1, index 3 gives 1204.
        int weaponId = 1000 + (m_currentWeaponType + 1) * 100 + index + 1;
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[weaponId];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[weaponId];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[weaponId];
                break;

        }

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
    }

    /// <summary>
    /// 获取武器解锁状态
    /// </summary>
    /// <returns></returns>
    public bool weaponIsLocked()
    {
        return m_curUiWeapon.m_isLock;
    }

    /// <summary>
    /// 武器解锁
    /// </summary>
    /// <param name="id">根据类型id进行解锁 eg:m_dicWeaponSniper[id]</param>
    public void weaponUnLock(int id)
    {
        // Decodes the type from the hundreds: 1203 / 100 = 12, and 12 - 11 = 1 (sniper).
        int type = id / 100 - 11;

        if (type == 1)
        {
            // A negative result means the second package slot is empty, so the new sniper is
            // equipped at level 1 (id * 1000 + 1) and guide step 19 starts.
            if (PlayerDataManager.GetInstance().GetSecondWeaponIDs() < 0)
            {
                PlayerDataManager.GetInstance().ChangeWeaponInPackage(type, id * 1000 + 1);
                vp_GlobalEvent<int>.Send("GUIDE_START", 19);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            }
            // Unlocking also sets obtain state 1, which IsHaveNewWeaponByType reports as a new
            // weapon.
            m_dicWeaponSniper[id].m_isLock = false;
            m_dicWeaponSniper[id].m_obtainState = 1;
        }
        else if (type == 2)
        {
            if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() < 0)
            {
                PlayerDataManager.GetInstance().ChangeWeaponInPackage(type, id * 1000 + 1);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            }
            m_dicWeaponMachine[id].m_isLock = false;
            m_dicWeaponMachine[id].m_obtainState = 1;
        }
        else if (type == 0)
        {
            m_dicWeaponTuji[id].m_isLock = false;
            m_dicWeaponTuji[id].m_obtainState = 1;
        }
        // Saves lock state after every call, even when the type matched no branch.
        SaveManager.Instance.saveWeaponLock();
    }
    /// <summary>
    /// 获取当前武器Id
    /// </summary>
    /// <returns></returns>
    public int getWeaponId()
    {

        //0:图鉴；1：狙；2：机枪；3：霰弹
        return 1000 + (m_currentWeaponType + 1) * 100 + m_currentUiWeapon + 1;
    }

    /// <summary>
    /// Fixed at 1, so every level-encoded weapon id ends in 001.
    /// </summary>
    public int getCurrentWeaponLevel()
    {
        return 1;
    }

    /// <summary>
    /// For example, weapon 1101 at level 1 gives 1101001; getWeaponLevel reverses this with % 1000.
    /// </summary>
    public int getCurrentWeaponWithLevelId()
    {
        int weaponId = getWeaponId();
        int weaponLevel = getCurrentWeaponLevel();
        return weaponId * 1000 + weaponLevel;
    }

    /// <summary>
    /// 获取已拥有武器数量
    /// </summary>
    /// <returns></returns>
    public int getWeaponHaveNum()
    {
        // Assumes each dictionary's keys run contiguously from 1101, 1201 and 1301 up to Count -
        // 1; any gap makes the indexer throw.
        int ilocked = 0;

        for (int i = 0; i < m_dicWeaponTuji.Count; i++)
        {
            if (m_dicWeaponTuji[1101 + i].m_isLock == false)
                ilocked++;
        }

        for (int i = 0; i < m_dicWeaponSniper.Count; i++)
        {
            if (m_dicWeaponSniper[1201 + i].m_isLock == false)
                ilocked++;
        }

        for (int i = 0; i < m_dicWeaponMachine.Count; i++)
        {
            if (m_dicWeaponMachine[1301 + i].m_isLock == false)
                ilocked++;
        }

        return ilocked;
    }

    /// <summary>
    /// Counts only unlocked tuji weapons whose config highest_star is exactly 4.
    /// </summary>
    public bool IsHaveFourStarTJGun()
    {
        for (int i = 0; i < WEAPON_TUJI_NUM; i++)
        {
            if (m_dicWeaponTuji[1101 + i].m_isLock == false)
            {
                if (wpnConfig.Instance().getIntById((1101 + i).ToString(), "highest_star") == 4)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same check as IsHaveFourStarTJGun, over the sniper slots.
    /// </summary>
    public bool IsHaveFourStarJJGun()
    {
        for (int i = 0; i < WEAPON_SNIPER_NUM; i++)
        {
            if (m_dicWeaponSniper[1201 + i].m_isLock == false)
            {
                if (wpnConfig.Instance().getIntById((1201 + i).ToString(), "highest_star") == 4)
                    return true;
            }
        }

        return false;
    }

    public bool IsHaveFiveStarGun()
    {
        return m_haveFiveStarGun;
    }

    /// <summary>
    /// Returns the lock flag, so true means not owned; an id outside types 0–2 is also reported as
    /// not owned.
    /// </summary>
    public bool IsNoHaveGunById(int id)
    {
        int type = id / 100 - 11;

        //图鉴
        if (type == 0)
        {
            return m_dicWeaponTuji[id].m_isLock;
        }
        else if (type == 1)
        {
            return m_dicWeaponSniper[id].m_isLock;
        }
        else if (type == 2)
        {
            return m_dicWeaponMachine[id].m_isLock;
        }

        return true;
    }

    public int getWeaponStarLevel(int id)
    {
        return wpnConfig.Instance().getIntById(id.ToString(), "highest_star");
    }

    /// <summary>
    /// 切换对比模式
    /// </summary>
    /// <param name="model"></param>
    public void weaponChangeCompareMode(int model)
    {
        // Stores the mode and sends a refresh only when the mode actually changes.
        if (m_compareModel != model)
        {
            m_compareModel = model;
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        }
    }

    /// <summary>
    /// Extracts the level from a level-encoded id; for example, 1201001 % 1000 = 1.
    /// </summary>
    public int getWeaponLevel(int id)
    {
        return id % 1000;
    }

    #region 配件接口数据

    /// <summary>
    /// Values start at 1. Part value p maps to m_level[p - 1] and to the hundreds digit p in part
    /// config ids.
    /// </summary>
    public enum EN_WEAPONPART
    {
        Barrel = 1,     //枪管
        Magazine,       //弹匣
        GunBody,        //枪身
        GunStock,       //枪托
        GunSight,       //瞄准镜
        GunTrigger,     //扳机
        Grip            //握把
    }
    public int m_compareModel = WEAPONCOMPARELEVEL;
    public EN_WEAPONPART CurPartIndex = EN_WEAPONPART.Barrel;
    /// <summary>
    /// One parsed wpn_parts row plus the material list from its linked cost row.
    /// </summary>
    public struct ST_WEAPONPART
    {
        public int m_id;
        public ObscuredInt m_level;
        public int m_combat;
        public int m_attack;
        public float m_penetrate;
        public float m_crit;
        public float m_rateSpeed;
        public float m_size;
        public float m_reloadSpeed;
        public float m_accuracy;
        public float m_recoil;
        public ObscuredInt m_needGold;
        public ObscuredInt m_needDiamond;
        public ObscuredInt m_reqestCount;
        public ST_WEAPONREQUESTINFO[] m_requestMaters;
        public float m_success;
        public string m_costID;
    }
    public struct ST_WEAPONREQUESTINFO
    {
        public ObscuredInt m_id;
        public ObscuredInt m_count;
    }

    /// <summary>
    /// m_level holds each part's full config id, not a bare level. Index 0..6 follows EN_WEAPONPART
    /// - 1, and adding 1 to an entry raises its last two digits.
    /// </summary>
    public struct ST_SAVEPARTS
    {
        public ObscuredInt m_weaponUniteID;
        public ObscuredInt m_weaponUniteCount;
        public ObscuredInt m_count;
        public ObscuredInt[] m_level;
    }

    /// <summary>
    /// Searched linearly by m_weaponUniteID; it must be filled before any part query or upgrade.
    /// </summary>
    public ST_SAVEPARTS[] m_parts;

    /// <summary>
    /// Filled by ChosePartByWeapon; CostMater, CheckMater, CanSuccess, IsMoneyEnough,
    /// IsDiamondEnough and IsShowQuickUpgrade all read it.
    /// </summary>
    public ST_WEAPONPART m_curPartData;         //当前
    public ST_WEAPONPART m_nextPartData;        //下一级

    /// <summary>
    /// 设置枪械各配件状态
    /// </summary>
    /// <param name="partID"></param>
    public void ChosePartByWeapon(int partID)
    {
        // Casts without a range check; part 0 yields config id 0.
        CurPartIndex = (EN_WEAPONPART)partID;

        int trueID = GetPartTrueID(partID);
        m_curPartData = SetPartData(trueID);

        // The next row is the id + 1 (for example, 1101205 → 1101206). Only when the last two
        // digits exceed WEAPONMAXLEVEL does it reuse the same id.
        int truenext = (trueID % 100) <= WEAPONMAXLEVEL ? trueID + 1 : trueID;
        m_nextPartData = SetPartData(truenext);
    }

    /// <summary>
    /// 根据配件ID解析配件数据结构体
    /// </summary>
    /// <param name="truePartID"></param>
    /// <returns></returns>
    private ST_WEAPONPART SetPartData(int truePartID)
    {
        ST_WEAPONPART temp = new ST_WEAPONPART();

        // Each field is looked up in the wpn_parts table using the id as a string key.
        temp.m_id = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_parts_type");
        temp.m_level = (ObscuredInt)wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_parts_lv");
        temp.m_combat = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_combat_add");
        temp.m_attack = wpn_parts.Instance().getIntById(truePartID.ToString(), "fire_power_add");
        temp.m_penetrate = wpn_parts.Instance().getFloatById(truePartID.ToString(), "penetrate_add");
        temp.m_crit = wpn_parts.Instance().getFloatById(truePartID.ToString(), "crit_add");
        temp.m_rateSpeed = wpn_parts.Instance().getFloatById(truePartID.ToString(), "fire_rate_add");
        temp.m_size = wpn_parts.Instance().getFloatById(truePartID.ToString(), "magazine_size_add");
        temp.m_reloadSpeed = wpn_parts.Instance().getFloatById(truePartID.ToString(), "reload_speed_add");
        temp.m_accuracy = wpn_parts.Instance().getFloatById(truePartID.ToString(), "accuracy_add");
        temp.m_recoil = wpn_parts.Instance().getFloatById(truePartID.ToString(), "recoil_add");
        temp.m_needGold = (ObscuredInt)wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_up_gold");
        temp.m_needDiamond = (ObscuredInt)wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_up_diamond");
        temp.m_success = wpn_parts.Instance().getFloatById(truePartID.ToString(), "wpn_success");

        // cost_ID links to the cost table, where cost_type holds the number of required materials.
        temp.m_costID = wpn_parts.Instance().getById(truePartID.ToString(), "cost_ID");
        temp.m_reqestCount = (ObscuredInt)cost.Instance().getIntById(temp.m_costID, "cost_type");
        // With no materials, m_requestMaters stays null. Callers loop only up to m_reqestCount, so
        // they never index it.
        if ((int)temp.m_reqestCount <= 0)
            return temp;

        temp.m_requestMaters = new ST_WEAPONREQUESTINFO[(int)temp.m_reqestCount];
        for (int i = 0; i < (int)temp.m_reqestCount; i++)
        {
            // Material columns are numbered from 1: obj_ID_1/obj_nub_1, obj_ID_2/obj_nub_2, and so
            // on.
            temp.m_requestMaters[i].m_id = (ObscuredInt)cost.Instance().getIntById(temp.m_costID, "obj_ID_" + (i + 1));
            temp.m_requestMaters[i].m_count = (ObscuredInt)cost.Instance().getIntById(temp.m_costID, "obj_nub_" + (i + 1));
        }

        return temp;
    }

    /// <summary>
    /// 获取配件遂行ID
    /// </summary>
    /// <param name="partID"></param>
    /// <returns></returns>
    public int GetPartTrueID(int partID)
    {
        // 0 means no part chosen; otherwise the 1-based part is turned into the 0-based m_level
        // index.
        if (partID == 0)
            return 0;

        int weaponID = getWeaponId();
        return GetPartID(weaponID, (int)partID - 1);

    }

    /// <summary>
    /// 获取配件真实ID
    /// </summary>
    /// <param name="weaponID"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetPartID(int weaponID, int partID)
    {
        // Returns the first entry matching the weapon; a weapon missing from m_parts gives 0.
        for (int i = 0; i < m_parts.Length; i++)
        {
            if ((int)m_parts[i].m_weaponUniteID == weaponID)
                return (int)m_parts[i].m_level[partID];
        }

        return 0;
    }

    /// <summary>
    /// 配件升级
    /// </summary>
    /// <param name="weaponID"></param>
    /// <param name="partID"></param>
    /// <param name="addLevel"></param>
    public void AddPartLevel(int weaponID, int partID, int addLevel)
    {
        for (int i = 0; i < m_parts.Length; i++)
        {
            if ((int)m_parts[i].m_weaponUniteID == weaponID)
            {
                // A ref to the array element makes += write back into m_parts. A plain local would
                // only change a copy of the ObscuredInt struct.
                ref ObscuredInt temp = ref m_parts[i].m_level[partID];
                temp += addLevel;
            }
        }
    }


    /// <summary>
    /// 设置当前枪械配件级数提升
    /// </summary>
    /// <param name="partID"></param>
    /// <param name="addLevel"></param>
    public void SetCurWeaponPartLevel(int partID, int addLevel)
    {
        // partID is 0-based here, so callers pass their 1-based part - 1.
        int weaponID = getWeaponId();
        AddPartLevel(weaponID, partID, addLevel);
    }

    /// <summary>
    /// 获取UI配件的数据ID
    /// </summary>
    /// <param name="weaponID"></param>
    /// <param name="partID"></param>
    /// <returns></returns>
    public int GetPartConfigID(int weaponID, int partID)
    {
        // Takes a 1-based part, unlike GetPartID.
        return GetPartID(weaponID, partID - 1);
    }

    /// <summary>
    /// 当前枪械单个配件全成长
    /// </summary>
    public void OnceUpgradeMax(int partID)
    {
        // Adds one level per pass, for at most 40 passes, until the part reports max. No gold,
        // diamonds or materials are charged.
        for (int i = 0; i < WEAPONMAXLEVEL; i++)
        {
            if (IsWeaponPartMax(partID))
                break;

            SetCurWeaponPartLevel(partID - 1, 1);
        }

        // Counts one upgrade in the stats however many levels were added, even zero.
        SaveManager.Instance.addWeaponUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);

        SaveManager.Instance.saveWeaponLevel();
    }

    /// <summary>
    /// 当前枪械各个配件单独全成长
    /// </summary>
    public void OnceUpgradeAllMax()
    {
        // Calls OnceUpgradeMax once per part, so the stats are bumped and levels saved seven
        // times.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            OnceUpgradeMax(i + 1);
        }
    }

    /// <summary>
    /// 枪械配件升级
    /// </summary>
    /// <param name="partID"></param>
    public bool WeaponPartUpgrade(int partID)
    {
        // Order matters: the max check and gold check come first. Materials are then spent and
        // stats counted before the success roll, so a failed roll still uses them up and returns
        // false.
        if (partID == 0)
            return false;

        if (!IsWeaponPartMax(partID))
        {
            // Calls MoneyChange with the negative gold cost of m_curPartData; its result alone
            // decides whether the attempt goes ahead.
            if (IsMoneyEnough())
            {
                CostMater();

                SaveManager.Instance.addWeaponUpNum(1);
                SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);

                if (CanSuccess())
                {
                    GuideManager.Instance().SetGuideModeStatus(1);
                    SetCurWeaponPartLevel(partID - 1, 1);
                    SaveManager.Instance.saveWeaponLevel();
                    return true;
                }

                return false;
            }
            else
                return false;
        }

        return false;
    }

    /// <summary>
    /// 快速升级
    /// </summary>
    /// <param name="partID"></param>
    /// <returns></returns>
    public bool QuickPartUpgrade(int partID)
    {
        // Checks diamonds, not the max level or a success roll, so the caller must make sure the
        // part is below max.
        if (IsDiamondEnough())
        {
            SaveManager.Instance.addWeaponUpNum(1);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);

            SetCurWeaponPartLevel(partID - 1, 1);
            SaveManager.Instance.saveWeaponLevel();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// 试用升级
    /// </summary>
    /// <param name="partID"></param>
    /// <returns></returns>
    public bool QuickviewUpgrade(int partID)
    {
        // Raises the level with no cost check at all.
        SaveManager.Instance.addWeaponUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);

        SetCurWeaponPartLevel(partID - 1, 1);
        SaveManager.Instance.saveWeaponLevel();
        return true;
    }

    public bool IsShowQuickUpgrade()
    {
        // A diamond cost of -1 in the config hides quick upgrade.
        return !(m_curPartData.m_needDiamond == -1);
    }

    public bool IsDiamondEnough()
    {
        if (PlayerDataManager.GetInstance().DiamondsChange(-m_curPartData.m_needDiamond))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 配件成长消耗
    /// </summary>
    public void CostMater()
    {
        // Reuses one ObjectInfo and passes a negative count, so each required item is subtracted.
        GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
        for (int i = 0; i < (int)m_curPartData.m_reqestCount; i++)
        {
            objectInfo.objectId = (int)m_curPartData.m_requestMaters[i].m_id;
            objectInfo.objectNum = -(int)m_curPartData.m_requestMaters[i].m_count;
            objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo);
        }

    }

    /// <summary>
    /// 材料是否足够
    /// </summary>
    /// <returns></returns>
    public bool CheckMater()
    {
        // Compares held item counts against every required material of m_curPartData.
        for (int i = 0; i < (int)m_curPartData.m_reqestCount; i++)
        {
            if (ItemManager.instance.getItemNumById((int)m_curPartData.m_requestMaters[i].m_id) < (int)m_curPartData.m_requestMaters[i].m_count)
                return false;
        }

        return true;
    }

    /// <summary>
    /// 成功率
    /// </summary>
    /// <returns></returns>
    public bool CanSuccess()
    {
        // Both ends of Random.Range are inclusive for floats. A success rate of 0.3 passes about
        // 30% of the time, and 1.0 always passes.
        return (UnityEngine.Random.Range(0.0f, 1.0f) <= m_curPartData.m_success);
    }

    public bool IsMoneyEnough()
    {
        if (PlayerDataManager.GetInstance().MoneyChange(-m_curPartData.m_needGold))
            return true;
        else
            return false;
    }


    /// <summary>
    /// 当前枪械某一配件是否全成长完成
    /// </summary>
    /// <param name="partID"></param>
    /// <returns></returns>
    public bool IsWeaponPartMax(int partID)
    {
        if (partID == 0)
            return false;

        // For example, 1101240 % 100 = 40 counts as max. A weapon missing from m_parts gives id 0,
        // which never counts as max.
        return GetPartTrueID(partID) % 100 >= WEAPONMAXLEVEL;
    }

    /// <summary>
    /// 当前枪械是否全成长完成
    /// </summary>
    /// <returns></returns>
    public bool IsWeaponPartAllMax()
    {
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            if (!IsWeaponPartMax(i + 1))
                return false;
        }

        return true;
    }

    public Sprite GetPartIcon(int partID)
    {
        int weaponID = getWeaponId();
        // The icon name comes from the config column "wpn_parts_" + part number of the current
        // weapon's row.
        var partName = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_parts_" + partID);
        return IconManager.Instance.GetSpriteByImgName(partName);
    }

    public void ChoosePart(EN_WEAPONPART index)
    {
        CurPartIndex = index;
    }

    /// <summary>
    /// Builds the id of the max-level row; weapon 1201, part 3 gives 1201340.
    /// </summary>
    public int GetPartMaxLevel(int partID)
    {
        if (partID == 0)
            return 0;
        else
            return getWeaponId() * 1000 + partID * 100 + WEAPONMAXLEVEL;
    }

    public float GetPartCurAttachAttr(int weaponID, int weaponIndex, EN_WEAPONPART partIndex)
    {
        //当前ID
        int partID = GetPartID(weaponID, (int)partIndex - 1);
        // Each part maps to one stat column. A value outside 1–7 leaves -1.
        float attack = -1;
        switch (partIndex)
        {
            case EN_WEAPONPART.Barrel:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "penetrate_add");
                break;
            case EN_WEAPONPART.Magazine:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "magazine_size_add");
                break;
            case EN_WEAPONPART.GunBody:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "crit_add");
                break;
            case EN_WEAPONPART.GunStock:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "recoil_add");
                break;
            case EN_WEAPONPART.GunSight:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "accuracy_add");
                break;
            case EN_WEAPONPART.GunTrigger:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "fire_rate_add");
                break;
            case EN_WEAPONPART.Grip:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "reload_speed_add");
                break;
        }

        return attack;
    }

    public float GetPartAttachByLevel(int weaponID, EN_WEAPONPART partIndex, int level)
    {
        // Clamps to 40. The id for weapon 1101, GunSight (5), level 12 is 1101512.
        if (level > WEAPONMAXLEVEL)
            level = 40;

        int partID = weaponID * 1000 + (int)partIndex * 100 + level;
        float attack = -1;
        switch (partIndex)
        {
            case EN_WEAPONPART.Barrel:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "penetrate_add");
                break;
            case EN_WEAPONPART.Magazine:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "magazine_size_add");
                break;
            case EN_WEAPONPART.GunBody:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "crit_add");
                break;
            case EN_WEAPONPART.GunStock:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "recoil_add");
                break;
            case EN_WEAPONPART.GunSight:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "accuracy_add");
                break;
            case EN_WEAPONPART.GunTrigger:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "fire_rate_add");
                break;
            case EN_WEAPONPART.Grip:
                attack = wpn_parts.Instance().getFloatById(partID.ToString(), "reload_speed_add");
                break;
        }

        return attack;
    }

    public float GetPartMaxAttachAttr(int weaponID, EN_WEAPONPART partIndex)
    {
        return GetPartAttachByLevel(weaponID, partIndex, WEAPONMAXLEVEL);
    }

    public int GetWeaponCurAttack(int weaponID, int weaponIndex)
    {
        int attack = 0;

        // Sums fire_power_add over the seven current part rows in m_parts.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            int id = GetPartID(weaponID, i);
            attack += wpn_parts.Instance().getIntById(id.ToString(), "fire_power_add");
        }

        return attack;
    }

    public int GetWeaponAttackByLevel(int weaponID, int level)
    {
        if (level > WEAPONMAXLEVEL)
            level = WEAPONMAXLEVEL;

        int attack = 0;
        int weaponIDLevel = weaponID * 1000;
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            // Assumes all seven parts are at the same level; part indexes run 1–7 in the hundreds
            // digit.
            int id = weaponIDLevel + (i + 1) * 100 + level;
            attack += wpn_parts.Instance().getIntById(id.ToString(), "fire_power_add");
        }

        return attack;
    }

    public int GetWeaponMaxAttack(int weaponID)
    {
        return GetWeaponAttackByLevel(weaponID, WEAPONMAXLEVEL);
    }

    /// <summary>
    /// Only asks PlayerDataManager whether the gold amount is enough.
    /// </summary>
    private bool GoldEnough(ObscuredInt _value)
    {
        return PlayerDataManager.GetInstance().MoneyEnough(_value);
    }

    public int GetPartCanUpCount(int weaponID, int id)
    {
        // The range 1–7 matches the part count. Config levels start at 1, so a part at level 12
        // has 40 - 12 = 28 upgrades left.
        if (id >= 1 && id <= 7)
        {
            int partID = GetPartConfigID(weaponID, id);
            var data = SetPartData(partID);
            //数据库数据从1级开始计
            return WEAPONMAXLEVEL - (int)data.m_level;
        }
        else
            return 0;
    }

    public int GetWeaponCanUpCount(int weaponID)
    {
        int Num = 0;
        for (int i = 1; i <= WEAPONPARTALLNUM; i++)
        {
            Num += GetPartCanUpCount(weaponID, i);
        }

        return Num;
    }

    public int GetAllWeaponUpCount()
    {
        int Num = 0;
        // Walks every wpnConfig row, owned or not; weapons missing from m_parts are read through
        // part id 0.
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            int weaponID = wpnConfig.Instance().getInt(i, "wpn_ID");

            Num += GetWeaponCanUpCount(weaponID);
        }

        return Num;
    }

    public bool IsPartUp(int weaponID, int id)
    {
        // Checks the same gates as WeaponPartUpgrade without changing anything: below max, enough
        // materials, enough gold.
        if (id >= 1 && id <= 7)
        {
            int partID = GetPartConfigID(weaponID, id);
            var data = SetPartData(partID);

            if ((int)data.m_level >= WEAPONMAXLEVEL)
                return false;

            for (int i = 0; i < (int)data.m_reqestCount; i++)
            {
                if (ItemManager.instance.getItemNumById((int)data.m_requestMaters[i].m_id) < (int)data.m_requestMaters[i].m_count)
                    return false;
            }

            if (!GoldEnough(data.m_needGold))
                return false;

            return true;
        }
        else
            return false;
    }

    public bool IsWeaponUp(int weaponID)
    {
        bool bSureUp = false;
        // Keeps checking after a hit; returns true if any part can be upgraded.
        for (int i = 1; i <= WEAPONPARTALLNUM; i++)
        {
            if (IsPartUp(weaponID, i))
            {
                bSureUp = true;
            }
        }
        return bSureUp;
    }

    public bool IsWeaponTypeUp(int type)
    {
        bool bSureUp = false;
        int id;
        // Type 3 and unknown types fall back to the tuji count.
        int num = WEAPON_TUJI_NUM;
        switch (type)
        {
            case 1:
                num = WEAPON_SNIPER_NUM;
                break;
            case 2:
                num = WEAPON_MACHINE_NUM;
                break;

        }

        for (int i = 0; i < num; i++)
        {
            // Builds each slot id, for example type 2, i 0 → 1301; only owned weapons are checked.
            id = 1000 + (type + 1) * 100 + i + 1;
            if (IsNoHaveGunById(id) == false)
            {

                if (IsWeaponUp(id))
                {
                    bSureUp = true;
                }
            }

        }
        return bSureUp;
    }

    public bool IsHaveNewWeaponByType(int type)
    {
        switch (type)
        {
            case 0:
                // Obtain state 1 marks a weapon as newly obtained; 0 and 2 do not count.
                for (int i = 0; i < m_dicWeaponTuji.Count; i++)
                {
                    if (m_dicWeaponTuji[1101 + i].m_obtainState == 1)
                        return true;
                }
                return false;

            case 1:
                for (int i = 0; i < m_dicWeaponSniper.Count; i++)
                {
                    if (m_dicWeaponSniper[1201 + i].m_obtainState == 1)
                        return true;
                }
                return false;

            case 2:
                for (int i = 0; i < m_dicWeaponMachine.Count; i++)
                {
                    if (m_dicWeaponMachine[1301 + i].m_obtainState == 1)
                        return true;
                }
                return false;

            default:
                return false;
        }
    }

    #endregion

    public void saveWeaponData()
    {

        saveDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM);
        saveDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM);
        saveDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM);

    }

    public void saveDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        // Arrays are sized num. The dictionary must hold at most num entries, or index overruns
        // the arrays.
        int[] IdGunList = new int[num];
        bool[] LockList = new bool[num];
        int index = 0;

        // A SortedDictionary is enumerated in ascending key order, so array position i matches
        // slot i when keys are contiguous.
        foreach (KeyValuePair<int, CL_WEAPONINFO> kv in m_dic)
        {
            IdGunList[index] = kv.Value.m_id;
            LockList[index] = kv.Value.m_isLock;
            if (wpnConfig.Instance().getIntById(kv.Value.m_id.ToString(), "highest_star") == 5 && !kv.Value.m_isLock)
            {
                m_haveFiveStarGun = true;
            }
            index++;
            // Obtain state is saved per weapon under "obtainState" + id, separately from the
            // arrays.
            PlayerPrefs.SetInt("obtainState" + kv.Value.m_id.ToString(), kv.Value.m_obtainState);
        }

        SaveUtilty.SetIntArray(key + "Id", IdGunList);
        SaveUtilty.SetBoolArray(key + "lock", LockList);
    }

    public void loadWeaponData()
    {

        // The dictionaries must already exist and be empty, since loadDiction adds without
        // clearing.
        loadDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM);
        loadDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM);
        loadDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM);
        // With nothing selected yet, the screen starts on weapon 1101.
        if (m_curUiWeapon == null)
            m_curUiWeapon = m_dicWeaponTuji[1101];
    }


    private void loadDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        int[] IdGunList = SaveUtilty.GetIntArray(key + "Id");
        bool[] LockList = SaveUtilty.GetBoolArray(key + "lock");


        // Chooses the id prefix from the save key: 11 for tuji, 12 for sniper, 13 for machine.
        int type = 11;
        if (key.Equals(KeySniperGun))
        {
            type = 12;
        }
        else if (key.Equals(KeyMachineGun))
        {
            type = 13;
        }

        for (int i = 0; i < num; i++)
        {
            CL_WEAPONINFO temp = new CL_WEAPONINFO();
            // Falls back to defaults when the saved lock array is too short or the stored id is 0.
            if (i >= LockList.Length || IdGunList[i] == 0)
            {
                // Default id is prefix * 100 + slot + 1, for example sniper slot 2 → 1203. Only
                // 1101 starts unlocked.
                temp.m_id = type * 100 + i + 1;
                temp.m_isLock = true;
                if (temp.m_id == 1101)
                {
                    temp.m_isLock = false;
                }
            }
            else
            {
                temp.m_id = IdGunList[i];
                temp.m_isLock = LockList[i];
            }
            // 1101 defaults to state 2 (no new-weapon marker) and others to 0; a saved PlayerPrefs
            // value overrides either.
            if (temp.m_id == 1101)
            {
                temp.m_obtainState = 2;
            }
            else
            {
                temp.m_obtainState = 0;
            }
            temp.m_obtainState = PlayerPrefs.GetInt("obtainState" + temp.m_id.ToString(), temp.m_obtainState);

            // Add throws if two slots resolve to the same id.
            m_dic.Add(temp.m_id, temp);
        }

    }

}
