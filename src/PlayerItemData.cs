/*
 * The player's saved inventory: what each gear slot holds, plus the weapon, equipment and
 * consumable stacks, each placed by its index.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerItemData
{
    public PlayerEquipmentBarInfo playerEquipBar = new PlayerEquipmentBarInfo();
    public List<PlayerWeaponInfo> weaponList = new List<PlayerWeaponInfo>();
    public List<PlayerEquipInfo> equipList = new List<PlayerEquipInfo>();
    public List<PlayerConsumablesInfo> consumablesList = new List<PlayerConsumablesInfo>();
}
