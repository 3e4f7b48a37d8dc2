/*
 * Panel registry. The constructor instantiates UI/Canvas once and keeps it across scene loads. The
 * prefab "UI/" plus the panel's class name is created under the canvas on the first ShowPanel and
 * cached under that name. HidePanel destroys the panel and drops it from the cache, so the next
 * ShowPanel builds a fresh copy whose Start runs Init again. GetPanel returns only cached panels,
 * so any panel not currently shown reads as null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理器：面板来自预设体"UI/"+面板类名，放在跨场景保留的画布下
/// </summary>
public class UIManager : BaseManager<UIManager>
{
    public RectTransform Canvas;
    private Dictionary<string, BasePanel> panelDic = new Dictionary<string, BasePanel>();

    public UIManager()
    {
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>("UI/Canvas"));
        Canvas = obj.transform as RectTransform;
        Object.DontDestroyOnLoad(obj);
    }

    //显示面板，第一次显示时创建
    public void ShowPanel<T>(bool isFade) where T : BasePanel
    {
        string panelName = typeof(T).Name;
        if (!panelDic.ContainsKey(panelName))
        {
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>("UI/" + panelName));
            obj.transform.SetParent(Canvas, false);
            // The panel component must sit on the prefab's root object, as the GameScene prefabs
            // put it.
            panelDic.Add(panelName, obj.GetComponent<T>());
        }
        panelDic[panelName].ShowMe(isFade);
    }

    //隐藏并销毁面板，下次显示时会重新创建并执行Init
    public void HidePanel<T>() where T : BasePanel
    {
        string panelName = typeof(T).Name;
        if (panelDic.ContainsKey(panelName))
        {
            panelDic[panelName].HideMe();
            Object.Destroy(panelDic[panelName].gameObject);
            panelDic.Remove(panelName);
        }
    }

    //得到显示中的面板，没有时为null
    public T GetPanel<T>() where T : BasePanel
    {
        string panelName = typeof(T).Name;
        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName] as T;
        }
        return null;
    }
}
