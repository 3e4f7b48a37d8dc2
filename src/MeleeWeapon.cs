/*
 * Base for close-range weapons: Attack calls WeaponBase.Attack then prints a line, and disabling
 * the object removes Attack from the "Attack" event so a disabled weapon no longer responds.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 近战武器
/// </summary>
public class MeleeWeapon : WeaponBase
{
    /// <summary>
    /// 碰撞造成伤害
    /// </summary>
    public virtual void OnTriggerEnter()
    {
        print("造成伤害");
    }

    public override void Attack(PlayerSM player)
    {
        
        base.Attack(player);
        print("攻击");
    }
    private void OnDisable()
    {
        // 取消监听攻击
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<PlayerSM>("Attack", Attack);
    }
}
