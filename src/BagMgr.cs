/*
 * Carries out a drag of one bag item. SetStartID and SetTargetID record the source and destination
 * block indices, and ChangeItem then applies the move to DataMgr's player item lists. ChangeItem
 * handles three cases: a drop on a gear bar cell, a drop on an occupied bag block (merge or swap),
 * and a drop on an empty block (move the whole stack). The BagPanel's bagType picks which list is
 * searched. The start*Info fields hold the located source entry during one call and are cleared
 * afterwards.
 */
using UnityEngine;

public class BagMgr : SingletonMono<BagMgr>
{
    /// <summary>
    /// Destination block index set by SetTargetID. The value -1 means the drop missed every bag
    /// block; ChangeItem reads that as a cancelled drop, or as a gear bar drop when isBar is set.
    /// </summary>
    public int targetID = -1;
    /// <summary>
    /// Source block index set by SetStartID; the moved entry is the one whose index equals it.
    /// </summary>
    public int startID = -1;

    /// <summary>
    /// Scratch slots for the source entry found in DataMgr's lists. They hold references to the
    /// list objects themselves, so setting index on them edits the stored inventory directly.
    /// </summary>
    PlayerWeaponInfo startWeaponInfo = new PlayerWeaponInfo();
    PlayerEquipInfo startEquipInfo = new PlayerEquipInfo();
    PlayerConsumablesInfo startConsumablesInfo = new PlayerConsumablesInfo();

    /// <summary>
    /// isBar marks a drop on the gear bar, and barCell is the cell that was hit. The cell's
    /// equipType picks the slot, and its isActive and item show whether gear is already equipped
    /// there.
    /// </summary>
    public bool isBar;
    public EquipCell barCell;

    //记录好准备开始移动的格子
    public void SetStartID(int id)
    {
        startID = id;
    }

    //记录好准备移动的终点格子
    public void SetTargetID(int id)
    {
        targetID = id;
    }


