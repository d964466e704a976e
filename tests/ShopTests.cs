/*
 * Opens the shop in a built Hangar scene, presses its buttons in code, and checks the money, the
 * bag counts in Config and the labels on the panels. BuildAndOpenShop builds the hangar, steps
 * once, clicks the shop button and steps again before the test touches the panels. Buy opens an
 * item's buy panel, changes the count and confirms with the main button. The money starts at 9999
 * unless SaveProgress sets it. The last test reloads the settings file after leaving the scene.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop and the bag: buying weapons, lives, upgrades and ships with in-game money.
/// </summary>
public class ShopTests : GameTest
{
    HangarScene h;


    void BuildAndOpenShop()
    {
        EngineHost.Build(() => h = Hangar.Add());
        EngineHost.Step();
        h.TopBorder.ShopButtonClick();
        EngineHost.Step();
    }

    /// <summary>
    /// The count starts at one, and each press of count button 1 adds one before main button 0
    /// pays. For example, with `more` = 1 two items are bought.
    /// </summary>
    void Buy(UnityEngine.UI.Button button, int more = 0)
    {
        button.onClick.Invoke();
        for (int i = 0; i < more; i++) h.BuyItem.CountControllerButtonsHandler(1);
        h.BuyItem.MainButtonsHandler(0);
    }

    [Fact]
    public void WeaponsLivesAndUpgradesBoughtAreTakenFromTheMoneyAndGoIntoTheBag()
    {
        BuildAndOpenShop();

        h.ItemButtons[0].onClick.Invoke();
        Assert.True(h.Panels.BuyItemPanel.activeSelf);
        // Count presses 1, 1, 0 go 1 → 2 → 3 → 2, so two missiles cost 2 × 50 = 100.
        foreach (int button in new[] { 1, 1, 0 }) h.BuyItem.CountControllerButtonsHandler(button);
        Assert.Equal("100", h.BuyItem.GetField<exSpriteFont>("costItemText").text);
        h.BuyItem.MainButtonsHandler(0);
        // A life bought right after a weapon is a life, not one more weapon.
        Buy(h.LifeButton);
        h.TopShopButtons[2].onClick.Invoke();
        Buy(h.UpgradeButtons[5]);

        Assert.False(h.Panels.BuyItemPanel.activeSelf);
        // Two missiles at 50, one life at 40 and the sixth upgrade at 500 leave 9359.
        int left = 9999 - 2 * 50 - 40 - 500;
        Assert.Equal(left, Config.money);
        Assert.Equal(left.ToString(), h.MoneyLabel.text);
        Assert.Equal(2, Config.myRockets);
        Assert.Equal(1, Config.myLifes);
        Assert.Equal(1, Config.stableHeavyArmorCount);
        Assert.Equal("2", h.Panels.weaponInTheBagViewCount[0].text);
        Assert.Equal("1", h.Panels.lifeInTheBagViewCount.text);
        Assert.Equal("1", h.Panels.upgradeInTheBagVievCount[5].text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABoughtShipIsOwnedAndTheTeamSlotsCanChooseIt()
    {
        BuildAndOpenShop();
        // The ship tab starts with only one ship available, and the Middle ship shows a buy
        // button.
        h.TopShopButtons[1].onClick.Invoke();
        EngineHost.Step();
        Assert.True(h.Panels.MiddleShipBuyButton.activeSelf);
        Assert.Equal(1, h.ShipSelector.availableCollectionLength);

        // This button buys the Middle ship for 1000. Its buy button is replaced by selection
        // buttons, and the selector grows to two ships.
        h.ShipBuyButtons[2].onClick.Invoke();
        EngineHost.Step();

        Assert.Equal(9999 - 1000, Config.money);
        Assert.True(Config.GetShipData(ShipType.Middle).Purchased);
        Assert.False(h.Panels.MiddleShipBuyButton.activeSelf);
        Assert.True(h.Panels.MiddleShipSelectionButtons.activeSelf);
        Assert.Equal(2, h.ShipSelector.availableCollectionLength);
        // The slot's ship switch now goes to it, and so does the shop's select button.
        h.SlotEventers[1].SwitchShipHendler(0);
        Assert.Equal(ShipType.Middle, h.Slots[1].shipType);
        h.SelectionButtons[1].GetField<GameObject>("Select").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(ShipType.Middle, h.Slots[0].shipType);
        Assert.Equal(ShipType.Middle, Config[0].shipType);
        Assert.True(h.SelectionButtons[1].GetField<GameObject>("Selected").activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheShopTabsShowTheBagShipsAndPrices()
    {
        // The saved bag sets what each tab shows on opening.
        SaveProgress(s =>
        {
            s.myLifes = 7;
            s.myNitro = 2;
            s.myIceCube = 5;
            s.gunPumpCount = 4;
            s.stableTurbineCount = 1;
            s.Ships[2].Purchased = true;
        });
        BuildAndOpenShop();

        Assert.True(h.Panels.ShopItemsPanel.activeSelf);
        Assert.Equal("7", h.Panels.lifeInTheBagViewCount.text);
        // The weapon counts list nitro second and ice cubes fourth.
        Assert.Equal(new[] { "0", "2", "0", "5" }, Array.ConvertAll(h.Panels.weaponInTheBagViewCount, t => t.text));

        h.TopShopButtons[1].onClick.Invoke();
        Assert.False(h.Panels.ShopItemsPanel.activeSelf);
        ShipGameplayData big = Config.GetShipData(ShipType.Big);
        Assert.Equal(new[] { big.MaxSpeed.ToString(), big.FireCooldown.ToString(), big.HitPoints.ToString(), big.Bombs.ToString() },
            Array.ConvertAll(h.Panels.BigShipConfigView, t => t.text));
        // The owned Big ship shows selection buttons instead of a buy button; the costs are 0,
        // 1000 and 2000.
        Assert.Equal(new[] { "0", "1000", "2000" }, new[] { h.Panels.SmallShipCostView.text, h.Panels.MiddleShipCostView.text, h.Panels.BigShipCostView.text });
        Assert.True(h.Panels.MiddleShipBuyButton.activeSelf);
        Assert.False(h.Panels.MiddleShipSelectionButtons.activeSelf);
        Assert.False(h.Panels.BigShipBuyButton.activeSelf);
        Assert.True(h.Panels.BigShipSelectionButtons.activeSelf);

        h.TopShopButtons[2].onClick.Invoke();
        // In the upgrade counts, gun pumps are second and stable turbines last.
        Assert.Equal(new[] { "0", "4", "0", "0", "0", "0", "0", "1" }, Array.ConvertAll(h.Panels.upgradeInTheBagVievCount, t => t.text));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TooLittleMoneyOpensTheSuperShopAndTakesNothing()
    {
        SaveProgress(s => s.money = 120);
        BuildAndOpenShop();

        // The count stops at what the money pays: 2 missiles at 50.
        Buy(h.ItemButtons[0], 3);
        // 120 pays for two missiles at 50, so the count stops at 2 and leaves 20.
        Assert.Equal(20, Config.money);
        Assert.Equal(2, Config.myRockets);

        // With 20 left, none of these can be paid for. Each opens the super shop instead of a buy
        // panel, and nothing is taken.
        h.LifeButton.onClick.Invoke();
        h.ItemButtons[1].onClick.Invoke();
        h.UpgradeButtons[0].onClick.Invoke();
        h.ShipBuyButtons[2].onClick.Invoke();

        Assert.True(h.Panels.SuperShopPanel.activeSelf);
        Assert.False(h.Panels.BuyItemPanel.activeSelf);
        Assert.Equal("20", h.MoneyLabel.text);
        Assert.Equal(0, Config.myLifes);
        Assert.Equal(0, Config.myNitro);
        Assert.False(Config.GetShipData(ShipType.Middle).Purchased);
        Assert.Equal(1, h.ShipSelector.availableCollectionLength);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheBagIsInTheSettingsFileAfterASaveAndAReload()
    {
        BuildAndOpenShop();
        // Two ice cubes cost 100, three lives 120, the second upgrade 100 and the Big ship 2000,
        // which the saved money below subtracts in that order.
        Buy(h.ItemButtons[3], 1);
        Buy(h.LifeButton, 2);
        h.TopShopButtons[2].onClick.Invoke();
        Buy(h.UpgradeButtons[1]);
        h.TopShopButtons[1].onClick.Invoke();
        h.ShipBuyButtons[1].onClick.Invoke();

        // Back from the hangar to the menu: the level load saves the settings.
        h.TopBorder.BackButtonClick();
        h.TopBorder.BackButtonClick();
        EngineHost.Step();
        Assert.Equal("Menu", EngineHost.LoadedLevel);

        GameplaySettings saved = GameplaySettings.Load(SettingsFile);
        Assert.Equal(9999 - 100 - 120 - 100 - 2000, saved.money);
        Assert.Equal(2, saved.myIceCube);
        Assert.Equal(3, saved.myLifes);
        Assert.Equal(1, saved.gunPumpCount);
        Assert.True(saved.GetShipData(ShipType.Big).Purchased);

        // After a reset, the same persistent path is set again so that the rebuilt shop reads the
        // file just written.
        EngineHost.Reset();
        EngineHost.PersistentDataPath = persistent;
        BuildAndOpenShop();
        Assert.Equal("3", h.Panels.lifeInTheBagViewCount.text);
        Assert.Equal(2, h.ShipSelector.availableCollectionLength);
        Assert.Empty(EngineHost.Errors);
    }
}
