/*
 * Handles dropping an item from an equip bar cell onto a bag block, by placing it, stacking it, or
 * swapping it with the bag item there. targetID names the bag block under the drop and must be set
 * by the caller before BarToBag runs; -1 means there is no target and nothing happens. BagPanel's
 * blockList says whether a block is occupied, while the item in it is found by matching targetID
 * against entry indices in the list for the cell's type. All writes go through DataMgr's
 * AddPlayerItemData, RemovePlayerItemData and ChangePlayerEquipBarData.
 */
using UnityEngine;

public class EquipBarMgr:SingletonMono<EquipBarMgr>
{
    /// <summary>
    /// Used directly as an index into blockList, so apart from -1 it must lie within 0 to
    /// blockList.Count - 1.
    /// </summary>
    public int targetID=-1;//目标格子ID
    /// <summary>
    /// Holds the bag entry across its removal so BarToBag can check afterwards whether it is still
    /// in its list; the objects created here are replaced before they are ever read.
    /// </summary>
    private PlayerWeaponInfo startWeaponInfo=new PlayerWeaponInfo();
    private PlayerEquipInfo startEquipInfo=new PlayerEquipInfo();
    private PlayerConsumablesInfo startConsumablesInfo=new PlayerConsumablesInfo();

    //备注说明：涉及到与装备栏相关的操作，直接先移除，再添加。或者不移除，直接覆盖。

