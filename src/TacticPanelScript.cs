/*
 * Switches from the tactics panel to the game-selection panel or the shop by toggling their
 * objects; going back re-enables the back button after 0.4 seconds.
 */
using UnityEngine;

public class TacticPanelScript : MonoBehaviour {
	
	[SerializeField]
	private GameObject SelectionGame;
	
	[SerializeField]
	private GameObject Shop;
	
	[SerializeField]
	private GameObject BackFromSelection;

	private void BackButtonClicked()
	{
		gameObject.SetActive(false);
		SelectionGame.SetActive(true);
		Invoke("EnableButton", 0.4f);
	}

	private void EnableButton()
	{
		BackFromSelection.DisableButton(false);
	}
	
	private void ShopButtonClicked()
    {
		gameObject.SetActive(false);
		Shop.SetActive(true);
    }

    private void StartClicked()
    {
        Debug.Log("Start");
    }

	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
