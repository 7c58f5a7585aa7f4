using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A hero's numbers: the hero table row (key hero_ID), the bonus of its level from hero_up (key
/// hero_ID * 1000 + level), and the bonuses of the equipment it wears (equip row plus the equip_up
/// row of the equipment's level, as EquipUIData reads them). The hit-zone factors come from the
/// defense table, as for enemies. InitTotalData rebuilds the totals, which drops any battle buff
/// added to them.
/// </summary>
public class HeroData
{
    public ObscuredInt hero_ID;
    public ObscuredInt hero_cur_level;
    public ObscuredInt hero_cur_EXP;
    /// <summary>
    /// Experience needed to leave the current level.
    /// </summary>
    public ObscuredInt hero_MaxEXP;
    public ObscuredInt hero_cur_weaponID;

    public ObscuredInt hero_total_HP;
    public ObscuredInt hero_cur_HP;
    public ObscuredFloat hero_total_def;
    public ObscuredFloat hero_total_wpn;            //武器伤害加成
    public ObscuredFloat hero_total_crit;           //暴击加成
    public ObscuredFloat hero_total_ExpAdd;         //经验加成
    public ObscuredFloat hero_total_speed;
    public ObscuredFloat hero_total_item_power;     //战术物品威力
    public ObscuredFloat hero_total_item_cool;      //战术物品冷却
    public ObscuredFloat hero_total_reload_speed;   //换弹加成（装备）
    public ObscuredFloat hero_cur_crit;             //暴击伤害倍数
    public ObscuredFloat hero_cur_def_head;
    public ObscuredFloat hero_cur_def_body;
    public ObscuredFloat hero_cur_def_limbs;
    public ObscuredFloat hero_Energy_max;           //体力上限加成
    public ObscuredFloat hero_Equip_combat_add;     //装备战力

    /// <summary>
    /// Worn equipment, one entry per slot: equip id * 1000 + level (a bare equip id is level 1);
    /// 0 or less is an empty slot.
    /// </summary>
    private ObscuredInt[] m_equipIDs;

    public HeroData()
    {
        hero_cur_level = 1;
    }

    public HeroData(int roleId, int level, int weaponId, ObscuredInt[] equipIds)
    {
        hero_cur_level = level > 0 ? level : 1;
        hero_cur_weaponID = weaponId;
        m_equipIDs = equipIds;
        LoadHeroData(roleId);
    }

    public void LoadHeroData(int id)
    {
        hero_ID = id;
        if (hero_cur_level <= 0)
        {
            hero_cur_level = 1;
        }
        InitTotalData();
    }

    /// <summary>
    /// Base + level + equipment, and full HP.
    /// </summary>
    public void InitTotalData()
    {
        hero heroTable = hero.Instance();
        string heroKey = hero_ID.ToString();
        hero_up upTable = hero_up.Instance();
        string levelKey = LevelKey(hero_cur_level);

        float hp = Bonus(heroTable, heroKey, "hero_HP") + Bonus(upTable, levelKey, "hero_HP_add");
        hero_total_def = Bonus(heroTable, heroKey, "hero_def") + Bonus(upTable, levelKey, "hero_def_add");
        hero_total_wpn = Bonus(heroTable, heroKey, "hero_wpn") + Bonus(upTable, levelKey, "hero_wpn_add");
        hero_total_crit = Bonus(heroTable, heroKey, "hero_crit") + Bonus(upTable, levelKey, "hero_crit_add");
        hero_total_ExpAdd = Bonus(heroTable, heroKey, "hero_ExpAdd");
        hero_total_speed = Bonus(heroTable, heroKey, "hero_speed") + Bonus(upTable, levelKey, "hero_speed_add");
        hero_total_item_power = Bonus(heroTable, heroKey, "hero_item_power") + Bonus(upTable, levelKey, "hero_item_power_add");
        hero_total_item_cool = Bonus(heroTable, heroKey, "hero_item_cool") + Bonus(upTable, levelKey, "hero_item_cool_add");
        hero_total_reload_speed = 0f;
        hero_cur_crit = Bonus(heroTable, heroKey, "hero_cur_crit");
        hero_Energy_max = Bonus(upTable, levelKey, "hero_Energy_max");
        hero_MaxEXP = (int)Bonus(upTable, levelKey, "hero_MaxEXP");

        defense defenseTable = defense.Instance();
        hero_cur_def_head = Bonus(defenseTable, "1", "def_head");
        hero_cur_def_body = Bonus(defenseTable, "1", "def_body");
        hero_cur_def_limbs = Bonus(defenseTable, "1", "def_limbs");

        hero_Equip_combat_add = 0f;
        if (m_equipIDs != null)
        {
            for (int i = 0; i < m_equipIDs.Length; i++)
            {
                hp += AddEquip(m_equipIDs[i]);
            }
        }

        hero_total_HP = (int)hp;
        hero_cur_HP = hero_total_HP;
    }

