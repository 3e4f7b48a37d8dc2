/*
 * Console front end. Main forces the invariant culture, boots GameScene, lets Settle frames pass
 * and prints the state. It then reads space-separated commands until input ends or
 * Application.quitRequested is set. Run maps each command to an input, trigger, event or UI call
 * and then runs Settle frames; show, frames and unknown commands return before those frames. An
 * exception from any command is printed as an error line and the loop goes on.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The start: boots the game, then reads one command a line (see README) and runs frames after
/// each; "show" prints what the game shows. Ends at end of input or when the game quits.
/// </summary>
public static class Program
{
    /// <summary>
    /// The number of frames run after boot and after each command that changes something; for
    /// example, "press Fire" is followed by 3 frames.
    /// </summary>
    const int Settle = 3;

    public static void Main()
    {
        // With the invariant culture, float.Parse accepts "0.5" and Show prints "." as the decimal
        // separator whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameScene.Boot();
        Engine.Frames(Settle);
        Console.WriteLine(Show());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        if (Application.quitRequested) Console.WriteLine("the game quit");
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "show": Console.WriteLine(Show()); return;
            case "frames": Engine.Frames(int.Parse(w[1])); return;
            // The key name matches a KeyCode ignoring case, so "key escape" works.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
            // "stick 0 1" sets the Move action's value to (0, 1).
            case "stick": Action("Move").SetValue(new Vector2(float.Parse(w[1]), float.Parse(w[2]))); break;
            case "press": Action(w[1]).Press(); break;
            case "release": Action(w[1]).Release(); break;
            // Any weapon name other than DaJian, compared ignoring case, selects TaiDao.
            case "enter": Engine.TriggerEnter(GameScene.Trigger(Weapon(w[1])), GameScene.Player.GetComponent<CharacterController>()); break;
            case "leave": Engine.TriggerExit(GameScene.Trigger(Weapon(w[1])), GameScene.Player.GetComponent<CharacterController>()); break;
            case "end": GameScene.Player.GetComponent<Animator>().EndState(); break;
            case "event": EventCenter.GetInstance().EventTrigger(w[1], float.Parse(w[2])); break;
            case "auto": Console.WriteLine("auto singleton: " + AutoProbe.GetInstance().name); break;
            // "drag bag 3 gear weapon" drags from bag cell 3 to the Weapon gear cell. With fewer
            // than five words the target is null.
            case "drag": GameScene.Drag(Cell(w[1], w[2]), w.Length > 4 ? Cell(w[3], w[4]) : null); break;
            case "click": Click(w); break;
            default: Console.WriteLine("unknown command: " + w[0]); return;
        }
        Engine.Frames(Settle);
    }

    static InputAction Action(string name) => GameScene.Player.GetComponent<PlayerInput>().actions[name];

    static GameObject Weapon(string name) => name.Equals("DaJian", StringComparison.OrdinalIgnoreCase) ? GameScene.DaJian : GameScene.TaiDao;

    /// <summary>
    /// Any kind other than "bag" is read as a gear slot name, parsed ignoring case.
    /// </summary>
    static GameObject Cell(string kind, string which) => kind == "bag"
        ? GameScene.BagCell(int.Parse(which))
        : GameScene.GearCell(Enum.Parse<EquipType>(which, true));

    static void Click(string[] w)
    {
        var bag = UIManager.GetInstance().GetPanel<BagPanel>();
        var esc = UIManager.GetInstance().GetPanel<EscPanel>();
        switch (w[1])
        {
            // "close" presses the Esc panel's button while that panel is open, and the bag's
            // button otherwise.
            case "close": (esc != null ? esc.btnClose : bag.btnClose).onClick.Invoke(); break;
            case "weapon": bag.btnWeapon.onClick.Invoke(); break;
            case "equip": bag.btnEquip.onClick.Invoke(); break;
            case "consumables": bag.btnConsumables.onClick.Invoke(); break;
            case "quit": esc.btnQuit.onClick.Invoke(); break;
            case "camera": GameScene.Switcher.GetComponent<CameraSwitch>().NextCamera(); break;
            case "reset": GameScene.Reset.GetComponent<LevelReset>().OnPointerClick(new PointerEventData()); break;
            case "scene": GameScene.Loader.GetComponent<SceneAndURLLoader>().SceneLoad(w[2]); break;
            case "url": GameScene.Loader.GetComponent<SceneAndURLLoader>().LoadURL(w[2]); break;
            default: throw new ArgumentException("no button " + w[1]);
        }
    }

    /// <summary>What the game shows now.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"scene {Engine.sceneName}  time scale {Time.timeScale}  cursor {Cursor.lockState}");
        var ui = UIManager.GetInstance();
        var game = ui.GetPanel<GamePanel>();
        var bag = ui.GetPanel<BagPanel>();
        var gear = ui.GetPanel<EquipPanel>();
        s.AppendLine("panels: " + (game != null ? "GamePanel " : "") + (bag != null ? "BagPanel " : "")
            + (gear != null ? "EquipPanel " : "") + (ui.GetPanel<EscPanel>() != null ? "EscPanel" : ""));
        if (game != null)
            s.AppendLine($"hud: health {W(game.imgHealth)} fade {W(game.imgFadeHealth)} max {W(game.imgMaxHealth)}"
                + $" | stamina {W(game.imgBlue)} fade {W(game.imgFadeBlue)} max {W(game.imgMaxBlue)}");
        if (bag != null)
        {
            s.Append($"bag [{bag.bagType}]:");
            foreach (ItemCell cell in bag.blockList)
                if (cell.isActive) s.Append($" {cell.blockID}={cell.itemInfo.name}#{cell.itemInfo.id}x{cell.textNum.text}");
            s.AppendLine();
        }
        if (gear != null)
        {
            s.Append("gear:");
            foreach (EquipCell cell in gear.equipList)
                s.Append($" {cell.equipType}={(cell.isActive ? cell.item.name + "#" + cell.item.id : "-")}");
            s.AppendLine();
        }
        if (GameScene.Player != null)
        {
            var sm = GameScene.Player.GetComponent<PlayerSM>();
            // The ?. covers a PlayerSM whose state machine has not been created yet.
            s.AppendLine($"player: {sm.playerSM?.ActiveState.name} at {GameScene.Player.transform.position}"
                + $" facing {GameScene.Player.transform.eulerAngles.y:F0}  rolling={sm.isRolling} backing={sm.isBacking}"
                + $" drawn={sm.isGetWeaponing} weaponInBar={sm.isEquipWeaponing} canPickUp={sm.canInteractive && sm.weaponBase != null}");
            foreach (GameObject weapon in new[] { GameScene.TaiDao, GameScene.DaJian })
                s.Append($"{weapon.name}: {(weapon.activeSelf ? "on the ground" : "hidden")}, held={weapon.GetComponent<WeaponBase>().isEquiping}  ");
            s.AppendLine();
            var cameraSwitch = GameScene.Switcher.GetComponent<CameraSwitch>();
            int menus = 0;
            // Counts the instantiated menu copies by their clone name.
            foreach (GameObject go in Engine.Objects) if (go.name == "Menu(Clone)") menus++;
            s.AppendLine($"camera switch label: {cameraSwitch.text.text}  pause menu on: {GameScene.Loader.transform.GetChild(0).gameObject.activeSelf}  menu copies: {menus}");
        }
        if (Application.openedURL != null) s.AppendLine("opened URL: " + Application.openedURL);
        // TrimEnd drops the final line break so that WriteLine adds only one.
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Formats a bar's width with at most one decimal: 150 prints "150" and 87.5 prints "87.5".
    /// </summary>
    static string W(Image image) => image.rectTransform.sizeDelta.x.ToString("0.#");
}
