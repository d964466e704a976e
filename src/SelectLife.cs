/*
 * Runs the life panel for one ship, with the same bag, board and shop flow as the weapon panel but
 * a single item and no type choice. An add-life event from a ShipContainer stores the ship, loads
 * its life count and maximum plus the bag count, description and cost, and draws them. Board
 * changes go to the ship through ChangeLifeValue, bag changes are announced as notifications, and
 * each operation ends in SetDefaultValue. Unloading never leaves fewer than one life aboard.
 */
using UnityEngine;

public class SelectLife : MonoBehaviour
{
    [SerializeField]
    exSpriteFont nameLifeText;
    [SerializeField]
    exSpriteFont descriptionLifeText;
    [SerializeField]
    exSpriteFont countLifeOnBoardText;
    [SerializeField]
    exSpriteFont countLifeOnBagText;
    [SerializeField]
    exSpriteFont lifeTotalPriceText;
    [SerializeField]
    exSprite lifeSprite;
    [SerializeField]
    GameObject BuyLifeContent;

    [SerializeField]
    exSprite addOnBoardSprite;
    [SerializeField]
    exSprite addOnBagSprite;

    Color32 addOnActiveColor;
    Color32 addOnUnActiveColor;


    string lifeName;

    /// <summary>
    /// Reloaded from currentShip.lifeCount on every SetDefaultValue.
    /// </summary>
    public int lifeCountOnBoard
    {
        get;
        private set;
    }

    /// <summary>
    /// Reloaded from AllItemsContainer.lifeCountInTheBag, so local changes last only until the next
    /// SetDefaultValue.
    /// </summary>
    public int lifeCountOnBag
    {
        get;
        private set;
    }

    /// <summary>
    /// Pending amount to move from bag to board; it is reset to 0 on every reload, so one count
    /// click moves one life.
    /// </summary>
    int lifeCountOnBoardBasket
    {
        get;
        set;
    }

    int lifeCountOnBagBasket
    {
        get;
        set;
    }

    int lifeCountOnBoardLimit
    {
        get;
        set;
    }

    /// <summary>
    /// The smaller of bag stock and free space on board.
    /// </summary>
    int lifeCountOnBoardBasketLimit
    {
        get;
        set;
    }

    /// <summary>
    /// Lives affordable with current money, rounded down by integer division.
    /// </summary>
    int lifeCountOnBagBasketLimitFromStore
    {
        get;
        set;
    }

    string lifeDescription
    {
        get;
        set;
    }

    int lifeCost
    {
        get;
        set;
    }

    int lifeTotalPrice
    {
        get;
        set;
    }

    ShipContainer currentShip
    {
        get;
        set;
    }


    bool bagIsEnpty
    {
        get;
        set;
    }

    [SerializeField]
    GameObject unequipContent;

    Vector2 lifeScale = new Vector2(0.22f, 0.22f);

