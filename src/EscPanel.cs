/*
 * Pause menu: opening it stops scaled time and frees the cursor; the close button relocks the
 * cursor, hides the panel and resumes time at scale 1, and the quit button exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停界面
/// </summary>
public class EscPanel : BasePanel
{
    public Button btnClose;
    public Button btnQuit;
    public override void Init()
    {
        Time.timeScale = 0;
        Cursor.lockState = CursorLockMode.None;
        btnClose.onClick.AddListener(() =>
        {
            Cursor.lockState = CursorLockMode.Locked;
            BaseManager<UIManager>.GetInstance().HidePanel<EscPanel>();
            Time.timeScale = 1;
        });
        btnQuit.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }
}
