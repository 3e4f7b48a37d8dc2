/*
 * One consumable stack in the bag: num items at block index.
 */
using System;

[Serializable]
public class PlayerConsumablesInfo
{
    public int num;
    public int index;
    public bool Equipping;
    public ConsumablesItem consumablesItem;
}
