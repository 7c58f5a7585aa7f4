/*
 * Holds one equipment piece's upgrade state and answers upgrade questions from the equip, equip_up
 * and cost tables. The constructor fills m_mainData with the id, level 1 and base stats from the
 * equip table, then finds the top-level row and sets the max flag. SetUpData must run next to load
 * m_nowData and m_nextData from the equip_up rows for the current and next level, because the cost
 * and material checks read m_nowData. LevelUp and OnceMaxLevel change the level in m_mainData and
 * reload both snapshots. Materials are counted through ItemManager and spent through
 * AddObjectManager.
 */
using UnityEngine;

public class EquipUIData {

    /// <summary>
    /// One equipment snapshot. equip_up rows fill level, stats, costs and materials; name, type and
    /// m_hero_wpn are only filled from the equip table, in m_mainData.
    /// </summary>
    public struct ST_EQUIPINFO {
        public int m_id;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_level;       // 等级
        public int m_power;       // 战力
        public int m_type;
        public string m_name;       // 名字
        public int m_hp;      // hp值
        public float m_defense;       // 防御
        public float m_crit;       // 暴击
        public float m_reloadSpeed;       // 重装速度
        public float m_cool;       // cd减少
        public float m_heroSpeed;       // 武器速度
        public float m_itemPower;       // 战术物品威力
        public float m_hero_wpn;       // 武器伤害
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_need_gold;       // 升级需要的金币
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_need_diamond;       // 升级需要的钻石
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_request_count;       // 需要的耗材数量
        public EquipUIData.ST_EQUIPREQUESTINFO[] m_request_maters;       // 每种耗材id和数量
        public float m_success;       // 升级成功几率
        public string m_costID;
    }
    public struct ST_EQUIPREQUESTINFO {
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_id;       // 耗材id
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_count;       // 数量
    }

    /// <summary>
    /// m_mainData holds the id and level that drive every table lookup; the other three snapshots
    /// are rebuilt from equip_up rows.
    /// </summary>
    public ST_EQUIPINFO m_mainData;             // 称好后的数据
    public ST_EQUIPINFO m_nowData;              // 当前数据
    public ST_EQUIPINFO m_nextData;             // 下一级数据
    public ST_EQUIPINFO m_maxData;              // 最高级装备数据
    public bool m_isMax;                        // 是否已满级


    /// <summary>
    /// 判断是否成功
    /// </summary>
    /// <returns></returns>
    public bool CanSuccess () {
        // Random.Range on floats includes both ends, so a rate of 1 always succeeds, and a rate of
        // 0.3 passes for about 30% of rolls.
        return Random.Range(0f, 1f) <= m_nowData.m_success;
    }

