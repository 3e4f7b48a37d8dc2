/*
 * Holds the item tables read from binary data together with the player's bag and equip bar state,
 * and changes that state for other scripts. Start fills three id-keyed lookups from BinaryDataMgr,
 * loads the saved PlayerItemData, then seeds items into the bag and puts four armor pieces on the
 * bar. The bag is three lists, one per item type, whose entries carry a slot index that is unique
 * only within its own list. AddPlayerItemData stacks onto the entry with a given index,
 * AddItemToBag takes the lowest unused index, and both create entries through
 * AddNewPlayerItemData. A weapon pickup arrives as an event and goes through AddItemToBag.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataMgr:SingletonMono<DataMgr>
{
    #region 引用数据
    //武器信息字典
    public Dictionary<int,WeaponItem> weaponItemDic;
    //装备信息字典
    public Dictionary<int, EquipItem> equipItemDic;
    //消耗品信息字典
    public Dictionary<int, ConsumablesItem> consumablesItemDic;
    #endregion

    /// <summary>
    /// Null until Start loads it, and every method below writes into it, so none of them may run
    /// before Start; it holds weaponList, equipList, consumablesList and playerEquipBar.
    /// </summary>
    public PlayerItemData playerItemData;

    /// <summary>
    /// The tables must be read before the seeding calls, which look items up by fixed ids 1 to 4; a
    /// missing key makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private void Start()
    {
        //初始化静态资源数据对象
        weaponItemDic = BinaryDataMgr.Instance.GetTable<WeaponItemContainer>().dataDic;
        equipItemDic = BinaryDataMgr.Instance.GetTable<EquipItemContainer>().dataDic;
        consumablesItemDic = BinaryDataMgr.Instance.GetTable<ConsumablesItemContainer>().dataDic;

        //获取玩家信息数据
        playerItemData = BinaryDataMgr.Instance.Load<PlayerItemData>("PlayerItemData");

        //向背包数据中添加测试所用数据
        AddPlayerItemData(0,10,weaponItemDic[1]);
        AddPlayerItemData(5, 1, weaponItemDic[2]);
        AddPlayerItemData(6, 2, weaponItemDic[1]);

        AddPlayerItemData(0, 5, equipItemDic[1]);
        AddPlayerItemData(1, 4, equipItemDic[2]);
        AddPlayerItemData(2, 3, equipItemDic[3]);
        AddPlayerItemData(3, 5, equipItemDic[4]);

        AddPlayerItemData(0, 1, consumablesItemDic[1]);
        AddPlayerItemData(1, 2, consumablesItemDic[3]);
        AddPlayerItemData(2, 3, consumablesItemDic[2]);

        //向装备栏中添加测试所用数据
        ChangePlayerEquipBarData(equipItemDic[1], EquipType.Head);
        ChangePlayerEquipBarData(equipItemDic[2], EquipType.Body);
        ChangePlayerEquipBarData(equipItemDic[3], EquipType.Leg);
        ChangePlayerEquipBarData(equipItemDic[4], EquipType.Feet);
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable with the same method group, so a
        // disabled manager receives no pickups.
        BaseManager<EventCenter>.GetInstance().AddEventListener<WeaponBase>("PickUpWeapon", PickUpWeapon);
    }

    private void OnDisable()
    {
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<WeaponBase>("PickUpWeapon", PickUpWeapon);
    }

    //拾取武器：放入背包，标记为已持有并隐藏，清除拾取提示
    public void PickUpWeapon(WeaponBase weapon)
    {
        // Count is 1 and the slot is the lowest unused weapon index, so picking up a weapon
        // already in the bag makes a second entry instead of stacking.
        AddItemToBag(weapon.weaponInfo, 1);
        // The scene weapon is marked as taken and then hidden; the two events after that clear the
        // interaction state tied to it.
        weapon.isEquiping = true;
        weapon.gameObject.SetActive(false);
        BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeInteractive", false);
        // The null is cast so that the generic EventTrigger<WeaponBase> overload is chosen and
        // listeners of that event get a typed null.
        BaseManager<EventCenter>.GetInstance().EventTrigger("ChangeWeaponBaseVal", null as WeaponBase);
    }

    //向背包数据中添加内容
    public void AddPlayerItemData(int index, int num, Item itemInfo)
    {
        // Stays true until a slot with this index is found.
        bool notFound = true;//当前物品是否不存在

        // Entries are matched by slot index only: the item already at that index is not compared,
        // so adding a different item at an occupied index just raises that entry's count. Example:
        // weaponList holds index 5 with count 1; adding (5, 2) makes it 3, while adding (7, 2)
        // creates a new entry at 7. An itemType outside the three cases changes nothing.
        switch ((ItemType)itemInfo.itemType)
        {
            case ItemType.Weapon://武器类型
                for (int i = 0; i < playerItemData.weaponList.Count; i++)
                {
                    if (playerItemData.weaponList[i].index==index)
                    {
                        notFound = false;
                        //遍历查找存在的对应背包格子
                        playerItemData.weaponList[i].num += num;
                        break;
                    }
                }
                //如果不存在背包格子
                if (notFound)
                {
                    //就创建新的格子
                    AddNewPlayerItemData(index, num, itemInfo);
                }
                break;

            case ItemType.Equip://装备类型
                for (int i = 0; i < playerItemData.equipList.Count; i++)
                {
                    if (playerItemData.equipList[i].index == index)
                    {
                        notFound = false;
                        //遍历查找存在的对应背包格子
                        playerItemData.equipList[i].num += num;
                        break;
                    }
                }
                //如果不存在背包格子
                if (notFound)
                {
                    //就创建新的格子
                    AddNewPlayerItemData(index, num, itemInfo);
                }
                break;

            case ItemType.Consumables://消耗品类型
                for (int i = 0; i < playerItemData.consumablesList.Count; i++)
                {
                    if (playerItemData.consumablesList[i].index == index)
                    {
                        notFound = false;
                        //遍历查找存在的对应背包格子
                        playerItemData.consumablesList[i].num += num;
                        break;
                    }
                }
                //如果不存在背包格子
                if (notFound)
                {
                    //就创建新的格子
                    AddNewPlayerItemData(index, num, itemInfo);
                }
                break;
        }
    }

    //从背包数据中减少物品
    public void RemovePlayerItemData(int index,int num,ItemType itemType)
    {
        // Subtracts num from the entry with this index and drops the entry once its count reaches
        // zero or below, so no entry keeps a non-positive count. Example: count 3 minus 1 leaves
        // 2; count 1 minus 1 removes it. An index with no entry is ignored. Returning right after
        // the match means the loop never continues over a list it has just shortened.
        switch(itemType)
        {
            case ItemType.Weapon://武器类型
                for (int i = 0; i < playerItemData.weaponList.Count; i++)
                {
                    if (playerItemData.weaponList[i].index == index)
                    {
                        playerItemData.weaponList[i].num -= num;
                        if (playerItemData.weaponList[i].num <= 0)
                        {
                            playerItemData.weaponList.Remove(playerItemData.weaponList[i]);
                        }
                        return;
                    }
                }
                break;

            case ItemType.Equip://装备类型
                for (int i = 0; i < playerItemData.equipList.Count; i++)
                {
                    if (playerItemData.equipList[i].index == index)
                    {
                        playerItemData.equipList[i].num -= num;
                        if (playerItemData.equipList[i].num <= 0)
                        {
                            playerItemData.equipList.Remove(playerItemData.equipList[i]);
                        }
                        return;
                    }
                }
                break;

            case ItemType.Consumables://消耗品类型  
                for (int i = 0; i < playerItemData.consumablesList.Count; i++)
                {
                    if (playerItemData.consumablesList[i].index == index)
                    {
                        playerItemData.consumablesList[i].num -= num;
                        if (playerItemData.consumablesList[i].num <= 0)
                        {
                            playerItemData.consumablesList.Remove(playerItemData.consumablesList[i]);
                        }
                        return;
                    }
                }
                break;
        }
    }

    //添加新的背包数据格子
    private void AddNewPlayerItemData(int index,int num,Item itemInfo)
    {
        // Appends without looking for an existing entry at that index, so callers either search
        // first (AddPlayerItemData) or pick an unused index (AddItemToBag). The as casts give null
        // when itemType disagrees with the object's actual class.
        switch ((ItemType)itemInfo.itemType)
        {
            case ItemType.Weapon:
                //创建新的背包格子
                PlayerWeaponInfo playerWeaponInfo = new PlayerWeaponInfo();
                playerWeaponInfo.weaponItem = itemInfo as WeaponItem;
                playerWeaponInfo.num = num;
                playerWeaponInfo.index = index;
                //加入背包数据中
                playerItemData.weaponList.Add(playerWeaponInfo);
                break;

            case ItemType.Equip:
                //创建新的背包格子
                PlayerEquipInfo playerEquipInfo = new PlayerEquipInfo();
                playerEquipInfo.equipItem = itemInfo as EquipItem;
                playerEquipInfo.num = num;
                playerEquipInfo.index = index;
                //加入背包数据中
                playerItemData.equipList.Add(playerEquipInfo);
                break;

            case ItemType.Consumables:
                //创建新的背包格子
                PlayerConsumablesInfo playerConsumablesInfo = new PlayerConsumablesInfo();
                playerConsumablesInfo.consumablesItem = itemInfo as ConsumablesItem;
                playerConsumablesInfo.num = num;
                playerConsumablesInfo.index = index;
                //加入背包数据中
                playerItemData.consumablesList.Add(playerConsumablesInfo);
                break;
        }

    }

    //更改玩家装备栏数据
    public void ChangePlayerEquipBarData(Item item,EquipType equipType)
    {
        // A null item clears the slot. Only the weapon slot raises SwitchWeapon, carrying the new
        // WeaponItem or null. An item whose class does not fit the slot's cast is stored as null.
        switch (equipType)
        {
            case EquipType.Weapon://武器类型
                if (item == null)//为空则清空装备栏
                {
                    playerItemData.playerEquipBar.weaponBar = null;
                    BaseManager<EventCenter>.GetInstance().EventTrigger<WeaponItem>("SwitchWeapon", item as WeaponItem);
                    return;
                }
                playerItemData.playerEquipBar.weaponBar = item as WeaponItem;
                BaseManager<EventCenter>.GetInstance().EventTrigger<WeaponItem>("SwitchWeapon", item as WeaponItem);
                break;
            case EquipType.Head://装备类型-头部
                if (item == null)//为空则清空装备栏
                {
                    playerItemData.playerEquipBar.headBar = null;
                    return;
                }
                playerItemData.playerEquipBar.headBar = item as EquipItem;
                break;

            case EquipType.Body://装备类型-身体
                if (item == null)//为空则清空装备栏
                {
                    playerItemData.playerEquipBar.bodyBar = null;
                    return;
                }
                playerItemData.playerEquipBar.bodyBar = item as EquipItem;
                break;

            case EquipType.Leg://装备类型-腿部
                if (item == null)//为空则清空装备栏
                {
                    playerItemData.playerEquipBar.legBar = null;
                    return;
                }
                playerItemData.playerEquipBar.legBar = item as EquipItem;
                break;

            case EquipType.Feet://装备类型-足部
                if (item == null)//为空则清空装备栏
                {
                    playerItemData.playerEquipBar.feetBar = null;
                    return;
                }
                playerItemData.playerEquipBar.feetBar = item as EquipItem;
                break;
        }
    }

    //向背包中添加物品(自动添加一个新格子)
    public void AddItemToBag(Item itemInfo, int num)
    {
        // Never stacks: for each j from 0 to 15 it checks whether any entry in that type's list
        // already uses j, and the first unused j gets a new entry. Example: weapon indices {0, 5,
        // 6} give j = 1. When 0 to 15 are all in use, nothing is added. The cost is up to 16
        // passes over the list.
        bool canAdd=false;//用于判断各个格子是否有对应物品，是则不添加，否则反之

        //根据不同的物品类型进行操作
        switch ((ItemType)itemInfo.itemType)
        {
            case ItemType.Weapon://武器类型
                for (int j = 0; j < 16; j++)//遍历16个格子
                {
                    canAdd = true;//首先设置为true    
                    for (int i = 0; i < playerItemData.weaponList.Count; i++)//遍历武器列表
                    {
                        if (j == playerItemData.weaponList[i].index)//检查格子中是否有物品
                        {
                            //如果有，则设为false
                            canAdd = false;
                            break;
                        }
                    }
                    //如果为true，说明该格子中无物品，可以添加新的物品
                    if (canAdd)
                    {
                        AddNewPlayerItemData(j, num, itemInfo);
                        break;
                    }
                }              
                break;

            case ItemType.Equip://装备类型
                for (int j = 0; j < 16; j++ )
                {
                    canAdd = true;
                    for (int i = 0; i < playerItemData.equipList.Count; i++)
                    {
                        if (j == playerItemData.equipList[i].index)
                        {
                            canAdd = false;
                            break;
                        }
                    }
                    if (canAdd)
                    {
                        AddNewPlayerItemData(j, num, itemInfo);
                        break;
                    }
                }
                break;

            case ItemType.Consumables://消耗品类型
                for (int j = 0; j < 16; j++)
                {                
                    canAdd = true;
                    for (int i = 0; i < playerItemData.consumablesList.Count; i++)
                    {
                        if (j == playerItemData.consumablesList[i].index)
                        {
                            canAdd = false;
                            break;
                        }
                    }
                    if (canAdd)
                    {
                        AddNewPlayerItemData(j, num, itemInfo);
                        break;
                    }
                }
                break;
        }
    }
}
