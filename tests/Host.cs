using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's managers are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through example/'s scene builder and gives input as the host does.</summary>
public static class Host
{
    public static void Start()
    {
        foreach (var type in new[] { typeof(BaseManager<UIManager>), typeof(BaseManager<EventCenter>), typeof(BaseManager<PoolMgr>), typeof(BaseManager<ResMgr>) })
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameScene.Boot();
        Engine.Frames(3);
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frames(3);
    }

    public static void Click(Button button)
    {
        button.onClick.Invoke();
        Engine.Frames(3);
    }

    public static InputAction Action(string name) => GameScene.Player.GetComponent<PlayerInput>().actions[name];

    public static void Stick(float x, float y, int frames = 3)
    {
        Action("Move").SetValue(new Vector2(x, y));
        Engine.Frames(frames);
    }

    public static void Press(string action)
    {
        Action(action).Press();
        Engine.Frames(3);
    }

    public static void EndClip()
    {
        GameScene.Player.GetComponent<Animator>().EndState();
        Engine.Frames(3);
    }

    public static PlayerSM Player => GameScene.Player.GetComponent<PlayerSM>();
    public static PlayerState State => Player.playerSM.ActiveState.name;
    public static DataMgr Data => DataMgr.GetInstance();
    public static BagPanel Bag => UIManager.GetInstance().GetPanel<BagPanel>();
    public static EquipPanel Gear => UIManager.GetInstance().GetPanel<EquipPanel>();

    /// <summary>Opens the bag on the tab given by its button (null: the weapon tab it opens on).</summary>
    public static void OpenBag(System.Func<BagPanel, Button> tab = null)
    {
        Key(KeyCode.B);
        if (tab != null) Click(tab(Bag));
    }

    /// <summary>The bag's shown cells, "slot:id xcount" each.</summary>
    public static string Cells()
    {
        var s = new StringBuilder();
        foreach (ItemCell cell in Bag.blockList)
            if (cell.isActive) s.Append($"{cell.blockID}:{cell.itemInfo.id}x{cell.textNum.text} ");
        return s.ToString().Trim();
    }

    /// <summary>The equipment bar's shown cells, the item id or - each.</summary>
    public static string GearCells()
    {
        var s = new StringBuilder();
        foreach (EquipCell cell in Gear.equipList)
            s.Append(cell.isActive ? cell.item.id + " " : "- ");
        return s.ToString().Trim();
    }

    /// <summary>Makes weapon slot 1 a stack of two DaJian, fills every free weapon slot and shows the weapon tab.</summary>
    public static void FillWeaponBag()
    {
        Data.AddPlayerItemData(1, 1, Data.weaponItemDic[2]);
        for (int i = 0; i < 16; i++) Data.AddItemToBag(Data.weaponItemDic[2], 1);
        Click(Bag.btnWeapon);
    }

    public static void Drag(int from, int to) => GameScene.Drag(GameScene.BagCell(from), GameScene.BagCell(to));
}
