/*
 * Routes clicks in the add-items window to AddItemsPanelScript and recolours its tab buttons so
 * the chosen tab stands out. Awake fixes four colours and subscribes two handlers to four
 * EventManager events, so EventManager.Instance must exist by then. The event handlers first store
 * the sender as the panel's currentShip and then choose a panel index. The public button methods
 * choose an index without touching the ship. Panel indices 0, 1 and 2 match tab positions in the
 * two serialized arrays, while index 3 opens the life panel, which has no tab.
 */
using UnityEngine;

public class AddItemsEventer : MonoBehaviour 
{
    #region [ PRIVATE SERIALIZABLE FIELDS ]
    [SerializeField] private AddItemsPanelScript AddItemsPanel;
    /// <summary>
    /// Tab backgrounds, indexed by panel number. SelectActiveButtonByIndex loops over this array's
    /// length and reads AddItemsMenuButtonText at the same positions, so that array needs at least
    /// as many entries.
    /// </summary>
    [SerializeField] private exSprite[] AddItemsMenuButtonSprites;
    [SerializeField] private exSpriteFont[] AddItemsMenuButtonText;

    #endregion

    #region [ PRIVATE AND PROTECTED FIELDS ]

    private Color32 backActiveColor;
    private Color32 backDeActiveColor;
    private Color32 fontActiveColor;
    private Color32 fontDeActiveColor;

    #endregion

    #region [ MONOBEHAVIOUR CALLBACKS ]

    // Use this for initialization
    public void Awake() 
    {
        backActiveColor = new Color32(69, 31, 9, 255);
        backDeActiveColor = new Color32(180, 103, 0, 255);
        fontActiveColor = new Color32(255, 210, 76, 255);
        fontDeActiveColor = new Color32(49, 27, 15, 255);

        // The colours are assigned before the listeners are added, so they are already set when
        // any handler runs.
        ListenEvent();
    }

    public void Start()
    {
    }
    #endregion
    
    #region [ EVENTS ]

    private void ListenEvent()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_ITEM_PANEL_CLICK, AddItemPanelClickHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_WEAPON_PANEL_CLICK_FROM_SHOP, AddItemPanelClickFromShop);
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_LIFE_PANEL_CLICK_FROM_SHOP, AddItemPanelClickFromShop);
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_UPGRADE_PANEL_CLICK_FROM_SHOP, AddItemPanelClickFromShop);
    }

    private void AddItemPanelClickHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        AddItemsPanel.currentShip = Sender as ShipContainer;
        // Param must be a boxed int; null or any other boxed type throws on this unbox cast.
        int index = (int)Param;
        AddItemsPanel.InvokePanelByIndex(index);

        // The tabs 0 to 2 are recoloured here. The life panel, 3, has no tab and leaves the tab
        // colours as they were.
        if(index < AddItemsMenuButtonSprites.Length)
        {
            SelectActiveButtonByIndex(index);
        }
    }

    /// <summary>
    /// One handler serves three events. Weapon and upgrade events need Param boxed as their enum
    /// or a byte, because a boxed int fails the unbox cast. The life event ignores Param and leaves
    /// the tab colours unchanged.
    /// </summary>
    private void AddItemPanelClickFromShop(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // If Sender is not a ShipContainer this becomes null, and the weapon and upgrade cases
        // then throw when they write to it.
        AddItemsPanel.currentShip = Sender as ShipContainer;

        switch(Event_Type)
        {
            case EVENT_TYPE.ADD_WEAPON_PANEL_CLICK_FROM_SHOP:
                AddItemsPanel.currentShip.tempWeaponType = (WeaponTypeEnum)Param;
                SelectActiveButtonByIndex(0);
                // The second argument 0 replaces the default -1 and is passed on as the
                // notification parameter, so listeners can tell an opening from the shop apart
                // from a tab click.
                AddItemsPanel.InvokePanelByIndex(0, 0);
            break;
            case EVENT_TYPE.ADD_LIFE_PANEL_CLICK_FROM_SHOP:
                AddItemsPanel.InvokePanelByIndex(3);
            break;
            case EVENT_TYPE.ADD_UPGRADE_PANEL_CLICK_FROM_SHOP:
                AddItemsPanel.currentShip.tempUpgradeInTheShip = (UpgradeTypeEnum)Param;
                SelectActiveButtonByIndex(2);
                AddItemsPanel.InvokePanelByIndex(2, 0);
            break;
        }
    }

    #endregion
    #region [ PUBLIC METHODS ]
    public void ItemsButtonClick()
    {
        SelectActiveButtonByIndex(0);
        AddItemsPanel.InvokePanelByIndex(0);
    }

    public void ShipsButtonClick()
    {
        SelectActiveButtonByIndex(1);
        AddItemsPanel.InvokePanelByIndex(1);
    }

    public void UpgradesButtonClick()
    {
        SelectActiveButtonByIndex(2);
        AddItemsPanel.InvokePanelByIndex(2);
    }

    public void ExitButtonClick()
    {
        DisableButtonScript.instance.EnableDel(true);
        gameObject.SetActive(false);
    }
    #endregion

    #region [ PRIVATE AND PROTECTED METHODS ]
    
    private void SelectActiveButtonByIndex(int index) 
    {
        // Exactly one tab gets the active colours when index is in range. An index outside 0 to
        // Length-1, such as 3, would set every tab to the inactive colours.
        for (int i = 0; i < AddItemsMenuButtonSprites.Length; ++i)
        {
            if (index == i)
            {
                AddItemsMenuButtonSprites[i].color = backActiveColor;
                AddItemsMenuButtonText[i].botColor = fontActiveColor;
                AddItemsMenuButtonText[i].topColor = fontActiveColor;
            }
            else
            {
                AddItemsMenuButtonSprites[i].color = backDeActiveColor;
                AddItemsMenuButtonText[i].botColor = fontDeActiveColor;
                AddItemsMenuButtonText[i].topColor = fontDeActiveColor;
            }
        }
    }

    #endregion
}
