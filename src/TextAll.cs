/// <summary>
/// Read-only display strings kept in one static class: a five-entry label array and three single
/// captions.
/// </summary>
public static class TextAll
{
	public static readonly string[] EQUIP_OTHER_NAME = new string[5] { "暴击率：", "换弹速度:", "物品冷却：", "移动速度：", "物品掉落" };

	public static readonly string EQIP_MAX = "MAX";

	public static readonly string EQIP_LEVELUP = "装备升级";

	public static readonly string EQIP_LEVELUPCCONSUME = "消耗：";
}
