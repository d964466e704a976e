using System;
using System.Reflection;
using UnityEngine;
using UIButton = UnityEngine.UI.Button;
using UnityEngine.UI;

/// <summary>
/// What the Game scene holds for the menus: the settings, the wallet, the shop and its bag, the super
/// shop, the four team slots and the add-item panel. Call Hangar.Add() inside EngineHost.Build. The
/// scene starts on the level map: the shop opens with TopBorder.ShopButtonClick() and a frame.
/// </summary>
public static class Hangar
{
    public static readonly string[] WeaponSprites = { "Missile", "Nitro", "SuperTorpedo", "IceCube", "Empty",
        "LightArmor", "GunPump", "ShellAccelerator", "LightTurbine", "MineSwepper", "StableHeavyArmor",
        "StableLightArmor", "StableTurbine", "EmptyUpgrade" };
    public static readonly string[] ItemSprites = { "Life", "Small", "Middle", "Big" };

    public static HangarScene Add()
    {
        var h = new HangarScene();
        if (UnityEngine.Object.FindObjectOfType<GameSettingsController>() == null)
            new GameObject("GameSettingsController").AddComponent<GameSettingsController>().SetField("GSettings",
                GameplaySettings.Load(System.IO.Path.Combine(Application.streamingAssetsPath, "_GameplaySettings.xml")));
        h.Items = Add<AllItemsContainer>("AllItemsContainer", null);
        h.Shop = Add<GameShopContainer>("GameShopContainer", null);
        h.ShipSelector = Add<ShipSelector>("ShipSelector", null);
        h.Sprites = Add<SpriteSelector>("SpriteSelector", null)
            .SetField("weaponAtlas", new exAtlas { spriteNames = WeaponSprites })
            .SetField("itemAtlas", new exAtlas { spriteNames = ItemSprites });
        h.Names = Add<ItemNameSelector>("ItemNameSelector", null);
        h.DisableButtons = Add<DisableButtonScript>("DisableButtonScript", null);
        h.Money = Add<MoneyScript>("MoneyScript", null);
        h.Bag = Add<BagContainer>("BagContainer", null);

        h.Panels = Add<GameObjectSingleTon>("Canvas", null);
        Transform canvas = h.Panels.transform;
        h.TopBorder = Add<TopBorder>("TopBorder", canvas);
        h.MoneyView = Fill(h.TopBorder.gameObject.AddComponent<moneyPanelView>());
        h.MoneyLabel = h.MoneyView.GetField<exSpriteFont>("moneyCount");
        h.PanelView = Add<PanelViewContainer>("PanelViewContainer", canvas);
        GameObject map = Panel("LevelMapMenu", canvas, true);

        // The team: four slots, always shown.
        h.Team = Add<ShipContainers>("Team", canvas);
        h.SlotSelector = h.Team.gameObject.AddComponent<SlotSelector>().SetField("shipContainers", h.Team);
        var arrows = new exSprite[4];
        for (int i = 0; i < 4; i++)
        {
            ShipContainer slot = Fill(Add<ShipContainer>("Slot" + i, h.Team.transform));
            Panel("NotAvailable", slot.transform, false);
            Panel("SelectionBoard", slot.transform, false);
            arrows[i] = Add<exSprite>("Arrow", slot.transform);
            slot.shipConfig = Fill(slot.gameObject.AddComponent<ShipConfig>());
            var upgrades = new exSprite[3];
            for (int j = 0; j < upgrades.Length; j++) upgrades[j] = Add<exSprite>("Upgrade" + j, slot.transform);
            slot.SetField("shipView", Fill(slot.gameObject.AddComponent<ShipView>()))
                .SetField("upgradeShipView", slot.gameObject.AddComponent<UpgradeShipView>().SetField("upgradeSprites", upgrades));
            ShipTacticsSelection tactics = slot.gameObject.AddComponent<ShipTacticsSelection>()
                .SetField("shipContainer", slot)
                .SetField("TacticsSelectButton", ExButton("TacticsSelectButton", slot.transform))
                .SetField("EquipItemsButton", ExButton("EquipItemsButton", slot.transform))
                .SetField("TacticsTypesButton", Many(4, k => ExButton("TacticsType" + k, slot.transform)))
                .SetField("TacticsIcons", Many(4, k => Panel("TacticsIcon" + k, slot.transform, k == 0)))
                .SetField("TacticsList", Panel("TacticsList", slot.transform, false));
            Fill(tactics);
            ShipEventer eventer = slot.gameObject.AddComponent<ShipEventer>();
            eventer.shipContainer = slot;
            eventer.shipTacticsSelection = tactics;
            h.Slots[i] = slot;
            h.SlotEventers[i] = eventer;
            h.Tactics[i] = tactics;
        }
        h.Team.SetField("shipContainers", h.Slots).SetField("slotSelector", h.SlotSelector);
        h.SlotSelector.SetField("selectArrowSprites", arrows);

        // The add-item panel, shut until a slot or the shop opens it.
        GameObject addItem = Panel("AddItemPanel", canvas, false);
        h.AddItemsPanel = addItem.AddComponent<AddItemsPanelScript>();
        h.AddItems = addItem.AddComponent<AddItemsEventer>().SetField("AddItemsPanel", h.AddItemsPanel)
            .SetField("AddItemsMenuButtonSprites", Many(3, k => Add<exSprite>("Tab" + k, addItem.transform)))
            .SetField("AddItemsMenuButtonText", Many(3, k => Add<exSpriteFont>("TabText" + k, addItem.transform)));
        GameObject selectType = Panel("SelectTypeItemPanel", addItem.transform, false);
        h.SelectItem = Fill(Panel("SelectItemPanel", addItem.transform, false).AddComponent<SelectItem>());
        h.SelectShip = Fill(Panel("SelectShipPanel", addItem.transform, false).AddComponent<SelectShip>());
        h.SelectLife = Fill(Panel("SelectLifePanel", addItem.transform, false).AddComponent<SelectLife>());
        h.SelectUpgrade = Fill(Panel("SelectUpgradePanel", addItem.transform, false).AddComponent<SelectUpgrade>());
        h.SelectUpgrade.SetField("upgradeShipView", Add<UpgradeShipView>("ShipUpgrades", h.SelectUpgrade.transform)
            .SetField("upgradeSprites", Many(3, k => Add<exSprite>("Upgrade" + k, h.SelectUpgrade.transform))));

        // The real-money shop.
        GameObject superShop = Panel("SuperShopPanel", canvas, false);
        h.SuperShopEventer = superShop.AddComponent<SuperShopEventer>();
        h.SuperShop = superShop.AddComponent<SuperShopScript>();

        // The shop: its bag view, the buy panel's script, the tabs and the three pages.
        GameObject shop = Panel("ShopMenu", canvas, false);
        h.BagView = shop.AddComponent<BagView>().SetField("bagContainer", h.Bag).SetField("slotSelector", h.SlotSelector);
        h.BuyItem = Fill(shop.AddComponent<BuyItemScript>());
        h.TopShopButtons = Many(3, k => UI("TopButton" + k, shop.transform));
        Add<TopShopButtonEventer>("TopShopButtons", shop.transform).SetField("topButtons", h.TopShopButtons)
            .SetField("tobButtonsImages", Array.ConvertAll(h.TopShopButtons, b => b.gameObject.AddComponent<Image>()));

        GameObject items = Panel("ShopItemsPanel", shop.transform, true);
        h.LifeButton = UI("LifeButton", items.transform);
        h.EquipLifeButton = UI("EquipLifeButton", items.transform);
        h.ItemButtons = Many(4, k => UI("ItemButton" + k, items.transform));
        h.EquipWeaponButtons = Many(4, k => UI("EquipWeaponButton" + k, items.transform));
        items.AddComponent<ItemsInShopButtonsEventer>().SetField("lifeButton", h.LifeButton).SetField("equipLifeButton", h.EquipLifeButton)
            .SetField("itemButtons", h.ItemButtons).SetField("equipWeaponButtons", h.EquipWeaponButtons);
        h.Panels.lifeInTheBagViewCount = Add<Text>("LifeCount", items.transform);
        h.Panels.weaponInTheBagViewCount = Many(4, k => Add<Text>("WeaponCount" + k, items.transform));

        GameObject ships = Panel("ShopShipsPanel", shop.transform, true);
        Text[][] config = new Text[3][];
        var costs = new Text[3];
        var buy = new GameObject[3];
        var select = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            ShipType type = (ShipType)i;
            config[i] = Many(4, k => Add<Text>(type + "Config" + k, ships.transform));
            costs[i] = Add<Text>(type + "Cost", ships.transform);
            buy[i] = UI(type + "ShipBuyButton", ships.transform).gameObject;
            SelectionButton selection = Add<SelectionButton>(type + "ShipSelectionButtons", ships.transform);
            selection.SetField("shipType", type).SetField("Select", UI("Select", selection.transform).gameObject)
                .SetField("Selected", Panel("Selected", selection.transform, true));
            select[i] = selection.gameObject;
            h.SelectionButtons[i] = selection;
        }
        // The buy buttons go Small, Big, Middle.
        h.ShipBuyButtons = new[] { buy[0].GetComponent<UIButton>(), buy[2].GetComponent<UIButton>(), buy[1].GetComponent<UIButton>() };
        ships.AddComponent<ShipsInShopButtonsEventer>().SetField("shipBuyButtons", h.ShipBuyButtons);

