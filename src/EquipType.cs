/// <summary>
/// 装备栏类型，转为int后与表中equipType的数值一致
/// </summary>
public enum EquipType
{
    Weapon = 0,
    Head = 1,
    Body = 2,
    Leg = 3,
    Feet = 4,
}
