/*
 * Locks the cursor and shows the game panel at start, then opens the bag and equip panels together
 * whenever B is pressed.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    private void Start()
    {
        //鼠标锁定功能以及UI初始化
        Cursor.lockState = CursorLockMode.Locked;
        BaseManager<UIManager>.GetInstance().ShowPanel<GamePanel>(true);
    }
    private void Update()
    {
        //背包UI调用
        if (Input.GetKeyDown(KeyCode.B))
        {
            BaseManager<UIManager>.GetInstance().ShowPanel<BagPanel>(true);
            BaseManager<UIManager>.GetInstance().ShowPanel<EquipPanel>(true);
        }
    }
}
