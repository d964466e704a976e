/*
 * Runs the ship panel. An add-ship event from a ShipContainer stores that ship, shows the arrows
 * only when more than one ship is available and displays the first ship ShipSelector offers. Arrow
 * clicks step through ShipSelector's available ships and redraw the icon and name, and the main
 * button then gives the stored ship the browsed type.
 */
using UnityEngine;

public class SelectShip : MonoBehaviour
{
    [SerializeField]
    exSpriteFont nameShipText;
    [SerializeField]
    exSprite shipSprite;

    string shipName;

    public ShipType currentShipType {
        get;
        set;
    }
    public ShipType containerShipType
    {
        get;
        set;
    }

    ShipContainer currentShip
    {
        get;
        set;
    }

    Vector2 shipScale = new Vector2(0.22f, 0.22f);

    private void Awake()
    {
        // No ship is stored until an add-ship event supplies one as its sender.
        currentShip = null;
        EventManager.Instance.AddListener(EVENT_TYPE.ADD_SHIP_BUTTON_CLICK, SelectShipPanelHandler);
    }

    //get current player informatino
    private void SelectShipPanelHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
    {
        currentShip = Sender as ShipContainer;
        if(ShipSelector.instance.availableCollectionLength > 1)
        {
            SetActiveArrowsState(true);
        }
        else
        {
            SetActiveArrowsState(false);
        }

        currentShipType = ShipSelector.instance.SelectFirst();
        ShowCurrentShipByType(currentShipType);
    }

    #region ArrowsForShipSelector

    private void ChangeShipClick(int index)
    {
        // Index 0 is the left arrow and goes back; any other index goes to the next available ship.
        currentShipType = index == 0 ? ShipSelector.instance.SelectPreviousAvailableShip() : ShipSelector.instance.SelectNextAvailableShip();
        ShowCurrentShipByType(currentShipType);
    }
    #endregion

    #region ShowDefaultValue
    private void ShowCurrentShipByType(ShipType shipType)
    {
        shipSprite.SetSprite(SpriteSelector.instance.GetItemAtlas(), SpriteSelector.instance.GetShipSpriteIndexByType(shipType));
        shipSprite.scale = shipScale;
        shipName = ItemNameSelector.instance.GetShipNameByType(shipType);

        SetNameText();
    }

    private void SetNameText()
    {
        nameShipText.text = shipName;
    }
    #endregion

    private void MainButtonsHandler()
    {
        // The ship's shipType is set first, and that just-set value is then passed to
        // SelectShipByType.
        currentShip.shipType = currentShipType;
        currentShip.SelectShipByType(currentShip.shipType);
    }

    private void SetActiveArrowsState(bool state)
    {
        GameObjectSingleTon.Instance.arrowsForShipSelect.SetActive(state);
    }
}
