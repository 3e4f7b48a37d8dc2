/*
 * Sets up the game the way the editor's assets would. Boot calls Engine.Reset, registers a setup
 * callback for each prefab path, hands Build to Engine.buildScene and then loads the scene named
 * Name. Build fills only that scene: the manager object, the camera, the player with its input
 * actions and animator hooks, the two weapons, and the camera-switch, reset and loader objects. It
 * stores the objects the command loop needs in the public static fields. Drag replays a drag on
 * the bag or gear cells by calling their pointer handlers directly, with frames run between the
 * steps.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what Unity's editor assets would: registers the prefabs, builds the scene "Game" (any
/// other scene name is an empty scene) and sends the pointer events of a drag.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Build compares the loaded scene name against this, so a scene with any other name gets none
    /// of the objects below.
    /// </summary>
    public const string Name = "Game";
    /// <summary>
    /// Build sets these and Program's commands read them. They stay null until the Game scene has
    /// been built, and each later build overwrites them.
    /// </summary>
    public static GameObject Player, TaiDao, DaJian, Switcher, Reset, Loader, MenuLoader;

    /// <summary>Starts the game as Unity would: prefabs registered, then the first scene loaded.</summary>
    public static void Boot()
    {
        Engine.Reset();
        // Prefabs are registered and buildScene is set before LoadScene, because Build itself
        // calls Resources.Load for UI/Menu during that first load.
        RegisterPrefabs();
        Engine.buildScene = Build;
        SceneManager.LoadScene(Name);
    }

    static void RegisterPrefabs()
    {
        // UIManager instantiates this canvas once and parents every panel under it.
        // TransformMgr.ScreenToUIPoint subtracts this position from a screen point.
        Engine.Prefab("UI/Canvas", root => root.transform.position = new Vector3(960, 540, 0));
        // The bars are added background first, then max, fade and current, so the later siblings
        // draw on top. Program.Show prints each bar's sizeDelta.x as its value.
        Engine.Prefab("UI/GamePanel", root =>
        {
            var panel = root.AddComponent<GamePanel>();
            panel.imgHealthBK = Bar(root, "HealthBK", 300, 20);
            panel.imgMaxHealth = Bar(root, "MaxHealth", 300, 20);
            panel.imgFadeHealth = Bar(root, "FadeHealth", 300, 20);
            panel.imgHealth = Bar(root, "Health", 300, 20);
            panel.healthFadeSpeed = 150;
            panel.imgBlueBK = Bar(root, "BlueBK", 200, 15);
            panel.imgMaxBlue = Bar(root, "MaxBlue", 200, 15);
            panel.imgFadeBlue = Bar(root, "FadeBlue", 200, 15);
            panel.imgBlue = Bar(root, "Blue", 200, 15);
            panel.blueFadeSpeed = 100;
        });
        Engine.Prefab("UI/BagPanel", root =>
        {
            var panel = root.AddComponent<BagPanel>();
            // Sixteen cells, each with blockID equal to its index, so BagCell(i) can index
            // blockList directly with 0 to 15.
            for (int i = 0; i < 16; i++)
            {
                var cell = Child(root, "Cell" + i).AddComponent<ItemCell>();
                cell.blockID = i;
                cell.imgItem = Child(cell.gameObject, "Img").AddComponent<Image>();
                cell.textNum = Child(cell.gameObject, "Num").AddComponent<TextMeshProUGUI>();
                panel.blockList.Add(cell);
            }
            panel.btnClose = Child(root, "BtnClose").AddComponent<Button>();
            panel.btnWeapon = Child(root, "BtnWeapon").AddComponent<Button>();
            panel.btnEquip = Child(root, "BtnEquip").AddComponent<Button>();
            panel.btnConsumables = Child(root, "BtnConsumables").AddComponent<Button>();
        });
        Engine.Prefab("UI/EquipPanel", root =>
        {
            var panel = root.AddComponent<EquipPanel>();
            // One cell per EquipType value in declaration order (Weapon 0 through Feet 4), which
            // lets GearCell index equipList by the enum's int value.
            foreach (EquipType type in Enum.GetValues(typeof(EquipType)))
            {
                var cell = Child(root, type + "Cell").AddComponent<EquipCell>();
                cell.equipType = type;
                cell.imgEquip = Child(cell.gameObject, "Img").AddComponent<Image>();
                panel.equipList.Add(cell);
            }
        });
        Engine.Prefab("UI/EscPanel", root =>
        {
            var panel = root.AddComponent<EscPanel>();
            panel.btnClose = Child(root, "BtnClose").AddComponent<Button>();
            panel.btnQuit = Child(root, "BtnQuit").AddComponent<Button>();
        });
        Engine.Prefab("UIItem/imgItemTool", root =>
        {
            var tool = root.AddComponent<imgItemTool>();
            tool.imgItem = Child(root, "Img").AddComponent<Image>();
            tool.textItem = Child(root, "Num").AddComponent<TextMeshProUGUI>();
        });
        // MenuSceneLoader gets this prefab through Resources.Load in Build, and Program.Show
        // counts its clones by the name "Menu(Clone)".
        Engine.Prefab("UI/Menu", root => Child(root, "Title").AddComponent<Text>().text = "Menu");
    }

    /// <summary>
    /// Passing false to SetParent keeps the child's local values as created, so the child starts at
    /// the parent's origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Show prints sizeDelta.x, so a freshly built health bar reads 300 and a stamina bar reads
    /// 200.
    /// </summary>
    static Image Bar(GameObject parent, string name, float width, float height)
    {
        var image = Child(parent, name).AddComponent<Image>();
        image.rectTransform.sizeDelta = new Vector2(width, height);
        return image;
    }

    /// <summary>
    /// Runs on every scene load. Only the Game scene gets objects; any other scene stays empty.
    /// </summary>
    static void Build(string name)
    {
        if (name != Name) return;
        // Main, DataMgr, BagMgr and EquipBarMgr all live on this one manager object.
        var manager = new GameObject("Manager");
        manager.AddComponent<Main>();
        manager.AddComponent<DataMgr>();
        manager.AddComponent<BagMgr>();
        manager.AddComponent<EquipBarMgr>();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 2, -5);

        Player = new GameObject("Player");
        Player.tag = "Player";
        Player.transform.position = new Vector3(0, 2, 0);
        // Program passes this CharacterController as the other collider to Engine.TriggerEnter and
        // TriggerExit for the weapon pickup triggers.
        Player.AddComponent<CharacterController>();
        var input = Player.AddComponent<PlayerInput>();
        // These five names are the ones Program's stick, press and release commands look up
        // through PlayerInput.actions.
        foreach (string action in new[] { "Move", "Run", "Roll", "Fire", "GetWeapon" }) input.actions.Add(action);
        Player.AddComponent<InputHandle>();
        var phyCheck = Player.AddComponent<PlayerPhyCheck>();
        // The ground check point is a child at the player's own origin, tested with a radius of
        // 0.2.
        phyCheck.groundCheckPoint = new GameObject("GroundCheck").transform;
        phyCheck.groundCheckPoint.SetParent(Player.transform, false);
        phyCheck.groundCheckRadius = 0.2f;
        var animator = Player.AddComponent<Animator>();
        // DuckBackState leaves its state only after BackStateAnim has cleared isBacking, so the
        // behaviour must be attached to the DuckBack state name.
        animator.AddBehaviour("Roll", new RollStateAnim());
        animator.AddBehaviour("DuckBack", new BackStateAnim());
        // GetWeapon and EndWeapon each carry two named events. The Trigger...ToIdle events lead
        // back to idle, as the GetWeaponState and EndWeaponState summaries describe.
        animator.AddEvent("GetWeapon", "DrawingWeapon");
        animator.AddEvent("GetWeapon", "TriggerGetWeaponToIdle");
        animator.AddEvent("EndWeapon", "PutAwayWeapons");
        animator.AddEvent("EndWeapon", "TriggerEndWeaponToIdle");
        Player.AddComponent<AnimHandle>().anim = animator;
        var playerSM = Player.AddComponent<PlayerSM>();
        playerSM.walkSpeed = 2;
        playerSM.runSpeed = 5;
        // The two weapons built next share both sockets.
        var socket = new GameObject("WeaponSocket").AddComponent<WeaponSocket>();
        socket.transform.SetParent(Player.transform, false);
        var handSocket = new GameObject("WeaponHandSocket").AddComponent<WeaponHandSocket>();
        handSocket.transform.SetParent(Player.transform, false);

        // TaiDao lies at x=3 and DaJian at x=-3, each with its own pickup trigger.
        TaiDao = Weapon<TaiDaoWeapon>("TaiDao", WeaponType.TaiDao, new Vector3(3, 0, 0), socket, handSocket);
        DaJian = Weapon<DaJianWeapon>("DaJian", WeaponType.DaJian, new Vector3(-3, 0, 0), socket, handSocket);

        Switcher = new GameObject("CameraSwitch");
        var cameraSwitch = Switcher.AddComponent<CameraSwitch>();
        // Three camera objects are created, and only the first one starts active.
        cameraSwitch.objects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cameraSwitch.objects[i] = new GameObject("Camera " + (i + 1));
            cameraSwitch.objects[i].SetActive(i == 0);
        }
        cameraSwitch.text = new GameObject("Label").AddComponent<Text>();

        Reset = new GameObject("LevelReset");
        Reset.AddComponent<LevelReset>();
        Loader = new GameObject("SceneAndURLLoader");
        Loader.AddComponent<SceneAndURLLoader>();
        // The pause menu is the loader's first child. Program.Show reads GetChild(0).activeSelf as
        // "pause menu on".
        new GameObject("PauseMenu").AddComponent<PauseMenu>().transform.SetParent(Loader.transform, false);
        MenuLoader = new GameObject("MenuSceneLoader");
        MenuLoader.AddComponent<MenuSceneLoader>().menuUI = Resources.Load<GameObject>("UI/Menu");
    }

    /// <summary>
    /// Trigger() relies on the pickup trigger being child 0 of the weapon object. The trigger's
    /// InteractiveCheck points back to the weapon component created here.
    /// </summary>
    static GameObject Weapon<T>(string name, WeaponType type, Vector3 position, WeaponSocket socket, WeaponHandSocket handSocket) where T : WeaponBase
    {
        var go = new GameObject(name);
        go.transform.position = position;
        var weapon = go.AddComponent<T>();
        weapon.weaponType = type;
        weapon.weaponSocket = socket;
        weapon.weaponHandSocket = handSocket;
        var trigger = new GameObject(name + "Trigger");
        trigger.transform.SetParent(go.transform, false);
        trigger.AddComponent<Collider>();
        trigger.AddComponent<InteractiveCheck>().weaponBase = weapon;
        return go;
    }

    /// <summary>The weapon's pickup trigger.</summary>
    public static GameObject Trigger(GameObject weapon) => weapon.transform.GetChild(0).gameObject;

    /// <summary>
    /// Works only while the bag panel is shown, because GetPanel returns null for a panel that is
    /// not shown.
    /// </summary>
    public static GameObject BagCell(int index) =>
        UIManager.GetInstance().GetPanel<BagPanel>().blockList[index].gameObject;

    /// <summary>
    /// The int value of the enum is the list index; for example, Head gives equipList[1].
    /// </summary>
    public static GameObject GearCell(EquipType type) =>
        UIManager.GetInstance().GetPanel<EquipPanel>().equipList[(int)type].gameObject;

    /// <summary>
    /// Drags from a bag or gear cell to another (or to nothing when to is null), sending the pointer
    /// events in the order the event system does, with a frame between.
    /// </summary>
    public static void Drag(GameObject from, GameObject to)
    {
        // One event object is passed to every handler call of this gesture.
        var data = new PointerEventData();
        // dynamic lets the same calls reach either ItemCell or EquipCell, since they expose the
        // same method names.
        dynamic start = Cell(from);
        start.OnEnter(data);
        start.StartDrag(data);
        Engine.Frame();
        // The mouse moves before the next Draging call, so that call sees a new pointer position.
        Input.mousePosition = new Vector3(900, 500, 0);
        start.Draging(data);
        Engine.Frame();
        // When to equals from, the exit and enter pair is skipped, so the pointer is still over
        // the start cell at EndDrag.
        if (to != from)
        {
            start.OnExit(data);
            if (to != null) Cell(to).OnEnter(data);
            start.Draging(data);
            Engine.Frame();
        }
        // EndDrag runs before the target's OnExit, which matches a drop made while the pointer is
        // still over the target.
        start.EndDrag(data);
        if (to != null) Cell(to).OnExit(data);
        Engine.Frames(2);
    }

    /// <summary>
    /// Tries ItemCell first. The cast to object lets ?? fall back to EquipCell, because the two
    /// component types differ.
    /// </summary>
    static dynamic Cell(GameObject go) => (object)go.GetComponent<ItemCell>() ?? go.GetComponent<EquipCell>();
}

/// <summary>A script that takes its instance from SingletonAutoMono, as a manager of the game would.</summary>
public class AutoProbe : SingletonAutoMono<AutoProbe>
{
}
