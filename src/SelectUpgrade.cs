/*
 * Drives a panel for moving one upgrade type between a ship's slots and the bag, and for buying
 * more into the bag. Opening the panel through the ADD_UPGRADES_BUTTON_CLICK event, or paging with
 * ChangeUpgradeClick, picks currentUpgradeType. SetDefaultValue then recomputes counts, limits and
 * cost from AllItemsContainer, MoneyScript and the ship's slot array, and ShowCurrentUpgrade
 * pushes them to the sprites and texts. Button handlers fill a small basket and run a move that
 * edits the slot array, the ship's stats and the bag count, then post an event. Each move ends by
 * calling SetDefaultValue again, so every field is rebuilt from shared state rather than patched.
 */
using UnityEngine;

public class SelectUpgrade : MonoBehaviour {

	#region MonoBehaviour callbacks
	[SerializeField]
	private UpgradeShipView upgradeShipView;

	#region Text UI
	[SerializeField]
	private exSpriteFont nameUpgradeText;
	[SerializeField]
	private exSpriteFont descriptionUpgradeText;
	[SerializeField]
	private exSpriteFont countUpgradeOnBoardText;
	[SerializeField]
	private exSpriteFont countUpgradeOnBagText;
	[SerializeField]
	private exSpriteFont upgradeTotalPriceText;

	[SerializeField]
	private exSprite upgradeSprite;


	[SerializeField]
	private GameObject BuyUpgradeContent;
	#endregion

	/// <summary>
	/// Reapplied to the upgrade sprite after each SetSprite call in ShowUpgradeContentView.
	/// </summary>
	private Vector2 upgradeScale = new Vector2(0.4f, 0.4f);


	private string upgradeName;
	/// <summary>
	/// Recomputed by SetDefaultValue as 1 when currentUpgradeType occupies a slot and 0 otherwise.
	/// </summary>
	public int upgradeCountOnBoard { get; private set; }
	public int upgradeCountOnBag { get; private set; }
	private int upgradeCountOnBoardBasket{get; set;}
	private int upgradeCountOnBagBasket{get; set;}
	private int upgradeCountOnBoardLimit{ get; set; }
	private int upgradeCountOnBoardBasketLimit{ get; set; }
	private int upgradeCountOnBagBasketLimitFromStore{ get; set; }
	private string upgradeDescription{get; set;}
	private int upgradeCost { get; set; }
	private int upgradeTotalPrice { get; set; }
	/// <summary>
	/// True when the bag count is zero or below; CheckBuyContentState shows the buy panel only
	/// then.
	/// </summary>
	private bool bagIsEnpty { get; set; }


	public UpgradeTypeEnum currentUpgradeType { get; set; }


	[SerializeField]
	private exSprite addOnBoardSprite;
	[SerializeField]
	private exSprite addOnBagSprite;

	private Color32 addOnActiveColor;
	private Color32 addOnUnActiveColor;

	private UpgradeTypeEnum[] upgradeStatesInShip{get; set;}
	private ShipContainer currentShip {get; set;}

	private void Awake()
	{
		EventManager.Instance.AddListener(EVENT_TYPE.ADD_UPGRADES_BUTTON_CLICK, SelectUpgradePanelHandler);
		addOnActiveColor = new Color32(255, 137, 11, 255);

		addOnUnActiveColor = new Color32(255, 255, 255, 255);
	}



	private void SetActiveOnBoardBagSprite(exSprite currentSprite, bool state)
	{
		if(state)
		{
			currentSprite.color = addOnActiveColor;
		}
		else 
		{
			currentSprite.color = addOnUnActiveColor;
		}
	}

