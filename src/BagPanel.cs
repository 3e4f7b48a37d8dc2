/*
 * Shows the player's inventory as a grid of ItemCell slots, one tab at a time for weapons,
 * equipment or consumables. Init pauses the game, frees the cursor and wires the tab and close
 * buttons. Each tab button calls RefreshPanel, which clears every cell and then fills cells from
 * the matching list in DataMgr's playerItemData. ItemCell and EquipCell call RefreshPanel again
 * after a drag so the grid follows the data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 背包面板
/// </summary>
public class BagPanel : BasePanel
{
    /// <summary>
    /// Grid slots, addressed by position: an entry's index in the item lists selects
    /// blockList[index], so the order here must match those indices.
    /// </summary>
    public List<ItemCell> blockList = new List<ItemCell>();
    public Button btnClose;
    public Button btnWeapon;
    public Button btnEquip;
    public Button btnConsumables;

    // 当前背包类型
    public ItemType bagType;

    public override void Init()
    {
        // Time scale 0 stops scaled time while the bag is open; the close handler sets it back to
        // 1.
        Time.timeScale = 0;
        RefreshPanel(ItemType.Weapon);
        Cursor.lockState = CursorLockMode.None;
        btnClose.onClick.AddListener(() =>
        {
            // Closing also hides the equipment panel and relocks the cursor before time resumes.
            BaseManager<UIManager>.GetInstance().HidePanel<BagPanel>();
            BaseManager<UIManager>.GetInstance().HidePanel<EquipPanel>();
            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1;
        });
        btnWeapon.onClick.AddListener(() =>
        {
            RefreshPanel(ItemType.Weapon);
        });
        btnEquip.onClick.AddListener(() =>
        {
            RefreshPanel(ItemType.Equip);
        });
        btnConsumables.onClick.AddListener(() =>
        {
            RefreshPanel(ItemType.Consumables);
        });
    }
    /// <summary>
    /// 刷新面板
    /// </summary>
    public void RefreshPanel(ItemType type)
    {
        // 将对应背包格子重置为空
        for(int j=0;j < blockList.Count; ++j)
        {
            // Clearing first means slots with no entry in the new tab's list end up empty instead
            // of keeping the previous tab's items.
            blockList[j].ResetBlock();
        }
        switch (type)
        {
            case ItemType.Weapon:
                // 武器背包
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList.Count; ++i)
                {
                    // The entry's stored index picks the slot: an entry with index 4 and num 3
                    // shows in blockList[4] with count 3. An index outside blockList makes the
                    // List indexer throw, and two entries with the same index leave the later one
                    // shown.
                    int index = SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index;
                    int num = SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].num;
                    blockList[index].SetBlock(SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].weaponItem, num);
                }
                // Records which tab is showing; a type matching no case leaves every cell cleared
                // and bagType unchanged.
                bagType = ItemType.Weapon;
                break;
            case ItemType.Equip:
                // 装备包
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.equipList.Count; ++i)
                {
                    int index = SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index;
                    int num = SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].num;
                    blockList[index].SetBlock(SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].equipItem, num);
                }
                bagType = ItemType.Equip;
                break;
            case ItemType.Consumables:
                // 消耗品背包
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList.Count; ++i)
                {
                    int index = SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].index;
                    int num = SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].num;
                    blockList[index].SetBlock(SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].consumablesItem, num);
                }
                bagType = ItemType.Consumables;
                break;
        }
    }

    /// <summary>
    /// Every block shows an item, so an item that needs a block of its own has nowhere to go.
    /// </summary>
    public bool IsFull()
    {
        return blockList.TrueForAll(block => block.isActive);
    }

    public override void ShowMe(bool isFade)
    {
        base.ShowMe(isFade);
    }

    protected override void Start()
    {
        base.Start();
    }
}