    public float GetHeroMaxHP()
    {
        return hero_total_HP;
    }

    /// <summary>
    /// Adds experience, raised by hero_total_ExpAdd (0.1 = 10% more), and goes up as many levels as
    /// it fills; the overflow stays as experience of the new level. At the last level of hero_up the
    /// experience stops at that level's hero_MaxEXP.
    /// </summary>
    public void HeroAddExp(float exp)
    {
        if (exp <= 0f)
        {
            return;
        }
        int cur = hero_cur_EXP + (int)(exp * (1f + hero_total_ExpAdd));
        while (hero_MaxEXP > 0 && cur >= hero_MaxEXP && hero_up.Instance().Datadic.ContainsKey(LevelKey(hero_cur_level + 1)))
        {
            cur -= hero_MaxEXP;
            hero_cur_level++;
            InitTotalData();
        }
        if (!hero_up.Instance().Datadic.ContainsKey(LevelKey(hero_cur_level + 1)) && cur > hero_MaxEXP)
        {
            cur = hero_MaxEXP > 0 ? (int)hero_MaxEXP : 0;
        }
        hero_cur_EXP = cur;
    }

    private string LevelKey(int level)
    {
        return (hero_ID * 1000 + level).ToString();
    }

    /// <summary>
    /// Adds one worn equipment's bonuses, returns its HP.
    /// </summary>
    private float AddEquip(int equipValue)
    {
        if (equipValue <= 0)
        {
            return 0f;
        }
        int equipId = equipValue >= 1000 ? equipValue / 1000 : equipValue;
        int equipLevel = equipValue >= 1000 ? equipValue % 1000 : 1;
        string key = equipId.ToString();
        equip equipTable = equip.Instance();
        if (!equipTable.Datadic.ContainsKey(key))
        {
            return 0f;
        }

        float hp = AddStats(column => Bonus(equipTable, key, column));
        hero_total_wpn += Bonus(equipTable, key, "hero_wpn_add");
        hero_Equip_combat_add += Bonus(equipTable, key, "equip_combat");

        // equip_up is read by row, as EquipUIData does: the row of this equipment at this level.
        equip_up upTable = equip_up.Instance();
        for (int i = 0; i < upTable.num(); i++)
        {
            if (RowInt(upTable, i, "equip_ID") == equipId && RowInt(upTable, i, "equip_LV") == equipLevel)
            {
                int row = i;
                hp += AddStats(column => RowFloat(upTable, row, column));
                hero_Equip_combat_add += RowFloat(upTable, i, "equip_combat_add");
                break;
            }
        }
        return hp;
    }

    /// <summary>
    /// Adds the hero bonuses that equip and equip_up share, read by the given reader; returns the HP.
    /// </summary>
    private float AddStats(System.Func<string, float> read)
    {
        hero_total_def += read("hero_def_add");
        hero_total_crit += read("hero_crit_add");
        hero_total_reload_speed += read("hero_reload_speed_add");
        hero_total_item_cool += read("hero_item_cool_add");
        hero_total_speed += read("hero_speed_add");
        hero_total_item_power += read("hero_item_power_add");
        return read("hero_HP_add");
    }

    /// <summary>
    /// A value of a keyed row; a missing row, column or empty cell is 0 (the plain readers give -1).
    /// </summary>
    private static float Bonus(CSVReader table, string id, string column)
    {
        Dictionary<string, string> row;
        string text;
        if (!table.Datadic.TryGetValue(id, out row) || !row.TryGetValue(column, out text) || text == "")
        {
            return 0f;
        }
        return table.getFloatById(id, column);
    }

    private static float RowFloat(CSVReader table, int index, string column)
    {
        float value;
        return float.TryParse(table.get(index, column), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }

    private static int RowInt(CSVReader table, int index, string column)
    {
        int value;
        return int.TryParse(table.get(index, column), out value) ? value : -1;
    }
}
