/*
 * Builds the menu half of the Game scene in code and returns a HangarScene that holds each object
 * it made. Add creates the scene-wide singletons first, then the Canvas with its panels, the team
 * slots, the add-item panel and the shop. Fields are wired through chained SetField calls, and
 * components with empty inspector fields go through Fill, which gives them children named after
 * those fields. Order matters wherever one object needs another: the slots exist before Team and
 * SlotSelector point at them, the Canvas is filled only after every panel field is set, and
 * DisableButtons is wired last, once every button exists.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UIButton = UnityEngine.UI.Button;

/// <summary>
/// What the Game scene holds for the menus: the settings, the wallet, the shop and its bag, the super
/// shop, the four team slots and the add-item panel. Call Hangar.Add() inside EngineHost.Build. The
/// scene starts on the level map: the shop opens with TopBorder.ShopButtonClick() and a frame.
/// </summary>
public static class Hangar
{
    /// <summary>
    /// Weapon enum names come first and upgrade enum names follow them, so a weapon's sprite index
    /// equals its enum value.
    /// </summary>
    public static readonly string[] WeaponSprites = Enum.GetNames(typeof(WeaponTypeEnum)).Concat(Enum.GetNames(typeof(UpgradeTypeEnum))).ToArray();
    /// <summary>
    /// "Life" sits at index 0, which moves each ShipType name one place past its enum value.
    /// </summary>
    public static readonly string[] ItemSprites = new[] { "Life" }.Concat(Enum.GetNames(typeof(ShipType))).ToArray();

    public static HangarScene Add()
    {
        var h = new HangarScene();
        // A GameSettingsController left by an earlier build is reused; a new one is made only when
        // none is found, with its GSettings loaded from the streaming assets folder.
        if (UnityEngine.Object.FindObjectOfType<GameSettingsController>() == null)
            new GameObject("GameSettingsController").AddComponent<GameSettingsController>().SetField("GSettings",
                GameplaySettings.Load(System.IO.Path.Combine(Application.streamingAssetsPath, "_GameplaySettings.xml")));
        // These objects have a null parent, so they sit at the scene root rather than under the
        // Canvas.
        h.Items = Add<AllItemsContainer>("AllItemsContainer", null);
        h.Shop = Add<GameShopContainer>("GameShopContainer", null);
        h.ShipSelector = Add<ShipSelector>("ShipSelector", null);
        h.Sprites = Add<SpriteSelector>("SpriteSelector", null).SetField("weaponAtlas", new exAtlas { spriteNames = WeaponSprites })
            .SetField("itemAtlas", new exAtlas { spriteNames = ItemSprites });
        h.Names = Add<ItemNameSelector>("ItemNameSelector", null);
        h.DisableButtons = Add<DisableButtonScript>("DisableButtonScript", null);
        h.Money = Add<MoneyScript>("MoneyScript", null);
        h.Bag = Add<BagContainer>("BagContainer", null);

        // The GameObjectSingleTon on the Canvas collects the panel GameObjects, and Fill(p) near
        // the end fills whatever fields are still empty.
        GameObjectSingleTon p = h.Panels = Add<GameObjectSingleTon>("Canvas", null);
        Transform canvas = p.transform;
        h.TopBorder = Add<TopBorder>("TopBorder", canvas);
        // Fill gives the money view's empty label and sprite fields children of TopBorder. The
        // next line reads back the moneyCount label made this way.
        h.MoneyView = Fill(h.TopBorder.gameObject.AddComponent<moneyPanelView>());
        h.MoneyLabel = h.MoneyView.GetField<exSpriteFont>("moneyCount");
        h.PanelView = Add<PanelViewContainer>("PanelViewContainer", canvas);
        // Only the level map starts active. The shop, add-item and super shop panels are made
        // inactive further down.
        p.LevelMapMenu = Panel("LevelMapMenu", canvas, true);
        p.LoadingPanel = Panel("LoadingPanel", canvas, false);

        // The team: four slots, always shown.
        h.Team = Add<ShipContainers>("Team", canvas);
        // The selector lives on the Team object and refers back to it, and the Team is given the
        // selector after the loop.
        h.SlotSelector = h.Team.gameObject.AddComponent<SlotSelector>().SetField("shipContainers", h.Team);
        for (int i = 0; i < 4; i++)
        {
            // Fill runs before the views are added, so it makes children only for fields that
            // ShipContainer itself declares.
            ShipContainer slot = h.Slots[i] = Fill(Add<ShipContainer>("Slot" + i, h.Team.transform));
            Transform t = slot.transform;
            // These two inactive children are not kept in the HangarScene.
            Panel("NotAvailable", t, false);
            Panel("SelectionBoard", t, false);
            slot.shipConfig = Fill(slot.gameObject.AddComponent<ShipConfig>());
            // Each slot's upgrade view gets three sprites, Upgrade0 to Upgrade2, directly under
            // the slot.
            slot.SetField("shipView", Fill(slot.gameObject.AddComponent<ShipView>())).SetField("upgradeShipView",
                slot.gameObject.AddComponent<UpgradeShipView>().SetField("upgradeSprites", Many(3, k => Add<exSprite>("Upgrade" + k, t))));
            // Slot 0 is the player's own ship: it has no tactics picker.
            if (i > 0) h.Tactics[i] = Fill(slot.gameObject.AddComponent<ShipTacticsSelection>().SetField("shipContainer", slot)
                .SetField("TacticsSelectButton", ExButton("TacticsSelectButton", t)).SetField("EquipItemsButton", ExButton("EquipItemsButton", t))
                .SetField("TacticsTypesButton", Many(4, k => ExButton("TacticsType" + k, t)))
                .SetField("TacticsIcons", Many(4, k => Panel("TacticsIcon" + k, t, k == 0))).SetField("TacticsList", Panel("TacticsList", t, false)));
            // The eventer is given the slot's tactics picker. For slot 0 this is null, because
            // Tactics[0] is never set.
            h.SlotEventers[i] = slot.gameObject.AddComponent<ShipEventer>();
            h.SlotEventers[i].shipContainer = slot;
            h.SlotEventers[i].shipTacticsSelection = h.Tactics[i];
        }
        // This runs after the loop so the Team receives the complete array of four slots.
        h.Team.SetField("shipContainers", h.Slots).SetField("slotSelector", h.SlotSelector);
        // One "Arrow" sprite is made under each slot, in slot order.
        h.SlotSelector.SetField("selectArrowSprites", Many(4, k => Add<exSprite>("Arrow", h.Slots[k].transform)));

        // The add-item panel, shut until a slot or the shop opens it.
        GameObject addItem = p.AddItemPanel = Panel("AddItemPanel", canvas, false);
        // The panel script and its eventer share the AddItemPanel object, which has three tabs,
        // each with a sprite and a label.
        h.AddItemsPanel = addItem.AddComponent<AddItemsPanelScript>();
        h.AddItems = addItem.AddComponent<AddItemsEventer>().SetField("AddItemsPanel", h.AddItemsPanel)
            .SetField("AddItemsMenuButtonSprites", Many(3, k => Add<exSprite>("Tab" + k, addItem.transform)))
            .SetField("AddItemsMenuButtonText", Many(3, k => Add<exSpriteFont>("TabText" + k, addItem.transform)));
        p.SelectTypeItemPanel = Panel("SelectTypeItemPanel", addItem.transform, false);
        // The four select panels start inactive under AddItemPanel. Each gets its component
        // filled, and the panels are registered on the Canvas below.
        h.SelectItem = Fill(Panel("SelectItemPanel", addItem.transform, false).AddComponent<SelectItem>());
        h.SelectShip = Fill(Panel("SelectShipPanel", addItem.transform, false).AddComponent<SelectShip>());
        h.SelectLife = Fill(Panel("SelectLifePanel", addItem.transform, false).AddComponent<SelectLife>());
        h.SelectUpgrade = Fill(Panel("SelectUpgradePanel", addItem.transform, false).AddComponent<SelectUpgrade>());
        // SelectUpgrade's view sits on a "ShipUpgrades" child, while its three upgrade sprites are
        // made under SelectUpgrade itself, beside that child.
        h.SelectUpgrade.SetField("upgradeShipView", Add<UpgradeShipView>("ShipUpgrades", h.SelectUpgrade.transform)
            .SetField("upgradeSprites", Many(3, k => Add<exSprite>("Upgrade" + k, h.SelectUpgrade.transform))));
        p.SelectItemPanel = h.SelectItem.gameObject;
        p.SelectShipPanel = h.SelectShip.gameObject;
        p.SelectLifePanel = h.SelectLife.gameObject;
        p.SelectUpgradePanel = h.SelectUpgrade.gameObject;
        p.arrowsForItemSelect = Panel("ArrowsForItemSelect", h.SelectItem.transform, false);
        p.arrowsForShipSelect = Panel("ArrowsForShipSelect", h.SelectShip.transform, false);

        // The real-money shop.
        p.SuperShopPanel = Panel("SuperShopPanel", canvas, false);
        h.SuperShopEventer = p.SuperShopPanel.AddComponent<SuperShopEventer>();
        h.SuperShop = p.SuperShopPanel.AddComponent<SuperShopScript>();

        // The shop: its bag view, the buy panel's script, the tabs and the three pages.
        GameObject shop = p.ShopMenu = Panel("ShopMenu", canvas, false);
        // The bag view shares the team's SlotSelector, so the shop and the team slots read the
        // same selection.
        h.BagView = shop.AddComponent<BagView>().SetField("bagContainer", h.Bag).SetField("slotSelector", h.SlotSelector);
        h.BuyItem = Fill(shop.AddComponent<BuyItemScript>());
        p.BuyItemPanel = Panel("BuyItemPanel", shop.transform, false);
        // Each top button gets a UI Image, handed to the eventer in the same order as the buttons.
        h.TopShopButtons = Many(3, k => UI("TopButton" + k, shop.transform));
        Add<TopShopButtonEventer>("TopShopButtons", shop.transform).SetField("topButtons", h.TopShopButtons)
            .SetField("tobButtonsImages", Array.ConvertAll(h.TopShopButtons, b => b.gameObject.AddComponent<Image>()));

        // Each of the shop's three pages is created active, but none shows until the inactive
        // ShopMenu above it is turned on.
        Transform items = (p.ShopItemsPanel = Panel("ShopItemsPanel", shop.transform, true)).transform;
        h.LifeButton = UI("LifeButton", items);
        h.EquipLifeButton = UI("EquipLifeButton", items);
        h.ItemButtons = Many(4, k => UI("ItemButton" + k, items));
        h.EquipWeaponButtons = Many(4, k => UI("EquipWeaponButton" + k, items));
        items.gameObject.AddComponent<ItemsInShopButtonsEventer>().SetField("lifeButton", h.LifeButton).SetField("equipLifeButton", h.EquipLifeButton)
            .SetField("itemButtons", h.ItemButtons).SetField("equipWeaponButtons", h.EquipWeaponButtons);
        // The life count and the four weapon counts are plain UI Text elements under the items
        // page.
        p.lifeInTheBagViewCount = Add<Text>("LifeCount", items);
        p.weaponInTheBagViewCount = Many(4, k => Add<Text>("WeaponCount" + k, items));

        Transform ships = (p.ShopShipsPanel = Panel("ShopShipsPanel", shop.transform, true)).transform;
        var buy = new UIButton[3];
        for (int i = 0; i < 3; i++)
        {
            // The enum name builds every child and field name for this ship type. For
            // ShipType.Small, the fields set on the Canvas are SmallShipConfigView,
            // SmallShipCostView, SmallShipBuyButton and SmallShipSelectionButtons.
            string type = ((ShipType)i).ToString();
            SelectionButton selection = h.SelectionButtons[i] = Add<SelectionButton>(type + "ShipSelectionButtons", ships);
            // In each selection button the "Select" button starts active and the "Selected" marker
            // does too.
            selection.SetField("shipType", (ShipType)i).SetField("Select", UI("Select", selection.transform).gameObject)
                .SetField("Selected", Panel("Selected", selection.transform, true));
            p.SetField(type + "ShipConfigView", Many(4, k => Add<Text>(type + "Config" + k, ships))).SetField(type + "ShipCostView", Add<Text>(type + "Cost", ships))
                .SetField(type + "ShipBuyButton", (buy[i] = UI(type + "ShipBuyButton", ships)).gameObject).SetField(type + "ShipSelectionButtons", selection.gameObject);
        }
        // The buy buttons go Small, Big, Middle.
        h.ShipBuyButtons = new[] { buy[0], buy[2], buy[1] };
        ships.gameObject.AddComponent<ShipsInShopButtonsEventer>().SetField("shipBuyButtons", h.ShipBuyButtons);

        Transform upgrades = (p.ShopUpgradesPanel = Panel("ShopUpgradesPanel", shop.transform, true)).transform;
        // Eight upgrade buttons, eight equip buttons and eight counts, one per upgrade slot.
        h.UpgradeButtons = Many(8, k => UI("UpgradeButton" + k, upgrades));
        h.UpgradeEquipButtons = Many(8, k => UI("UpgradeEquipButton" + k, upgrades));
        upgrades.gameObject.AddComponent<UpgradesInTheShopButtonEventer>().SetField("upgradeButtons", h.UpgradeButtons)
            .SetField("upgradeEquipButtons", h.UpgradeEquipButtons);
        p.upgradeInTheBagVievCount = Many(8, k => Add<Text>("UpgradeCount" + k, upgrades));
        // Fill skips fields that are already set, so running it after every explicit assignment
        // leaves those untouched and only creates children for the panel fields still empty.
        Fill(p);

        // Skip(1) leaves out Tactics[0], which is null for the player's slot. The plain buttons
        // number 4 + 4 + 8 + 8 + 3 + 2 = 29.
        h.DisableButtons.SetField("exButtons", h.Tactics.Skip(1).Select(t => t.GetField<Button>("EquipItemsButton")).ToArray())
            .SetField("Buttons", h.ItemButtons.Concat(h.EquipWeaponButtons).Concat(h.UpgradeButtons).Concat(h.UpgradeEquipButtons)
                .Concat(h.ShipBuyButtons).Concat(new[] { h.LifeButton, h.EquipLifeButton }).ToArray());
        return h;
    }

    /// <summary>
    /// With a null parent the new object stays at the scene root.
    /// </summary>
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
        // Button here resolves to the game's own type, which is why the UnityEngine.UI button is
        // written through the UIButton alias.
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<exSprite>();
        return button;
    }

    /// <summary>
    /// ToArray makes all the objects at once, in index order from 0 to count-1. A lazy sequence
    /// would instead create new objects every time it was enumerated.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) { return Enumerable.Range(0, count).Select(make).ToArray(); }

    /// Gives every empty inspector field that holds a label, a sprite or a plain object a child of
    /// its own, named after the field.
    public static T Fill<T>(T component) where T : Component
    {
        // Fill gives children only to these four component types and to plain GameObject fields.
        // Fields of any other type stay empty.
        Type[] made = { typeof(exSpriteFont), typeof(exSprite), typeof(Text), typeof(TextMesh) };
        // The walk goes from the runtime type up through its bases and stops before MonoBehaviour,
        // so inherited fields are covered too. DeclaredOnly keeps each field from being visited
        // twice.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // && binds tighter than ||, so a field is skipped when it is neither public nor
                // [SerializeField], or when it already holds a value.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.GetValue(component) != null) continue;
                // A GameObject field gets an active child of the component's object, named after
                // the field.
                if (f.FieldType == typeof(GameObject)) f.SetValue(component, Panel(f.Name, component.transform, true));
                else if (made.Contains(f.FieldType))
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
    /// <summary>
    /// Hangar.Add fills every field of this class. The arrays sized here are filled by index in its
    /// loops.
    /// </summary>
    public AllItemsContainer Items;
    public GameShopContainer Shop;
    public ShipSelector ShipSelector;
    public SpriteSelector Sprites;
    public ItemNameSelector Names;
    public DisableButtonScript DisableButtons;
    public MoneyScript Money;
    public moneyPanelView MoneyView;
    /// <summary>
    /// This is the label held in moneyPanelView's moneyCount field after Fill has run.
    /// </summary>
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
    /// <summary>
    /// Indexed 0 to 3 like SlotEventers and Tactics, with slot 0 being the player's.
    /// </summary>
    public ShipContainer[] Slots = new ShipContainer[4];
    public ShipEventer[] SlotEventers = new ShipEventer[4];
    /// Slots 1-3's; slot 0, the player's, has none.
    public ShipTacticsSelection[] Tactics = new ShipTacticsSelection[4];

    public AddItemsEventer AddItems;
    public AddItemsPanelScript AddItemsPanel;
    public SelectItem SelectItem;
    public SelectLife SelectLife;
    public SelectShip SelectShip;
    public SelectUpgrade SelectUpgrade;
}
