/// <summary>
/// One kind of item dropped in battle and how many of it, as counted by DropItemDataManger and sent
/// with the DROPITEM event.
/// </summary>
public class DropItem
{
    public int itemId;      //物品ID
    public int itemCount;   //数量
}
