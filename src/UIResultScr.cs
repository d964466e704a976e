using UnityEngine;

/// <summary>
/// Result screen shown at match end. The award, the life restore and the per-mode score are applied
/// only when the player's side, blue, is judged the winner.
/// </summary>
public class UIResultScr : MonoBehaviour
{
	public static UIResultScr I;

	/// <summary>
	/// Per-mode score totals. Awake loads them from PlayerPrefs and SavePrefs writes them back
	/// after every AddScoreWin call.
	/// </summary>
	public static int	levelScoreWinCampaign,
										levelScoreWinSurvival,
										levelScoreWinDeathMath;

	static int	_attempts,
							_maxAttempts;

	[SerializeField]
	GameObject PanelWithAward;

	GameObject _visual;

	[SerializeField]
	exSpriteFont _caption,
							 _gameMode,
							 _leftScore,
							 _rightScore;

	[SerializeField]
	GameObject	_hud,
							_dm;

	static int prizeCount;
	static int solatiumCount;

	int teamSize;
	ItemsInTheShip[] ships;

	[SerializeField] GameObject Level;
	void Awake()
	{
		I = this;
		levelScoreWinCampaign = PlayerPrefs.GetInt("SaveScoreCampaign");
		levelScoreWinSurvival = PlayerPrefs.GetInt("SaveScoreSurvival");
		levelScoreWinDeathMath = PlayerPrefs.GetInt("SaveScoreDeathMath");
		teamSize = GameSettingsController.Config.TeamSize;
		ships = GameSettingsController.Config.ReturnShips();
	}

	public static void SearchAttemts(int attemts, int maxAttempts)
	{
		_attempts = attemts;
		_maxAttempts = maxAttempts;
	}
	
	void OnDestroy()
	{
		I = null;
	}

	void Start()
	{
		_visual = transform.FindChild("visual").gameObject;
		PanelWithAward.SetActive(false);
	}

	/// <summary>
	/// Each mode has its own win test and its own score. Capture the flag needs red strictly ahead,
	/// deathmatch needs red strictly behind blue and adds the player's kills, and survival also
	/// accepts a tie.
	/// Attempts rise by one per counted win but never past _maxAttempts.
	/// </summary>
	static void AddScoreWin()
	{
		if (Game.gameMode == (int)ModeTypes.CTF)
		{
			if (Game.RedFlagsCounter > Game.BlueFlagsCounter)
			{
				levelScoreWinCampaign += Game.RedFlagsCounter;
				if (_attempts < _maxAttempts)
				{
					_attempts++;
				}
			}
		}

		if (Game.gameMode == (int)ModeTypes.DeathMatch)
		{
			if (Game.RedFlagsCounter < Game.BlueFlagsCounter)
			{
				levelScoreWinDeathMath += Game.BlueFlagsCounter;
				if (_attempts < _maxAttempts)
				{
					_attempts++;
				}
			}
		}

		if (Game.gameMode == (int)ModeTypes.Survival)
		{
			if (Game.RedFlagsCounter >= Game.BlueFlagsCounter)
			{
				levelScoreWinSurvival += Game.RedFlagsCounter;
				if (_attempts < _maxAttempts)
				{
					_attempts++;
				}
			}
		}
		// Runs on every call, even when no mode branch matched.
		SavePrefs();
		RecordingScoreScript.instance.AddScoreWhenYouWin();
	}

	/// <summary>
	/// The prize depends on difficulty. If no difficulty matches, prizeCount keeps the value from
	/// the previous award. Example of the solatium: 2 team_ups and 30 team_weapons give 2*25+30 =
	/// 80.
	/// </summary>
	static void AddAward()
	{
		if (Game.GameDiff == DifficultyType.Easy)
		{
			prizeCount = GameSettingsController.Config.easyPrize;
		}
		else if (Game.GameDiff == DifficultyType.Normal)
		{
			prizeCount = GameSettingsController.Config.normalPrize;
		}
		else if (Game.GameDiff == DifficultyType.Hard)
		{
			prizeCount = GameSettingsController.Config.hardPrize;
		}
		else if (Game.GameDiff == DifficultyType.Insane)
		{
			prizeCount = GameSettingsController.Config.insanePrize;
		}
		else if (Game.GameDiff == DifficultyType.Fair)
		{
			prizeCount = GameSettingsController.Config.fairPrize;
		}
		
		solatiumCount = SpentItems.team_ups * 25 + SpentItems.team_weapons;
		
		MoneyScript.Instance.AddMoney(prizeCount + solatiumCount);
		
		// Spent counters are reset only after paying, so the next match's solatium starts from the
		// start values.
		SpentItems.ResetValues();

	}

