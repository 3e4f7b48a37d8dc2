// Stand-in for the PauseMenu sample script that SceneAndURLLoader finds on a child: the menu is
// the object it sits on.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    /// <summary>Turns the menu off and lets game time run again.</summary>
    public void MenuOff()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
