/*
 * Drives the whole game through the Host, Engine and GameScene helpers and checks what a player
 * would see: HUD bar widths, bag and gear contents, time scale and cursor lock, player states,
 * data tables, scenes and singletons. xUnit builds a new JobTests for each fact, so the
 * constructor's Host.Start gives every test a freshly started game and no test depends on
 * another's leftovers. Bag contents are compared as strings from Host.Cells, where "3:1x12" reads
 * as slot 3 holding item id 1 twelve times. Host.GearCells lists one id or "-" per gear cell, with
 * the weapon cell first.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test for each thing the game does, run from the start as the host runs it.</summary>
public class JobTests
{
    /// <summary>
    /// Runs before every fact because xUnit constructs the class anew for each one. Tests that need
    /// the player on the ground first run Engine.Frames to wait out the fall.
    /// </summary>
    public JobTests() => Host.Start();

    [Fact]
    public void GameStartLocksTheCursorAndShowsFullBars()
    {
        // At the start both bars are full: health is 300 wide and stamina 200 wide, the widths the
        // next test scales from.
        var hud = UIManager.GetInstance().GetPanel<GamePanel>();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(hud.gameObject.activeInHierarchy);
        Assert.Equal(300, hud.imgHealth.rectTransform.sizeDelta.x);
        Assert.Equal(200, hud.imgBlue.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void HudBarsFollowHealthAndStamina()
    {
        var hud = UIManager.GetInstance().GetPanel<GamePanel>();
        // R lowers both values. Health halves to 150 of 300, and stamina falls to 80 of 200, that
        // is 40 percent.
        Host.Key(KeyCode.R);
        Assert.Equal(150, hud.imgHealth.rectTransform.sizeDelta.x);
        Assert.Equal(80, hud.imgBlue.rectTransform.sizeDelta.x);
        // The fade bar lags behind. Right after the hit it sits strictly between the new 150 and
        // the old 300. Ten frames later it must have shrunk by at least one unit, but not below
        // 140.
        float fade = hud.imgFadeHealth.rectTransform.sizeDelta.x;
        Assert.InRange(fade, 151, 299);
        Engine.Frames(10);
        Assert.InRange(hud.imgFadeHealth.rectTransform.sizeDelta.x, 140, fade - 1);
        // Q refills both bars, and the fade bars jump straight to full width rather than easing
        // up.
        Host.Key(KeyCode.Q);
        Assert.Equal(300, hud.imgHealth.rectTransform.sizeDelta.x);
        Assert.Equal(300, hud.imgFadeHealth.rectTransform.sizeDelta.x);
        Assert.Equal(200, hud.imgFadeBlue.rectTransform.sizeDelta.x);
        // MaxHealthChange takes a scale factor: 1.5 stretches the max bar from 300 to 450.
        EventCenter.GetInstance().EventTrigger("MaxHealthChange", 1.5f);
        Assert.Equal(450, hud.imgMaxHealth.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void BagOpensOnTheWeaponTabSwitchesTabsAndCloses()
    {
        // Opening the bag pauses the game with timeScale 0, frees the cursor and shows the weapon
        // tab first; Host.Gear being set shows a gear panel opens with it.
        Host.OpenBag();
        Assert.NotNull(Host.Gear);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // On the weapon tab, slot 0 holds ten of item 1, slot 5 one of item 2 and slot 6 two of
        // item 1. Empty slots are not listed.
        Assert.Equal("0:1x10 5:2x1 6:1x2", Host.Cells());
        Host.Click(Host.Bag.btnEquip);
        Assert.Equal("0:1x5 1:2x4 2:3x3 3:4x5", Host.Cells());
        Host.Click(Host.Bag.btnConsumables);
        Assert.Equal("0:1x1 1:3x2 2:2x3", Host.Cells());
        BagPanel shown = Host.Bag;
        Host.Click(Host.Bag.btnClose);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the old
        // panel was destroyed. Assert.Null on the next line checks that the Host reference itself
        // was cleared.
        Assert.True(shown == null);
        Assert.Null(Host.Bag);
        Assert.Null(Host.Gear);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void DragInsideTheBagMovesMergesAndSwaps()
    {
        Host.OpenBag();
        // A drop on an empty slot moves the whole stack.
        Host.Drag(0, 3);
        Assert.Equal("3:1x10 5:2x1 6:1x2", Host.Cells());
        // A target holding the same item id merges the stacks: 10 plus 2 gives 12, and slot 6
        // empties.
        Host.Drag(6, 3);
        Assert.Equal("3:1x12 5:2x1", Host.Cells());
        // Different item ids swap places.
        Host.Drag(5, 3);
        Assert.Equal("3:2x1 5:1x12", Host.Cells());
        // Dropping a cell on itself, or on nothing, leaves the bag unchanged.
        Host.Drag(3, 3);
        GameScene.Drag(GameScene.BagCell(5), null);
        Assert.Equal("3:2x1 5:1x12", Host.Cells());
    }

    [Fact]
    public void EquippingFromTheBagTakesOneAndReturnsTheOldGear()
    {
        Host.OpenBag();
        // The weapon cell was empty, so equipping the single item 2 simply empties slot 5.
        GameScene.Drag(GameScene.BagCell(5), GameScene.GearCell(EquipType.Weapon));
        Assert.Equal("0:1x10 6:1x2", Host.Cells());
        Assert.Equal("2 1 2 3 4", Host.GearCells());
        // Now the weapon cell is filled, so one of the ten in slot 0 is taken, and the old weapon,
        // item 2, goes to the first free slot, 1.
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Weapon));
        Assert.Equal("0:1x9 1:2x1 6:1x2", Host.Cells());
        Assert.Equal("1 1 2 3 4", Host.GearCells());
        // Neither drop onto a cell of the wrong kind changes the equip or consumables lists, as
        // the checks below show.
        Host.Click(Host.Bag.btnEquip);
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Body));
        Host.Click(Host.Bag.btnConsumables);
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Head));
        Assert.Equal("0:1x1 1:3x2 2:2x3", Host.Cells());
        Host.Click(Host.Bag.btnEquip);
        Assert.Equal("0:1x5 1:2x4 2:3x3 3:4x5", Host.Cells());
        Assert.Equal("1 1 2 3 4", Host.GearCells());
        // A full bag has no block for the old gear item, so the equip is refused.
        Host.FillWeaponBag();
        // The snapshot lets the check below prove that the refused drop changed no slot.
        string full = Host.Cells();
        GameScene.Drag(GameScene.BagCell(1), GameScene.GearCell(EquipType.Weapon));
        Assert.Equal(full, Host.Cells());
        Assert.Equal("1 1 2 3 4", Host.GearCells());
    }

    [Fact]
    public void UnequippingPutsTheGearIntoTheBag()
    {
        // The button selector opens the bag straight on the equip tab.
        Host.OpenBag(bag => bag.btnEquip);
        // Unequipping onto an empty slot places the gear there as a stack of one and turns its
        // cell to "-".
        GameScene.Drag(GameScene.GearCell(EquipType.Head), GameScene.BagCell(4));
        Assert.Equal("0:1x5 1:2x4 2:3x3 3:4x5 4:1x1", Host.Cells());
        Assert.Equal("- - 2 3 4", Host.GearCells());
        // Onto a slot holding the same id, the gear merges: slot 1 goes from 4 to 5.
        GameScene.Drag(GameScene.GearCell(EquipType.Body), GameScene.BagCell(1));
        Assert.Equal("0:1x5 1:2x5 2:3x3 3:4x5 4:1x1", Host.Cells());
        Assert.Equal("- - - 3 4", Host.GearCells());
        Host.Click(Host.Bag.btnWeapon);
        GameScene.Drag(GameScene.BagCell(5), GameScene.GearCell(EquipType.Weapon));
        // Dropping the equipped item 2 on slot 0 swaps it with one taken from the stack of item 1.
        // Slot 0 drops to 9, item 2 lands in free slot 1, and the weapon cell now holds 1.
        GameScene.Drag(GameScene.GearCell(EquipType.Weapon), GameScene.BagCell(0));
        Assert.Equal("0:1x9 1:2x1 6:1x2", Host.Cells());
        Assert.Equal("1 - - 3 4", Host.GearCells());
        // A full bag has no block for the bar item when the stack stays, so the swap is refused.
        Host.FillWeaponBag();
        string full = Host.Cells();
        GameScene.Drag(GameScene.GearCell(EquipType.Weapon), GameScene.BagCell(1));
        Assert.Equal(full, Host.Cells());
        Assert.Equal("1 - - 3 4", Host.GearCells());
    }

    [Fact]
    public void TablesAreReadAndThePlayerDataIsSaved()
    {
        var weapons = BinaryDataMgr.Instance.GetTable<WeaponItemContainer>().dataDic;
        Assert.Equal("DaJian", weapons[2].name);
        Assert.Equal(50f, weapons[2].atk);
        Assert.Equal(4, BinaryDataMgr.Instance.GetTable<EquipItemContainer>().dataDic[4].equipType);
        Assert.Equal(3, BinaryDataMgr.Instance.GetTable<ConsumablesItemContainer>().dataDic.Count);
        // The player data file already exists once the game has started.
        string saved = Application.persistentDataPath + "/Data/PlayerItemData.qi";
        Assert.True(File.Exists(saved));
        // Adding three of item 2 fills free slot 1. The saved list keeps that new entry last,
        // after 0, 5 and 6, which the round trip below checks.
        Host.Data.AddItemToBag(weapons[2], 3);
        BinaryDataMgr.Instance.Save("SavedForTest", Host.Data.playerItemData);
        var back = BinaryDataMgr.Instance.Load<PlayerItemData>("SavedForTest");
        Assert.Equal(new[] { 0, 5, 6, 1 }, back.weaponList.ConvertAll(w => w.index));
        Assert.Equal(3, back.weaponList[3].num);
        Assert.Equal("Helmet", back.playerEquipBar.headBar.name);
    }

    [Fact]
    public void PauseMenuStopsTimeAndResumesOrQuits()
    {
        // Escape opens the pause menu, stops time and frees the cursor; its close button undoes
        // all three.
        Host.Key(KeyCode.Escape);
        var menu = UIManager.GetInstance().GetPanel<EscPanel>();
        Assert.NotNull(menu);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Host.Click(menu.btnClose);
        Assert.Null(UIManager.GetInstance().GetPanel<EscPanel>());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Key(KeyCode.Escape);
        // The quit button only has to ask the application to quit.
        Host.Click(UIManager.GetInstance().GetPanel<EscPanel>().btnQuit);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayerWalksRunsTurnsFallsAndLands()
    {
        // The player starts idle in mid-air. Ten frames in it is falling, and by frame 70 it has
        // landed at height 0.
        Assert.Equal(PlayerState.Idle, Host.State);
        Engine.Frames(10);
        Assert.Equal(PlayerState.Fall, Host.State);
        Engine.Frames(60);
        Assert.Equal(PlayerState.Idle, Host.State);
        Assert.Equal(0, GameScene.Player.transform.position.y);
        // Movement follows the camera. With the camera at yaw 30, a stick pushed right turns the
        // player to about 30 + 90 = 120 degrees. A stick at 0.3 walks, and 0.8 held for 60 frames
        // runs.
        Camera.main.transform.eulerAngles = new Vector3(0, 30, 0);
        Host.Stick(0.3f, 0);
        Assert.Equal(PlayerState.Walk, Host.State);
        Host.Stick(0.8f, 0, 60);
        Assert.Equal(PlayerState.Run, Host.State);
        Assert.InRange(GameScene.Player.transform.eulerAngles.y, 119, 121);
        Assert.True(GameScene.Player.transform.position.x > 0.1f);
        Host.Stick(0.3f, 0);
        Assert.Equal(PlayerState.Walk, Host.State);
        Host.Stick(0, 0);
        Assert.Equal(PlayerState.Idle, Host.State);
    }

    [Fact]
    public void RollAndDuckBackEndWithTheirAnimation()
    {
        Engine.Frames(60);
        // Roll with the stick held gives a roll; with the stick at rest the same input gives a
        // duck back.
        Host.Stick(0, 1);
        Host.Press("Roll");
        Assert.Equal(PlayerState.Roll, Host.State);
        Engine.Frames(30);
        Assert.Equal(PlayerState.Roll, Host.State);
        Host.Stick(0, 0);
        // Both states outlast 30 frames and return to Idle only when Host.EndClip ends their clip.
        Host.EndClip();
        Assert.Equal(PlayerState.Idle, Host.State);
        Host.Press("Roll");
        Assert.Equal(PlayerState.DuckBack, Host.State);
        Engine.Frames(30);
        Assert.Equal(PlayerState.DuckBack, Host.State);
        Host.EndClip();
        Assert.Equal(PlayerState.Idle, Host.State);
        // Fire attacks for a frame; the attack state leaves as soon as it is asked.
        Host.Action("Fire").Press();
        Engine.Frame();
        Assert.Equal(PlayerState.Attack, Host.State);
        Engine.Frame();
        Assert.Equal(PlayerState.Idle, Host.State);
    }

    [Fact]
    public void DrawAndSheathNeedAWeaponInTheBar()
    {
        Engine.Frames(60);
        // With nothing in the weapon cell, GetWeapon leaves the player idle.
        Host.Press("GetWeapon");
        Assert.Equal(PlayerState.Idle, Host.State);
        Host.OpenBag();
        GameScene.Drag(GameScene.BagCell(5), GameScene.GearCell(EquipType.Weapon));
        Host.Click(Host.Bag.btnClose);
        Host.Press("GetWeapon");
        Assert.Equal(PlayerState.GetWeapon, Host.State);
        Host.EndClip();
        Assert.Equal(PlayerState.Idle, Host.State);
        // isGetWeaponing turns on after the draw clip and off after the sheath clip, so the same
        // input alternates between drawing and sheathing.
        Assert.True(Host.Player.isGetWeaponing);
        Host.Press("GetWeapon");
        Assert.Equal(PlayerState.EndWeapon, Host.State);
        Host.EndClip();
        Assert.Equal(PlayerState.Idle, Host.State);
        Assert.False(Host.Player.isGetWeaponing);
    }

    [Fact]
    public void PickingUpAWeaponPutsItIntoTheBag()
    {
        // E does nothing until the player is inside the weapon's trigger; the list still has 3
        // weapons.
        Engine.Frames(120);
        Host.Key(KeyCode.E);
        Assert.Equal(3, Host.Data.playerItemData.weaponList.Count);
        Engine.TriggerEnter(GameScene.Trigger(GameScene.TaiDao), GameScene.Player.GetComponent<CharacterController>());
        Host.Key(KeyCode.E);
        // Picking up hides the world object, marks it as equipped and ends interaction, so the
        // next E press adds nothing more.
        Assert.False(GameScene.TaiDao.activeSelf);
        Assert.True(GameScene.TaiDao.GetComponent<WeaponBase>().isEquiping);
        Assert.False(Host.Player.canInteractive);
        Host.Key(KeyCode.E);
        Host.OpenBag();
        // The picked-up item 1 lands in the first free slot, 1.
        Assert.Equal("0:1x10 1:1x1 5:2x1 6:1x2", Host.Cells());
    }

    [Fact]
    public void WeaponsReadTheirRowAfterTwoSecondsAndAnimationHooksWork()
    {
        // weaponInfo stays null until 120 frames have run; after that, each weapon object holds
        // its own table row.
        Assert.Null(GameScene.DaJian.GetComponent<WeaponBase>().weaponInfo);
        Engine.Frames(120);
        Assert.Equal(1, GameScene.TaiDao.GetComponent<WeaponBase>().weaponInfo.id);
        Assert.Equal(2, GameScene.DaJian.GetComponent<WeaponBase>().weaponInfo.id);
        var controller = Resources.Load<RuntimeAnimatorController>("Anim/DaJian");
        // ChangeAnim swaps the player's animator controller. AnimHandle's draw and sheath hooks
        // each raise their own event, in call order.
        EventCenter.GetInstance().EventTrigger("ChangeAnim", controller);
        Assert.Same(controller, GameScene.Player.GetComponent<Animator>().runtimeAnimatorController);
        string heard = "";
        EventCenter.GetInstance().AddEventListener("DrawingWeapon", () => heard += "draw ");
        EventCenter.GetInstance().AddEventListener("PutAwayWeapons", () => heard += "sheath");
        GameScene.Player.GetComponent<AnimHandle>().DrawingWeapon();
        GameScene.Player.GetComponent<AnimHandle>().PutAwayWeapons();
        Assert.Equal("draw sheath", heard);
    }

    [Fact]
    public void CameraSwitchWrapsAndLabelsTheActiveObject()
    {
        var cameraSwitch = GameScene.Switcher.GetComponent<CameraSwitch>();
        // The switch has three objects, one active at a time. The third NextCamera wraps back to
        // the first, and the label returns to Camera 1.
        Assert.Equal("Camera 1", cameraSwitch.text.text);
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(cameraSwitch.objects, o => o.activeSelf));
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        Assert.True(cameraSwitch.objects[0].activeSelf);
        Assert.False(cameraSwitch.objects[2].activeSelf);
        Assert.Equal("Camera 1", cameraSwitch.text.text);
    }

    [Fact]
    public void ScenesReloadOrLoadByNameAndUrlsOpen()
    {
        GameObject firstPlayer = GameScene.Player;
        // Clicking the reset reloads the Game scene. This destroys the old player, which then
        // equals null by Unity's rules, and makes a new one.
        GameScene.Reset.GetComponent<LevelReset>().OnPointerClick(new PointerEventData());
        Assert.True(firstPlayer == null);
        Assert.NotNull(GameScene.Player);
        Assert.Equal("Game", SceneManager.GetSceneAt(0).name);

        var loader = new GameObject("SecondLoader");
        // Unity runs Awake on a component added to an inactive object only when the object is
        // activated, so menuUI is set before the loader starts. Activation then makes a second
        // Menu(Clone) beside the one the scene already had.
        loader.SetActive(false);
        loader.AddComponent<MenuSceneLoader>().menuUI = Resources.Load<GameObject>("UI/Menu");
        loader.SetActive(true);
        Assert.Equal(2, System.Linq.Enumerable.Count(Engine.Objects, o => o.name == "Menu(Clone)"));

        var sceneLoader = GameScene.Loader.GetComponent<SceneAndURLLoader>();
        sceneLoader.LoadURL("https://example.org");
        Assert.Equal("https://example.org", Application.openedURL);
        // Time is stopped here so the checks below can show that SceneLoad restores timeScale 1
        // and hides the pause menu child before switching scene.
        Time.timeScale = 0;
        GameObject pauseMenu = GameScene.Loader.transform.GetChild(0).gameObject;
        sceneLoader.SceneLoad("Other");
        Assert.False(pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Other", SceneManager.GetSceneAt(0).name);
        Assert.True(GameScene.Player == null);
    }

    [Fact]
    public void AutoSingletonIsKeptAcrossLoadsAndMadeAgain()
    {
        // GetInstance makes a GameObject named after the type on the first call and returns that
        // same object again, even after a scene load. Once it is destroyed, the next call builds a
        // new one.
        AutoProbe first = AutoProbe.GetInstance();
        Assert.Equal("AutoProbe", first.name);
        Assert.Same(first, AutoProbe.GetInstance());
        SceneManager.LoadScene("Game");
        Assert.Same(first, AutoProbe.GetInstance());
        Object.Destroy(first.gameObject);
        AutoProbe second = AutoProbe.GetInstance();
        Assert.NotSame(first, second);
        Assert.True(second != null);
    }
}