        GameObject upgradesPage = Panel("ShopUpgradesPanel", shop.transform, true);
        h.UpgradeButtons = Many(8, k => UI("UpgradeButton" + k, upgradesPage.transform));
        h.UpgradeEquipButtons = Many(8, k => UI("UpgradeEquipButton" + k, upgradesPage.transform));
        upgradesPage.AddComponent<UpgradesInTheShopButtonEventer>().SetField("upgradeButtons", h.UpgradeButtons)
            .SetField("upgradeEquipButtons", h.UpgradeEquipButtons);
        h.Panels.upgradeInTheBagVievCount = Many(8, k => Add<Text>("UpgradeCount" + k, upgradesPage.transform));

        GameObjectSingleTon p = h.Panels;
        p.LevelMapMenu = map;
        p.ShopMenu = shop;
        p.LoadingPanel = Panel("LoadingPanel", canvas, false);
        p.ShopItemsPanel = items;
        p.ShopShipsPanel = ships;
        p.ShopUpgradesPanel = upgradesPage;
        p.AddItemPanel = addItem;
        p.SelectTypeItemPanel = selectType;
        p.SelectItemPanel = h.SelectItem.gameObject;
        p.SelectShipPanel = h.SelectShip.gameObject;
        p.SelectLifePanel = h.SelectLife.gameObject;
        p.SelectUpgradePanel = h.SelectUpgrade.gameObject;
        p.arrowsForItemSelect = Panel("ArrowsForItemSelect", h.SelectItem.transform, false);
        p.arrowsForShipSelect = Panel("ArrowsForShipSelect", h.SelectShip.transform, false);
        p.SuperShopPanel = superShop;
        p.BuyItemPanel = Panel("BuyItemPanel", shop.transform, false);
        p.SmallShipConfigView = config[0];
        p.MiddleShipConfigView = config[1];
        p.BigShipConfigView = config[2];
        p.SmallShipCostView = costs[0];
        p.MiddleShipCostView = costs[1];
        p.BigShipCostView = costs[2];
        p.SmallShipBuyButton = buy[0];
        p.MiddleShipBuyButton = buy[1];
        p.BigShipBuyButton = buy[2];
        p.SmallShipSelectionButtons = select[0];
        p.MiddleShipSelectionButtons = select[1];
        p.BigShipSelectionButtons = select[2];
        Fill(p);

