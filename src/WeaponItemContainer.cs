using System.Collections.Generic;

/// <summary>
/// Weapon rows by key; BinaryDataMgr fills dataDic by reflection.
/// </summary>
public class WeaponItemContainer
{
    public Dictionary<int, WeaponItem> dataDic = new Dictionary<int, WeaponItem>();
}
