/*
 * Turns presses on one ship slot's buttons into actions. The item handlers open the add-item panel
 * and post ADD_ITEM_PANEL_CLICK with the container and a number: 0 from the weapon buttons, 3 from
 * the life button. Other handlers open or close the tactics list, ask about the life bag and
 * switch the ship. The weapon and life panels open only while the matching count is below its
 * maximum.
 */
using UnityEngine;

public class ShipEventer : MonoBehaviour
{

    public ShipContainer shipContainer;
    public ShipTacticsSelection shipTacticsSelection;

    /// <summary>
    /// Unlike InvokeWeaponAddPanel, it opens the panel without checking whether the weapon count is
    /// full.
    /// </summary>
    public void EquipItemButtonHandler()
    {
        DisableButtonScript.instance.EnableDel(false);
        SetActiveAddItemPanel(true);

        EventManager.Instance.PostNotification(EVENT_TYPE.ADD_ITEM_PANEL_CLICK, shipContainer, 0);
    }

    public void EquipLifeButtonHandler()
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.ASK_ABOUT_EMPTY_LIFE_BAG, this);
    }

    public void InvokeWeaponAddPanel()
    {
        if (!shipContainer.WeaponIsFull())
        {
            DisableButtonScript.instance.EnableDel(false);
            SetActiveAddItemPanel(true);
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_ITEM_PANEL_CLICK, shipContainer, 0);
        }
            
    }

    public void InvokeLifeAddPanel()
    {
        if (!shipContainer.LifeIsFull())
        {
            DisableButtonScript.instance.EnableDel(false);
            SetActiveAddItemPanel(true);
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_ITEM_PANEL_CLICK, shipContainer, 3);
        }

    }

    public void InvokeTacticsPanel()
    {
        // Tactics are fixed in deathmatch, where the text is forced to CaptureEnemy, so the list never
        // opens there.
        if (Game.gameMode == (int)ModeTypes.DeathMatch) return;

        shipTacticsSelection.DisableEquipItemsButton(true);
        shipTacticsSelection.DisableTacticsSelectButton(true);
        shipTacticsSelection.ShowTacticsList();

        Sound.Play("TacticsSelectedSound");

    }

    /// <summary>
    /// Re-enables the two buttons that InvokeTacticsPanel disabled; ShipTacticsSelection holds them
    /// disabled for another 0.4 seconds before they work again.
    /// </summary>
    public void SelectTacticsType(int index)
    {
        shipTacticsSelection.DisableEquipItemsButton(false);
        shipTacticsSelection.DisableTacticsSelectButton(false);
        shipTacticsSelection.SelectTacticsType(index);

        Sound.Play("TacticsSelectedSound");
    }

    public void SwitchShipHendler(int index)
    {
        shipContainer.ShipSwitcher(index);
    }

    private void SetActiveAddItemPanel(bool state)
    {
        GameObjectSingleTon.Instance.AddItemPanel.SetActive(state);
    }

}
