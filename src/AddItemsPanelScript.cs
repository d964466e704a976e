/*
 * Shows one of four selection panels at a time and announces the switch through EventManager.
 * InvokePanelByIndex toggles five panel objects held by GameObjectSingleTon. It then posts an
 * event with currentShip as sender and indexFrom as the parameter, so callers set currentShip
 * first.
 */
using UnityEngine;

public class AddItemsPanelScript : MonoBehaviour {

    /// <summary>
    /// AddItemsEventer writes this before each InvokePanelByIndex call that comes from an event.
    /// The tab buttons leave the previous value in place.
    /// </summary>
    public ShipContainer currentShip{ get; set; }
    /// <summary>
    /// indexFrom defaults to -1 and is passed through unchanged as the notification parameter. An
    /// indexPanel outside 0 to 3 matches no case, so no panel changes and nothing is posted.
    /// </summary>
    public void InvokePanelByIndex(int indexPanel, int indexFrom = -1)
    {
        switch(indexPanel)
        {
            case 0:
                SetActiveSelectShipPanel(false);
                SetActiveSelectItemPanel(true);
                SetActiveSelectTypeItemPanel(true);
                SetActiveSelectLifePanel(false);
                SetActiveSelectUpgradePanel(false);
                // The panels are switched before posting, so a listener that runs during this call
                // finds the new panel already active.
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_ITEM_BUTTON_ClICK, currentShip, indexFrom);
            break;
            case 1:
                SetActiveSelectShipPanel(true);
                SetActiveSelectItemPanel(false);
                // The type-item panel is shown for items, ships and upgrades and hidden for lives.
                SetActiveSelectTypeItemPanel(true);
                SetActiveSelectLifePanel(false);
                SetActiveSelectUpgradePanel(false); 
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_SHIP_BUTTON_CLICK, currentShip, indexFrom);
            break;
            case 2:
                SetActiveSelectShipPanel(false);
                SetActiveSelectItemPanel(false);
                SetActiveSelectTypeItemPanel(true);
                SetActiveSelectLifePanel(false);
                SetActiveSelectUpgradePanel(true);
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_UPGRADES_BUTTON_CLICK, currentShip, indexFrom);
            break;
            case 3:
                SetActiveSelectShipPanel(false);
                SetActiveSelectItemPanel(false);
                SetActiveSelectTypeItemPanel(false);
                SetActiveSelectLifePanel(true);
                SetActiveSelectUpgradePanel(false);
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_LIFE_BUTTON_CLICK, currentShip, indexFrom);
            break;
        }
    }

    private void SetActiveSelectItemPanel(bool state)
    {
        // Each setter looks up GameObjectSingleTon.Instance anew, so that instance and its panel
        // reference must exist at call time.
        GameObjectSingleTon.Instance.SelectItemPanel.SetActive(state);
    }
    private void SetActiveSelectTypeItemPanel(bool state)
    {
        GameObjectSingleTon.Instance.SelectTypeItemPanel.SetActive(state);
    }
    private void SetActiveSelectShipPanel(bool state)
    {
        GameObjectSingleTon.Instance.SelectShipPanel.SetActive(state);
    }
    private void SetActiveSelectLifePanel(bool state)
    {
        GameObjectSingleTon.Instance.SelectLifePanel.SetActive(state);
    }	
    private void SetActiveSelectUpgradePanel(bool state)
    {
        GameObjectSingleTon.Instance.SelectUpgradePanel.SetActive(state);
    }	
}