    //从装备栏格子到背包格子的逻辑
    public void BarToBag(EquipCell cell)
    {
        if (targetID == -1)//如果ID为-1，则直接返回，不执行其他操作
            return;

        // The five cases share one shape. The armor cases differ from the weapon case only in
        // reading equipList and in swapping only with a bag item for the same equip slot.
        switch (cell.equipType)
        {
            case EquipType.Weapon://武器类型

                //如果目标格子有道具
                if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
                {
                    // Finds the weapon entry at targetID; if no entry has that index, for example
                    // because the block's item lives in another list, the loop ends and nothing
                    // changes.
                    for (int i = 0; i < DataMgr.GetInstance().playerItemData.weaponList.Count; i++)
                    {
                        if (targetID == DataMgr.GetInstance().playerItemData.weaponList[i].index)
                        {
                            // Same id: the bar weapon joins that stack with one more, and the bar
                            // is emptied, which raises SwitchWeapon with null. Ids are compared,
                            // not objects.
                            if (DataMgr.GetInstance().playerItemData.weaponList[i].weaponItem.id == cell.item.id)//如果两者ID相同
                            {
                                //更改背包格子道具数量,同时改变装备栏道具，直接覆盖而不移除
                                DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Weapon);

                            }
                            else//如果两者ID不同
                            {
                                // A stack of more than one keeps its slot, so with every bag block in use
                                // the bar item has nowhere to go and nothing changes.
                                if (DataMgr.GetInstance().playerItemData.weaponList[i].num > 1 && BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                                {
                                    break;
                                }
                                //交换物品格子和装备栏格子
                                DataMgr.GetInstance().ChangePlayerEquipBarData(DataMgr.GetInstance().playerItemData.weaponList[i].weaponItem, EquipType.Weapon);
                                startWeaponInfo = DataMgr.GetInstance().playerItemData.weaponList[i];//保存目标背包格子的信息
                                // Takes one from the stack: count 1 becomes 0 and the entry leaves
                                // the list; count 3 becomes 2 and it stays.
                                DataMgr.GetInstance().RemovePlayerItemData(targetID, 1, ItemType.Weapon);//移除该物品
                                // Stack still exists (count was above 1): the old bar item cannot
                                // share that slot, so it goes to the first inactive bag block.
                                // Block flags come from the UI and can be stale after the change
                                // above; the check above makes sure one is free.
                                if (DataMgr.GetInstance().playerItemData.weaponList.Contains(startWeaponInfo))//判断武器集合中是否仍包含该格子，可能会因为对应背包数量而直接移除
                                {
                                    //向另外一个空的背包格子添加原装备栏武器
                                    for (int j = 0; j < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; j++)
                                    {
                                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].isActive == false)
                                        {
                                            // Example: block 3 held 3 of weapon B and the bar held
                                            // A. Now the bar has B, block 3 has 2 of B, and A goes
                                            // with count 1 to the first inactive block, keyed by
                                            // that block's blockID rather than its position j.
                                            DataMgr.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].blockID, 1, cell.item);
                                            break ;
                                        }
                                    }
                                }
                                else//如果不包含的话，说明该格子已空
                                {
                                    //直接把原装备栏武器放入该格子
                                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                }
                            }
                            // Ends the search once the entry at targetID is handled. When its
                            // count was 1, the steps above make a plain swap: block 3 had B and
                            // the bar had A, and now the bar has B and block 3 has A.
                            break ;
                        }
                    }
                }
                else//如果目标格子没有道具
                {
                    // Empty target block: the weapon is placed at targetID with count 1, and
                    // clearing the bar raises SwitchWeapon with null.
                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                    DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Weapon);

                }            
                break ;

            case EquipType.Head://装备类型-头部
                // The Head case mirrors the weapon case on equipList, the single list that all
                // four armor slots share.
                if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
                {
                    for (int i = 0; i < DataMgr.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (targetID == DataMgr.GetInstance().playerItemData.equipList[i].index)
                        {
                            if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.id == cell.item.id)//如果两者ID相同，直接覆盖，更改装备栏道具
                            {
                                DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Head);
                            }
                            else if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.equipType == (int)EquipType.Head)
                            {
                                // Only a bag item whose equipType is Head reaches this point; a
                                // bag item for another slot fails the test above and nothing
                                // changes.
                                if (DataMgr.GetInstance().playerItemData.equipList[i].num > 1 && BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                                {
                                    break;
                                }
                                DataMgr.GetInstance().ChangePlayerEquipBarData(DataMgr.GetInstance().playerItemData.equipList[i].equipItem, EquipType.Head);
                                startEquipInfo = DataMgr.GetInstance().playerItemData.equipList[i];
                                // Removal uses ItemType.Equip because all armor sits in equipList;
                                // since indices belong to each list, a weapon at the same index is
                                // untouched.
                                DataMgr.GetInstance().RemovePlayerItemData(targetID, 1, ItemType.Equip);
                                // The entry is still present only if its count was above 1, so the
                                // old head item has to go to another block instead of targetID.
                                if (DataMgr.GetInstance().playerItemData.equipList.Contains(startEquipInfo))
                                {                               
                                    for (int j = 0; j < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; j++)
                                    {
                                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].isActive == false)
                                        {
                                            DataMgr.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].blockID, 1, cell.item);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                }
                            }
                            break;
                        }
                    }
                }
                else//如果目标格子没有道具
                {
                    // Empty target: placed the same way as in the weapon case, but clearing an
                    // armor slot raises no event.
                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                    DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Head);
   
                }    
                break;

            case EquipType.Body://装备类型-身体
                // Body, Leg and Feet repeat the Head case, each testing the bag item's equipType
                // against its own slot and clearing only its own bar field.
                if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
                {
                    for (int i = 0; i < DataMgr.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (targetID == DataMgr.GetInstance().playerItemData.equipList[i].index)
                        {
                            if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.id == cell.item.id)
                            {
                                DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Body);
                            }
                            else if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.equipType == (int)EquipType.Body)
                            {
                                if (DataMgr.GetInstance().playerItemData.equipList[i].num > 1 && BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                                {
                                    break;
                                }
                                DataMgr.GetInstance().ChangePlayerEquipBarData(DataMgr.GetInstance().playerItemData.equipList[i].equipItem, EquipType.Body);
                                // startEquipInfo is shared by all four armor cases and means
                                // something only between this assignment and the Contains check
                                // below.
                                startEquipInfo = DataMgr.GetInstance().playerItemData.equipList[i];
                                DataMgr.GetInstance().RemovePlayerItemData(targetID, 1, ItemType.Equip);
                                if (DataMgr.GetInstance().playerItemData.equipList.Contains(startEquipInfo))
                                {
                                    for (int j = 0; j < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; j++)
                                    {
                                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].isActive == false)
                                        {
                                            DataMgr.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].blockID, 1, cell.item);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                }
                            }
                            break;
                        }
                    }
                }
                else//如果目标格子没有道具
                {
                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                    DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Body);
   
                }  
                break;

            case EquipType.Leg://装备类型-腿部
                if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
                {
                    for (int i = 0; i < DataMgr.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (targetID == DataMgr.GetInstance().playerItemData.equipList[i].index)
                        {
                            if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.id == cell.item.id)
                            {
                                DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Leg);
                            }
                            else if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.equipType == (int)EquipType.Leg)
                            {
                                if (DataMgr.GetInstance().playerItemData.equipList[i].num > 1 && BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                                {
                                    break;
                                }
                                // The bar now refers to the same EquipItem object the bag entry
                                // holds, not to a copy of it.
                                DataMgr.GetInstance().ChangePlayerEquipBarData(DataMgr.GetInstance().playerItemData.equipList[i].equipItem, EquipType.Leg);
                                startEquipInfo = DataMgr.GetInstance().playerItemData.equipList[i];
                                DataMgr.GetInstance().RemovePlayerItemData(targetID, 1, ItemType.Equip);
                                if (DataMgr.GetInstance().playerItemData.equipList.Contains(startEquipInfo))
                                {
                                    for (int j = 0; j < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; j++)
                                    {
                                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].isActive == false)
                                        {
                                            DataMgr.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].blockID, 1, cell.item);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                }
                            }
                            break;
                        }
                    }
                }
                else//如果目标格子没有道具
                {
                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                    DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Leg);
                }
                break;

            case EquipType.Feet://装备类型-足部
                if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[targetID].isActive)
                {
                    for (int i = 0; i < DataMgr.GetInstance().playerItemData.equipList.Count; i++)
                    {
                        if (targetID == DataMgr.GetInstance().playerItemData.equipList[i].index)
                        {
                            // Because ids are compared, two item objects loaded separately with
                            // the same id still stack here.
                            if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.id == cell.item.id)
                            {
                                DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Feet);
                            }
                            else if (DataMgr.GetInstance().playerItemData.equipList[i].equipItem.equipType == (int)EquipType.Feet)
                            {
                                if (DataMgr.GetInstance().playerItemData.equipList[i].num > 1 && BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().IsFull())
                                {
                                    break;
                                }
                                DataMgr.GetInstance().ChangePlayerEquipBarData(DataMgr.GetInstance().playerItemData.equipList[i].equipItem, EquipType.Feet);
                                startEquipInfo = DataMgr.GetInstance().playerItemData.equipList[i];
                                DataMgr.GetInstance().RemovePlayerItemData(targetID, 1, ItemType.Equip);
                                if (DataMgr.GetInstance().playerItemData.equipList.Contains(startEquipInfo))
                                {
                                    for (int j = 0; j < BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList.Count; j++)
                                    {
                                        if (BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].isActive == false)
                                        {
                                            DataMgr.GetInstance().AddPlayerItemData(BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().blockList[j].blockID, 1, cell.item);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                                }
                            }
                            break;
                        }
                    }
                }
                else//如果目标格子没有道具
                {
                    // AddPlayerItemData creates an entry at targetID unless one already has that
                    // index, in which case that entry's count rises instead.
                    DataMgr.GetInstance().AddPlayerItemData(targetID, 1, cell.item);
                    DataMgr.GetInstance().ChangePlayerEquipBarData(null, EquipType.Feet);
   
                }  
                break;
        }
    }
    
}
