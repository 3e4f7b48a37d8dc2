/*
 * Shared weapon data: item info, type and sockets, an isEquiping flag that InteractiveCheck reads,
 * and an empty virtual Attack that subclasses extend.
 */
using UnityEngine;


/// <summary>
/// 武器基类
/// </summary>
public class WeaponBase : MonoBehaviour
{
    public WeaponItem weaponInfo;
    public WeaponType weaponType;
    public WeaponSocket weaponSocket;
    public WeaponHandSocket weaponHandSocket;
    public bool isEquiping = false;
    #region 预留函数
    /// <summary>
    /// 基础武器攻击接口
    /// </summary>
    public virtual void Attack(PlayerSM player) { }
    #endregion
}
