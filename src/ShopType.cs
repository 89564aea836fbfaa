/// <summary>
/// Shop tab: ShopConfig EquipType minus one.
/// </summary>
public enum ShopType
{
    EXPLOSION = 1,
    NEWBOXES = 2,
    BOXES = 3,
}
