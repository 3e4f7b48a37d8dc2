/*
 * A melee weapon that, two seconds after Start, loads its item data from DataMgr's weaponItemDic
 * under key 2 and prints a tag on each attack.
 */
using UnityEngine;

/// <summary>
/// 大剑
/// </summary>
public class DaJianWeapon : MeleeWeapon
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
        weaponInfo = SingletonMono<DataMgr>.GetInstance().weaponItemDic[2];
    }

    public override void Attack(PlayerSM player)
    {
        base.Attack(player);
        print("dajian");
    }
}
