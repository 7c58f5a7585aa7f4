/// <summary>
/// Item_type of a blast that hits everything (BombModel). 0 is no item's type, so Explosion
/// plays its default blast.
/// </summary>
public enum WZZ_ItemType
{
    All = 0,
}
