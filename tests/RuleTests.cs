/*
 * Covers the edge cases beneath the JobTests flows. These are equip and unequip drops onto filled
 * or mismatched cells, slot removal and the sixteen-slot cap in the bag data, first loads and type
 * checks in the save files, forced state transitions, and panel reuse, pooling and event
 * listeners. As in JobTests, each fact gets a freshly started game from the constructor and reads
 * bag state through the same Host.Cells string.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the game rests on.</summary>
public class RuleTests
{
    public RuleTests() => Host.Start();

    [Fact]
    public void EquippingOntoAFilledCellDependsOnTheStack()
    {
        Host.OpenBag();
        // Item 1 from slot 0 is equipped first, so the weapon cell is filled for the drops below.
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Weapon));
        // The equipped item dragged from a larger stack: nothing changes.
        GameScene.Drag(GameScene.BagCell(6), GameScene.GearCell(EquipType.Weapon));
        Assert.Equal("0:1x9 5:2x1 6:1x2", Host.Cells());
        // A stack of one: the old gear item takes the emptied slot.
        GameScene.Drag(GameScene.BagCell(5), GameScene.GearCell(EquipType.Weapon));
        // The entry 5:1x1 is the old weapon, item 1, placed where item 2 came from.
        Assert.Equal("0:1x9 5:1x1 6:1x2", Host.Cells());
        Assert.Equal("2 1 2 3 4", Host.GearCells());
        // A weapon is refused by an armour cell.
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Head));
        Assert.Equal("0:1x9 5:1x1 6:1x2", Host.Cells());
    }

    [Fact]
    public void UnequippingOntoAnotherItem()
    {
        Host.OpenBag();
        GameScene.Drag(GameScene.BagCell(0), GameScene.GearCell(EquipType.Weapon));
        // The target stack of one is used up, so the old gear item takes its slot.
        GameScene.Drag(GameScene.GearCell(EquipType.Weapon), GameScene.BagCell(5));
        Assert.Equal("0:1x9 5:1x1 6:1x2", Host.Cells());
        Assert.Equal("2 1 2 3 4", Host.GearCells());
        // Gear of another slot type in the target is left alone, and so is a drop on nothing.
        Host.Click(Host.Bag.btnEquip);
        GameScene.Drag(GameScene.GearCell(EquipType.Head), GameScene.BagCell(1));
        GameScene.Drag(GameScene.GearCell(EquipType.Leg), null);
        Assert.Equal("0:1x5 1:2x4 2:3x3 3:4x5", Host.Cells());
        Assert.Equal("2 1 2 3 4", Host.GearCells());
    }

    [Fact]
    public void BagDataRemovesEmptySlotsAndStopsAtSixteen()
    {
        // Removing the last item of a slot drops the slot entirely, so index 5 goes. Slot 6 keeps
        // its entry, with its count down from 2 to 1.
        Host.Data.RemovePlayerItemData(5, 1, ItemType.Weapon);
        Host.Data.RemovePlayerItemData(6, 1, ItemType.Weapon);
        Assert.Equal(new[] { 0, 6 }, Host.Data.playerItemData.weaponList.Select(w => w.index));
        Assert.Equal(1, Host.Data.playerItemData.weaponList[1].num);
        var potion = Host.Data.consumablesItemDic[1];
        // The result must be exactly indices 0 to 15. Twenty adds fill every free slot up to
        // sixteen, and the extra ones get no index of 16 or more.
        for (int i = 0; i < 20; i++) Host.Data.AddItemToBag(potion, 1);
        Assert.Equal(Enumerable.Range(0, 16), Host.Data.playerItemData.consumablesList.Select(c => c.index).OrderBy(i => i));
    }

    [Fact]
    public void SaveFilesStartAsDefaultsAndRefuseForeignTypes()
    {
        string path = Application.persistentDataPath + "/Data/FirstLoad.qi";
        // Deleting the file first makes this a first load: Load returns empty defaults and writes
        // the file.
        File.Delete(path);
        PlayerItemData fresh = BinaryDataMgr.Instance.Load<PlayerItemData>("FirstLoad");
        Assert.Empty(fresh.weaponList);
        Assert.True(File.Exists(path));
        // Saving succeeds, but loading the ArrayList back throws SerializationException, even
        // though it is read as the same type it was saved as.
        BinaryDataMgr.Instance.Save("Foreign", new ArrayList { 1 });
        Assert.Throws<SerializationException>(() => BinaryDataMgr.Instance.Load<ArrayList>("Foreign"));
    }

    [Fact]
    public void ForcedTransitionsCutInAndWeaponStatesWaitForTheirTrigger()
    {
        Engine.Frames(60);
        Host.Stick(0, 1);
        Host.Press("Roll");
        // Lifting the player mid-roll forces Fall within ten frames. canRoll is true again, so the
        // cut-off roll does not block the next one.
        GameScene.Player.transform.position = new Vector3(0, 3, 0);
        Engine.Frames(10);
        Assert.Equal(PlayerState.Fall, Host.State);
        Assert.True(Host.Player.canRoll);
        Engine.Frames(60);
        Host.Stick(0, 0);
        // A weapon trigger with no matching state does nothing. GetWeaponToIdle from Idle stays
        // Idle, and further down, EndWeaponToIdle is ignored while in GetWeapon.
        Host.Player.TriggerGetWeaponToIdle();
        Assert.Equal(PlayerState.Idle, Host.State);
        EventCenter.GetInstance().EventTrigger("TriggerAnyToGetWeapon");
        Host.Stick(0, 1, 30);
        Assert.Equal(PlayerState.GetWeapon, Host.State);
        Host.Player.TriggerEndWeaponToIdle();
        Assert.Equal(PlayerState.GetWeapon, Host.State);
        // Only the matching trigger leaves GetWeapon. With the stick still forward, the player
        // reaches Run within three frames, and a half stick then keeps Run.
        Host.Player.TriggerGetWeaponToIdle();
        Engine.Frames(3);
        Assert.Equal(PlayerState.Run, Host.State);
        Host.Stick(0, 0.5f);
        Assert.Equal(PlayerState.Run, Host.State);
    }

    [Fact]
    public void PanelsComeBackFreshAndTheDragIconIsPooled()
    {
        // Reopening the bag pauses time again, so the closed panel is not reused as it was left.
        Host.OpenBag();
        Host.Click(Host.Bag.btnClose);
        Host.OpenBag();
        Assert.Equal(0, Time.timeScale);
        Host.Drag(0, 3);
        Host.Drag(3, 0);
        // Two drags leave exactly one drag icon object.
        Assert.Single(Engine.Objects, o => o.name == "UIItem/imgItemTool");
        string heard = "";
        // Listeners run in the order they were added, and removal matches the given delegate. A
        // trigger whose argument is not a float reaches neither listener, which gives a1b1b2.
        void First(float v) => heard += "a" + v;
        EventCenter.GetInstance().AddEventListener<float>("Test", First);
        EventCenter.GetInstance().AddEventListener<float>("Test", v => heard += "b" + v);
        EventCenter.GetInstance().EventTrigger("Test", 1f);
        EventCenter.GetInstance().RemoveEventListener<float>("Test", First);
        EventCenter.GetInstance().EventTrigger("Test", 2f);
        EventCenter.GetInstance().EventTrigger("Test", "other type");
        Assert.Equal("a1b1b2", heard);
    }
}
