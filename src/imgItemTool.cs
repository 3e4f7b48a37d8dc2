/*
 * The image dragged under the mouse during a bag or equipment drag: SetItem copies a slot's sprite
 * and count text, and SetEquipItem copies only the sprite and hides the text, since equipment
 * slots show no count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 移动信息面板的脚本
/// </summary>
public class imgItemTool : MonoBehaviour
{
    public Image imgItem;
    public TextMeshProUGUI textItem;
    // 设置自身图版内容
    public void SetItem(Sprite sprite,string num)
    {
        imgItem.sprite = sprite;
        textItem.text = num;
    }

    /// <summary>
    /// 设置自身图版内容（装备栏使用）
    /// </summary>
    /// <param name="sprite"></param>
    public void SetEquipItem(Sprite sprite)
    {
        imgItem.sprite = sprite;
        textItem.gameObject.SetActive(false);
    }
}
