using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A special bullet clip from the item_special_bullet table (key item_ID): what a clip costs, how
/// many clips one purchase gives, and the extra damage its bullets do.
/// </summary>
public class SpecialBulletItem
{
    public ObscuredInt item_ID;
    public ObscuredInt item_price;      //购买价格（金币）
    public ObscuredInt item_number;     //一次购买的数量
    public string item_word;
    public string items_pic;
    /// <summary>
    /// Fraction added to the weapon factor, e.g. 0.2 makes a 100 damage bullet do 120.
    /// </summary>
    public ObscuredFloat Percent_damage;
    /// <summary>
    /// Flat damage added after the factor.
    /// </summary>
    public ObscuredFloat fixed_damage;

    /// <summary>
    /// An id with no row leaves every number at -1 and the texts at "-1", as the table reader gives.
    /// </summary>
    public void LoadDataById(string id)
    {
        item_special_bullet table = item_special_bullet.Instance();
        item_ID = table.getIntById(id, "item_ID");
        item_price = table.getIntById(id, "item_price");
        item_number = table.getIntById(id, "item_number");
        item_word = table.getById(id, "item_word");
        items_pic = table.getById(id, "items_pic");
        Percent_damage = table.getFloatById(id, "Percent_damage");
        fixed_damage = table.getFloatById(id, "fixed_damage");
    }
}