        var shopButtons = new System.Collections.Generic.List<UIButton>(h.ItemButtons);
        shopButtons.AddRange(h.EquipWeaponButtons);
        shopButtons.AddRange(h.UpgradeButtons);
        shopButtons.AddRange(h.UpgradeEquipButtons);
        shopButtons.AddRange(h.ShipBuyButtons);
        shopButtons.AddRange(new[] { h.LifeButton, h.EquipLifeButton });
        h.DisableButtons.SetField("Buttons", shopButtons.ToArray()).SetField("tables", new ScrollRect[0])
            .SetField("exButtons", Array.ConvertAll(h.Tactics, t => t.GetField<Button>("EquipItemsButton")));
        return h;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent, bool active)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static UIButton UI(string name, Transform parent) { return Add<UIButton>(name, parent); }

    /// The game's own touch button, with the sprite it tints.
    static Button ExButton(string name, Transform parent)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<exSprite>();
        return button;
    }

    static T[] Many<T>(int count, Func<int, T> make)
    {
        var all = new T[count];
        for (int i = 0; i < count; i++) all[i] = make(i);
        return all;
    }

    /// Gives every empty inspector field that holds a label, a sprite or a plain object a child of
    /// its own, named after the field.
    static T Fill<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.GetValue(component) != null) continue;
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(component, Panel(f.Name, component.transform, true));
                else if (f.FieldType == typeof(exSpriteFont) || f.FieldType == typeof(exSprite) || f.FieldType == typeof(Text) || f.FieldType == typeof(TextMesh))
                    f.SetValue(component, typeof(Hangar).GetMethod("Add", BindingFlags.Static | BindingFlags.NonPublic)
                        .MakeGenericMethod(f.FieldType).Invoke(null, new object[] { f.Name, component.transform }));
            }
        return component;
    }
}

