/*
 * One equipment stack in the bag: num items at block index.
 */
using System;

[Serializable]
public class PlayerEquipInfo
{
    public int num;
    public int index;
    public bool Equipping;
    public EquipItem equipItem;
}
