using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A usable item or skill (grenade, RPG, cure bag, battle buff, enemy and cannon items) from the
/// item_use table, keyed by item id. Callers may change the numbers after loading, e.g. to scale
/// damage by an enemy's item power.
/// </summary>
public class ItemUseData
{
    public string Item_ID;
    public ObscuredInt Item_type;
    public string Item_name;
    public ObscuredFloat Item_damage_lower;     //伤害下限
    public ObscuredFloat Item_damage_upper;     //伤害上限
    public ObscuredFloat Item_range;            //作用范围
    public ObscuredFloat Shot_gap;              //持续伤害间隔
    public ObscuredFloat Shot_time;             //持续时间
    public ObscuredFloat Item_HP;               //道具自身血量
    /// <summary>
    /// Damage factor, 1 for the item as it is; the hero's item power is added to it.
    /// </summary>
    public ObscuredFloat AddFactor = 1f;

    /// <summary>
    /// Reloads every field from the row of this id, and sets AddFactor back to 1. Columns missing
    /// from the row read as -1 (texts as "-1").
    /// </summary>
    public void LoadDataById(string id)
    {
        item_use table = item_use.Instance();
        Item_ID = id;
        Item_type = table.getIntById(id, "item_type");
        Item_name = table.getById(id, "item_name");
        Item_damage_lower = table.getFloatById(id, "item_damage_lower");
        Item_damage_upper = table.getFloatById(id, "item_damage_upper");
        Item_range = table.getFloatById(id, "item_range");
        Shot_gap = table.getFloatById(id, "shot_gap");
        Shot_time = table.getFloatById(id, "shot_time");
        Item_HP = table.getFloatById(id, "item_HP");
        AddFactor = 1f;
    }
}
