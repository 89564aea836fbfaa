/// <summary>
/// ShopConfig EquipType values.
/// </summary>
public enum EquipmentType
{
    Effect = 2,
    TouWei = 4,
}