	static void SavePrefs()
	{
		PlayerPrefs.SetInt("SaveScoreCampaign", levelScoreWinCampaign);
		PlayerPrefs.SetInt("SaveScoreSurvival", levelScoreWinSurvival);
		PlayerPrefs.SetInt("SaveScoreDeathMath", levelScoreWinDeathMath);
	}

	/// <summary>
	/// Capture the flag and survival show the red counter (the red flags the player took) on the left and count a
	/// tie as the player's win. Deathmatch swaps the sides and counts red &lt;= blue (the enemy's kills
	/// against the player's) as the player's win.
	/// </summary>
	public void Show()
	{
		if (Game.gameMode == (int)ModeTypes.CTF || Game.gameMode == (int)ModeTypes.Survival)
		{
			_leftScore.text = Game.RedFlagsCounter.ToString();
			_rightScore.text = Game.BlueFlagsCounter.ToString();
			if (Game.RedFlagsCounter >= Game.BlueFlagsCounter)
			{
				_caption.text = "蓝方胜利";
				// AddAward must run before the award text is built, because it sets prizeCount and
				// solatiumCount.
				AddAward();
				AddLife();
				AddScoreWin();

				// Панель награды
				PanelWithAward.SetActive(true);
				PanelWithAward.transform.FindChild("SpriteFontObject").GetComponent<exSpriteFont>().text =
					"你获得了 " + prizeCount.ToString() + "$ 奖励: " + solatiumCount.ToString() + "$";
			}
			else
			{
				_caption.text = "红方胜利";
			}

			_dm.SetActive(false);
			CameraFollowsShip.Instance.ResultScr();
			// Pauses the match until ContinueClicked restores the time scale.
			Time.timeScale = 0.0f;
			_hud.SetActive(false);
			_visual.SetActive(true);
			if (Game.gameMode == (int)ModeTypes.CTF) _gameMode.text = "夺旗模式";
			if (Game.gameMode == (int)ModeTypes.Survival) _gameMode.text = "生存模式";
		}

		if (Game.gameMode == (int)ModeTypes.DeathMatch) //Team Death Match
		{
			_rightScore.text = Game.RedFlagsCounter.ToString();
			_leftScore.text = Game.BlueFlagsCounter.ToString();

			if (Game.RedFlagsCounter > Game.BlueFlagsCounter)
			{
				_caption.text = "红方胜利";
			}
			else
			{
				_caption.text = "蓝方胜利";
				AddAward();
				AddLife();
				AddScoreWin();

				// Панель награды
				PanelWithAward.SetActive(true);
				PanelWithAward.transform.FindChild("SpriteFontObject").GetComponent<exSpriteFont>().text =
					"你获得了 " + prizeCount.ToString() + "$奖励: " + solatiumCount.ToString();
			}
			_dm.SetActive(true);
			CameraFollowsShip.Instance.ResultScr();
			Time.timeScale = 0.0f;
			_hud.SetActive(false);
			_visual.SetActive(true);
			_gameMode.text = "歼敌模式";
		}
	}

	/// <summary>
	/// Adds one life per ship in the team, capped at maxLifeCount. The ships array needs at least
	/// teamSize entries.
	/// </summary>
	void AddLife()
	{
		for (int i = 0; i < teamSize; i++)
		{
			if (ships[i].lifeCount < ships[i].maxLifeCount)
				ships[i].lifeCount++;
		}
	}
	
	#region Events
	void ContinueClicked()
	{
		Game.returnFromMenu = false;
		// Invoke runs on scaled time, so timeScale must be back at 1 before LoadGame is scheduled,
		// or it would never fire.
		Time.timeScale = 1.0f;
		AudioListener.volume = 0.0f;
		Destroy(Level);
		PanelWithAward.SetActive(false);
		GameSettingsController.Config.Save();
		// A lost match pays nothing, and its spent items do not carry over to the next one.
		SpentItems.ResetValues();
		// Drops any pending LoadGame, so repeated clicks schedule only one load.
		CancelInvoke();
		Invoke("LoadGame", 1.0f);

	}

	void LoadGame()
	{
		Application.LoadLevel("Game");
	}
	#endregion
}
