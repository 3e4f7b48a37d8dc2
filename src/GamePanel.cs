/*
 * Draws the health and stamina bars and animates a trailing fade bar behind each. Init reads the
 * bar sizes from the layout, and event handlers registered in OnEnable resize bars to a fraction
 * of those widths when the player's values or maxima change. Update shrinks each fade bar toward
 * its bar at a set speed when the value drops and snaps it up when the value rises.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 游戏界面
/// </summary>
public class GamePanel : BasePanel
{
    #region 生命值界面
    [Header("生命值")]
    public Image imgHealthBK;
    public Image imgMaxHealth;
    public Image imgHealth;
    public Image imgFadeHealth;
    public float healthFadeSpeed;
    private Vector2 nowHealthFadeSpace;
    /// <summary>
    /// Background width is the unit for maximum changes, while maxHealthWidth is the current full
    /// width that health fractions scale.
    /// </summary>
    private float healthBaseWidth;
    private float maxHealthWidth;
    private float maxHealthHeight;
    #endregion
    #region 耐力值界面
    [Header("耐力值")]
    public Image imgBlueBK;
    public Image imgMaxBlue;
    public Image imgBlue;
    public Image imgFadeBlue;
    public float blueFadeSpeed;
    private Vector2 nowBlueFadeSpace;
    private float blueBaseWidth;
    private float maxBlueWidth;
    private float maxBlueHeight;
    #endregion
    #region 公共函数
    /// <summary>
    /// Handlers scale by the widths read here; before Init runs they are zero, so any bar they
    /// resize would collapse to zero width.
    /// </summary>
    public override void Init()
    {
        // 初始化生命值信息
        healthBaseWidth = imgHealthBK.rectTransform.sizeDelta.x;
        maxHealthWidth = imgMaxHealth.rectTransform.sizeDelta.x;
        maxHealthHeight = imgMaxHealth.rectTransform.sizeDelta.y;
        // The fade bars start at full width, matching full health and stamina bars.
        nowHealthFadeSpace.x = maxHealthWidth;
        nowHealthFadeSpace.y = maxHealthHeight;
        // 初始化耐力栏信息
        blueBaseWidth = imgBlueBK.rectTransform.sizeDelta.x;
        maxBlueWidth = imgMaxBlue.rectTransform.sizeDelta.x;
        maxBlueHeight = imgMaxBlue.rectTransform.sizeDelta.y;
        nowBlueFadeSpace.x = maxBlueWidth;
        nowBlueFadeSpace.y = maxBlueHeight;
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable with the same methods, so a disabled
    /// panel gets no updates.
    /// </summary>
    private void OnEnable()
    {
        // 注册生命值改变事件
        BaseManager<EventCenter>.GetInstance().AddEventListener<float>("HealthChange", ChangeHealthUI);
        // 注册耐力值改变事件
        BaseManager<EventCenter>.GetInstance().AddEventListener<float>("BlueChange", ChangeBlueUI);
        // 注册血量器上限改变事件
        BaseManager<EventCenter>.GetInstance().AddEventListener<float>("MaxHealthChange", ChangeMaxHealthUI);
        // 注册耐力值上限改变事件
        BaseManager<EventCenter>.GetInstance().AddEventListener<float>("MaxBlueChange", ChangeMaxBlueUI);
    }

    private void OnDisable()
    {
        // 取消注册生命值改变事件
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<float>("HealthChange", ChangeHealthUI);
        // 取消注册耐力值改变事件
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<float>("BlueChange", ChangeBlueUI);
        // 取消注册血量器上限改变事件
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<float>("MaxHealthChange", ChangeMaxHealthUI);
        // 取消注册耐力值上限改变事件
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<float>("MaxBlueChange", ChangeMaxBlueUI);
    }

    public override void Update()
    {
        base.Update();
        // 处理血量器减少时的幕布效果
        if (imgFadeHealth.rectTransform.sizeDelta.x > imgHealth.rectTransform.sizeDelta.x) 
        {
            // Example: max width 200 and health 0.5 make the bar 100 wide; with healthFadeSpeed
            // 100 the fade bar needs about one second to catch up. The last step may dip below the
            // bar, and the next frame's else branch lifts it back. Time.deltaTime is 0 while time
            // scale is 0, so the fade stalls while the bag or pause menu is open.
            nowHealthFadeSpace.x -= healthFadeSpeed * Time.deltaTime;
            imgFadeHealth.rectTransform.sizeDelta = nowHealthFadeSpace;
        }
        // 处理血量器增加时的幕布效果
        else if (imgFadeHealth.rectTransform.sizeDelta.x < imgHealth.rectTransform.sizeDelta.x)
        {
            // On a rise the fade bar jumps straight to the new width, so gains show no trail.
            nowHealthFadeSpace.x = imgHealth.rectTransform.sizeDelta.x;
            imgFadeHealth.rectTransform.sizeDelta = nowHealthFadeSpace;
        }
        // 处理耐力值器减少时的幕布效果
        if (imgFadeBlue.rectTransform.sizeDelta.x > imgBlue.rectTransform.sizeDelta.x)
        {
            nowBlueFadeSpace.x -= blueFadeSpeed * Time.deltaTime;
            imgFadeBlue.rectTransform.sizeDelta = nowBlueFadeSpace;
        }
        // 处理耐力值器增加时的幕布效果
        else if (imgFadeBlue.rectTransform.sizeDelta.x < imgBlue.rectTransform.sizeDelta.x)
        {
            nowBlueFadeSpace.x = imgBlue.rectTransform.sizeDelta.x;
            imgFadeBlue.rectTransform.sizeDelta = nowBlueFadeSpace;
        }
        // R sends health 0.5 and stamina 0.4 through the same events the game uses; Q sends 1 for
        // both.
        if (Input.GetKeyDown(KeyCode.R))
        {
            BaseManager<EventCenter>.GetInstance().EventTrigger("HealthChange", 0.5f);
            BaseManager<EventCenter>.GetInstance().EventTrigger("BlueChange", 0.4f);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            BaseManager<EventCenter>.GetInstance().EventTrigger("HealthChange", 1f);
            BaseManager<EventCenter>.GetInstance().EventTrigger("BlueChange", 1f);
        }
    }
    #endregion
    #region 响应函数
    /// <summary>
    /// 改变主角血量显示
    /// </summary>
    /// <param name="val"></param>
    public void ChangeHealthUI(float val)
    {
        // 主角血量减少时直接改变血量体积
        imgHealth.rectTransform.sizeDelta = new Vector2(maxHealthWidth * val, maxHealthHeight);
    }

    /// <summary>
    /// 改变主角耐力值显示
    /// </summary>
    /// <param name="val"></param>
    public void ChangeBlueUI(float val)
    {
        // 主角耐力减少时直接改变耐力体积
        imgBlue.rectTransform.sizeDelta = new Vector2(maxBlueWidth * val, maxBlueHeight);
    }
    /// <summary>
    /// 改变最大血量上限显示
    /// </summary>
    /// <param name="val"></param>
    public void ChangeMaxHealthUI(float val)
    {
        // 主角最大血量增加大减少时直接改变血量体积
        imgMaxHealth.rectTransform.sizeDelta = new Vector2(healthBaseWidth * val, maxHealthHeight);
        // Storing the new width makes the next HealthChange scale to the new maximum; the health
        // bar keeps its width until then. Example: base 200 and val 1.5 give a 300-wide max bar,
        // so a later 0.5 makes health 150 wide.
        maxHealthWidth = imgMaxHealth.rectTransform.sizeDelta.x;
    }

    /// <summary>
    /// 改变最大耐力值上限显示
    /// </summary>
    /// <param name="val"></param>
    public void ChangeMaxBlueUI(float val)
    {
        // 主角最大耐力值增加大减少时直接改变耐力值体积
        imgMaxBlue.rectTransform.sizeDelta = new Vector2(blueBaseWidth * val, maxBlueHeight);
        // As for health, later BlueChange fractions scale to this new width.
        maxBlueWidth = imgMaxBlue.rectTransform.sizeDelta.x;
    }

    #endregion
}
