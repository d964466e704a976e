/*
 * Builds the Hangar scene, sometimes over saved progress, and calls the team slots' handlers and
 * their add panels directly. It checks Config's slot records, the bag counts and the labels they
 * show. The constructor clears two statics, and Build saves the given progress, builds the hangar
 * plus any extra objects, and steps once. AddTacticsPicker assembles a standalone
 * UITacticsSelection with the children it looks up. Several tests check that a bag count plus the
 * matching slot count stays the same through every move between them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Before a match: the level options of the Menu scene, and the Game scene's four team slots with
/// their ship, weapon, lives, upgrades and tactics.
/// </summary>
public class SlotsTests : GameTest
{
    HangarScene h;


    public SlotsTests()
    {
        // Game's statics and the tactics pickers' mode event outlive a test.
        Game.gameMode = 0;
        UIControllerScript.OnGameModeUpdate = null;
    }

    /// <summary>
    /// Progress is saved before the build so that the hangar loads it; `more` adds extra objects to
    /// the same build.
    /// </summary>
    void Build(Action<GameplaySettings> progress = null, Action more = null)
    {
        if (progress != null) SaveProgress(progress);
        EngineHost.Build(() => { h = Hangar.Add(); if (more != null) more(); });
        EngineHost.Step();
    }

    void OpenShop()
    {
        h.TopBorder.ShopButtonClick();
        EngineHost.Step();
    }

    static string Label(Component c, string field) { return c.GetField<exSpriteFont>(field).text; }

    /// <summary>
    /// The ship name shown on the add panel's ship tab.
    /// </summary>
    string ShownShip { get { return Label(h.SelectShip, "nameShipText"); } }

    /// <summary>
    /// Ship names are indexed by the enum's value.
    /// </summary>
    static string ShipName(ShipType type) { return Game.shipNames[(int)type]; }

    /// A tactics picker of the older menu: its label with four icons, its drop list and the life
    /// button it locks, and the Attack icon and list entry that the game modes lock.
    static UITacticsSelection AddTacticsPicker(int slot)
    {
        // The picker needs a UIControllerScript; a new one is added only when none exists, such as
        // when no match was built.
        if (UnityEngine.Object.FindObjectOfType<UIControllerScript>() == null) new GameObject("UIController").AddComponent<UIControllerScript>();
        var go = new GameObject("TacticsPicker" + slot);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Button>();
        go.AddComponent<exSprite>();
        // For both "Icons" and "TacticsList" it builds a parent holding an "Attack" child with a
        // sprite, a font, a button and a collider, which the game modes lock.
        foreach (string part in new[] { "Icons", "TacticsList" })
        {
            var attack = new GameObject("Attack");
            attack.transform.parent = new GameObject(part).transform;
            attack.transform.parent.parent = go.transform;
            attack.AddComponent<exSprite>();
            attack.AddComponent<exSpriteFont>();
            attack.AddComponent<Button>();
            attack.AddComponent<BoxCollider>();
        }
        var label = new GameObject("Label");
        label.transform.parent = go.transform;
        label.AddComponent<exSpriteFont>();
        var lifeButton = new GameObject("LifeButton").AddComponent<Button>();
        lifeButton.gameObject.AddComponent<exSprite>();
        UITacticsSelection picker = Hangar.Fill(go.AddComponent<UITacticsSelection>().SetField("slotID", slot).SetField("life_button", lifeButton));
        picker.Label = Hangar.Fill(label.AddComponent<UITactics>());
        return picker;
    }

    [Fact]
    public void TheLevelOptionsAreWrittenToTheSettingsAndNextLoadsTheGameASecondLater()
    {
        ConfigLevelScript options = null;
        EngineHost.Build(() =>
        {
            AddSettings();
            new GameObject("MoneyScript").AddComponent<MoneyScript>();
            options = Hangar.Fill(new GameObject("LevelOptions").AddComponent<ConfigLevelScript>());
        });
        EngineHost.Step();
        // The prize label reads 100 before any option changes.
        Assert.Equal("奖励: 100$", Label(options, "prizeCountText"));

        // These messages choose DeathMatch, a team of 3 and, after two difficulty presses, Hard.
        // With them the prize rises to 300.
        options.SendMessage("RightButton", 1);
        options.SendMessage("LeftButton", 2);
        options.SendMessage("DifficultySwitcher", 0);
        options.SendMessage("DifficultySwitcher", 0);

        Assert.Equal(ModeTypes.DeathMatch, Config.mode);
        Assert.Equal(Game.modeNames[1], Label(options, "modeName"));
        Assert.True(options.GetField<GameObject>("DeathMatch").activeSelf);
        Assert.False(options.GetField<GameObject>("CTF").activeSelf);
        Assert.Equal(3, Config.TeamSize);
        Assert.Equal("3", Label(options, "teamSize"));
        Assert.Equal(DifficultyType.Hard, Config.difficulty);
        Assert.Equal(Game.diffNames[2], Label(options, "difficultyName"));
        Assert.Equal("奖励: 300$", Label(options, "prizeCountText"));

        // Next writes the mode and the item quantities and chances into Game, and shows the
        // loading board. The Game level loads between 0.9 and 1.1 s later.
        options.gameObject.SendMessage("NextButtonClicked");
        Assert.Equal((int)ModeTypes.DeathMatch, Game.gameMode);
        Assert.Equal(new[] { 3, 2, 60, 60 }, new[] { Game.GameQuantityWeapon, Game.GameQuantityUpdate, Game.ProbabilityWeapon, Game.ProbabilityUpdate });
        Assert.True(options.GetField<GameObject>("LoadingBoard").activeSelf);
        EngineHost.Run(0.9f);
        Assert.Null(EngineHost.LoadedLevel);
        EngineHost.Run(0.2f);
        Assert.Equal("Game", EngineHost.LoadedLevel);
        Assert.Empty(EngineHost.Errors);
        // Game.gameMode is static, so it is cleared for the next test.
        Game.gameMode = 0;
    }

    [Fact]
    public void TheTeamSlotsShowTheirRecordsAndAChosenSlotSwitchesItsShip()
    {
        Build(s =>
        {
            s.TeamSize = 3;
            s.Ships[1].Purchased = true;
            ItemsInTheShip slot = s.TeamsItems[1];
            slot.shipType = ShipType.Middle;
            slot.lifeCount = 2;
            slot.weaponType = WeaponTypeEnum.Nitro;
            slot.weaponCount = 3;
            slot.upgrades[0] = UpgradeTypeEnum.GunPump;
        });

        // With TeamSize 3, slots 0–2 show and slot 3 is hidden.
        Assert.True(h.Slots[2].gameObject.activeSelf);
        Assert.False(h.Slots[3].gameObject.activeSelf);
        ShipContainer one = h.Slots[1];
        Assert.Equal(new[] { "2", "3" }, new[] { Label(one, "lifeQuantity"), Label(one, "weaponQuantity") });
        exSprite weapon = one.GetField<exSprite>("weaponSprite");
        Assert.Equal("Nitro", weapon.atlas.spriteNames[weapon.index]);
        // Middle's fire cooldown 0.8 with the gun pump's 30% off; its 4 hit points and speed 10.
        Assert.Equal(new[] { "10", "0.56", "4" }, new[] { Label(one.shipConfig, "speedCountText"), Label(one.shipConfig, "rateCountText"), Label(one.shipConfig, "armorCountText") });
        Assert.True(h.Slots[0].transform.FindChild("SelectionBoard").gameObject.activeSelf);

        // Selecting slot 2 moves the selection board from slot 0 to slot 2.
        h.SlotSelector.SelectButtonHandler(2);
        Assert.False(h.Slots[0].transform.FindChild("SelectionBoard").gameObject.activeSelf);
        Assert.True(h.Slots[2].transform.FindChild("SelectionBoard").gameObject.activeSelf);

        // Only Small and Middle are owned, so switching from Middle goes to Small. The rate label
        // keeps the gun pump's 30% off.
        h.SlotEventers[1].SwitchShipHendler(0);
        Assert.Equal(ShipType.Small, Config[1].shipType);
        Assert.Equal("0.35", Label(one.shipConfig, "rateCountText"));

        // The add panel's ship tab: the right arrow, then the select button.
        h.SlotEventers[2].EquipItemButtonHandler();
        h.AddItems.ShipsButtonClick();
        Assert.Equal(ShipName(ShipType.Small), ShownShip);
        h.SelectShip.SendMessage("ChangeShipClick", 1);
        Assert.Equal(ShipName(ShipType.Middle), ShownShip);
        h.SelectShip.gameObject.SendMessage("MainButtonsHandler");
        Assert.Equal(ShipType.Middle, h.Slots[2].shipType);
        Assert.Equal(ShipType.Middle, Config[2].shipType);
        Assert.Equal("4", Label(h.Slots[2].shipConfig, "armorCountText"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASlotIsLoadedFromTheBagThroughItsButtonsAndTheShopsEquipButtons()
    {
        Build(s =>
        {
            s.myRockets = 4;
            s.myLifes = 2;
            s.lightArmorCount = 1;
            s.TeamsItems[0].lifeCount = 2;
        });

        h.SlotEventers[0].InvokeWeaponAddPanel();
        Assert.True(h.SelectItem.gameObject.activeInHierarchy);
        // Two loads move two of the four missiles from the bag into the slot.
        h.SelectItem.CountControllerButtonsHandler(0);
        h.SelectItem.CountControllerButtonsHandler(0);
        Assert.Equal(WeaponTypeEnum.Missile, Config[0].weaponType);
        Assert.Equal(2, Config[0].weaponCount);
        Assert.Equal("2", Label(h.Slots[0], "weaponQuantity"));
        Assert.Equal(2, Config.myRockets);
        // One more bought there goes into the bag.
        h.SelectItem.MainButtonsHandler(2);
        Assert.Equal(3, Config.myRockets);
        Assert.Equal(9999 - 50, Config.money);

        // One life moves from the bag (2 → 1) into the slot (2 → 3).
        h.SlotEventers[0].InvokeLifeAddPanel();
        h.SelectLife.CountControllerButtonsHandler(0);
        Assert.Equal(3, Config[0].lifeCount);
        Assert.Equal("3", Label(h.Slots[0], "lifeQuantity"));
        Assert.Equal(1, Config.myLifes);

        // The upgrades tab after the lives panel shows the tab bar again.
        h.AddItems.UpgradesButtonClick();
        Assert.True(h.Panels.SelectTypeItemPanel.activeSelf);
        // The light armor goes from the bag into the slot's first upgrade place and raises the
        // armor label to 4.
        h.SelectUpgrade.CountControllerButtonsHandler(0);
        Assert.Equal(UpgradeTypeEnum.LightArmor, Config[0].upgrades[0]);
        Assert.Equal(0, Config.lightArmorCount);
        Assert.Equal("4", Label(h.Slots[0].shipConfig, "armorCountText"));
        h.AddItems.ExitButtonClick();

        // The shop's equip button loads the selected slot.
        OpenShop();
        // Slot 1 is selected, so the shop's missile equip button loads it, and the shop's bag
        // label follows the bag.
        h.SlotSelector.SelectButtonHandler(1);
        h.EquipWeaponButtons[0].onClick.Invoke();
        Assert.True(h.SelectItem.gameObject.activeInHierarchy);
        h.SelectItem.CountControllerButtonsHandler(0);
        Assert.Equal(1, Config[1].weaponCount);
        Assert.Equal(2, Config.myRockets);
        Assert.Equal("2", h.Panels.weaponInTheBagViewCount[0].text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASlotsTacticsAreSavedAndItsPickerKeepsTheChoice()
    {
        UITacticsSelection picker = null;
        Build(null, () => picker = AddTacticsPicker(1));

        h.SlotEventers[1].InvokeTacticsPanel();
        GameObject list = h.Tactics[1].GetField<GameObject>("TacticsList");
        Assert.True(list.activeSelf);
        // Choice 3 stores BaseDefense, shows the third tactics name and icon, and closes the list.
        h.SlotEventers[1].SelectTacticsType(3);
        Assert.False(list.activeSelf);
        Assert.Equal(AIType.BaseDefense, Config[1].controller);
        Assert.Equal(Game.tacticsViewNames[2], Label(h.Tactics[1], "shipTacticsText"));
        Assert.True(h.Tactics[1].GetField<GameObject[]>("TacticsIcons")[2].activeSelf);

        Assert.Equal("Random", picker.Label.GetComponent<exSpriteFont>().text);
        // The older picker starts at "Random". Clicking opens its fake list, and FollowMe closes
        // it and stores "Follow" under the slot's PlayerPrefs key.
        picker.gameObject.SendMessage("OnClick");
        Assert.True(picker.GetField<GameObject>("FakeList").activeSelf);
        picker.gameObject.SendMessage("FollowMe");
        Assert.False(picker.GetField<GameObject>("FakeList").activeSelf);
        Assert.Equal("Follow", picker.Label.GetComponent<exSpriteFont>().text);
        Assert.True(picker.Label.GetField<GameObject>("FollowMe").activeSelf);
        Assert.Equal("Follow", PlayerPrefs.GetString("uitactics_slot1", null));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void InDeathmatchTheOtherSlotsAttackWithTheirPickersLockedAndThePlayerSteersHisOwnShip()
    {
        // The mode is DeathMatch, while both the saved slot and the picker's stored choice ask for
        // Follow, to show that the mode overrides them.
        Game.gameMode = (int)ModeTypes.DeathMatch;
        PlayerPrefs.SetString("uitactics_slot1", "Follow");
        UITacticsSelection picker = null;
        MatchScene m = null;
        Build(s => s.TeamsItems[1].controller = AIType.FollowMe, () =>
        {
            m = Match.Build();
            // The match's tactics screen is pointed at the hangar's team so that StartClicked
            // spawns those slots.
            m.Tactics.SetField("shipsContainers", h.Team);
            picker = AddTacticsPicker(1);
        });

        // In DeathMatch the slot is forced to CaptureEnemy. Its tactics list will not open, and
        // the picker shows "Attack" with its collider and button disabled.
        Assert.Equal(AIType.CaptureEnemy, h.Slots[1].controllerType);
        Assert.Equal(Game.tacticsViewNames[0], Label(h.Tactics[1], "shipTacticsText"));
        h.SlotEventers[1].InvokeTacticsPanel();
        Assert.False(h.Tactics[1].GetField<GameObject>("TacticsList").activeSelf);
        Assert.Equal("Attack", picker.Label.GetComponent<exSpriteFont>().text);
        Assert.False(picker.GetComponent<BoxCollider>().enabled);
        Assert.False(picker.GetComponent<Button>().enabled);

        m.Tactics.gameObject.SendMessage("StartClicked");
        EngineHost.Run(1.2f);
        // After the match starts, slot 0 is driven by HumanControls and the other blue ships
        // attack.
        ShipBehaviour[] blue = Game.ShipsList.Where(s => s.team == TeamType.Blue).OrderBy(s => s.indexShip).ToArray();
        Assert.Equal(new[] { AIType.HumanControls, AIType.CaptureEnemy, AIType.CaptureEnemy, AIType.CaptureEnemy }, blue.Select(s => s.tactics));
        Assert.NotNull(blue[0].GetComponent<HumanControls>());
        Assert.Empty(EngineHost.Errors);

        // Back to capture the flag, the picker is unlocked.
        Game.gameMode = 0;
        // Saving the slots after the mode goes back to 0 unlocks the picker again.
        UIControllerScript.instance.SaveSlots();
        Assert.True(picker.GetComponent<BoxCollider>().enabled && picker.GetComponent<Button>().enabled);
    }

    [Fact]
    public void AFullSlotIgnoresTheAddButtons()
    {
        Build(s =>
        {
            s.myRockets = 3;
            s.TeamsItems[0].weaponType = WeaponTypeEnum.Missile;
            s.TeamsItems[0].weaponCount = 5;
        });

        // Five missiles and the 3 lives this progress leaves are full, so neither add button opens
        // the panel.
        h.SlotEventers[0].InvokeWeaponAddPanel();
        h.SlotEventers[0].InvokeLifeAddPanel();

        Assert.False(h.Panels.AddItemPanel.activeSelf);
        Assert.Equal(5, Config[0].weaponCount);
        Assert.Equal(3, Config[0].lifeCount);
    }

    [Fact]
    public void TheLastLifeCannotLeaveTheShipAndTheMainButtonLoadsTheBagBack()
    {
        Build(s => s.TeamsItems[0].lifeCount = 2);
        h.SlotEventers[0].InvokeLifeAddPanel();

        // The first unload leaves 1 life. The count unload and the second main unload are refused
        // at 1, and the unload part of the panel is hidden.
        h.SelectLife.MainButtonsHandler(1);
        h.SelectLife.CountControllerButtonsHandler(1);
        h.SelectLife.MainButtonsHandler(1);

        Assert.Equal(1, Config[0].lifeCount);
        Assert.Equal(1, Config.myLifes);
        Assert.True(h.Slots[0].isAlive);
        Assert.False(h.SelectLife.GetField<GameObject>("unequipContent").activeSelf);

        // The main load button moves the bag's single life back.
        h.SelectLife.MainButtonsHandler(0);
        Assert.Equal(2, Config[0].lifeCount);
        Assert.Equal(0, Config.myLifes);
    }

    [Fact]
    public void ASlotCarriesOneWeaponTypeAndTheBagAndSlotCountsAlwaysAddUp()
    {
        Build(s =>
        {
            s.myRockets = 1;
            s.myTorpedo = 3;
            s.myLifes = 1;
            s.TeamsItems[0].weaponType = WeaponTypeEnum.Missile;
            s.TeamsItems[0].weaponCount = 2;
        });
        // The totals stay fixed: 1 + 2 missiles, 3 torpedoes, and 1 bag life + 3 slot lives.
        Action addUp = () =>
        {
            Assert.Equal(3, Config.myRockets + (Config[0].weaponType == WeaponTypeEnum.Missile ? Config[0].weaponCount : 0));
            Assert.Equal(3, Config.myTorpedo + (Config[0].weaponType == WeaponTypeEnum.SuperTorpedo ? Config[0].weaponCount : 0));
            Assert.Equal(4, Config.myLifes + Config[0].lifeCount);
        };

        // The shop's torpedo equip button opens the panel on the missiles the slot carries.
        OpenShop();
        h.EquipWeaponButtons[2].onClick.Invoke();
        Assert.Equal(WeaponTypeEnum.Missile, h.SelectItem.currentWeaponType);
        h.SelectItem.SendMessage("ChangeWeaponClick", 0);
        Assert.Equal(WeaponTypeEnum.SuperTorpedo, h.SelectItem.currentWeaponType);
        // The slot holds missiles, so with torpedoes shown a load, a main load and an unload all
        // leave it unchanged.
        h.SelectItem.CountControllerButtonsHandler(0);
        h.SelectItem.MainButtonsHandler(0);
        h.SelectItem.CountControllerButtonsHandler(1);
        Assert.Equal(WeaponTypeEnum.Missile, Config[0].weaponType);
        Assert.Equal(2, Config[0].weaponCount);
        addUp();

        // Unloading them all while the torpedoes are shown puts the missiles back as missiles.
        h.SelectItem.MainButtonsHandler(1);
        Assert.Equal(WeaponTypeEnum.Empty, Config[0].weaponType);
        Assert.Equal(ItemNameSelector.instance.GetWeaponNameByType(WeaponTypeEnum.Missile), Label(h.SelectItem, "nameWeaponText"));
        addUp();
        // The emptied slot now accepts torpedoes. One is loaded, then the main button loads the
        // other two.
        h.SelectItem.SendMessage("ChangeWeaponClick", 0);
        h.SelectItem.CountControllerButtonsHandler(0);
        Assert.Equal(WeaponTypeEnum.SuperTorpedo, Config[0].weaponType);
        addUp();
        // The main load button loads the rest of the bag.
        h.SelectItem.MainButtonsHandler(0);
        Assert.Equal(3, Config[0].weaponCount);
        addUp();

        h.AddItems.ExitButtonClick();
        h.EquipLifeButton.onClick.Invoke();
        // Lives go through the same exchange: all but the last are unloaded and one is loaded
        // back.
        h.SelectLife.MainButtonsHandler(1);
        h.SelectLife.CountControllerButtonsHandler(0);
        addUp();
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AnUpgradeTypeSitsInOneSlotAndTakingItOffRestoresTheStats()
    {
        Build(s =>
        {
            s.stableTurbineCount = 2;
            // A 0.5 turbine raises the Small ship's speed from 12 to 18.
            s.stableTurbinePercentages = 0.5;
        });
        OpenShop();
        h.TopShopButtons[2].onClick.Invoke();

        h.UpgradeEquipButtons[7].onClick.Invoke();
        // A second count press and a main press both leave one turbine, since an upgrade type
        // takes one place per slot.
        h.SelectUpgrade.CountControllerButtonsHandler(0);
        h.SelectUpgrade.CountControllerButtonsHandler(0);
        h.SelectUpgrade.MainButtonsHandler(0);

        Assert.Equal(1, Config[0].upgrades.Count(u => u == UpgradeTypeEnum.StableTurbine));
        Assert.Equal(1, Config.stableTurbineCount);
        Assert.Equal("18", Label(h.Slots[0].shipConfig, "speedCountText"));

        // Taking it off returns it to the bag and brings the speed label back to 12.
        h.SelectUpgrade.CountControllerButtonsHandler(1);
        Assert.DoesNotContain(UpgradeTypeEnum.StableTurbine, Config[0].upgrades);
        Assert.Equal(2, Config.stableTurbineCount);
        Assert.Equal("12", Label(h.Slots[0].shipConfig, "speedCountText"));

        // The main buttons fit it and take it off again.
        h.SelectUpgrade.MainButtonsHandler(0);
        Assert.Equal(1, Config.stableTurbineCount);
        h.SelectUpgrade.MainButtonsHandler(1);
        Assert.Equal(2, Config.stableTurbineCount);
        Assert.DoesNotContain(UpgradeTypeEnum.StableTurbine, Config[0].upgrades);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SwitchingAmongThreeOwnedShipsVisitsEachOnce()
    {
        Build(s => s.Ships[1].Purchased = s.Ships[2].Purchased = true);

        // Each slot goes on from its own ship, whatever the other slots did.
        var visits = new[] { new ShipType[3], new ShipType[3] };
        // The switches alternate between slots 0 and 1. Each cycles Small → Middle → Big → Small
        // from its own ship.
        for (int i = 0; i < 3; i++)
            for (int slot = 0; slot < 2; slot++)
            {
                h.SlotEventers[slot].SwitchShipHendler(0);
                visits[slot][i] = Config[slot].shipType;
            }
        Assert.All(visits, v => Assert.Equal(new[] { ShipType.Middle, ShipType.Big, ShipType.Small }, v));

        // The ship tab starts from the first ship; the right arrow goes on, the left one back.
        h.SlotEventers[2].EquipItemButtonHandler();
        h.AddItems.ShipsButtonClick();
        var shown = new System.Collections.Generic.List<string> { ShownShip };
        // The arrows move Small → Middle → Big → Small (wrapping), and left goes back to Big.
        // Opening the tab again restarts at Small, and right then gives Middle.
        foreach (int arrow in new[] { 1, 1, 1, 0 })
        {
            h.SelectShip.SendMessage("ChangeShipClick", arrow);
            shown.Add(ShownShip);
        }
        h.AddItems.ShipsButtonClick();
        shown.Add(ShownShip);
        h.SelectShip.SendMessage("ChangeShipClick", 1);
        shown.Add(ShownShip);
        Assert.Equal(new[] { ShipType.Small, ShipType.Middle, ShipType.Big, ShipType.Small, ShipType.Big, ShipType.Small, ShipType.Middle }.Select(ShipName), shown);
        Assert.Empty(EngineHost.Errors);
    }
}
