/*
 * Trigger zone for a weapon in the world: while a collider tagged Player is inside and the weapon
 * is not equipped, it raises ChangeInteractive with true and ChangeWeaponBaseVal with the weapon,
 * and on exit sends false and null.
 */
using UnityEngine;

public class InteractiveCheck : MonoBehaviour
{
    public WeaponBase weaponBase;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if(!weaponBase.isEquiping)
            {
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeInteractive", true);
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeWeaponBaseVal", weaponBase);
            }
        }
    }
    /// <summary>
    /// Repeats the enter events on every physics step the player stays inside.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if(!weaponBase.isEquiping)
            {
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeInteractive", true);
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeWeaponBaseVal", weaponBase);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if(!weaponBase.isEquiping)
            {
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeInteractive", false);
                // The cast types the null as WeaponBase so it goes out with that event's payload
                // type.
                BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeWeaponBaseVal", null as WeaponBase);
            }
        }
    }
}
