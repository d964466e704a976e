/*
 * Drives a buy dialog for a single shop entry. A buy event fills in the entry's name, unit cost,
 * description and sprite, resets the count to 1 and works out how many the player can afford. The
 * minus and plus buttons then move the count between 1 and that limit, keeping the total equal to
 * count times unit cost. The main button charges the total if money covers it and posts
 * money-display and add-to-bag events, and the panel closes either way. The Show*Info step must
 * run before the text and limit updates, which read the fields it sets.
 */
using UnityEngine;

public class BuyItemScript : MonoBehaviour {
    [SerializeField] private exSpriteFont nameItemText;
    [SerializeField] private exSpriteFont descriptionItemText;
    [SerializeField] private exSpriteFont countItemText;
    [SerializeField] private exSpriteFont costItemText;
    [SerializeField] private exSprite itemSprite;

    public int itemCount { get; private set; }
    public string itemName { get; private set; }


    /// <summary>
    /// Upper bound for itemCount, set from current money divided by the unit cost.
    /// </summary>
    private int limitItemCount;
    private int costItemCount;
    private int totalPrice;
    private string descriptionItem;
    /// <summary>
    /// True only for weapons; lives and upgrades both leave it false, and it is sent as the
    /// parameter of the add-to-bag event.
    /// </summary>
    private bool is_weapon;
    private Vector2 lifeScale = new Vector2(0.22f, 0.22f); 
    private Vector2 weaponScale = new Vector2(0.4f, 0.4f);

    public WeaponTypeEnum currentWeaponType { get; set; }
    public UpgradeTypeEnum currentUpgradeType { get; set; }

    void Start()
    {
        ListenEvent();
    }

    void ListenEvent()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.BUY_LIFE_BUTTON_CLICK, BuyItemEventHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK, BuyItemEventHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.BUY_UPGRADE_BUTTON_CLICK, BuyUpgradeEventHandler);
    }

    void BuyUpgradeEventHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        UpgradeTypeEnum upgradeType = (UpgradeTypeEnum)Param;
        ShowUpgradeInfoByType(upgradeType);
        is_weapon = false;

        SetAllTextValues();
        ToCountLimitCount();
    }

    void BuyItemFormStorageEventHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
    }

    void BuyItemEventHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.BUY_LIFE_BUTTON_CLICK:
                // Lives are identified by a name string, while weapons and upgrades arrive as enum
                // values, so the parameter type depends on the event.
                string itemName = (string)Param;
                is_weapon = false;
                ShowItemInfoByName(itemName);
                break;
            case EVENT_TYPE.BUY_WEAPON_BUTTON_CLICK:
                WeaponTypeEnum weaponType = (WeaponTypeEnum)Param;
                is_weapon = true;
                ShowWeaponInfoByType(weaponType);
                break;
        }

        SetAllTextValues();
        ToCountLimitCount();
    }

    void ToCountLimitCount()
    {
        // Integer division rounds down: with 250 money and a unit cost of 100, the limit is 2. The
        // unit cost must not be zero here.
        limitItemCount = MoneyScript.Instance.Money / costItemCount;
    }


    void ShowWeaponInfoByType(WeaponTypeEnum weaponType)
    {
        currentWeaponType = weaponType;
        itemName = ItemNameSelector.instance.GetWeaponNameByType(currentWeaponType);
        itemCount = 1;
        costItemCount = GameShopContainer.instance.GetWeaponCostByType(currentWeaponType);
        totalPrice = costItemCount;
        descriptionItem = GameShopContainer.instance.GetWeaponDescriptionByType(currentWeaponType);
        itemSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetWeaponSpriteIndexByType(currentWeaponType), false);
        itemSprite.scale = weaponScale;
    }

    void ShowUpgradeInfoByType(UpgradeTypeEnum upgradeType)
    {
        currentUpgradeType = upgradeType;
        itemName = ItemNameSelector.instance.GetUpgradeNameByType(currentUpgradeType);
        itemCount = 1;
        costItemCount = GameShopContainer.instance.GetUpgradeCostByType(currentUpgradeType);
        totalPrice = costItemCount;
        descriptionItem = GameShopContainer.instance.GetUpgradeDescriptionByType(currentUpgradeType);
        // Upgrades share the weapon atlas and scale; only the sprite index differs.
        itemSprite.SetSprite(SpriteSelector.instance.GetWeaponAtlas(), SpriteSelector.instance.GetUpgradeSpriteIndexByType(currentUpgradeType), false);
        itemSprite.scale = weaponScale;
    }

    void ShowItemInfoByName(string itemName)
    {
        this.itemName = itemName;
        itemCount = 1;
        costItemCount = GameShopContainer.instance.GetItemCostByName(this.itemName);
        totalPrice = costItemCount;
        descriptionItem = GameShopContainer.instance.GetItemDescriptionByName(this.itemName);
        itemSprite.SetSprite(SpriteSelector.instance.GetItemAtlas(), SpriteSelector.instance.GetLifeSpriteIndex(), false);
        itemSprite.scale = lifeScale;
    }

    /// <summary>
    /// Index 0 decreases the count; any other index increases it.
    /// </summary>
    public void CountControllerButtonsHandler(int index)
    {
        if (index == 0)
            SubCount();
        else
            AddCount();
        SetCountText();
    }

    void AddCount()
    {
        // Strict less-than lets the count reach the limit but not pass it, so a limit of 2 allows
        // counts 1 and 2.
        if(itemCount < limitItemCount)
        {
            itemCount++;
            AddTotalPrice();
        }
         
        SetCountText();
        SetCostText();
    }

    void AddTotalPrice()
    {
        // Adding one unit cost per step keeps totalPrice equal to itemCount times unit cost: a
        // unit cost of 30 at count 3 gives 90.
        totalPrice = totalPrice + costItemCount;
    }

    void SubCount()
    {
        // The count never drops below 1, so the total never falls under one unit cost.
        if (itemCount > 1)
        {
            itemCount--;
            SubTotalPrice();
        }
        SetCountText();
        SetCostText();
    }

    void SubTotalPrice()
    {
        totalPrice = totalPrice - costItemCount;
    }

    public void MainButtonsHandler(int index)
    {
        if (index == 0){
            // Checked against current money, independently of the limit worked out when the dialog
            // opened.
            if (MoneyScript.Instance.Money >= totalPrice)
            {
                MoneyScript.Instance.SubMoney(totalPrice);
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MONEY_COUNT, this);
                // The sender is this object, whose public itemCount, itemName and current type
                // properties are readable by listeners.
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_ITEM_TO_BAG, this, is_weapon);
            }
        }
        else
        {
            
         }
        // Runs for both buttons, whether or not a purchase happened.
        DisableButtonScript.instance.EnableDel(true);
        GameObjectSingleTon.Instance.BuyItemPanel.SetActive(false);
    }

    void SetAllTextValues()
    {
        SetCountText();
        SetNameText();
        SetCostText();
        SetDescriptionText();
    }

    void SetCountText()
    {
        countItemText.text = itemCount.ToString();
    }

    void SetNameText()
    {
        nameItemText.text = itemName;
    }

    void SetCostText()
    {
        costItemText.text = totalPrice.ToString();
    }

    void SetDescriptionText()
    {
        descriptionItemText.text = descriptionItem;
    }
}
