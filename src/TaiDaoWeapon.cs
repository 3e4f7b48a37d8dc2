/*
 * A melee weapon that, two seconds after Start, loads its item data from DataMgr's weaponItemDic
 * under key 1 and prints a tag on each attack.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 太刀脚本
/// </summary>
public class TaiDaoWeapon : MeleeWeapon
{
    private void Start()
    {
        Invoke("Init", 2);
    }

    public override void OnTriggerEnter()
    {
        base.OnTriggerEnter();
    }
    public void Init()
    {
        weaponInfo = SingletonMono<DataMgr>.GetInstance().weaponItemDic[1];
    }

    public override void Attack(PlayerSM player)
    {
        base.Attack(player);
        print("taidao");
    }
}
