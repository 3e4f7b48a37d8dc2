/*
 * Fills the equipment bar from the player's data: for each EquipCell it reads the playerEquipBar
 * field that matches the cell's equipType, showing that item with Init or clearing the cell with
 * ResetEquip when the field is null. Init only forwards to InitEquipBar, and EquipCell and
 * ItemCell call them after a drag so the bar follows the data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备面板
/// </summary>
public class EquipPanel : BasePanel
{
    public List<EquipCell> equipList = new List<EquipCell>();
    public override void Init()
    {
        // 初始化装备栏
        InitEquipBar();
    }
    /// <summary>
    /// 初始化装备栏
    /// </summary>
    public void InitEquipBar()
    {
        for(int i=0;i< equipList.Count; ++i)
        {
            // Cells whose equipType matches no case are left as they were; two cells with the same
            // type both show the same item.
            switch (equipList[i].equipType)
            {
                case EquipType.Weapon:
                    // Null means the slot is empty in the data, so the cell is reset instead of
                    // keeping an earlier item.
                    if (SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.weaponBar != null)
                    {
                        equipList[i].Init(SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.weaponBar);
                    }
                    else
                        equipList[i].ResetEquip();
                    break;
                case EquipType.Head:
                    if (SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.headBar != null)
                        equipList[i].Init(SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.headBar);
                    else
                        equipList[i].ResetEquip();
                    break;
                case EquipType.Body:
                    if (SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.bodyBar != null)
                        equipList[i].Init(SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.bodyBar);
                    else
                        equipList[i].ResetEquip();
                    break;
                case EquipType.Leg:
                    if (SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.legBar != null)
                        equipList[i].Init(SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.legBar);
                    else
                        equipList[i].ResetEquip();
                    break;
                case EquipType.Feet:
                    if (SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.feetBar != null)
                        equipList[i].Init(SingletonMono<DataMgr>.GetInstance().playerItemData.playerEquipBar.feetBar);
                    else
                        equipList[i].ResetEquip();
                    break;
            }
        }
    }
}
