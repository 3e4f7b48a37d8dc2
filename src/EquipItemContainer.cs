/*
 * Equipment rows by key; BinaryDataMgr fills dataDic by reflection.
 */
using System.Collections.Generic;

public class EquipItemContainer
{
    public Dictionary<int, EquipItem> dataDic = new Dictionary<int, EquipItem>();
}
