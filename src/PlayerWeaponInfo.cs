/*
 * One weapon stack in the bag: num items at block index.
 */
using System;

[Serializable]
public class PlayerWeaponInfo
{
    public int num;
    public int index;
    public bool Equipping;
    public WeaponItem weaponItem;
}
