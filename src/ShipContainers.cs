/*
 * Activates as many of the four ShipContainer slots as the configured team size and loads each
 * from its matching GameSettingsController.Config entry. It sets each slot's NotAvailable overlay
 * from isAlive, hides the remaining slots and then selects slot 0. teamSize is read in Awake so it
 * is ready before this Start setup runs.
 */
using UnityEngine;

public class ShipContainers : MonoBehaviour
{

    [SerializeField]
    private ShipContainer[] shipContainers;
    [SerializeField]
    private SlotSelector slotSelector;

    public int teamSize { get; private set; }
    /// <summary>
    /// Number of slots walked. shipContainers must hold at least this many entries even when
    /// teamSize is smaller, because the hidden ones are still indexed.
    /// </summary>
    private int fullTeamSize = 4;

    void Awake()
    {
        teamSize = GameSettingsController.Config.TeamSize;
    }

    void Start()
    {
        ShowAndConfigurateShipSlotsByTeamSize();
    }

    private void ShowAndConfigurateShipSlotsByTeamSize()
    {
        for (int i = 0; i < fullTeamSize; i++)
        {
            if (i < teamSize)
            {
                shipContainers[i].gameObject.SetActive(true);
                shipContainers[i].GetStartValues(GameSettingsController.Config[i]);
                if (!shipContainers[i].isAlive)
                {
                    shipContainers[i].SetActiveNotAvailable(true);
                }
                else
                {
                    shipContainers[i].SetActiveNotAvailable(false);
                }

            }
            else
            {
                shipContainers[i].gameObject.SetActive(false);
            }

        }

        // Runs after the active slots are loaded, because SelectSlot toggles their selection
        // boards, which GetStartValues finds.
        slotSelector.SelectSlot(0);
    }

    public ShipContainer GetShipByIndex(int index)
    {
        return shipContainers[index];
    }
}
