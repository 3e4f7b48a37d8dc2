/*
 * Base for UI panels. Awake makes sure a CanvasGroup exists, Start calls the overridable Init, and
 * ShowMe and HideMe set the group's alpha. When fading, Update raises alpha by alphaSpeed per
 * unscaled second up to 1, so at speed 10 a panel fades in in about 0.1 s. Subclasses that
 * override Awake or Start must call base, or the CanvasGroup or Init is skipped.
 */
using UnityEngine;

/// <summary>
/// 面板基类：Start中调用Init，显示时可以淡入
/// </summary>
public class BasePanel : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    //淡入速度（每秒透明度变化）
    private float alphaSpeed = 10;
    private bool isFade;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    protected virtual void Start()
    {
        Init();
    }

    //面板初始化，由子类重写
    public virtual void Init()
    {
    }

    //显示面板，isFade为true时从透明淡入
    public virtual void ShowMe(bool isFade)
    {
        this.isFade = isFade;
        canvasGroup.alpha = isFade ? 0 : 1;
    }

    //隐藏面板
    public virtual void HideMe()
    {
        isFade = false;
        canvasGroup.alpha = 0;
    }

    public virtual void Update()
    {
        // 暂停时也要淡入，所以用不受timeScale影响的时间
        if (isFade && canvasGroup.alpha < 1)
        {
            canvasGroup.alpha = Mathf.Min(1, canvasGroup.alpha + alphaSpeed * Time.unscaledDeltaTime);
        }
    }
}
