/*
 * The item currently equipped in each of the five gear slots.
 */
using System;

[Serializable]
public class PlayerEquipmentBarInfo
{
    public WeaponItem weaponBar;
    public EquipItem headBar;
    public EquipItem bodyBar;
    public EquipItem legBar;
    public EquipItem feetBar;
}
