/*
 * Equipment table row; equipType is compared against the gear cell's slot.
 */
using System;

[Serializable]
public class EquipItem : Item
{
    public int equipType;
}
