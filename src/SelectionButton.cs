/*
 * Keeps one ship-type button pair in step with the selected ship: the Selected object shows when
 * shipType matches a ShipContainer's type, and the Select object shows otherwise. Start takes the
 * container from the scene object named Slot0 to set the first state. A click asks that container
 * to select this type and broadcasts SHIP_BAG_BUTTONS_STATE, and every button's handler then
 * adopts the sender as its container and refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionButton : MonoBehaviour {

	[SerializeField]
	private ShipType shipType;
	[SerializeField]
	private GameObject Select;
	[SerializeField]
	private GameObject Selected;


	private UnityEngine.UI.Button selectButton;
	private UnityEngine.UI.Button selectedButton;


	private ShipContainer shipContainer;

	private void Start()
	{
		
		EventManager.Instance.AddListener(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE, SelectionButtonHandler);
		EventManager.Instance.AddListener(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE_FROM_SHIP, SelectionButtonFromShipHandler);

		if (Select != null)
		{
			selectButton = Select.GetComponent<UnityEngine.UI.Button>();
			selectButton.onClick.AddListener(() => {SelectButtonHandler();});
		}
		if (shipContainer == null)
		{
			shipContainer = GameObject.Find("Slot0").GetComponent<ShipContainer>();
			if (shipType == shipContainer.shipType)
			{ 
				Selected.SetActive(true);
				Select.SetActive(false);
			}
			else 
			{
				Selected.SetActive(false);
				Select.SetActive(true);
			}
		}
	}

	private void SelectButtonHandler() 
	{
		shipContainer.SelectShipByType(shipType);
		EventManager.Instance.PostNotification(EVENT_TYPE.SHIP_BAG_BUTTONS_STATE, shipContainer, null);
	}

	private void SelectionButtonHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
		// The sender replaces the tracked container, so the next click selects on that ship.
		shipContainer = Sender as ShipContainer;
		if(shipType == shipContainer.shipType)
		{
			Selected.SetActive(true);
			Select.SetActive(false);
		}
		else
		{
			Selected.SetActive(false);
			Select.SetActive(true);
		}
		Debug.Log(shipContainer.shipType + " Selection " + shipType);
	}

	private void SelectionButtonFromShipHandler(EVENT_TYPE Event_Type, Component Sender, object Param = null)
	{
		ShipContainer incomingShipContainer = Sender as ShipContainer;
		// Reacts only to the ship whose shipIndex matches the tracked container, and compares
		// against the tracked container's type.
		if (incomingShipContainer.shipIndex.Equals(shipContainer.shipIndex))
		{
			if (shipType == shipContainer.shipType)
			{
				Selected.SetActive(true);
				Select.SetActive(false);
			}
			else
			{
				Selected.SetActive(false);
				Select.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Keeps Selected and Select in opposite states.
	/// </summary>
	private void SwitchSelectButtons(bool state)
	{
		if(state)
		{
			Selected.SetActive(state);
			Select.SetActive(!state);
		}
		else
		{
			Select.SetActive(state);
			Selected.SetActive(!state);
		}
	}
}
