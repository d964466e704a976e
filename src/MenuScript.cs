/*
 * Switches between the main, options, level and leaderboard menus through one delegate keyed by an
 * integer code. It also toggles the health-bar setting and shows it on a label, and opens a web
 * page for more games. The back button in the level menu is disabled while the leaderboard is open
 * and re-enabled shortly after leaving it.
 */
using UnityEngine;

public class MenuScript :  MonoBehaviour 
{
	[SerializeField] private GameObject UI_FirstMenu ;
	[SerializeField] private GameObject UI_OptionsMenu;
	[SerializeField] private GameObject PerCam ;
	[SerializeField] private GameObject LevelMenu;
	[SerializeField] private GameObject LeaderBoard;
	[SerializeField] private GameObject BackFromLevelMenu;
    
	private MenuDelegate menuDel;
	
	private bool health_bar_swith;

	[SerializeField] private exSpriteFont OnOff_text ;
	
	void Awake ()
	{
		// Codes: 3 shows the main menu, 1 shows options and refreshes the health-bar label, 2
		// opens the web page, 0 shows the level menu; other values change nothing.
		menuDel = delegate(int x)
		{  
			
			if( x == 3 )
			{
				UI_FirstMenu.SetActive(true);
				UI_OptionsMenu.SetActive(false);
				PerCam.SetActive(true);
				LevelMenu.SetActive(false);
				LeaderBoard.SetActive(false);
			}
			
			else if( x == 1 )
			{
				UI_FirstMenu.SetActive(false);
				UI_OptionsMenu.SetActive(true);
				PerCam.SetActive(true);
				LevelMenu.SetActive(false);
				LeaderBoard.SetActive(false);
				InitHealthBar();
				
			}
			
			else if( x == 2 )
			{				
				MoreGamesClicked();
			}
			else if( x == 0 )
			{			
				LevelMenuHendler();
			}
		};
		
	// Shows the main menu as soon as the object wakes.
	menuDel( 3 );
		Debug.Log("Start");
      
	}
	
	
	/// <summary>
	/// Forwards only codes 0 to 2; any other value is ignored.
	/// </summary>
	void SelectButtonClicked( int menu )
	{
		if(menu == 0)
		{
			menuDel( menu );
		}
		else if(menu == 1)
		{
			menuDel( menu ); 
		}
		else if(menu == 2)
		{
			menuDel( menu );
		}
	}
	
	
	/// <summary>
	/// Flips the flag, shows the matching label string, and writes the flag to the shared config,
	/// which is saved later with the other settings.
	/// </summary>
	void HealthBarlButton()
	{
		if(health_bar_swith)
		{
			health_bar_swith = false;
			OnOff_text.text = "条关";
		}
		else
		{
			health_bar_swith = true;
			OnOff_text.text = "条开";
		}
	
		// The value reaches disk only when GameSettingsController saves.
		GameSettingsController.Config.Health_Bar = health_bar_swith;
	}

	void InitHealthBar()
	{
		health_bar_swith = GameSettingsController.Config.Health_Bar;
		if(health_bar_swith ){OnOff_text.text = "条开";}
		else {OnOff_text.text = "条关";}

	}
	
	
	void LevelMenuHendler()
	{
		UI_FirstMenu.SetActive(false);
		UI_OptionsMenu.SetActive(false);
		PerCam.SetActive(false);
		LeaderBoard.SetActive(false);
		LevelMenu.SetActive(true);
	}
	
	void BackFromOptionsClicked()
	{		
		menuDel( 3 );
	}
	
	void BackFromLevelMenuClicked()
	{
		menuDel( 3 );

	}

	void BackFromLeaderBoardClicked()
	{
        
		menuDel( 0 );
		
		// Invoke looks EnableButton up by name, so renaming that method breaks the delayed
		// re-enable without a compile error.
		Invoke("EnableButton", 0.4f);
	}
	
	void LeaderBoardClicked()
	{
		// Stays disabled until EnableButton runs 0.4 seconds after leaving the leaderboard.
		BackFromLevelMenu.DisableButton(true);
		LevelMenu.SetActive(false);
		LeaderBoard.SetActive(true);
	}
	
	void EnableButton()
	{
		BackFromLevelMenu.DisableButton(false);
	}
	
	void MoreGamesClicked()
	{
        Application.OpenURL("http://games.example/projects");
	}
	
	void SelectSocialButton( int number )
	{
	}
}