	private void SelectUpgradePanelHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
        // Expects Sender to be a ShipContainer; otherwise currentShip is null and
        // InitUpgradeStatesOnBoard throws.
        currentShip = Sender as ShipContainer;
        // Order matters: the type picked here keys every lookup in SetDefaultValue, and
        // ShowCurrentUpgrade only displays what SetDefaultValue computed.
        InitUpgradeStatesOnBoard();
		SetDefaultValue();
		ShowCurrentUpgrade();
	}

	private void InitUpgradeStatesOnBoard()
	{
		upgradeStatesInShip = currentShip.upgradesInTheShip;

		bool noUpgradeFitted = true;
		if (upgradeStatesInShip != null)
		{
			for (int i = 0; i < upgradeStatesInShip.Length; i++)
			{
				upgradeShipView.ShowCurrentUpgradeSpriteByType(i, upgradeStatesInShip[i]);
				// Later slots win: slots [GunPump, EmptyUpgrade, LightTurbine] open the panel on
				// LightTurbine, after all three are redrawn in upgradeShipView.
				if (upgradeStatesInShip[i] != UpgradeTypeEnum.EmptyUpgrade)
				{
					currentUpgradeType = upgradeStatesInShip[i];
					noUpgradeFitted = false;
				}
			}

		}
		// A null array or all-empty slots open the panel on LightArmor; a pending temporary
		// upgrade then overrides either choice.
		if (noUpgradeFitted)
		{
			currentUpgradeType = UpgradeTypeEnum.LightArmor;
		}

		UpgradeTypeEnum temporary = currentShip.tempUpgradeInTheShip;
		if ( temporary != UpgradeTypeEnum.EmptyUpgrade)
		{
			currentUpgradeType = temporary;
		}
	}


	/// <summary>
	/// Rebuilds all derived state for currentUpgradeType. The bag count is reread from
	/// AllItemsContainer, so a local change to upgradeCountOnBag lasts only if that dictionary was
	/// updated first.
	/// </summary>
	private void SetDefaultValue()
	{
		upgradeCountOnBagBasket = 0;
		upgradeTotalPrice = 0;
		upgradeCountOnBoardBasket = 0;
		upgradeCountOnBoard = UpgradeIsExistOnArray() ? 1 : 0;
		// One of each type may be fitted, so the board basket limit is at most 1.
		upgradeCountOnBoardLimit = 1;
		upgradeCountOnBag = AllItemsContainer.instance.upgradeInTheBagCountDictionary[currentUpgradeType];
		upgradeDescription = AllItemsContainer.instance.upgradeShopDescriptionDictionary[currentUpgradeType];

	
		CalculateOnBoardBasketLimit();
		CalculateOnBagBasketLimitFromStore();

		// The board arrow lights while the bag has a unit to fit; the bag arrow lights while one
		// is fitted.
		SetActiveOnBoardBagSprite(addOnBoardSprite, upgradeCountOnBag > 0);
		SetActiveOnBoardBagSprite(addOnBagSprite, upgradeCountOnBoard > 0);
	}

	/// <summary>
	/// UpgradeIsExistOnArray and CheckCurrentUpgradeOnEquip do the same test; only the first
	/// allows a null upgradeStatesInShip, as the panel shows it.
	/// </summary>
	private bool UpgradeIsExistOnArray()
	{
		for (int i = 0; upgradeStatesInShip != null && i < upgradeStatesInShip.Length; i++)
		{
			if (currentUpgradeType == upgradeStatesInShip[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The limit is the smaller of the bag count and the free room: bag 3, board 0 gives remain 1
	/// and limit 1; bag 3, board 1 gives 0; bag 0 gives 0.
	/// </summary>
	private void CalculateOnBoardBasketLimit()
	{
		int remainLimit = upgradeCountOnBoardLimit - upgradeCountOnBoard;
		if (upgradeCountOnBag <= remainLimit)
		{
			upgradeCountOnBoardBasketLimit = upgradeCountOnBag;
		}
		else
		{
			upgradeCountOnBoardBasketLimit = remainLimit;
		}
	}


	/// <summary>
	/// Affordability uses integer division, so Money 250 and cost 100 give
	/// upgradeCountOnBagBasketLimitFromStore 2. A cost of 0 throws DivideByZeroException.
	/// </summary>
	private void CalculateOnBagBasketLimitFromStore()
	{
		if (upgradeCountOnBag <= 0)
		{
			bagIsEnpty = true;
		}
		else 
		{
			bagIsEnpty = false;
		}
		int MoneyValue = MoneyScript.Instance.Money;
		upgradeCost = AllItemsContainer.instance.upgradeShopCostDictionary[currentUpgradeType];
		upgradeCountOnBagBasketLimitFromStore = MoneyValue / upgradeCost;

		// One unit's cost; SubMoneyAfterPurchase charges exactly this amount.
		upgradeTotalPrice = upgradeCost;
	}

	/// <summary>
	/// Pages through a ring of eight types, index 0 backward and any other index forward. Forward
	/// order is LightArmor, GunPump, ShellAccelerator, LightTurbine, MineSwepper, StableHeavyArmor,
	/// StableLightArmor, StableTurbine, then LightArmor again. A type outside the ring stays
	/// unchanged.
	/// </summary>
	public void ChangeUpgradeClick(int index)
	{
		#region ChangeUpgradeClick
		if (index == 0)
		{
			switch (currentUpgradeType)
			{
				case UpgradeTypeEnum.LightArmor:
					currentUpgradeType = UpgradeTypeEnum.StableTurbine;
					break;
				case UpgradeTypeEnum.GunPump:
					currentUpgradeType = UpgradeTypeEnum.LightArmor;
					break;
				case UpgradeTypeEnum.ShellAccelerator:
					currentUpgradeType = UpgradeTypeEnum.GunPump;
					break;
				case UpgradeTypeEnum.LightTurbine:
					currentUpgradeType = UpgradeTypeEnum.ShellAccelerator;
					break;
				case UpgradeTypeEnum.MineSwepper:
					currentUpgradeType = UpgradeTypeEnum.LightTurbine;
					break;
				case UpgradeTypeEnum.StableHeavyArmor:
					currentUpgradeType = UpgradeTypeEnum.MineSwepper;
					break;
				case UpgradeTypeEnum.StableLightArmor:
					currentUpgradeType = UpgradeTypeEnum.StableHeavyArmor;
					break;
				case UpgradeTypeEnum.StableTurbine:
					currentUpgradeType = UpgradeTypeEnum.StableLightArmor;
					break;
			}
		}
		#endregion
		else
		{
			switch (currentUpgradeType)
			{
				case UpgradeTypeEnum.LightArmor:
					currentUpgradeType = UpgradeTypeEnum.GunPump;
					break;
				case UpgradeTypeEnum.GunPump:
					currentUpgradeType = UpgradeTypeEnum.ShellAccelerator;
					break;
				case UpgradeTypeEnum.ShellAccelerator:
					currentUpgradeType = UpgradeTypeEnum.LightTurbine;
					break;
				case UpgradeTypeEnum.LightTurbine:
					currentUpgradeType = UpgradeTypeEnum.MineSwepper;
					break;
				case UpgradeTypeEnum.MineSwepper:
					currentUpgradeType = UpgradeTypeEnum.StableHeavyArmor;
					break;
				case UpgradeTypeEnum.StableHeavyArmor:
					currentUpgradeType = UpgradeTypeEnum.StableLightArmor;
					break;
				case UpgradeTypeEnum.StableLightArmor:
					currentUpgradeType = UpgradeTypeEnum.StableTurbine;
					break;
				case UpgradeTypeEnum.StableTurbine:
					currentUpgradeType = UpgradeTypeEnum.LightArmor;
					break;
			}
		}
		SetDefaultValue();
		ShowCurrentUpgrade();
	}

	private void ShowCurrentUpgrade()
	{
		// Must run before ShowDefaultValue, because it sets the upgradeName that ShowUpgradeName
		// writes out.
		ShowUpgradeContentView();
		CheckBuyContentState();

		ShowDefaultValue();
	}

	private void ShowUpgradeContentView()
	{
		upgradeSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetUpgradeSpriteIndexByType(currentUpgradeType), false);
		upgradeSprite.scale = upgradeScale;
		upgradeName = ItemNameSelector.instance.GetUpgradeNameByType(currentUpgradeType);
	}

	private void CheckBuyContentState()
	{
		if(bagIsEnpty)
		{
			SetActiveBuyContent(true);
		}
		else
		{
			SetActiveBuyContent(false);
		}
	}

	private void SetActiveBuyContent(bool state)
	{
		BuyUpgradeContent.SetActive(state);
	}

	private void ShowDefaultValue()
	{
		ShowUpgradeCountOnBag();
		ShowUpgradeCountOnBoard();
		ShowUpgradeName();
		ShowUpgradeDescription();
		ShowUpgradeTotalPrice();
	}

	private void ShowUpgradeTotalPrice()
	{
		upgradeTotalPriceText.text = upgradeTotalPrice.ToString();
	}
	private void ShowUpgradeCountOnBag()
	{
		countUpgradeOnBagText.text = upgradeCountOnBag.ToString();
	}
	private void ShowUpgradeCountOnBoard()
	{
		countUpgradeOnBoardText.text = upgradeCountOnBoard.ToString();
	}
	private void ShowUpgradeName()
	{
		nameUpgradeText.text = upgradeName;
	}
	private void ShowUpgradeDescription()
	{
		descriptionUpgradeText.text = upgradeDescription;
	}

	/// <summary>
	/// Index 0 stages a unit toward the board and 1 toward the bag; other values do nothing.
	/// </summary>
	public void CountControllerButtonsHandler(int index)
	{
		if(index == 0)
		{
			AddUpgradeToTheBoardBasket();
		}
		if(index == 1)
		{
			AddUpgradeToTheBagBasket();
		}
	}

	/// <summary>
	/// Staging performs the move at once; with a limit of 0 (bag empty or type already fitted) the
	/// click does nothing.
	/// </summary>
	private void AddUpgradeToTheBoardBasket()
	{
		if(upgradeCountOnBoardBasket < upgradeCountOnBoardBasketLimit)
		{
			upgradeCountOnBoardBasket++;
			AddOnBoardFromBagOperations();
		
			SetActiveOnBoardBagSprite(addOnBoardSprite, upgradeCountOnBag > 0);
			SetActiveOnBoardBagSprite(addOnBagSprite, upgradeCountOnBoard > 0);
		}
	}

	private void AddUpgradeToTheBagBasket()
	{
		// Stages the whole fitted count, which is 1 when the type is fitted, then returns it to
		// the bag.
		if(upgradeCountOnBoard > 0 && upgradeCountOnBoard > upgradeCountOnBagBasket)
		{
			upgradeCountOnBagBasket = upgradeCountOnBoard;
			AddOnBagFromBoardOperations();
			SetActiveOnBoardBagSprite(addOnBoardSprite, upgradeCountOnBag > 0);
			SetActiveOnBoardBagSprite(addOnBagSprite, upgradeCountOnBoard > 0);
		}
	}

	private void AddUpgradeTotalPrice()
	{
		upgradeTotalPrice += upgradeCost;
	}
	#region AddUpgradeOperations
	/// <summary>
	/// Index 0 fits as many units as the limit allows, 1 returns all fitted units to the bag, and 2
	/// buys one unit into the bag.
	/// </summary>
	public void MainButtonsHandler(int index)
	{
		if (index == 0)
		{
			upgradeCountOnBoardBasket = upgradeCountOnBoardBasketLimit;
			AddOnBoardFromBagOperations();
		}
		if (index == 1)
		{
			upgradeCountOnBagBasket = upgradeCountOnBoard;
			AddOnBagFromBoardOperations();
		}
		if (index == 2)
		{
			AddOnBagFromStoreOperations();
		}
	}

	/// <summary>
	/// Fits only when something is staged, the type is not yet fitted and a slot is empty;
	/// otherwise nothing changes and the basket stays staged.
	/// </summary>
	private void AddOnBoardFromBagOperations()
	{
			if (upgradeCountOnBoardBasket > 0 && !CheckCurrentUpgradeOnEquip())
			{
				if (!CheckFillUpgradesInShip())
				{
					SubFromTheBag();
					AddToTheBoard();

					SetDefaultValue();
				// When this move used up the bag, the buy panel appears.
				if (upgradeCountOnBag <= 0)
				{
					CheckBuyContentState();
				}
				ShowDefaultValue();
				}
			}
	}

	/// <summary>
	/// The count rises by the basket while AddUpgradeToList fills at most one slot; the limit of 1
	/// keeps the two in step.
	/// </summary>
	private void AddToTheBoard()
	{
		upgradeCountOnBoard += upgradeCountOnBoardBasket;
		AddUpgradeToList(currentUpgradeType);
	}

	/// <summary>
	/// Listeners of the posted event get this panel as Sender, with upgradeCountOnBag already
	/// lowered.
	/// </summary>
	private void SubFromTheBag()
	{
		upgradeCountOnBag -= upgradeCountOnBoardBasket;
		EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_UPGRADE_VALUE_ON_BAG_FROM_ADD_PANEL, this, null);
	}

	private void AddOnBagFromBoardOperations()
	{
			// Returns units only when something is staged and the type is fitted, clamping the
			// basket to the fitted count first.
			if (upgradeCountOnBagBasket > 0 && CheckCurrentUpgradeOnEquip())
			{
				if (upgradeCountOnBagBasket > upgradeCountOnBoard)
				{
					upgradeCountOnBagBasket = upgradeCountOnBoard;
				}
				SubFromTheBoard();
				AddToTheBagFromBoard();

				SetDefaultValue();
				CheckBuyContentState();
				ShowDefaultValue();
			}
	}

	private void AddToTheBagFromBoard()
	{
		upgradeCountOnBag += upgradeCountOnBagBasket;
		EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_UPGRADE_VALUE_ON_BAG_FROM_ADD_PANEL, this, null);
	}

	private void AddToTheBagFromShop()
	{
		upgradeCountOnBag++;
		EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_UPGRADE_VALUE_ON_BAG_FROM_ADD_PANEL, this, null);
	}

	private void SubFromTheBoard()
	{
		upgradeCountOnBoard -= upgradeCountOnBagBasket;
		SubUpgradeFromList(currentUpgradeType);
	}

	/// <summary>
	/// Buys one unit when Money covers upgradeCost; otherwise the add panel closes and the super
	/// shop panel opens instead.
	/// </summary>
	private void AddOnBagFromStoreOperations()
	{
			if (MoneyScript.Instance.Money >= upgradeCost)
			{
				AddToTheBagFromShop();
				// Charges before SetDefaultValue runs again, so the recomputed limits see the new
				// balance.
				SubMoneyAfterPurchase();
				SetDefaultValue();
				ShowDefaultValue();
				SetActiveOnBoardBagSprite(addOnBoardSprite, upgradeCountOnBag > 0);
				SetActiveOnBoardBagSprite(addOnBagSprite, upgradeCountOnBoard > 0);
			}
			else
			{
				GameObjectSingleTon.Instance.AddItemPanel.SetActive(false);
				GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
                DisableButtonScript.instance.EnableDel(false);
            }
	}

	private void SubMoneyAfterPurchase()
	{
		MoneyScript.Instance.SubMoney(upgradeTotalPrice);
		EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this, null);
	}

	/// <summary>
	/// Fills the first EmptyUpgrade slot and applies that upgrade's stat changes to shipConfig.
	/// With no empty slot nothing is placed, but the array is still written back and the view
	/// refreshed; callers test CheckFillUpgradesInShip first.
	/// </summary>
	private void AddUpgradeToList(UpgradeTypeEnum currentUpgrade)
	{
		for (int i = 0; i < upgradeStatesInShip.Length; i++)
		{
			if (upgradeStatesInShip[i] == UpgradeTypeEnum.EmptyUpgrade)
			{
				upgradeStatesInShip[i] = currentUpgrade;
				upgradeShipView.ShowCurrentUpgradeSpriteByType(i, upgradeStatesInShip[i]);
                currentShip.shipConfig.AddConfigParameterByUpgrade(currentUpgrade);
				break;
			}
		}
		currentShip.upgradesInTheShip = upgradeStatesInShip;
        currentShip.InitUpgradesView();

    }

	/// <summary>
	/// Clears only the first slot holding the type and removes its stat changes once.
	/// </summary>
	private void SubUpgradeFromList(UpgradeTypeEnum currentUpgrade)
	{
		for (int i = 0; i < upgradeStatesInShip.Length; i++)
		{
			if (upgradeStatesInShip[i] == currentUpgrade)
			{
				upgradeStatesInShip[i] = UpgradeTypeEnum.EmptyUpgrade;
				upgradeShipView.ShowCurrentUpgradeSpriteByType(i, upgradeStatesInShip[i]);
                currentShip.shipConfig.SubConfigParameterByUpgrade(currentUpgrade);
				break;
			}
		}
        currentShip.upgradesInTheShip = upgradeStatesInShip;
        currentShip.InitUpgradesView();
    }


	private bool CheckCurrentUpgradeOnEquip()
	{
		for (int i = 0; i < upgradeStatesInShip.Length; i++)
		{
			if (currentUpgradeType == upgradeStatesInShip[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when no slot is EmptyUpgrade; a zero-length array counts as full.
	/// </summary>
	private bool CheckFillUpgradesInShip()
	{
		for (int i = 0; i < upgradeStatesInShip.Length; i++)
		{
			if (upgradeStatesInShip[i] == UpgradeTypeEnum.EmptyUpgrade)
			{
				return false;
			}
		}
		return true;
	}
	#endregion
	#endregion
}
