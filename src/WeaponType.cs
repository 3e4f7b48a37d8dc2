/// <summary>
/// 武器种类
/// </summary>
public enum WeaponType
{
    //太刀
    TaiDao,
    //大剑
    DaJian,
}
