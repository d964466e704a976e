/*
 * Holds scene references to shop, map, loading and selection panels, bag counters, ship config,
 * cost texts and buy/selection buttons, so other scripts can reach them through the static
 * Instance instead of searching the scene. The first instance to run Awake becomes Instance;
 * scripts such as the shop button handlers and panel switchers read these fields directly, so
 * every field they use must be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameObjectSingleTon : MonoBehaviour 
{
	public GameObject LevelMapMenu;
	public GameObject ShopMenu;
	public GameObject LoadingPanel;
	public GameObject arrowsForItemSelect;
	public GameObject arrowsForShipSelect;
	public GameObject ShopItemsPanel;
	public GameObject ShopShipsPanel;
	public GameObject ShopUpgradesPanel;
	public GameObject AddItemPanel;
	public GameObject SelectTypeItemPanel;
	public GameObject SelectItemPanel;
	public GameObject SelectShipPanel;
	public GameObject SelectLifePanel;
	public GameObject SelectUpgradePanel;
	public GameObject SuperShopPanel;
	public GameObject BuyItemPanel;

	public Text lifeInTheBagViewCount;
	public Text[] weaponInTheBagViewCount;
	public Text[] upgradeInTheBagVievCount;

	public Text[] SmallShipConfigView;
	public Text[] MiddleShipConfigView;
	public Text[] BigShipConfigView;

	public Text SmallShipCostView;
	public Text MiddleShipCostView;
	public Text BigShipCostView;

	public GameObject SmallShipBuyButton;
	public GameObject MiddleShipBuyButton;
	public GameObject BigShipBuyButton;
	
	public GameObject SmallShipSelectionButtons;
	public GameObject MiddleShipSelectionButtons;
	public GameObject BigShipSelectionButtons;

	public TextMesh descriptionItemText;


	/// <summary>
	/// Set by Awake to the first component that runs it; stays null until then, so callers from
	/// other Awake methods may see null.
	/// </summary>
	public static GameObjectSingleTon Instance { get; set; }
	
	public void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			// DestroyImmediate on this removes only the duplicate component, not its GameObject,
			// leaving the first Instance in place.
			DestroyImmediate(this);
		}
	}

   private void OnLevelWasLoaded()
    {
	}
}
