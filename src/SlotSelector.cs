/*
 * Tracks the selected team slot. SelectSlot shows the selection board of only that slot among the
 * first teamSize, enlarges its arrow, stores it as current and posts SHIP_BAG_BUTTONS_STATE with
 * it. Shop equip events are forwarded as the matching FROM_SHOP notification for the current
 * container. Nothing is forwarded before the first SelectSlot call.
 */
using UnityEngine;

public class SlotSelector : MonoBehaviour
{

    private ShipContainer currentShipContainer { get; set; }

    [SerializeField]
    private exSprite[] selectArrowSprites;
    /// <summary>
    /// The selected arrow gets the larger enableArrowSize, every other arrow the smaller
    /// disableArrowSize.
    /// </summary>
    private Vector2 enableArrowSize;
    private Vector2 disableArrowSize;
    [SerializeField]
    private ShipContainers shipContainers;

    void Awake()
    {
        enableArrowSize = new Vector2(0.13f, 0.17f);
        disableArrowSize = new Vector2(0.1f, 0.14f);
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.TRY_EQUIP_LIFE, equipItemFromShopHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON, equipItemFromShopHandler);
        EventManager.Instance.AddListener(EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE, equipItemFromShopHandler);
    }

    public void SelectButtonHandler(int index)
    {
        SelectSlot(index);
    }

    /// <summary>
    /// index must be below the container array's length. An index at or above teamSize still
    /// becomes current, but no selection board is shown.
    /// </summary>
    public void SelectSlot(int index)
    {

        for (int i = 0; i < shipContainers.teamSize; i++)
        {
            if (i == index)
            {
                shipContainers.GetShipByIndex(i).SetActiveSelectionBoard(true);
            }
            else
            {
                shipContainers.GetShipByIndex(i).SetActiveSelectionBoard(false);
            }
        }

        currentShipContainer = shipContainers.GetShipByIndex(index);
        SelectAndShowCurrentArrow(index);
        CheckShipBagState();

    }

    public void CheckShipBagState()
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE, currentShipContainer);
    }

    #region Private Methods
    private void SelectAndShowCurrentArrow(int index)
    {
        // Walks every arrow sprite, not only teamSize of them, so the arrows of hidden slots
        // shrink too.
        for (int i = 0; i < selectArrowSprites.Length; i++)
        {
            if (i == index)
            {
                selectArrowSprites[i].scale = enableArrowSize;
            }
            else
            {
                selectArrowSprites[i].scale = disableArrowSize;
            }
        }
    }

    private void equipItemFromShopHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        // Events arriving before any slot is selected are dropped.
        if (currentShipContainer != null)
        {
            switch (Event_Type)
            {
                case EVENT_TYPE.TRY_EQUIP_LIFE:
                    {
                        // Param must be a string item name here, a WeaponTypeEnum for weapons and
                        // an UpgradeTypeEnum for upgrades, or the cast throws.
                        EventManager.Instance.PostNotification(EVENT_TYPE.ADD_LIFE_PANEL_CLICK_FROM_SHOP, currentShipContainer, (string)Param);
                    }
                    break;
                case EVENT_TYPE.TRY_EQUIP_SELECT_WEAPON:
                    {
                        WeaponTypeEnum type = (WeaponTypeEnum)Param;
                        // Exactly one notification is posted. A ship already carrying another
                        // weapon sends that existing type, and only an empty ship receives the
                        // requested one. Example: ship A and request B posts A, ship Empty and
                        // request B posts B, ship A and request A posts A. The container is not
                        // changed here, so the second check sees the same weaponType.
                        if (currentShipContainer.weaponType != type)
                        {
                            if (currentShipContainer.weaponType == WeaponTypeEnum.Empty)
                            {
                                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_WEAPON_PANEL_CLICK_FROM_SHOP, currentShipContainer, type);
                            }
                            else
                            {
                                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_WEAPON_PANEL_CLICK_FROM_SHOP, currentShipContainer, currentShipContainer.weaponType);
                            }
                        }
                        if (type == currentShipContainer.weaponType)
                        {
                            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_WEAPON_PANEL_CLICK_FROM_SHOP, currentShipContainer, type);
                        }
                    }
                    break;
                case EVENT_TYPE.TRY_EQUIP_SELECT_UPGRADE:
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.ADD_UPGRADE_PANEL_CLICK_FROM_SHOP, currentShipContainer, (UpgradeTypeEnum)Param);
                    }
                    break;
            }
        }
    }
    #endregion
}
