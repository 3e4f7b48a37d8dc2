/*
 * One slot of the bag grid: it shows an item's sprite and count, reports itself to BagMgr and
 * EquipBarMgr as the drop target while hovered, and lets the player drag its item. A drag takes a
 * pooled drag image, records this cell as the start in BagMgr and moves the image with the mouse.
 * On release the image returns to the pool, BagMgr.ChangeItem moves the item between the start and
 * target cells, and the bag tab and equipment bar are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ItemCell : MonoBehaviour
{
    /// <summary>
    /// ID passed to BagMgr and EquipBarMgr as the start or target of a move.
    /// </summary>
    public int blockID;
    public Image imgItem;
    public TextMeshProUGUI textNum;
    public Item itemInfo;
    private imgItemTool imgTool; 
    public bool isActive = false;

    void Start()
    {
        
    }

    /// <summary>
    /// 设置格子
    /// </summary>
    /// <param name="itemInfo"></param>
    public void SetBlock(Item itemInfo,int num)
    {
        // A count of zero or less hides the slot and marks it inactive but keeps the previous
        // itemInfo and sprite.
        if(num <= 0)
        {
            imgItem.gameObject.SetActive(false);
            textNum.gameObject.SetActive(false);
            isActive = false;
            return;
        }
        // 将待激活状态设置为true
        isActive = true;
        // isActive is already true before the sprite loads, so the slot counts as filled at once
        // and a drag can start before the sprite and count appear.
        this.itemInfo = itemInfo;
        imgItem.gameObject.SetActive(true);
        textNum.gameObject.SetActive(true);
        BaseManager<ResMgr>.GetInstance().LoadAsync<Sprite>(itemInfo.imgRes, (val) =>
        {
            imgItem.sprite = val;
            // The count text arrives with the sprite: num 3 shows "3" once the load completes.
            textNum.text = num.ToString();
        });
    }
    /// <summary>
    /// 设置格子为空
    /// </summary>
    public void ResetBlock()
    {
        imgItem.sprite = null;
        textNum.text = null;
        itemInfo = null;
        imgItem.gameObject.SetActive(false);
        textNum.gameObject.SetActive(false);
        isActive = false;
    }
    /// <summary>
    /// 进入格子时记录格子信息
    /// </summary>
    public void OnEnter(BaseEventData data)
    {
        // 记录目标格子ID
        SingletonMono<BagMgr>.GetInstance().SetTargetID(blockID);
        // Both managers get the same target, so a drag from the equipment bar can also end on this
        // slot.
        SingletonMono<EquipBarMgr>.GetInstance().targetID = blockID;
    }

    /// <summary>
    /// 离开格子清零
    /// </summary>
    /// <param name="data"></param>
    public void OnExit(BaseEventData data)
    {
        // -1 marks that no bag slot is under the pointer.
        SingletonMono<BagMgr>.GetInstance().SetTargetID(-1);
        SingletonMono<EquipBarMgr>.GetInstance().targetID = -1;
    }

    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="data"></param>
    public void StartDrag(BaseEventData data)
    {
        if (isActive)
        {
            imgItem.gameObject.SetActive(false);
            textNum.gameObject.SetActive(false);
            // 设置对应参数
            BaseManager<PoolMgr>.GetInstance().GetObj("UIItem/imgItemTool", (obj) =>
            {
                // The start ID is recorded in this callback together with the drag image, so
                // Draging and EndDrag skip until both exist.
                imgTool = obj.GetComponent<imgItemTool>();
                imgTool.SetItem(imgItem.sprite, textNum.text);
                obj.transform.SetParent(BaseManager<UIManager>.GetInstance().Canvas.transform);
                // SetParent keeps world scale by changing local scale, so it is set back to one.
                obj.transform.localScale = Vector3.one;
                // 记录目标格子
                SingletonMono<BagMgr>.GetInstance().SetStartID(blockID);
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
            imgTool.gameObject.transform.localPosition = TransformMgr.ScreenToUIPoint(BaseManager<UIManager>.GetInstance().Canvas,Input.mousePosition);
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
            BaseManager<PoolMgr>.GetInstance().PushObj("UIItem/imgItemTool",imgTool.gameObject);
            imgTool = null;
            // 拖动结束 移动物品
            SingletonMono<BagMgr>.GetInstance().ChangeItem();
            SingletonMono<BagMgr>.GetInstance().SetStartID(-1);
            // Each item type refreshes its own tab; any other value skips the refresh.
            switch ((ItemType)itemInfo.itemType)
            {
                case ItemType.Weapon:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Weapon);
                    break;
                case ItemType.Equip:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Equip);
                    break;
                case ItemType.Consumables:
                    BaseManager<UIManager>.GetInstance().GetPanel<BagPanel>().RefreshPanel(ItemType.Consumables);
                    break;
            }
            // The equipment bar is re-read from data after every bag move.
            BaseManager<UIManager>.GetInstance().GetPanel<EquipPanel>().InitEquipBar();
        }
    }
}