    private void Awake()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_LIFE_BUTTON_CLICK, SelectLifePanelHandler);
        // This value is both the displayed name and the key into itemShopDescriptionDictionary and
        // itemShopCostDictionary, so it must match those keys.
        lifeName = "生命";
        addOnActiveColor = new Color32(255, 137, 11, 255);
        addOnUnActiveColor = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Unequip controls appear only with two or more lives aboard, matching the rule that the last
    /// life cannot be unloaded.
    /// </summary>
    private void CheckStateUnequipContent()
    {
        if (lifeCountOnBoard > 1)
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
    private void SelectLifePanelHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // Only the ship is taken from the event; with no type to choose, the values are reloaded
        // and drawn straight away.
        currentShip = Sender as ShipContainer;
        SetDefaultValue();
        ShowLifeContentView();
    }


    private void SetDefaultValue()
    {
        lifeCountOnBagBasket = 0;

        lifeTotalPrice = 0;

        lifeCountOnBoardBasket = 0;

        lifeCountOnBoard = currentShip.lifeCount;

        lifeCountOnBoardLimit = currentShip.maxLifeCount;

        lifeCountOnBag = AllItemsContainer.instance.lifeCountInTheBag;

        lifeDescription = AllItemsContainer.instance.itemShopDescriptionDictionary[lifeName];

        CalculateOnBoardBasketLimit();

        CalculateOnBagBasketLimitFromStore();

        SetActiveOnBoardBagSprite(addOnBoardSprite, lifeCountOnBag > 0);
        SetActiveOnBoardBagSprite(addOnBagSprite, lifeCountOnBoard > 0);
        CheckStateUnequipContent();
    }

    /// <summary>
    /// Example: maximum 3, 1 on board and 5 in the bag give 2 free slots, so the limit is 2.
    /// </summary>
    private void CalculateOnBoardBasketLimit()
    {
        int freeSpaceOnBoard = lifeCountOnBoardLimit - lifeCountOnBoard;

        if (lifeCountOnBag <= freeSpaceOnBoard)
        {
            lifeCountOnBoardBasketLimit = lifeCountOnBag;
        }
        else
        {
            lifeCountOnBoardBasketLimit = freeSpaceOnBoard;
        }
    }

    /// <summary>
    /// Example: money 300 and cost 120 give 2 affordable lives.
    /// </summary>
    private void CalculateOnBagBasketLimitFromStore()
    {
        if(lifeCountOnBag <= 0)
        {
            bagIsEnpty = true;
        }
        else
        {
            bagIsEnpty = false;
        }
        int money = MoneyScript.Instance.Money;

        lifeCost = AllItemsContainer.instance.itemShopCostDictionary[lifeName];
        lifeCountOnBagBasketLimitFromStore = money / lifeCost;

        lifeTotalPrice = lifeCost;
    }

    private void ShowLifeContentView()
    {
        ShowLifeSpriteView();
        CheckBuyContentState();
        ShowDefaultValue();
    }

    private void ShowLifeSpriteView()
    {
        lifeSprite.SetSprite(SpriteSelector.instance.GetItemAtlas(), SpriteSelector.instance.GetLifeSpriteIndex());
        lifeSprite.scale = lifeScale;
    }

    private void CheckBuyContentState()
    {
        if (bagIsEnpty)
        {
            // The price text is refreshed whenever the buy panel appears.
            SetActiveBuyContent(true);
            ShowLifeTotalPrice();
        }
        else
        {
            SetActiveBuyContent(false);
        }
    }

    private void SetActiveBuyContent(bool state)
    {
        BuyLifeContent.SetActive(state);
    }

    #region ShowDefaultValue
    private void ShowDefaultValue()
    {
        ShowLifeCountOnBag();
        ShowLifeCountOnBagBasket();
        ShowLifeCountOnBoard();
        ShowLifeCountOnBoardBasket();
        ShowLifeName();
        ShowLifeDescription();
        ShowLifeTotalPrice();
    }

    private void AddLifeTotalPrice()
    {
        lifeTotalPrice += lifeCost;
    }

    private void ShowLifeTotalPrice()
    {
        lifeTotalPriceText.text = lifeTotalPrice.ToString();
    }

    private void ShowLifeCountOnBag()
    {
        countLifeOnBagText.text = lifeCountOnBag.ToString();
    }

    private void ShowLifeCountOnBagBasket()
    {
    }

    private void ShowLifeCountOnBoard()
    {
        countLifeOnBoardText.text = lifeCountOnBoard.ToString();
    }

    private void ShowLifeCountOnBoardBasket()
    {
    }

    private void ShowLifeName()
    {
        nameLifeText.text = lifeName;
    }

    private void ShowLifeDescription()
    {
        descriptionLifeText.text = lifeDescription;
    }
    #endregion

    #region MainButtonFunctions
    public void CountControllerButtonsHandler(int index)
    {
        if (index == 0)
        {
            AddLifeToTheBoardBasket();
        }

        if (index == 1)
        {
            AddLifeToTheBagBasket();
        }
    }

    /// <summary>
    /// Example: 1 on board, maximum 3 and 1 in the bag give a limit of 1. A click leaves 2 on board
    /// and 0 in the bag, and the reload sets the limit to 0, turns the buy panel on and whitens the
    /// load sprite.
    /// </summary>
    void AddLifeToTheBoardBasket()
    {
        if (lifeCountOnBoardBasket < lifeCountOnBoardBasketLimit)
        {
            lifeCountOnBoardBasket++;
            ShowLifeCountOnBoardBasket();
            AddOnBoardFromBagOperations();
            SetActiveOnBoardBagSprite(addOnBoardSprite, lifeCountOnBag > 0);
            SetActiveOnBoardBagSprite(addOnBagSprite, lifeCountOnBoard > 0);
        }
    }

    void AddLifeToTheBagBasket()
    {
        // At least two lives must be aboard: with 1, the test 0 > 0 fails; with 3, one life is
        // unloaded and 2 remain.
        if (lifeCountOnBoard > 0  && (lifeCountOnBoard - 1) > lifeCountOnBagBasket)
        {
            lifeCountOnBagBasket++;
            ShowLifeCountOnBagBasket();
            AddOnBagFromBoardOperations();
            SetActiveOnBoardBagSprite(addOnBoardSprite, lifeCountOnBag > 0);
            SetActiveOnBoardBagSprite(addOnBagSprite, lifeCountOnBoard > 0);
        }
    }

    /// <summary>
    /// Reverses the EnableDel(false) made on the out-of-money path and closes the add-item panel
    /// that is also shared with the weapon panel.
    /// </summary>
    public void ExitButtonClick()
    {
        DisableButtonScript.instance.EnableDel(true);
        GameObjectSingleTon.Instance.AddItemPanel.SetActive(false);
    }

    /// <summary>
    /// Index 0 loads up to the limit, 1 unloads all but one life and 2 buys one life; unlike the
    /// weapon panel, loading has no type check.
    /// </summary>
    public void MainButtonsHandler(int index)
    {
        if(index == 0)
        {
            lifeCountOnBoardBasket = lifeCountOnBoardBasketLimit;
            AddOnBoardFromBagOperations();
        }

        if(index == 1)
        {
            AddOnBagFromBoardAllLife();
        }

        if(index == 2)
        {
            AddOnBagFromStoreOperations();
        }
    }

    /// <summary>
    /// Example: 4 on board gives a basket of 3 and leaves one life; 1 on board gives a basket of 0
    /// and nothing happens.
    /// </summary>
    private void AddOnBagFromBoardAllLife()
    {
        lifeCountOnBagBasket = lifeCountOnBoard - 1;

        if (lifeCountOnBagBasket > 0)
        {
            if (lifeCountOnBagBasket > lifeCountOnBoard - 1)
            {
                lifeCountOnBagBasket = lifeCountOnBoard - 1;
            }
            SubFromTheBoard();
            AddToTheBagFromBoard();
            SetDefaultValue();
            ShowDefaultValue();
        }
    }

    private void AddOnBoardFromBagOperations()
    {
        if (lifeCountOnBoardBasket > 0)
        {
            SubFromTheBag();
            AddToTheBoard();
            SetDefaultValue();
            if(lifeCountOnBag <= 0)
            {
                CheckBuyContentState();
            }
            ShowDefaultValue();
        }
    }

    private void AddToTheBoard()
    {
        lifeCountOnBoard += lifeCountOnBoardBasket;
        currentShip.ChangeLifeValue(lifeCountOnBoard);
    }

    private void SubFromTheBag()
    {
        lifeCountOnBag -= lifeCountOnBoardBasket;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_LIFE_VALUE_ON_BAG_FROM_ADD_PANEL, this);
    }

    private void AddOnBagFromBoardOperations()
    {
        if(lifeCountOnBagBasket > 0)
        {
            // Clamping to one less than the board count keeps the last life aboard.
            if (lifeCountOnBagBasket > lifeCountOnBoard - 1)
            {
                lifeCountOnBagBasket = lifeCountOnBoard - 1;
            }
            SubFromTheBoard();
            AddToTheBagFromBoard();
            SetDefaultValue();
            ShowDefaultValue();
        }
    }

    private void AddToTheBagFromBoard()
    {
        lifeCountOnBag += lifeCountOnBagBasket;
        // Life notifications carry no parameter; the bag count shown after the reload comes from
        // AllItemsContainer.lifeCountInTheBag.
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_LIFE_VALUE_ON_BAG_FROM_ADD_PANEL, this);
    }

    private void AddToTheBagFromShop()
    {
        lifeCountOnBag ++;
        EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_LIFE_VALUE_ON_BAG_FROM_ADD_PANEL, this);
    }

    private void SubFromTheBoard()
    {
        lifeCountOnBoard -= lifeCountOnBagBasket;

        currentShip.ChangeLifeValue(lifeCountOnBoard);
    }

    /// <summary>
    /// Example: money 200 and cost 120 buy one life and leave 80; money 100 closes the add panel
    /// and opens the super shop.
    /// </summary>
    private void AddOnBagFromStoreOperations()
    {
        if (MoneyScript.Instance.Money >= lifeCost)
        {
            AddToTheBagFromShop();
            SubMoneyAfterPurchase();
            SetDefaultValue();
            ShowDefaultValue();
            SetActiveOnBoardBagSprite(addOnBoardSprite, lifeCountOnBag > 0);
            SetActiveOnBoardBagSprite(addOnBagSprite, lifeCountOnBoard > 0);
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
        MoneyScript.Instance.SubMoney(lifeTotalPrice);
        EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this);
    }
    #endregion
}
