/*
 * Runs the weapon panel for one ship. An add-item event from a ShipContainer stores that ship and
 * picks which weapon type to show. SetDefaultValue then loads the ship's board count and maximum,
 * plus the bag count, description and cost for that type, and the Show methods draw them. The
 * count buttons move one unit between bag and board, and the main buttons load as much as fits,
 * unload the whole board or buy one unit. Board changes go to the ship through ChangeWeaponValue
 * and bag changes are announced as notifications. Each successful operation ends in
 * SetDefaultValue, so every count, limit and highlight is rebuilt from the ship and
 * AllItemsContainer.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour
{
    /// <summary>
    /// Text and sprite targets filled by the Show methods; BuyWeaponContent is visible only while
    /// the bag holds none of the shown type.
    /// </summary>
    [SerializeField]
    exSpriteFont nameWeaponText;
    [SerializeField]
    exSpriteFont descriptionWeaponText;
    [SerializeField]
    exSpriteFont countWeaponOnBoardText;
    [SerializeField]
    exSpriteFont countWeaponOnBagText;
    [SerializeField]
    exSpriteFont weaponTotalPriceText;
    [SerializeField]
    exSprite weaponSprite;
    [SerializeField]
    GameObject BuyWeaponContent;

    /// <summary>
    /// Cached by ShowWeaponContentView from the shown type and written to the name text by
    /// ShowWeaponName.
    /// </summary>
    string weaponName;

    /// <summary>
    /// Copied from currentShip.weaponCount on every SetDefaultValue; every other change to it in
    /// this class is followed by a ChangeWeaponValue call on the ship.
    /// </summary>
    public int weaponCountOnBoard
    {
        get;
        private set;
    }

    /// <summary>
    /// Reloaded from AllItemsContainer.weaponInTheBagCountDictionary by SetDefaultValue, so the
    /// local increments and decrements below last only until the next reload.
    /// </summary>
    public int weaponCountOnBag
    {
        get;
        private set;
    }

    /// <summary>
    /// Pending amount to move from bag to board; SetDefaultValue resets it to 0 after every
    /// operation, so each count-button click moves exactly one unit.
    /// </summary>
    int weaponCountOnBoardBasket
    {
        get;
        set;
    }

    int weaponCountOnBagBasket
    {
        get;
        set;
    }

    int weaponCountOnBoardLimit
    {
        get;
        set;
    }

    /// <summary>
    /// The largest load possible right now, the smaller of bag stock and free space on board,
    /// computed by CalculateOnBoardBasketLimit.
    /// </summary>
    int weaponCountOnBoardBasketLimit
    {
        get;
        set;
    }

    /// <summary>
    /// Units affordable with current money, money divided by weaponCost and rounded down by integer
    /// division.
    /// </summary>
    int weaponCountOnBagBasketLimitFromStore
    {
        get;
        set;
    }

    string weaponDescription
    {
        get;
        set;
    }

    int weaponCost
    {
        get;
        set;
    }

    /// <summary>
    /// Amount charged by SubMoneyAfterPurchase; CalculateOnBagBasketLimitFromStore sets it to one
    /// unit's cost on each reload.
    /// </summary>
    int weaponTotalPrice
    {
        get;
        set;
    }

    ShipContainer currentShip
    {
        get;
        set;
    }

    [SerializeField]
    exSprite addOnBoardSprite;
    [SerializeField]
    exSprite addOnBagSprite;

    [SerializeField]
    exSprite containerWeaponSprite;
    [SerializeField]
    GameObject containerWeaponGameObject;
    [SerializeField]
    GameObject unequipContent;


    /// <summary>
    /// Tints for the two add sprites: the first marks a move that is currently possible, the second
    /// is plain white.
    /// </summary>
    Color32 addOnActiveColor;
    Color32 addOnUnActiveColor;

    /// <summary>
    /// True when the bag holds zero or fewer of the shown type; CheckBuyContentState uses it to
    /// show the buy panel.
    /// </summary>
    bool bagIsEnpty
    {
        get;
        set;
    }

    Vector2 weaponScale = new Vector2(0.4f, 0.4f);

    /// <summary>
    /// The type being browsed, which keeps its value between openings of the panel;
    /// containerWeaponType is the type the ship reports as loaded, Empty when nothing is aboard.
    /// </summary>
    public WeaponTypeEnum currentWeaponType
    {
        get;
        set;
    }

    public WeaponTypeEnum containerWeaponType
    {
        get;
        set;
    }
    private void Awake()
    {
        // The event's Sender is cast to ShipContainer by the handler, so this panel always works
        // on the ship that raised the click.
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_ITEM_BUTTON_ClICK, SelectItemPanelHandler);
        addOnActiveColor = new Color32(255, 137, 11, 255);
        addOnUnActiveColor = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Only the colour changes; whether a click does anything is decided by the guards in
    /// AddWeaponToTheBoardBasket and AddWeaponToTheBagBasket.
    /// </summary>
    private void SetActiveOnBoardBagSprite(exSprite currentSprite, bool state)
    {
        if (state)
        {
            currentSprite.color = addOnActiveColor;
        }
        else
        {
            currentSprite.color = addOnUnActiveColor;
        }
    }

    //get current player informatino
    private void SelectItemPanelHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // The order matters: OpportunityToShowArrows fixes currentWeaponType, SetDefaultValue
        // looks up bag stock, description and cost by that type, and ShowCurrentWeapon draws from
        // those values.
        currentShip = Sender as ShipContainer;
        OpportunityToShowArrows();
        SetDefaultValue();
        ShowCurrentWeapon();
    }

    /// <summary>
    /// A loaded ship shows its own type. An empty ship shows its tempWeaponType if that is set,
    /// otherwise the type browsed last time, and Missile when that is Empty too. Example: empty
    /// ship, tempWeaponType Empty, IceCube shown last time, so IceCube stays. The result is never
    /// Empty, which keeps the dictionary lookups below on a real weapon type.
    /// </summary>
    private void OpportunityToShowArrows()
    {
        containerWeaponType = currentShip.weaponType;
        WeaponTypeEnum tempType = currentShip.tempWeaponType;

        if (containerWeaponType == WeaponTypeEnum.Empty)
        {
            if (tempType != WeaponTypeEnum.Empty)
            {
                currentWeaponType = tempType;
            }
            else if(currentWeaponType == WeaponTypeEnum.Empty)
            {
                currentWeaponType = WeaponTypeEnum.Missile;
            }
        }
        else
        {
            currentWeaponType = containerWeaponType;
        }
    }

    private void SetActiveSelectArrows(bool state)
    {
        GameObjectSingleTon.Instance.arrowsForItemSelect.SetActive(state);
    }

    /// <summary>
    /// Rebuilds the panel state from the ship and AllItemsContainer: it clears both baskets,
    /// reloads the counts, recomputes the limits and updates the highlights and the two overlay
    /// objects.
    /// </summary>
    private void SetDefaultValue()
    {
        weaponCountOnBagBasket = 0;

        weaponTotalPrice = 0;

        weaponCountOnBoardBasket = 0;

        weaponCountOnBoard = currentShip.weaponCount;
        
        weaponCountOnBoardLimit = currentShip.maxWeaponCount;
        
        // Indexer lookups: a type that is absent from these dictionaries makes them throw.
        weaponCountOnBag = AllItemsContainer.instance.weaponInTheBagCountDictionary[currentWeaponType];
        
        weaponDescription = AllItemsContainer.instance.weaponShopDescriptionDictionary[currentWeaponType];
        
        CalculateOnBoardBasketLimit();
        
        CalculateOnBagBasketLimitFromStore();

        // The load highlight lights whenever the bag has stock. The unload highlight needs the
        // shown type to be the one loaded and at least one unit aboard; for example, a ship
        // holding 2 Nitro while Missile is shown leaves it white.
        SetActiveOnBoardBagSprite(addOnBoardSprite, weaponCountOnBag > 0);
        SetActiveOnBoardBagSprite(addOnBagSprite, (currentWeaponType == containerWeaponType && containerWeaponType != WeaponTypeEnum.Empty) && weaponCountOnBoard > 0);
        CheckContainerWeaponState();
        CheckStateUnequipContent();
    }

    /// <summary>
    /// Example: maximum 5 and 3 on board give 2 free slots, so bag 4 yields a limit of 2 and bag 1
    /// a limit of 1. If the board already exceeds its maximum, the free space and the limit go
    /// negative and both load paths move nothing.
    /// </summary>
    private void CalculateOnBoardBasketLimit()
    {
        int freeSpaceOnBoard = weaponCountOnBoardLimit - weaponCountOnBoard;

        if(weaponCountOnBag <= freeSpaceOnBoard)
        {
            weaponCountOnBoardBasketLimit = weaponCountOnBag;
        }
        else
        {
            weaponCountOnBoardBasketLimit = freeSpaceOnBoard;
        }
    }

    /// <summary>
    /// Example: money 250 and cost 100 give 2 affordable units; money 99 gives 0.
    /// </summary>
    private void CalculateOnBagBasketLimitFromStore()
    {
        if(weaponCountOnBag <= 0)
        {
            bagIsEnpty = true;
        }
        else
        {
            bagIsEnpty = false;
        }
        int money = MoneyScript.Instance.Money;

        weaponCost = AllItemsContainer.instance.weaponShopCostDictionary[currentWeaponType];
        weaponCountOnBagBasketLimitFromStore = money / weaponCost;

        // Overwrites the 0 set at the start of SetDefaultValue, so the price shown and charged is
        // one unit.
        weaponTotalPrice = weaponCost;
    }

    #region ArrowsForWeaponSelectFunctions
    /// <summary>
    /// Index 0 steps forward through Missile, SuperTorpedo, IceCube and Nitro, wrapping back to
    /// Missile; any other index steps through the same ring backwards. A type outside the ring is
    /// left unchanged. The panel is then reloaded for the new type, and the ship is only read, not
    /// changed.
    /// </summary>
    private void ChangeWeaponClick(int index)
    {
        if (index == 0)
        {
            switch (currentWeaponType)
            {
                case WeaponTypeEnum.Missile:
                    currentWeaponType = WeaponTypeEnum.SuperTorpedo;
                    break;
                case WeaponTypeEnum.SuperTorpedo:
                    currentWeaponType = WeaponTypeEnum.IceCube;
                    break;
                case WeaponTypeEnum.IceCube:
                    currentWeaponType = WeaponTypeEnum.Nitro;
                    break;
                case WeaponTypeEnum.Nitro:
                    currentWeaponType = WeaponTypeEnum.Missile;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (currentWeaponType)
            {
                case WeaponTypeEnum.Missile:
                    currentWeaponType = WeaponTypeEnum.Nitro;
                    break;
                case WeaponTypeEnum.SuperTorpedo:
                    currentWeaponType = WeaponTypeEnum.Missile;
                    break;
                case WeaponTypeEnum.IceCube:
                    currentWeaponType = WeaponTypeEnum.SuperTorpedo;
                    break;
                case WeaponTypeEnum.Nitro:
                    currentWeaponType = WeaponTypeEnum.IceCube;
                    break;
                default:
                    break;
            }
        }
        SetDefaultValue();
        ShowCurrentWeapon();
    }
    #endregion
    #region ShowWeaponContent


    /// <summary>
    /// CheckBuyContentState reads bagIsEnpty, so a SetDefaultValue for the current type must run
    /// before this.
    /// </summary>
    private void ShowCurrentWeapon()
    {
        ShowWeaponContentView();
        CheckBuyContentState();
        ShowDefaultValue();
    }

    private void ShowWeaponContentView()
    {
        // The scale is set after SetSprite so every weapon icon is drawn at 0.4.
        weaponSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetWeaponSpriteIndexByType(currentWeaponType));
        weaponSprite.scale = weaponScale;

        weaponName = ItemNameSelector.instance.GetWeaponNameByType(currentWeaponType);
    }

    /// <summary>
    /// The overlay appears only while the ship holds a different type from the browsed one, which
    /// is the same condition under which the count and load buttons refuse to act.
    /// </summary>
    private void CheckContainerWeaponState()
    {
        if(containerWeaponType != WeaponTypeEnum.Empty && containerWeaponType != currentWeaponType)
        {
            SetActivecontainerWeaponGameObject(true);
        }
        else
        {
            SetActivecontainerWeaponGameObject(false);
        }
    }

    private void SetActivecontainerWeaponGameObject(bool state)
    {
        containerWeaponGameObject.SetActive(state);

        // The image is refreshed only when the object is switched on; while hidden it keeps its
        // last sprite.
        if (state)
        {
            ShowWeaponOnBoardView();
        }
    }

    private void ShowWeaponOnBoardView()
    {
        containerWeaponSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetWeaponSpriteIndexByType(containerWeaponType));
        containerWeaponSprite.scale = weaponScale;
    }

    /// <summary>
    /// Unequip controls appear whenever anything is on board, whatever its type.
    /// </summary>
    private void CheckStateUnequipContent()
    {
        if (weaponCountOnBoard > 0)
        {
            SetActiveUnEquipContent(true);
        }
        else
        {
            SetActiveUnEquipContent(false);
        }
    }

    private void SetActiveUnEquipContent(bool state)
    {
        unequipContent.SetActive(state);
    }
    #endregion
    #region ShowValues
    private void ShowDefaultValue()
    {
        ShowWeaponCountOnBag();
        ShowWeaponCountOnBoard();
        ShowWeaponName();
        ShowWeaponDescription();
        ShowWeaponTotalPrice();
    }
    private void ShowWeaponTotalPrice()
    {
        weaponTotalPriceText.text = weaponTotalPrice.ToString();
    }
    private void ShowWeaponCountOnBag()
    {
        countWeaponOnBagText.text = weaponCountOnBag.ToString();
    }

    private void ShowWeaponCountOnBoard()
    {
        countWeaponOnBoardText.text = weaponCountOnBoard.ToString();
    }

    private void ShowWeaponName()
    {
        nameWeaponText.text = weaponName;
    }

    private void ShowWeaponDescription()
    {
        descriptionWeaponText.text = weaponDescription;
    }
    #endregion
    #region BuyContentFunctions
    private void CheckBuyContentState()
    {
        if (bagIsEnpty)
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
        BuyWeaponContent.SetActive(state);
    }
    #endregion

    #region MainButtonFunctions
    /// <summary>
    /// Index 0 loads one unit from bag to board and 1 unloads one unit from board to bag; other
    /// indices are ignored.
    /// </summary>
    public void CountControllerButtonsHandler(int index)
    {
        if (index == 0)
        {
            AddWeaponToTheBoardBasket();
        }

        if (index == 1)
        {
            AddWeaponToTheBagBasket();
        }
    }

    /// <summary>
    /// Example: maximum 5, 3 on board and 4 in the bag give a limit of 2. A click raises the basket
    /// to 1 and moves it, leaving 4 on board and 3 in the bag; the reload then resets the basket to
    /// 0 and the limit to 1. Once the board reaches 5, the limit is 0 and clicks do nothing.
    /// </summary>
    void AddWeaponToTheBoardBasket()
    {
        if (weaponCountOnBoardBasket < weaponCountOnBoardBasketLimit)
        {
            if (currentWeaponType == containerWeaponType || containerWeaponType == WeaponTypeEnum.Empty)
            {
                weaponCountOnBoardBasket++;
                AddOnBoardFromBagOperations();
                SetActiveOnBoardBagSprite(addOnBoardSprite, weaponCountOnBag > 0);
                SetActiveOnBoardBagSprite(addOnBagSprite, (currentWeaponType == containerWeaponType && containerWeaponType != WeaponTypeEnum.Empty) && weaponCountOnBoard > 0);
            }
        }
    }

    /// <summary>
    /// Unloading is allowed only for the loaded type or an empty container, and only with at least
    /// one unit on board.
    /// </summary>
    void AddWeaponToTheBagBasket()
    {
        if (weaponCountOnBoard > 0 && weaponCountOnBoard > weaponCountOnBagBasket)
        {
            if (currentWeaponType == containerWeaponType || containerWeaponType == WeaponTypeEnum.Empty)
            {
                weaponCountOnBagBasket++;
                AddOnBagFromBoardOperations();
                SetActiveOnBoardBagSprite(addOnBoardSprite, weaponCountOnBag > 0);
                SetActiveOnBoardBagSprite(addOnBagSprite, (currentWeaponType == containerWeaponType && containerWeaponType != WeaponTypeEnum.Empty) && weaponCountOnBoard > 0);
            }
        }
    }

    void AddWeaponTotalPrice()
    {
        weaponTotalPrice += weaponCost;
    }

    /// <summary>
    /// Index 0 loads as many units as the current limit allows, 1 unloads the whole board and 2
    /// buys one unit; other indices are ignored.
    /// </summary>
    public void MainButtonsHandler(int index)
    {
        if(index == 0)
        {
            // Like the count button, it loads only onto the same type or an empty ship.
            if (currentWeaponType == containerWeaponType || containerWeaponType == WeaponTypeEnum.Empty)
                weaponCountOnBoardBasket = weaponCountOnBoardBasketLimit;
            // If the type check fails, the basket keeps the 0 left by the last SetDefaultValue, so
            // this call moves nothing.
            AddOnBoardFromBagOperations();
        }

        if(index == 1)
        {
            AddOnBagFromBoardAllWeapon();
        }

        if(index == 2)
        {
            AddOnBagFromStoreOperations();
        }
    }

    private void AddOnBagFromBoardAllWeapon()
    {
        // Moves the whole board load into its own type's bag, whatever type is shown; when nothing
        // is on board nothing changes.
        OpportunityToShowArrows();
        // Reloading first switches currentWeaponType to the loaded type and refreshes the board
        // count. The units therefore go to the loaded type's bag, and the amount is current.
        SetDefaultValue();
        weaponCountOnBagBasket = weaponCountOnBoard;
        
        if (weaponCountOnBagBasket > 0)
        {
            if (weaponCountOnBagBasket > weaponCountOnBoard)
            {
                weaponCountOnBagBasket = weaponCountOnBoard;
            }
            // Because the basket equals the board count, the ship ends with a count of zero and an
            // Empty type.
            SubFromTheBoardAllWeapon();
            AddToTheBagFromBoardAllCurrentWeapon();
            OpportunityToShowArrows();
            SetDefaultValue();
            // ShowCurrentWeapon is used instead of ShowDefaultValue so the icon, name and buy
            // panel also follow the type chosen by the reload.
            ShowCurrentWeapon();
        }
    }

    /// <summary>
    /// The bag is reduced before the board grows. The reload then picks up the ship's new type
    /// through OpportunityToShowArrows. The buy panel is re-checked only when the bag has run out,
    /// which turns it on.
    /// </summary>
    private void AddOnBoardFromBagOperations()
    {
        if (weaponCountOnBoardBasket > 0)
        {
            SubFromTheBag();
            AddToTheBoard();
            OpportunityToShowArrows();
            SetDefaultValue();
            if(weaponCountOnBag <= 0)
            {
                CheckBuyContentState();
            }
            ShowDefaultValue();
        }
    }

    /// <summary>
    /// Loading gives the ship the shown type, so loading onto an empty ship makes that type the
    /// container type.
    /// </summary>
    private void AddToTheBoard()
    {
        weaponCountOnBoard += weaponCountOnBoardBasket;
        containerWeaponType = currentWeaponType;
        currentShip.ChangeWeaponValue(weaponCountOnBoard, containerWeaponType);
    }

    private void SubFromTheBag()
    {
        weaponCountOnBag -= weaponCountOnBoardBasket;
        // The parameter tells the kind of bag change: 0 for units moved onto the board, 1 for
        // units returned from the board, 2 for a shop purchase. The sender is this panel, whose
        // counts and types have public getters.
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL, this, 0); 
    }

    private void AddOnBagFromBoardOperations()
    {
        if (weaponCountOnBagBasket > 0)
        {
            if(weaponCountOnBagBasket > weaponCountOnBoard)
            {
                weaponCountOnBagBasket = weaponCountOnBoard;
            }
            SubFromTheBoard();
            AddToTheBagFromBoard();
            OpportunityToShowArrows();
            SetDefaultValue();
            ShowDefaultValue();
        }
    }

    private void AddToTheBagFromBoard()
    {
        // Only the local count changes here; the next SetDefaultValue reloads it from
        // AllItemsContainer, so the value shown afterwards is whatever that store holds.
        weaponCountOnBag += weaponCountOnBagBasket;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL, this, 1);
    }

    /// <summary>
    /// Same as AddToTheBagFromBoard, but it also clears the container type because the whole load
    /// has left the ship.
    /// </summary>
    private void AddToTheBagFromBoardAllCurrentWeapon()
    {
        weaponCountOnBag += weaponCountOnBagBasket;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL, this, 1);
        containerWeaponType = WeaponTypeEnum.Empty;
    }

    private void AddToTheBagFromShop()
    {
        weaponCountOnBag++;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_WEAPON_VALUE_ON_BAG_FROM_ADD_PANEL, this, 2);
    }

    /// <summary>
    /// A board count of zero or below marks the container Empty, so any type can be loaded next;
    /// otherwise the shown type stays the container type. The ship receives both values.
    /// </summary>
    private void SubFromTheBoard()
    {
        weaponCountOnBoard -= weaponCountOnBagBasket;

        if(weaponCountOnBoard <= 0)
        {
            containerWeaponType = WeaponTypeEnum.Empty;
        }
        else
        {
            containerWeaponType = currentWeaponType;
        }
        currentShip.ChangeWeaponValue(weaponCountOnBoard, containerWeaponType);
    }

    private void SubFromTheBoardAllWeapon()
    {
        weaponCountOnBoard -= weaponCountOnBagBasket;
        currentShip.ChangeWeaponValue(weaponCountOnBoard, WeaponTypeEnum.Empty);
    }

    /// <summary>
    /// Affordability is checked against one unit's cost, and the charge is weaponTotalPrice, which
    /// SetDefaultValue keeps equal to that cost. Example: money 150 and cost 100 buy one unit and
    /// leave 50, and the reload then computes 0 affordable units. Without enough money, the add
    /// panel closes and the super shop panel opens.
    /// </summary>
    private void AddOnBagFromStoreOperations()
    {
        if(MoneyScript.Instance.Money >= weaponCost)
        {
            AddToTheBagFromShop();
            SubMoneyAfterPurchase();
            SetDefaultValue();
            ShowDefaultValue();
            SetActiveOnBoardBagSprite(addOnBoardSprite, weaponCountOnBag > 0);
            SetActiveOnBoardBagSprite(addOnBagSprite, (currentWeaponType == containerWeaponType && containerWeaponType != WeaponTypeEnum.Empty) && weaponCountOnBoard > 0);
        }
        else
        {
            GameObjectSingleTon.Instance.AddItemPanel.SetActive(false);
            GameObjectSingleTon.Instance.SuperShopPanel.SetActive(true);
            DisableButtonScript.instance.EnableDel(false);
        }
    }

    /// <summary>
    /// The money is charged first, then the money display is asked to refresh.
    /// </summary>
    private void SubMoneyAfterPurchase()
    {
        MoneyScript.Instance.SubMoney(weaponTotalPrice);
        EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this);
    }
    #endregion
}