    /// <summary>
    /// Needs SetUpData to have filled m_request_maters. Returns false at the first material held
    /// below its count, and true for an empty list.
    /// </summary>
    public bool CheckMater() {
        for (int i = 0; i < m_nowData.m_request_maters.Length; ++i) {
            if (ItemManager.instance.getItemNumById(m_nowData.m_request_maters[i].m_id) < m_nowData.m_request_maters[i].m_count) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Each material goes through AddObjectManager with a negative count, so a requirement of 5
    /// becomes objectNum -5. Stock is not checked here; CheckMater and CheckUpgradeCondition do
    /// that.
    /// </summary>
    public void CostMater() {
        for (int i = 0; i < m_nowData.m_request_maters.Length; ++i) {
            GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
            obj.objectId = m_nowData.m_request_maters[i].m_id;
            obj.objectNum = -(m_nowData.m_request_maters[i].m_count);
            obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(obj);
        }
    }

    /// <summary>
    /// 是否显示快速升级
    /// </summary>
    /// <returns></returns>
    public bool IsShowQuickUpgrade () {
        // A diamond cost of -1 in the current row means quick upgrade is not offered.
        return m_nowData.m_need_diamond != -1;
    }

    /// <summary>
    /// 检查升级条件是不是满足
    /// </summary>
    /// <returns></returns>
    public bool CheckUpgradeCondition () {
        bool checkGold = true;
        bool checkMater = true;

        if (PlayerDataManager.GetInstance().GoldMoney < m_nowData.m_need_gold) {
            checkGold = false;
        }
        // Materials are only checked when the row lists some and the piece is not maxed. A maxed
        // piece fails anyway through the final !m_isMax.
        if (m_nowData.m_request_count > 0 && !m_isMax) {
            for (int i = 0; i < m_nowData.m_request_maters.Length; ++i) {
                if (ItemManager.instance.getItemNumById(m_nowData.m_request_maters[i].m_id) < m_nowData.m_request_maters[i].m_count) {
                    checkMater = false;
                    break;
                }
            }
        }

        return checkGold && checkMater && !m_isMax;
    }

    /// <summary>
    /// 获取可升级的次数
    /// </summary>
    /// <returns></returns>
    public int GetEquipCanUpCout () {
        // Levels left to the top; e.g. max level 10 and current level 3 give 7.
        return m_maxData.m_level - m_nowData.m_level;
    }


    /// <summary>
    /// 装备升级
    /// </summary>
    public void LevelUp () {
        // SetEquipMaxState runs before SetUpData, so at the top level the next-level lookup is
        // skipped.
        m_mainData.m_level++;
        SetEquipMaxState();
        SetUpData();
    }

    public void OnceMaxLevel () {
        m_mainData.m_level = m_maxData.m_level;
        SetEquipMaxState();
        SetUpData();
    }

    public bool IsMoneyEnough () {
        if (PlayerDataManager.GetInstance().GoldMoney >= m_nowData.m_need_gold) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 一开始设置满级状态
    /// </summary>
    public void SetEquipMaxState () {
        // This only ever sets the flag; nothing here clears it.
        if (m_mainData.m_level >= m_maxData.m_level) {
            m_isMax = true;
        }
    }

    /// <summary>
    /// 获取装备信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetOtherInfo (int type, int index) {
        // type picks the snapshot (0 main, 1 now, 2 next, 3 max) and index picks the stat (0 crit,
        // 1 reload speed, 2 cool, 3 hero speed, 4 item power). For example, (2, 1) returns the
        // next level's reload speed. Values outside these ranges give 0.
        ST_EQUIPINFO data = new ST_EQUIPINFO();
        float result = 0f;
        switch (type) {
            case 0:
                data = m_mainData;
                break;
            case 1:
                data = m_nowData;
                break;
            case 2:
                data = m_nextData;
                break;
            case 3:
                data = m_maxData;
                break;
        }
        switch (index) {
            case 0:
                result = data.m_crit;
                break;
            case 1:
                result = data.m_reloadSpeed;
                break;
            case 2:
                result = data.m_cool;
                break;
            case 3:
                result = data.m_heroSpeed;
                break;
            case 4:
                result = data.m_itemPower;
                break;
        }
        return result;
    }

    /// <summary>
    /// 升级后根据当前等级获取新数据
    /// </summary>
    public void SetUpData () {
        // Once the piece is maxed, m_nextData keeps whatever it held before.
        m_nowData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level));
        if (!m_isMax) {
            m_nextData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level + 1));
        }
    }
    /// <summary>
    /// 根据等级获取Index
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetEquipIndexByLevel (int level) {
        // Linear scan for the first equip_up row that matches both this piece's id and the level;
        // returns -1 when none matches.
        for (int i = 0; i < equip_up.Instance().num() ; ++i) {
            if (equip_up.Instance().getInt(i, "equip_LV") == level && equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 根据Index添加相应信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ST_EQUIPINFO GetEquipInfoById (int index) {
        // index is an equip_up row index, not an equipment id.
        ST_EQUIPINFO data = new ST_EQUIPINFO();
        data.m_id = equip_up.Instance().getInt(index, "equip_ID");
        data.m_level = equip_up.Instance().getInt(index, "equip_LV");
        data.m_power = equip_up.Instance().getInt(index, "equip_combat_add");
        data.m_hp = equip_up.Instance().getInt(index, "hero_HP_add");
        data.m_defense = equip_up.Instance().getFloat(index, "hero_def_add");
        data.m_crit = equip_up.Instance().getFloat(index, "hero_crit_add");
        data.m_reloadSpeed = equip_up.Instance().getFloat(index, "hero_reload_speed_add");
        data.m_cool = equip_up.Instance().getFloat(index, "hero_item_cool_add");
        data.m_heroSpeed = equip_up.Instance().getFloat(index, "hero_speed_add");
        data.m_itemPower = equip_up.Instance().getFloat(index, "hero_item_power_add");
        data.m_need_diamond = equip_up.Instance().getInt(index, "equip_diamond");
        data.m_need_gold = equip_up.Instance().getInt(index, "equip_gold");

        data.m_costID = equip_up.Instance().get(index, "cost_ID");
        // cost_type gives the number of material pairs in the cost row. Pair i reads columns
        // obj_ID_i and obj_nub_i into slot i-1, so a count of 2 reads obj_ID_1/obj_nub_1 and then
        // obj_ID_2/obj_nub_2.
        data.m_request_count = cost.Instance().getIntById(data.m_costID, "cost_type");
        data.m_request_maters = new ST_EQUIPREQUESTINFO[data.m_request_count];
        for (int i = 1; i <= data.m_request_count; ++i) {
            data.m_request_maters[i-1].m_id = cost.Instance().getIntById(data.m_costID, "obj_ID_" + i);
            data.m_request_maters[i-1].m_count = cost.Instance().getIntById(data.m_costID, "obj_nub_" + i);
        }
        data.m_success = equip_up.Instance().getFloat(index, "equip_success");

        return data;
    }

    /// <summary>
    /// 获取最高级
    /// </summary>
    public void SetMaxData () {
        // Keeps the row with the highest equip_LV for this id. The strict > keeps the first of
        // equal levels, and if no row matches, row 0 is used.
        int tIndex = 0;
        int tLevel = 0;
        for (int i = 0; i < equip_up.Instance().num(); ++i) {
            if (equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id &&
                equip_up.Instance().getInt(i, "equip_LV") > tLevel) {
                tLevel = equip_up.Instance().getInt(i, "equip_LV");
                tIndex = i;
            }
        }
        m_maxData = GetEquipInfoById(tIndex);
    }

    public EquipUIData (int id) {
        string strId = id.ToString();

        m_mainData.m_level = 1;
        m_mainData.m_id = id;
        m_mainData.m_type = equip.Instance().getIntById(strId, "equip_type");
        m_mainData.m_name = equip.Instance().getById(strId, "equip_name");
        m_mainData.m_power = equip.Instance().getIntById(strId, "equip_combat");

        m_mainData.m_hp = equip.Instance().getIntById(strId, "hero_HP_add");
        m_mainData.m_defense = equip.Instance().getFloatById(strId, "hero_def_add");
        m_mainData.m_crit = equip.Instance().getFloatById(strId, "hero_crit_add");
        m_mainData.m_reloadSpeed = equip.Instance().getFloatById(strId, "hero_reload_speed_add");
        m_mainData.m_cool = equip.Instance().getFloatById(strId, "hero_item_cool_add");
        m_mainData.m_heroSpeed = equip.Instance().getFloatById(strId, "hero_speed_add");
        m_mainData.m_itemPower = equip.Instance().getFloatById(strId, "hero_item_power_add");
        m_mainData.m_hero_wpn = equip.Instance().getFloatById(strId, "hero_wpn_add");

        // SetMaxData filters equip_up rows by m_mainData.m_id, so it must run after the id is set.
        // SetEquipMaxState then compares the starting level 1 against the top level.
        SetMaxData();
        SetEquipMaxState();
    }
}
