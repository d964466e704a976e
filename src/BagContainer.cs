/*
 * Keeps every bag count in two places at once: AllItemsContainer's tables and the matching Config
 * field. Each change goes through SetWeaponCount, SetLifeCount or SetUpgradeCount, which write
 * both places and then post CHANGE_ITEM_VIEW_COUNT with 0 for weapons, 1 for lives or 2 for
 * upgrades. Start seeds the tables and subscribes six handlers. Purchases from a BuyItemScript add
 * to the current count, while the add panels (SelectItem, SelectLife, SelectUpgrade) send a total
 * that replaces it. A new ship only rebuilds the available-ship tables.
 */
using UnityEngine;

/// <summary>
/// The bag: the weapons, lives, upgrades and ships the player owns. It fills AllItemsContainer's
/// bag tables from Config, keeps them and Config's counts in step as things are bought or moved
/// between the bag and the slots, and has the bag's view refresh.
/// </summary>
public class BagContainer : MonoBehaviour
{
    /// <summary>
    /// Runs after every Awake, so GameSettingsController, AllItemsContainer and GameShopContainer's
    /// shop tables are ready.
    /// </summary>
    void Start()
    {
        AllItemsContainer.instance.InitWeaponInTheBagCountDictionary();
        AllItemsContainer.instance.InitUpgradeInTheBagCounDictionary();
        // Lives are not built from a table: the count is copied from Config.myLifes, and from then
        // on SetLifeCount keeps the two equal.
        AllItemsContainer.instance.lifeCountInTheBag = GameSettingsController.Config.myLifes;
        InitAvailableShips();

        // These handlers are added once and never removed, so EventManager skips them once this
        // object is destroyed.
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_ITEM_TO_BAG, AddItemHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_SHIP_TO_BAG, AddShipHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_LIFE_FROM_STORE, AddLifeFromStoreHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL, ChangeWeaponValueHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_LIFE_VALUE_ON_BAG_FROM_ADD_PANEL, ChangeLifeValueHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_UPGRADE_VALUE_ON_BAG_FROM_ADD_PANEL, ChangeUpgradeValueHandler);
    }

    void InitAvailableShips()
    {
        // Start and the add-ship handler both come here, so buying a ship rebuilds
        // AllItemsContainer's ship table and then ShipSelector's collection, in that order.
        AllItemsContainer.instance.InitAvailableShipDictionary();
        ShipSelector.instance.InitAvailableShipCollection();
    }

    /// <summary>
    /// Param tells a weapon (true) from a life or an upgrade; a life is the item the shop sells by
    /// name.
    /// </summary>
    void AddItemHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // Sender must be a BuyItemScript and Param a boxed bool. Any other sender throws
        // InvalidCastException, and a null Param throws NullReferenceException when it is unboxed.
        BuyItemScript purchase = (BuyItemScript)Sender;
        if ((bool)Param)
        {
            // The purchase adds to what is held: with 3 missiles in the bag and a pack of 5
            // bought, the table and Config.myRockets both become 8. A weapon type missing from the
            // table throws KeyNotFoundException.
            SetWeaponCount(purchase.currentWeaponType, AllItemsContainer.instance.weaponInTheBagCountDictionary[purchase.currentWeaponType] + purchase.itemCount);
        }
        else if (AllItemsContainer.instance.itemShopCostDictionary.ContainsKey(purchase.itemName))
        {
            SetLifeCount(AllItemsContainer.instance.lifeCountInTheBag + purchase.itemCount);
        }
        else
        {
            // Any purchase that is neither a weapon nor an item priced by name in the shop is
            // taken as an upgrade of currentUpgradeType.
            SetUpgradeCount(purchase.currentUpgradeType, AllItemsContainer.instance.upgradeInTheBagCountDictionary[purchase.currentUpgradeType] + purchase.itemCount);
        }
    }

    void AddShipHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        InitAvailableShips();
    }

    void AddLifeFromStoreHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // Param must be a boxed int holding the lives to add. With 2 in the bag and Param 3, the
        // count becomes 5.
        SetLifeCount(AllItemsContainer.instance.lifeCountInTheBag + (int)Param);
    }

    void ChangeWeaponValueHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // The panel's count replaces the bag's count rather than adding to it, so the panel must
        // hold the new total.
        SelectItem panel = (SelectItem)Sender;
        SetWeaponCount(panel.currentWeaponType, panel.weaponCountOnBag);
    }

    void ChangeLifeValueHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        SetLifeCount(((SelectLife)Sender).lifeCountOnBag);
    }

    void ChangeUpgradeValueHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        SelectUpgrade panel = (SelectUpgrade)Sender;
        SetUpgradeCount(panel.currentUpgradeType, panel.upgradeCountOnBag);
    }

    void SetWeaponCount(WeaponTypeEnum weaponType, int count)
    {
        AllItemsContainer.instance.weaponInTheBagCountDictionary[weaponType] = count;
        // A weapon type with no case here, such as Empty, changes only the table and leaves Config
        // as it was.
        switch (weaponType)
        {
            case WeaponTypeEnum.Missile:
                GameSettingsController.Config.myRockets = count;
                break;
            case WeaponTypeEnum.Nitro:
                GameSettingsController.Config.myNitro = count;
                break;
            case WeaponTypeEnum.SuperTorpedo:
                GameSettingsController.Config.myTorpedo = count;
                break;
            case WeaponTypeEnum.IceCube:
                GameSettingsController.Config.myIceCube = count;
                break;
        }
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_ITEM_VIEW_COUNT, this, 0);
    }

    void SetLifeCount(int count)
    {
        AllItemsContainer.instance.lifeCountInTheBag = count;
        GameSettingsController.Config.myLifes = count;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_ITEM_VIEW_COUNT, this, 1);
    }

    void SetUpgradeCount(UpgradeTypeEnum upgradeType, int count)
    {
        AllItemsContainer.instance.upgradeInTheBagCountDictionary[upgradeType] = count;
        // An upgrade type with no case here, such as EmptyUpgrade, changes only the table and
        // leaves Config as it was.
        switch (upgradeType)
        {
            case UpgradeTypeEnum.LightArmor:
                GameSettingsController.Config.lightArmorCount = count;
                break;
            case UpgradeTypeEnum.GunPump:
                GameSettingsController.Config.gunPumpCount = count;
                break;
            case UpgradeTypeEnum.ShellAccelerator:
                GameSettingsController.Config.shellAcceleratorCount = count;
                break;
            case UpgradeTypeEnum.LightTurbine:
                GameSettingsController.Config.lightTurbineCount = count;
                break;
            case UpgradeTypeEnum.MineSwepper:
                GameSettingsController.Config.mineSwepperCount = count;
                break;
            case UpgradeTypeEnum.StableHeavyArmor:
                GameSettingsController.Config.stableHeavyArmorCount = count;
                break;
            case UpgradeTypeEnum.StableLightArmor:
                GameSettingsController.Config.stableLightArmorCount = count;
                break;
            case UpgradeTypeEnum.StableTurbine:
                GameSettingsController.Config.stableTurbineCount = count;
                break;
        }
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_ITEM_VIEW_COUNT, this, 2);
    }
}
