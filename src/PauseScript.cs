/*
 * Handles the pause menu: code 2 resumes play, code 1 leaves for the Game scene, and other codes
 * do nothing.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
	
	#region Fields
	[SerializeField] GameObject loadingScr;
	[SerializeField] GameObject hudScr;
	[SerializeField] GameObject Level;
	[SerializeField] GameObject GameController_;
	#endregion Fields
	
	
	#region Methods
	
	void Start () {
		CancelInvoke();
	}
	

	void Update () {			        
	}	
	
	void PauseClicked(int numb)
	{
		
		if( numb == 2)// Return
		{	
			Debug.Log("Return");
			hudScr.SetActive(true);
			// Time.timeScale is global and survives scene loads, so each path sets it back to 1;
			// without that, the next scene would start frozen.
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			gameObject.SetActive(false);
		}
		
		if( numb == 1)// Exit
		{
			Debug.Log ("Exit");
			loadingScr.SetActive(true);
			Time.timeScale = 1f;
			// Volume is set to 0 while the loading screen shows and stays there after the Game
			// scene loads.
			AudioListener.volume = 0;
			CancelInvoke();
			SpentItems.ResetValues();
			Destroy(Level);
			Destroy(GameController_);			
		Application.LoadLevel("Game");
		}		
		
	}
	#endregion Methods
}