/// <summary>
/// The hangar's objects that tests drive or read.
/// </summary>
public class HangarScene
{
    public AllItemsContainer Items;
    public GameShopContainer Shop;
    public ShipSelector ShipSelector;
    public SpriteSelector Sprites;
    public ItemNameSelector Names;
    public DisableButtonScript DisableButtons;
    public MoneyScript Money;
    public moneyPanelView MoneyView;
    public exSpriteFont MoneyLabel;
    public BagContainer Bag;
    public BagView BagView;
    public GameObjectSingleTon Panels;
    public TopBorder TopBorder;
    public PanelViewContainer PanelView;

    public BuyItemScript BuyItem;
    public UIButton[] TopShopButtons;
    public UIButton LifeButton;
    public UIButton EquipLifeButton;
    /// Missile, Nitro, SuperTorpedo, IceCube.
    public UIButton[] ItemButtons;
    public UIButton[] EquipWeaponButtons;
    /// The upgrades in their enum order.
    public UIButton[] UpgradeButtons;
    public UIButton[] UpgradeEquipButtons;
    /// Small, Big, Middle, as the scene orders them.
    public UIButton[] ShipBuyButtons;
    /// Small, Middle, Big.
    public SelectionButton[] SelectionButtons = new SelectionButton[3];

    public SuperShopEventer SuperShopEventer;
    public SuperShopScript SuperShop;

    public ShipContainers Team;
    public SlotSelector SlotSelector;
    public ShipContainer[] Slots = new ShipContainer[4];
    public ShipEventer[] SlotEventers = new ShipEventer[4];
    public ShipTacticsSelection[] Tactics = new ShipTacticsSelection[4];

    public AddItemsEventer AddItems;
    public AddItemsPanelScript AddItemsPanel;
    public SelectItem SelectItem;
    public SelectLife SelectLife;
    public SelectShip SelectShip;
    public SelectUpgrade SelectUpgrade;
}