    //交换一下
    public void ChangeItem()
    {
        // With no bag block and no gear bar, the drop landed nowhere, so nothing changes.
        if (targetID == -1 && !isBar)
        {
            return;
        }

        //点击到了装备栏的格子
        if (targetID == -1 && isBar && barCell != null)
        {
            // The BagPanel's current bagType decides which list the dragged entry is looked up in.
            switch (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().bagType)
            {
                case ItemType.Weapon:
                    // Looks up the dragged weapon by matching its index against startID.
                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList.Count; i++)
                    {
                        if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index)
                        {
                           // Only the weapon gear cell accepts a weapon; any other cell ends the
                           // move with nothing changed.
                           if(barCell.equipType != EquipType.Weapon)
                           {
                            return;
                           }
                           startWeaponInfo =  SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i];
                            break;
                        }
                    }
                    break;
                case ItemType.Equip:
                        // Same lookup in equipList; the matched entry is kept only if its slot
                        // fits the cell.
                        for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.equipList.Count; i++)
                        {
                            if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index)
                            {
                                // The cell's EquipType is cast to int and compared with the stored
                                // equipType, so the two numberings must line up. For example, a
                                // body item dropped on a head cell returns here with nothing
                                // changed.
                                if ((int)barCell.equipType != SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].equipItem.equipType)
                                {
                                    return;
                                }
                                // The slot fits, so the entry is remembered and the search stops.
                                startEquipInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i];
                                break;
                            }
                        }
                    break;
                case ItemType.Consumables:
                    // Consumables never go on the gear bar, so the drop is ignored.
                    return;
            }

            // An active cell already holds gear, so equipping the new item must also send the old
            // item (barCell.item) back into the bag.
            if (barCell.isActive)
            {
                switch (barCell.equipType)
                {
                    case EquipType.Weapon:
                        // With a stack of one, the dragged item's block becomes free. The steps
                        // run in order: equip the new item, remove it from startID, then put the
                        // old gear into that same block, which gives a plain swap.
                        if (startWeaponInfo.num == 1)
                        {
                            SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startWeaponInfo.weaponItem, EquipType.Weapon);
                            SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Weapon);
                            SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(startID, 1, barCell.item);
                            break;
                        }
                       
                        // If the equipped weapon has the same id as the dragged one, swapping them
                        // would change nothing, so the move is skipped.
                        if(startWeaponInfo.weaponItem.id == barCell.item.id)
                        {
                            break;
                        }

                        // With every bag block in use the old gear item has nowhere to go, so
                        // nothing changes.
                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                        {
                            break;
                        }

                        // For a larger stack, such as 3 of one weapon, one is equipped and
                        // removed, leaving 2 at startID. The old gear therefore needs a different
                        // block.
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startWeaponInfo.weaponItem, EquipType.Weapon);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Weapon);
                        // The old gear item goes to the first block in blockList whose isActive is
                        // false; the check above makes sure there is one.
                        for (int i=0;i< BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; i++)
                        {
                            if (!BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].isActive)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].blockID,1,barCell.item);
                                break;
                            }
                        }

                        break;
                    // The Head, Body, Leg and Feet cases repeat the weapon steps, using
                    // startEquipInfo and ItemType.Equip; only the slot passed to
                    // ChangePlayerEquipBarData differs.
                    case EquipType.Head:
                        if (startEquipInfo.num == 1)
                        {
                            SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Head);
                            SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                            SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(startID, 1, barCell.item);
                            break;
                        }

                        if (startEquipInfo.equipItem.id == barCell.item.id)
                        {
                            break;
                        }

                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                        {
                            break;
                        }

                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Head);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        for (int i = 0; i < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; i++)
                        {
                            if (!BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].isActive)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].blockID, 1, barCell.item);
                                break;
                            }
                        }

                        break;
                    case EquipType.Body:
                        if (startEquipInfo.num == 1)
                        {
                            SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Body);
                            SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                            SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(startID, 1, barCell.item);
                            break;
                        }

                        if (startEquipInfo.equipItem.id == barCell.item.id)
                        {
                            break;
                        }

                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                        {
                            break;
                        }

                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Body);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        for (int i = 0; i < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; i++)
                        {
                            if (!BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].isActive)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].blockID, 1, barCell.item);
                                break;
                            }
                        }

                        break;
                    case EquipType.Leg:
                        if (startEquipInfo.num == 1)
                        {
                            SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Leg);
                            SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                            SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(startID, 1, barCell.item);
                            break;
                        }

                        if (startEquipInfo.equipItem.id == barCell.item.id)
                        {
                            break;
                        }

                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                        {
                            break;
                        }

                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Leg);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        for (int i = 0; i < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; i++)
                        {
                            if (!BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].isActive)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].blockID, 1, barCell.item);
                                break;
                            }
                        }

                        break;
                    case EquipType.Feet:
                        if (startEquipInfo.num == 1)
                        {
                            SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Feet);
                            SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                            SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(startID, 1, barCell.item);
                            break;
                        }

                        if (startEquipInfo.equipItem.id == barCell.item.id)
                        {
                            break;
                        }

                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                        {
                            break;
                        }

                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Feet);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        for (int i = 0; i < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; i++)
                        {
                            if (!BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].isActive)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[i].blockID, 1, barCell.item);
                                break;
                            }
                        }

                        break;
                }
            }
            else
            {
                // The cell is empty, so one item is equipped and taken off the stack, and nothing
                // goes back into the bag.
                switch (barCell.equipType)
                {
                    case EquipType.Weapon:
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startWeaponInfo.weaponItem, EquipType.Weapon);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Weapon);
                        break;
                    case EquipType.Head:
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Head);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        break;
                    case EquipType.Body:
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Body);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        break;
                    case EquipType.Leg:
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Leg);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);

                        break;
                    case EquipType.Feet:
                        SingletonMono<DataMgr>.GetInstance().ChangePlayerEquipBarData(startEquipInfo.equipItem, EquipType.Feet);
                        SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, 1, ItemType.Equip);
                        break;
                }
            }

            // Clearing the scratch fields ends this drop; the next call looks the entries up again
            // from the lists.
            startWeaponInfo = null;
            startEquipInfo = null;
            startConsumablesInfo = null;

            return;
        }

        // Dropping a block onto itself changes nothing.
        if (startID == targetID)
        {
            return;
        }

        //点击到了其他背包已经解锁并且有物品的格子
        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
        {

                // The panel's bagType again picks the list; each case first finds the source
                // entry, then the entry at targetID.
                switch (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().bagType)
            {
                case ItemType.Weapon:
                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList.Count; i++)
                    {
                        if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index)
                        {
                            // The source is found first because the merge or swap below reads its
                            // id, num and index.
                            startWeaponInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i];
                            break;
                        }
                    }

                    // Next, finds the entry that already sits at targetID.
                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList.Count; i++)
                    {
                            if (targetID == SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index)
                            {
                            // Same item id: the whole source stack merges into the target. For
                            // example, dragging 2 onto 3 adds 2 at targetID and removes 2 from
                            // startID.
                            if(SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].weaponItem.id == startWeaponInfo.weaponItem.id)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID,startWeaponInfo.num, SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].weaponItem);
                                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID,startWeaponInfo.num,ItemType.Weapon);
                                break;
                            }

                            // Different items: the two entries swap their index values, so each
                            // now sits in the other's block and no counts change.
                            startWeaponInfo.index = targetID;
                            SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index = startID;
                            break;
                            }
                    }
                    break;
                // Equipment follows the same find, merge-or-swap steps on equipList.
                case ItemType.Equip:
                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index)
                        {
                            startEquipInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i];
                            break;
                        }
                    }

                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (targetID == SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index)
                        {
                            if (SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].equipItem.id == startEquipInfo.equipItem.id)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID, startEquipInfo.num, SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].equipItem);
                                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, startEquipInfo.num, ItemType.Equip);
                                break;
                            }

                            startEquipInfo.index = targetID;
                            SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index = startID;
                            break;
                        }
                    }
                    break;
                // Consumables follow the same steps on consumablesList.
                case ItemType.Consumables:
                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList.Count; i++)
                    {
                        if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].index)
                        {
                            startConsumablesInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i];
                            break;
                        }
                    }

                    for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList.Count; i++)
                    {
                        if (targetID == SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].index)
                        {
                            if (SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].consumablesItem.id == startConsumablesInfo.consumablesItem.id)
                            {
                                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID, startConsumablesInfo.num, SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].consumablesItem);
                                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startID, startConsumablesInfo.num, ItemType.Consumables);
                                break;
                            }

                            startConsumablesInfo.index = targetID;
                            SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].index = startID;
                            break;
                        }
                    }
                    break;
            }

            startWeaponInfo = null;
            startEquipInfo = null;
            startConsumablesInfo = null;

            return;
        }

        //点击的为空格
        switch (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().bagType)
        {
            case ItemType.Weapon:
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList.Count; i++)
                {
                    if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i].index)
                    {
                        startWeaponInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.weaponList[i];
                        break;
                    }
                }

                // The full count is added at targetID first, then removed from the old index. For
                // example, 4 swords at block 2 dragged to empty block 7 are added as 4 at block 7,
                // and all 4 are removed from block 2.
                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID, startWeaponInfo.num, startWeaponInfo.weaponItem);
                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startWeaponInfo.index, startWeaponInfo.num, ItemType.Weapon);
                break;
            case ItemType.Equip:
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.equipList.Count; i++)
                {
                    if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i].index)
                    {
                        startEquipInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.equipList[i];
                        break;
                    }
                }

                // Equipment stacks move the same way.
                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID, startEquipInfo.num, startEquipInfo.equipItem);
                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startEquipInfo.index, startEquipInfo.num, ItemType.Equip);
                break;
            case ItemType.Consumables:
                for (int i = 0; i < SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList.Count; i++)
                {
                    if (startID == SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i].index)
                    {
                        startConsumablesInfo = SingletonMono<DataMgr>.GetInstance().playerItemData.consumablesList[i];
                        break;
                    }
                }

                // Consumable stacks move the same way.
                SingletonMono<DataMgr>.GetInstance().AddPlayerItemData(targetID, startConsumablesInfo.num, startConsumablesInfo.consumablesItem);
                SingletonMono<DataMgr>.GetInstance().RemovePlayerItemData(startConsumablesInfo.index, startConsumablesInfo.num, ItemType.Consumables);
                break;
        }

        // Same cleanup as the other paths, so stale entries do not carry into the next drag.
        startWeaponInfo = null;
        startEquipInfo = null;
        startConsumablesInfo = null;
    }
}
