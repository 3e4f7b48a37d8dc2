using UnityEngine;

/// <summary>
/// 远程武器
/// </summary>
public class LongRangeWeapon : WeaponBase
{
}
