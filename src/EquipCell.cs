/*
 * One slot of the equipment bar: it shows the item equipped for its slot type, records itself in
 * BagMgr while the pointer is over it, and lets the player drag the item back into the bag.
 * EquipPanel fills or clears it through Init and ResetEquip. A drag takes a pooled drag image and
 * moves it with the mouse. On release the image goes back to the pool, EquipBarMgr moves the item
 * via BarToBag, and the bag tab and the whole equipment panel are refreshed so both show the new
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 装备栏格子
/// </summary>
public class EquipCell : MonoBehaviour
{
    /// <summary>
    /// Slot kind; it decides which bag tab a drag refreshes and which equip bar field EquipPanel
    /// reads for this cell.
    /// </summary>
    public EquipType equipType;
    public Image imgEquip;
    public Item item;
    private imgItemTool imgTool;
    /// <summary>
    /// Becomes true only once the sprite has loaded, so a drag begun before the load finishes is
    /// ignored.
    /// </summary>
    public bool isActive = false;

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void Init(Item item)
    {
        // A null item leaves the image and isActive as they were; EquipPanel calls ResetEquip
        // instead in that case.
        this.item = item;
        // 设置内容
        if(this.item != null)
        {
            // 如果装备栏上有装备
            imgEquip.gameObject.SetActive(true);
            BaseManager<ResMgr>.GetInstance().LoadAsync<Sprite>(item.imgRes, (val) =>
            {
                imgEquip.sprite = val;
                isActive = true;
            });
        }
    }

    /// <summary>
    /// 重置装备格子
    /// </summary>
    public void ResetEquip()
    {
        imgEquip.gameObject.SetActive(false);
        imgEquip.sprite = null;
        item = null;
        isActive = false;
    }

    /// <summary>
    /// 进入装备栏格子时设置对应参数
    /// </summary>
    /// <param name="data"></param>
    public void OnEnter(BaseEventData data)
    {
        // isBar and barCell tell BagMgr that the pointer is over this equipment slot, for a drop
        // coming from the bag.
        SingletonMono<BagMgr>.GetInstance().isBar = true;
        // 记录目标格子
        SingletonMono<BagMgr>.GetInstance().barCell = this;
    }

    /// <summary>
    /// 离开装备栏格子时设置对应参数
    /// </summary>
    /// <param name="data"></param>
    public void OnExit(BaseEventData data)
    {
        SingletonMono<BagMgr>.GetInstance().isBar = false;
        // 记录目标格子
        SingletonMono<BagMgr>.GetInstance().barCell = null;
    }

    /// <summary>
    /// 开始拖动装备格子中的道具
    /// </summary>
    /// <param name="data"></param>
    public void StartDrag(BaseEventData data)
    {
        if (isActive)
        {
            // Hiding the slot's image makes the item look lifted out while the drag image follows
            // the mouse.
            imgEquip.gameObject.SetActive(false);
            // Weapon slots open the weapon tab and the four armour slots the equipment tab, so the
            // bag shows the tab the item will land in.
            switch (equipType)
            {
                case EquipType.Weapon:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Weapon);
                    break;
                case EquipType.Head:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Body:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Leg:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Feet:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
            }
            // 设置对应参数
            BaseManager<PoolMgr>.GetInstance().GetObj("UIItem/imgItemTool", (obj) =>
            {
                // The drag image is stored inside the pool callback, so Draging and EndDrag do
                // nothing until it exists.
                imgTool = obj.GetComponent<imgItemTool>();
                imgTool.SetEquipItem(imgEquip.sprite);
                // Parented to the canvas root and rescaled to one so Draging can place it in
                // canvas coordinates.
                obj.transform.SetParent(BaseManager<UIManager>.GetInstance().Canvas.transform);
                obj.transform.localScale = Vector3.one;
            });
        }
    }
    /// <summary>
    /// 拖动当中
    /// </summary>
    /// <param name="data"></param>
    public void Draging(BaseEventData data)
    {
        if (isActive && imgTool != null)
        {
            imgTool.gameObject.transform.localPosition = TransformMgr.ScreenToUIPoint(BaseManager<UIManager>.GetInstance().Canvas, Input.mousePosition);
        }
    }

    /// <summary>
    /// 拖动结束
    /// </summary>
    /// <param name="data"></param>
    public void EndDrag(BaseEventData data)
    {
        if (isActive && imgTool != null)
        {
            // 将移动的参考物体对象回收
            BaseManager<PoolMgr>.GetInstance().PushObj("UIItem/imgItemTool", imgTool.gameObject);
            // Cleared so later drag events on this cell are skipped until a new drag image
            // arrives.
            imgTool = null;
            // 拖动结束 移动物品
            SingletonMono<EquipBarMgr>.GetInstance().BarToBag(this);
            switch (equipType)
            {
                case EquipType.Weapon:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Weapon);
                    break;
                case EquipType.Head:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Body:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Leg:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case EquipType.Feet:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
            }
            // Init re-reads every slot from the player's equip bar data, so this cell shows empty
            // if BarToBag cleared its field.
            BaseManager<UIManager>.GetInstance().GetPanel<EquipPanel>().Init();
        }
    }
}
