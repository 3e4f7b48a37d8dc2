/*
 * Consumable rows by key; BinaryDataMgr fills dataDic by reflection.
 */
using System.Collections.Generic;

public class ConsumablesItemContainer 
{
    public Dictionary<int, ConsumablesItem> dataDic = new Dictionary<int, ConsumablesItem>();
}
