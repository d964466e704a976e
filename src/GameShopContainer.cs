/*
 * Initializes the shop dictionaries in AllItemsContainer and answers cost and description lookups
 * for upgrades, weapons and items. It also listens for the buy-ship event and, when the player can
 * afford the ship, marks it owned in both the shop state dictionary and the saved config, takes
 * the money and posts notifications for the money view, the ship view and the bag.
 */
using UnityEngine;
using UnityEngine.UI;

// Этот класс является связующим звеном между контейнером AllItemsContainer и главными игровыми классами.
public class GameShopContainer : MonoBehaviour 
{
	public static GameShopContainer instance;
    
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		// Runs on every Awake, even when instance was already set, so the dictionaries are rebuilt
		// each time a copy of this component wakes.
		AllItemsContainer.instance.InitShipShopCostDictionary();
		AllItemsContainer.instance.InitShipShopStateDictionary();

		AllItemsContainer.instance.InitWeaponShopCostDictionary();
		AllItemsContainer.instance.InitWeaponShopDescriptionDictionary();
		AllItemsContainer.instance.InitUpgradeShopCostDictionary();
		AllItemsContainer.instance.InitUpgradeShopDescriptionDictionary();

		AllItemsContainer.instance.InitItemShopCostDictionary();
		AllItemsContainer.instance.InitItemShopDescriptionDictionary();
	}

	void Start()
	{
		// Subscribed in Start, so it relies on EventManager.Instance having been created by an
		// earlier Awake.
		EventManager.Instance.AddListener(EVENT_TYPE.BUY_SHIP_BUTTON_CLICK, BuyShipButtonClickHandler);
	}


    /// <summary>
    /// A null dictionary yields 0, but a missing key in a non-null one throws KeyNotFoundException;
    /// the other getters below behave the same way, returning empty strings for descriptions.
    /// </summary>
    public int GetUpgradeCostByType(UpgradeTypeEnum currentType)
    {
        int cost = 0;
        if(AllItemsContainer.instance.upgradeShopCostDictionary != null)
        {
            cost = AllItemsContainer.instance.upgradeShopCostDictionary[currentType];
        }
        return cost;
    }
    
    public string GetUpgradeDescriptionByType(UpgradeTypeEnum currentType)
    {
        string description = string.Empty;
        if(AllItemsContainer.instance.upgradeShopDescriptionDictionary != null)
        {
            description = AllItemsContainer.instance.upgradeShopDescriptionDictionary[currentType];
        }
        return description;
    }

	public int GetWeaponCostByType(WeaponTypeEnum currentType)
	{
		int cost = 0;
		if(AllItemsContainer.instance.weaponShopCostDictionary != null)
		{
			cost = AllItemsContainer.instance.weaponShopCostDictionary[currentType];
		}
		return cost;
	}
	
	public string GetWeaponDescriptionByType(WeaponTypeEnum currentType)
	{
		string description = string.Empty;
		if(AllItemsContainer.instance.weaponShopDescriptionDictionary != null)
		{
			description = AllItemsContainer.instance.weaponShopDescriptionDictionary[currentType];
		}
		return description;
	}
	
	public int GetItemCostByName(string currentItem)
	{
		int cost = 0;
		if(AllItemsContainer.instance.itemShopCostDictionary != null)
		{
			cost = AllItemsContainer.instance.itemShopCostDictionary[currentItem];
		}
		return cost;
	}
	
	public string GetItemDescriptionByName(string currentItem)
	{
		string description = string.Empty;
		if(AllItemsContainer.instance.itemShopDescriptionDictionary != null)
		{
			description = AllItemsContainer.instance.itemShopDescriptionDictionary[currentItem];
		}
		return description;
	}

	void BuyShipButtonClickHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
		// The event parameter is a boxed ShipType. A boxed int fails the unboxing cast.
		ShipType shipType = (ShipType)Param;
		TryBuyShipByType(shipType);
	}
	
	                           // Попытка купить корабль
	void TryBuyShipByType(ShipType shipType)
	{
		// Throws if the ship type has no cost entry.
		int shipCost = AllItemsContainer.instance.shipShopCostDictionary[shipType];

		// Money equal to the cost is enough: with 300 coins and a cost of 300, the purchase goes
		// ahead and leaves 0.
		if(MoneyScript.Instance.Money >= shipCost)
		{
			AllItemsContainer.instance.shipShopStateDictionary[shipType] = true; // меняем состояние корабля в словаре

            GameSettingsController.Config.GetShipData(shipType).Purchased = true; // Бай корабля
			
			// SubMoney runs before the notifications, so SHOW_MONEY_COUNT listeners read the
			// reduced balance: 500 coins and a 300 cost show 200.
			MoneyScript.Instance.SubMoney(shipCost); // Вычитаем из кошелька деньги за покупку

			EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this);
			EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_SHIP_VIEW_STATE, this);
			// Only this notification carries the ship type as its parameter; the other two pass
			// none.
			EventManager.Instance.PostNotification(EVENT_TYPE.ADD_SHIP_TO_BAG, this, shipType);
		}
	}

}
