/*
 * Keeps the bag and ship-shop screens in step with game data by listening to EventManager events
 * and copying values from AllItemsContainer into the text, button and selection objects held by
 * GameObjectSingleTon. Each handler only reads container state and writes display state, so
 * nothing here changes counts, prices or ownership. A shop item click refreshes the life and
 * weapon counts. A shop ship click refreshes every ship's config, price and bought state. The two
 * change events each refresh just one group. Listeners are added in Start, so events posted before
 * this component starts are not shown.
 */
using UnityEngine;

public class BagView : MonoBehaviour {

    [SerializeField] BagContainer bagContainer;
    [SerializeField] SlotSelector slotSelector;

	void Start()
    {
        // Each handler ignores its sender, and only the item-count handler reads its parameter.
        EventManager.Instance.AddListener(EVENT_TYPE.SHOP_ITEM_CLICK, ShowAllItemsHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOP_SHIP_CLICK, ShowAllShipsHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_ITEM_VIEW_COUNT, ChangeItemViewCountHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_SHIP_VIEW_STATE, ChangeShipViewStateHandler);
    }

    /// <summary>
    /// Upgrade counts are not refreshed here; they update only when the item-count event arrives
    /// with 2.
    /// </summary>
    void ItemTextInit()
    {
        ShowLifeCountText();
        ShowAllWeaponCountText();
    }

    void ShipTextInit()
    {
        ShowAllShipConfigParameters();
        ShowPriceAllShips();
        ShowAllShipState();
    }

    void ShowAllItemsHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        ItemTextInit();
    }

    void ShowAllShipsHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        ShipTextInit();
    }

    void ChangeItemViewCountHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // Param must be a boxed int: unboxing null throws, and any value other than 0, 1 or 2
        // falls through without updating anything.
        switch ((int)Param)
        {
            case 0:
                ShowAllWeaponCountText();
                break;
            case 1:
                ShowLifeCountText();
                break;
            case 2:
                ShowAllUpgradeCountText();
                break;
        }
    }

    void ChangeShipViewStateHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        ShowAllShipState();
    }

    void ShowAllShipConfigParameters()
    {
        // Each loop is bounded by its view array's length, so the dictionary value for a ship type
        // needs at least that many entries; extra entries are simply not shown.
        for (int i = 0; i < GameObjectSingleTon.Instance.SmallShipConfigView.Length; i++)
            GameObjectSingleTon.Instance.SmallShipConfigView[i].text = AllItemsContainer.instance.shipViewConfigDictionary[ShipType.Small][i].ToString();
        for (int i = 0; i < GameObjectSingleTon.Instance.MiddleShipConfigView.Length; i++)
            GameObjectSingleTon.Instance.MiddleShipConfigView[i].text = AllItemsContainer.instance.shipViewConfigDictionary[ShipType.Middle][i].ToString();
        for (int i = 0; i < GameObjectSingleTon.Instance.BigShipConfigView.Length; i++)
            GameObjectSingleTon.Instance.BigShipConfigView[i].text = AllItemsContainer.instance.shipViewConfigDictionary[ShipType.Big][i].ToString();
    }

    void ShowAllShipState()
    {
        // A ship's state value is inverted here, so its buy button shows only when the value is
        // false and its selection buttons show only when it is true; exactly one of the two is
        // visible per ship.
        GameObjectSingleTon.Instance.SmallShipBuyButton.SetActive(!AllItemsContainer.instance.shipShopStateDictionary[ShipType.Small]);
        GameObjectSingleTon.Instance.MiddleShipBuyButton.SetActive(!AllItemsContainer.instance.shipShopStateDictionary[ShipType.Middle]);
        GameObjectSingleTon.Instance.BigShipBuyButton.SetActive(!AllItemsContainer.instance.shipShopStateDictionary[ShipType.Big]);

        GameObjectSingleTon.Instance.SmallShipSelectionButtons.SetActive(AllItemsContainer.instance.shipShopStateDictionary[ShipType.Small]);
        GameObjectSingleTon.Instance.MiddleShipSelectionButtons.SetActive(AllItemsContainer.instance.shipShopStateDictionary[ShipType.Middle]);
        GameObjectSingleTon.Instance.BigShipSelectionButtons.SetActive(AllItemsContainer.instance.shipShopStateDictionary[ShipType.Big]);

        // Runs last, after every buy and selection button for the three ship types has been
        // toggled.
        slotSelector.CheckShipBagState();
    }

    void ShowPriceAllShips()
    {
        // Costs are written with the default int ToString, so a price of 1500 appears as the plain
        // digits 1500 with no separators or currency sign.
        GameObjectSingleTon.Instance.SmallShipCostView.text = AllItemsContainer.instance.shipShopCostDictionary[ShipType.Small].ToString();
        GameObjectSingleTon.Instance.MiddleShipCostView.text = AllItemsContainer.instance.shipShopCostDictionary[ShipType.Middle].ToString();
        GameObjectSingleTon.Instance.BigShipCostView.text = AllItemsContainer.instance.shipShopCostDictionary[ShipType.Big].ToString();
    }

    /// <summary>
    /// The slot order is the shop's: 0 Missile, 1 Nitro, 2 SuperTorpedo, 3 IceCube. Every key must
    /// be in the dictionary, or the lookup throws.
    /// </summary>
    void ShowAllWeaponCountText()
    {
        GameObjectSingleTon.Instance.weaponInTheBagViewCount[0].text = AllItemsContainer.instance.weaponInTheBagCountDictionary[WeaponTypeEnum.Missile].ToString();
        GameObjectSingleTon.Instance.weaponInTheBagViewCount[1].text = AllItemsContainer.instance.weaponInTheBagCountDictionary[WeaponTypeEnum.Nitro].ToString();
        GameObjectSingleTon.Instance.weaponInTheBagViewCount[2].text = AllItemsContainer.instance.weaponInTheBagCountDictionary[WeaponTypeEnum.SuperTorpedo].ToString();
        GameObjectSingleTon.Instance.weaponInTheBagViewCount[3].text = AllItemsContainer.instance.weaponInTheBagCountDictionary[WeaponTypeEnum.IceCube].ToString();
    }
    /// <summary>
    /// Slots 0 to 7 are the upgrades in their enum order, LightArmor to StableTurbine. The array must
    /// hold at least 8 entries.
    /// </summary>
    void ShowAllUpgradeCountText()
    {
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[0].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.LightArmor].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[1].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.GunPump].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[2].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.ShellAccelerator].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[3].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.LightTurbine].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[4].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.MineSwepper].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[5].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.StableHeavyArmor].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[6].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.StableLightArmor].ToString();
        GameObjectSingleTon.Instance.upgradeInTheBagVievCount[7].text = AllItemsContainer.instance.upgradeInTheBagCountDictionary[UpgradeTypeEnum.StableTurbine].ToString();
    }

    void ShowLifeCountText()
    {
        // The life count is a single value rather than a per-type dictionary entry, so it fills
        // one text object.
        GameObjectSingleTon.Instance.lifeInTheBagViewCount.text = AllItemsContainer.instance.lifeCountInTheBag.ToString();
    }
}
