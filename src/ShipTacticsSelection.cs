/*
 * Shows and sets the AI tactics of one ship slot. Start takes the container's controller type and
 * shows its name. ShowTacticsList opens the list, and SelectTacticsType maps a list index to an
 * AIType, highlights its icon, saves it into the container and updates the label. Each of the
 * button groups can be disabled at once or re-enabled through a coroutine that keeps it disabled
 * for 0.4 seconds first, and each new call stops that group's previous routine. List index, icon
 * index and Game.tacticsViewNames index follow three different orders, tied together only by the
 * two switch statements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipTacticsSelection : MonoBehaviour
{

    [SerializeField]
    private GameObject TacticsList;
    [SerializeField]
    private GameObject[] TacticsIcons;
    [SerializeField]
    private Button TacticsSelectButton;
    [SerializeField]
    private Button[] TacticsTypesButton;
    [SerializeField]
    private Button EquipItemsButton;


    private string tacticsName;

    [SerializeField]
    private ShipContainer shipContainer;
    [SerializeField]
    private exSpriteFont shipTacticsText;

    private string shipTacticsName;

    /// <summary>
    /// Shows exactly one icon; an index outside the array hides them all.
    /// </summary>
    private void SelectTacticsIconByIndex(int index)
    {
        for (int i = 0; i < TacticsIcons.Length; i++)
        {
            if (i == index)
            {
                TacticsIcons[i].SetActive(true);
            }
            else
            {
                TacticsIcons[i].SetActive(false);
            }
        }
    }

    public void DisableTacticsSelectButton(bool state)
    {
        // The running enable routine is stopped, so it cannot undo a later disable.
        if (tacticsRoutine != null)
            StopCoroutine(tacticsRoutine);
        if (TacticsSelectButton != null)
        {
            // true disables at once. false starts EnableTacticsInvoke instead, which keeps the
            // button disabled for 0.4 seconds before enabling it.
            if (state)
            {
                TacticsSelectButton.disable = state;
            }
            else
            {

                tacticsRoutine = EnableTacticsInvoke();
                StartCoroutine(tacticsRoutine);
            }
        }


    }

    /// <summary>
    /// One handle per button group, so each Disable call can stop its own pending re-enable.
    /// </summary>
    private IEnumerator tacticsRoutine, tacticsTypeRoutine, equipRoutine;

    IEnumerator EnableTacticsInvoke()
    {

        TacticsSelectButton.disable = true;
        yield return new WaitForSeconds(0.4f);
        TacticsSelectButton.disable = false;
    }

    public void DisableTacticsTypesButton(bool state)
    {
        if (tacticsTypeRoutine != null)
            StopCoroutine(tacticsTypeRoutine);
        if (state)
        {
            // Applies to every list button and skips null entries.
            for (int i = 0; i < TacticsTypesButton.Length; i++)
            {
                if (TacticsTypesButton[i] != null)
                {
                    TacticsTypesButton[i].disable = state;
                }
            }
        }
        else
        {

            tacticsTypeRoutine = EnableTacticsTypeInvoke();
            StartCoroutine(tacticsTypeRoutine);
        }


    }

    /// <summary>
    /// Disables one button per frame, waits 0.4 seconds, then enables one per frame. With n buttons
    /// the cycle takes about 2n frames plus 0.4 seconds, since null entries also spend a frame.
    /// </summary>
    IEnumerator EnableTacticsTypeInvoke()
    {
        for (int i = 0; i < TacticsTypesButton.Length; i++)
        {
            if (TacticsTypesButton[i] != null)
            {
                TacticsTypesButton[i].disable = true;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < TacticsTypesButton.Length; i++)
        {
            if (TacticsTypesButton[i] != null)
            {
                TacticsTypesButton[i].disable = false;
            }
            yield return null;
        }
    }

    public void DisableEquipItemsButton(bool state)
    {
        if (equipRoutine != null)
            StopCoroutine(equipRoutine);
        if (EquipItemsButton != null)
        {
            if (state)
            {
                EquipItemsButton.disable = state;
            }
            else
            {

                equipRoutine = EnableEquipInvoke();
                StartCoroutine(equipRoutine);
            }
        }
    }

    IEnumerator EnableEquipInvoke()
    {
        EquipItemsButton.disable = true;
        yield return new WaitForSeconds(0.4f);
        EquipItemsButton.disable = false;

    }

    void Start()
    {
        // Reads shipContainer.controllerType, which GetStartValues fills from the slot record, and
        // writes the same value back.
        InitTacticsType(shipContainer.controllerType);
        InitTacticsText();
    }

    #region Public Methods
    public void ShowTacticsList()
    {
        SetActiveTacticsList(true);
    }

    public void SelectTacticsType(int index)
    {
        SelectTacticsTypeByIndex(index);
        SetActiveTacticsList(false);
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Refreshes the label each time the list is shown or hidden.
    /// </summary>
    private void SetActiveTacticsList(bool state)
    {
        ShowShipTacticsText();
        TacticsList.SetActive(state);
    }

    private void InitTacticsType(AIType controllerAIType)
    {
        shipContainer.controllerType = controllerAIType;
    }

    private void InitTacticsText()
    {
        if (Game.gameMode == (int)ModeTypes.DeathMatch)
        {
            // Deathmatch forces CaptureEnemy in the container, but it is not saved through
            // SaveControllerType here.
            shipContainer.controllerType = AIType.CaptureEnemy;
            shipTacticsName = GetTacticsNameByType(shipContainer.controllerType);
        }
        else
        {
            shipTacticsName = GetTacticsNameByType(shipContainer.controllerType);
        }

        ShowShipTacticsText();
    }

    /// <summary>
    /// Each AIType reads a fixed entry of Game.tacticsViewNames: CaptureEnemy 0, FollowMe 1,
    /// BaseDefense 2, RandomTactics 3. Any other type yields an empty string.
    /// </summary>
    private string GetTacticsNameByType(AIType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case AIType.BaseDefense:
                name = Game.tacticsViewNames[2];
                break;
            case AIType.FollowMe:
                name = Game.tacticsViewNames[1];
                break;
            case AIType.CaptureEnemy:
                name = Game.tacticsViewNames[0];
                break;
            case AIType.RandomTactics:
                name = Game.tacticsViewNames[3];
                break;
        }
        return name;
    }

    /// <summary>
    /// List positions differ from name and icon order: 0 is FollowMe (icon 1), 1 is RandomTactics
    /// (icon 3), 2 is CaptureEnemy (icon 0), 3 is BaseDefense (icon 2). Any other index leaves the
    /// type as it was but still saves and redraws it.
    /// </summary>
    private void SelectTacticsTypeByIndex(int index)
    {
        switch (index)
        {
            case 0:
                shipContainer.controllerType = AIType.FollowMe;
                SelectTacticsIconByIndex(1);
                break;
            case 1:
                shipContainer.controllerType = AIType.RandomTactics;
                SelectTacticsIconByIndex(3);
                break;
            case 2:
                shipContainer.controllerType = AIType.CaptureEnemy;
                SelectTacticsIconByIndex(0);
                break;
            case 3:
                shipContainer.controllerType = AIType.BaseDefense;
                SelectTacticsIconByIndex(2);
                break;

        }

        shipTacticsName = GetTacticsNameByType(shipContainer.controllerType);
        // Setting controllerType alone would not reach the slot record; this call stores it there.
        shipContainer.SaveControllerType();

        ShowShipTacticsText();
    }

    private void ShowShipTacticsText()
    {
        shipTacticsText.text = shipTacticsName;
    }
    #endregion
}
