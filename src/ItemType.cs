/// <summary>
/// 物品类型，与表中itemType的数值一致
/// </summary>
public enum ItemType
{
    Weapon = 1,
    Equip = 2,
    Consumables = 3,
}
