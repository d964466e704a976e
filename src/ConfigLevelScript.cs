/*
 * Drives the pre-match setup screen. On wake it fills the labels from MoneyScript and the shared
 * GameSettingsController.Config. Buttons then cycle game mode, team size and difficulty. Each
 * change updates its label and writes straight back into Config, so later reads of Config see the
 * choice. Difficulty is also mirrored into the static Game.GameDiff, which ShowPrize and
 * SelectWeaponAndUpgradePersent read. NextButtonClicked copies the final mode and the
 * difficulty-based weapon and upgrade values into Game statics, mutes audio, shows the loading
 * board and loads the Game scene one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigLevelScript : MonoBehaviour
{
    [SerializeField]
    private exSpriteFont moneyCount;
    [SerializeField]
    private exSpriteFont super_moneyCount;
    [SerializeField]
    private exSpriteFont mapName;
    [SerializeField]
    private exSpriteFont modeName;
    [SerializeField]
    private exSpriteFont teamSize;
    [SerializeField]
    private exSpriteFont difficultyName;
    [SerializeField]
    private exSpriteFont mapNameTV;
    [SerializeField]
    private exSpriteFont descriptionTV;
    [SerializeField]
    private GameObject CTF;
    [SerializeField]
    private GameObject Survival;
    [SerializeField]
    private GameObject DeathMatch;
    [SerializeField]
    private GameObject BuyButton;
    [SerializeField]
    private UIMask blackScr;
    [SerializeField]
    private GameObject Tactics;
    [SerializeField]
    private GameObject BackButton;
	[SerializeField]
	private GameObject LoadingBoard;
	[SerializeField]
	private exSpriteFont prizeCountText;

    /// <summary>
    /// Reward for the current Game.GameDiff, recomputed by ShowPrize whenever the difficulty
    /// changes.
    /// </summary>
    private int prizeCount;
    private MapTypes mapType;
    private ModeTypes modeType;
    private DifficultyType diffType;
    private List<string> maps;
    private List<string> modes;
    private List<string> diff;
    /// <summary>
    /// Integer copy of modeType, refreshed wherever the mode changes on screen and handed to
    /// Game.gameMode when Next is clicked.
    /// </summary>
    private int gameMode;
    /// <summary>
    /// Team size as shown; the size buttons keep it within 1 to 4 as long as it starts there.
    /// </summary>
    private int teamSizeCount;

    /// <summary>
    /// Order matters: InitLevelOptions sets diffType and Game.GameDiff before initNames and
    /// ShowPrize read them. InitMoney needs MoneyScript.Instance to exist already.
    /// </summary>
    void Awake()
    {
        InitMoney();
        InitCollections();
        InitLevelOptions();
        initNames();
		// The loading board stays hidden until NextButtonClicked shows it.
		LoadingBoard.SetActive(false);
		ShowPrize();
    }

    private void InitCollections()
    {
        modes = new List<string>();
        modes.Add("CTF");
        modes.Add("Survival");
        modes.Add("DeathMath");

        maps = new List<string>();
        maps.Add("Machine City");
        maps.Add("Snow City");

        diff = new List<string>();
        diff.Add("Easy");
        diff.Add("Normal");
        diff.Add("Hard");
    }

    private void InitMoney()
    {
        moneyCount.text = MoneyScript.Instance.Money.ToString();
        // The second currency counter is always shown as 0 here.
        super_moneyCount.text = "0";
    }

    private void InitLevelOptions()
    {
        // The map is fixed; only mode, difficulty and team size come from Config, so the screen
        // opens with whatever Config currently holds.
        mapType = MapTypes.MachineCity;
        modeType = GameSettingsController.Config.mode;
        diffType = GameSettingsController.Config.difficulty;
        Game.GameDiff = diffType;
        teamSizeCount = GameSettingsController.Config.TeamSize;
    }

    /// <summary>
    /// Copies the four weapon and upgrade settings for the current difficulty from Config into Game
    /// statics. It switches on Game.GameDiff, not diffType, so the two must agree; an unlisted
    /// difficulty leaves the earlier values in place.
    /// </summary>
    private void SelectWeaponAndUpgradePersent()
    {
        switch (Game.GameDiff)
        {
            case DifficultyType.Easy:
                Game.GameQuantityUpdate = GameSettingsController.Config.QuantityUpgradeEASY;
                Game.GameQuantityWeapon = GameSettingsController.Config.QuantityWeaponEASY;
                Game.ProbabilityUpdate = GameSettingsController.Config.ProbabilityUpgradeEASY;
                Game.ProbabilityWeapon = GameSettingsController.Config.ProbabilityWeaponEASY;
                break;
            case DifficultyType.Normal:
                Game.GameQuantityUpdate = GameSettingsController.Config.QuantityUpgradeNORMAL;
                Game.GameQuantityWeapon = GameSettingsController.Config.QuantityWeaponNORMAL;
                Game.ProbabilityUpdate = GameSettingsController.Config.ProbabilityUpgradeNORMAL;
                Game.ProbabilityWeapon = GameSettingsController.Config.ProbabilityWeaponNORMAL;
                break;
            case DifficultyType.Hard:
                Game.GameQuantityUpdate = GameSettingsController.Config.QuantityUpgradeHARD;
                Game.GameQuantityWeapon = GameSettingsController.Config.QuantityWeaponHARD;
                Game.ProbabilityUpdate = GameSettingsController.Config.ProbabilityUpgradeHARD;
                Game.ProbabilityWeapon = GameSettingsController.Config.ProbabilityWeaponHARD;
                break;
            case DifficultyType.Insane:
                Game.GameQuantityUpdate = GameSettingsController.Config.QuantityUpgradeINSANE;
                Game.GameQuantityWeapon = GameSettingsController.Config.QuantityWeaponINSANE;
                Game.ProbabilityUpdate = GameSettingsController.Config.ProbabilityUpgradeINSANE;
                Game.ProbabilityWeapon = GameSettingsController.Config.ProbabilityWeaponINSANE;
                break;
            case DifficultyType.Fair:
                Game.GameQuantityUpdate = GameSettingsController.Config.QuantityUpgradeFAIR;
                Game.GameQuantityWeapon = GameSettingsController.Config.QuantityWeaponFAIR;
                Game.ProbabilityUpdate = GameSettingsController.Config.ProbabilityUpgradeFAIR;
                Game.ProbabilityWeapon = GameSettingsController.Config.ProbabilityWeaponFAIR;
                break;
        }
    }

    /// <summary>
    /// Index 0 steps forward through Easy, Normal, Hard, Insane, Fair and wraps around; index 1
    /// steps back, so Easy with index 1 gives Fair. Any other index changes nothing but still
    /// re-saves the difficulty and refreshes the prize.
    /// </summary>
    private void DifficultySwitcher(int index)
    {
        switch (index)
        {
            case 0:
                switch (diffType)
                {
                    case DifficultyType.Easy:
                        diffType = DifficultyType.Normal;
                        break;
                    case DifficultyType.Normal:
                        diffType = DifficultyType.Hard;
                        break;
                    case DifficultyType.Hard:
                        diffType = DifficultyType.Insane;
                        break;
                    case DifficultyType.Insane:
                        diffType = DifficultyType.Fair;
                        break;
                    case DifficultyType.Fair:
                        diffType = DifficultyType.Easy;
                        break;
                }
                break;
            case 1:
                switch (diffType)
                {
                    case DifficultyType.Easy:
                        diffType = DifficultyType.Fair;
                        break;
                    case DifficultyType.Normal:
                        diffType = DifficultyType.Easy;
                        break;
                    case DifficultyType.Hard:
                        diffType = DifficultyType.Normal;
                        break;
                    case DifficultyType.Insane:
                        diffType = DifficultyType.Hard;
                        break;
                    case DifficultyType.Fair:
                        diffType = DifficultyType.Insane;
                        break;
                }
                break;
        }
        // Updates the difficulty label and writes the choice into Config.
        SaveDifficulty(diffType);
        // Game.GameDiff must be updated before ShowPrize, which reads it instead of diffType.
        Game.GameDiff = diffType;
		ShowPrize();
    }

    /// <summary>
    /// Game.modeNames is indexed CTF 0, DeathMatch 1, Survival 2, which is not the order ChangeMode
    /// cycles through; an unlisted mode yields an empty label.
    /// </summary>
    private string GetModeNameByType(ModeTypes type)
    {
        string modeName = string.Empty;
        switch (type)
        {
            case ModeTypes.CTF:
                modeName = Game.modeNames[0];
                break;
            case ModeTypes.DeathMatch:
                modeName = Game.modeNames[1];
                break;
            case ModeTypes.Survival:
                modeName = Game.modeNames[2];
                break;
        }
        return modeName;
    }

    /// <summary>
    /// Game.diffNames needs at least five entries in the order Easy, Normal, Hard, Insane, Fair; an
    /// unlisted difficulty yields an empty label.
    /// </summary>
    private string GetDifficultyNameByType(DifficultyType type)
    {
        string difficultyName = string.Empty;
        switch (type)
        {
            case DifficultyType.Easy:
                difficultyName = Game.diffNames[0];
                break;
            case DifficultyType.Normal:
                difficultyName = Game.diffNames[1];
                break;
            case DifficultyType.Hard:
                difficultyName = Game.diffNames[2];
                break;
            case DifficultyType.Insane:
                difficultyName = Game.diffNames[3];
                break;
            case DifficultyType.Fair:
                difficultyName = Game.diffNames[4];
                break;
        }
        return difficultyName;
    }

    private void initNames()
    {
        // Both map labels always show the first map name, whatever mapType holds.
        mapName.text = Game.mapNames[0];
        modeName.text = GetModeNameByType(modeType);
        difficultyName.text = GetDifficultyNameByType(diffType);
        teamSize.text = teamSizeCount.ToString();
        mapNameTV.text = Game.mapNames[0];
        SelectModeview();
        BuyButton.SetActive(false);
        // The int cast lets InitDescription switch on the same enum values.
        gameMode = (int)modeType;
        descriptionTV.text = InitDescription(gameMode);
    }

    /// <summary>
    /// Shows exactly one of the three mode panels for the modeType field; a value outside the three
    /// cases leaves all panels as they were.
    /// </summary>
    private void SelectModeview()
    {
        switch (modeType)
        {
            case ModeTypes.CTF:
                CTF.SetActive(true);
                Survival.SetActive(false);
                DeathMatch.SetActive(false);
                break;
            case ModeTypes.DeathMatch:
                CTF.SetActive(false);
                Survival.SetActive(false);
                DeathMatch.SetActive(true);
                break;
            case ModeTypes.Survival:
                CTF.SetActive(false);
                Survival.SetActive(true);
                DeathMatch.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// One description per ModeTypes value. Any other value returns null.
    /// </summary>
    private string InitDescription(int mode)
    {
        string description = null;
        switch (mode)
        {
            case (int)ModeTypes.CTF:
                // Targets are read from Config on every call, so the text follows any change made
                // there.
                description = "目标：获得 " + GameSettingsController.Config.CTF_ScoreToWin + " 面旗帜";
                break;
            case (int)ModeTypes.DeathMatch:
                description = "目标：消灭" + GameSettingsController.Config.DM_ScoreToWin + " 个敌人 ";
                break;
            case (int)ModeTypes.Survival:
                // The limit is shown as minutes:seconds with seconds padded to two digits. For
                // example, 125 seconds gives 2 minutes and 5 seconds, printed as 2:05.
                int time = GameSettingsController.Config.SURV_TimeInSec;
                int minutes = time / 60;
                int seconds = time % 60;
				string sec = string.Format("{0}:{1}", minutes, seconds > 9 ? 
				    seconds.ToString() : "0"+seconds);
                description = "目标：坚持存活 " + sec + "分钟";
                break;
        }
        

        return description;
    }

	/// <summary>
	/// Button 1 cycles the mode and button 2 the team size; buttons 0 and 3 do nothing.
	/// </summary>
	void RightButton(int numberButton)
	{
		if(numberButton == 0) 
		{

		}
		if(numberButton == 1) 
		{
			ChangeMode("right");
		}
		if(numberButton == 2) 
		{
			ChangeSize("right");
		}
		if(numberButton == 3) 
		{

		}

	}
	
	/// <summary>
	/// Same button numbering as RightButton, cycling in the opposite direction.
	/// </summary>
	void LeftButton(int numberButton)
	{
		if(numberButton == 0) {
			
		}
		if(numberButton == 1) 
		{
			ChangeMode("left");
		}
		if(numberButton == 2) 
		{
			ChangeSize("left");
		}
		if(numberButton == 3) 
		{
				
		}

	}
	
	/// <summary>
	/// Cycles team size within 1 to 4 with wrap-around: left from 1 gives 4, right from 4 gives 1.
	/// A size outside that range, or an unknown side, is left as is but still saved.
	/// </summary>
	private void ChangeSize(string side) 
	{
		switch (side)
		{
			case "left":
				switch(teamSizeCount)
				{
				case 1:
					teamSizeCount = 4;
					break;
				case 2:
					teamSizeCount = 1;
					break;
				case 3:
					teamSizeCount = 2;
					break;
				case 4:
					teamSizeCount = 3;
					break;
				}
				break;
			case "right":
				switch(teamSizeCount)
				{
				case 1:
					teamSizeCount = 2;
					break;
				case 2:
					teamSizeCount = 3;
					break;
				case 3:
					teamSizeCount = 4;
					break;
				case 4:
					teamSizeCount = 1;
					break;
				}
				break;
		}
		SaveTeamCount(teamSizeCount);
	}
	
	/// <summary>
	/// Keeps the label and Config.TeamSize in step; InitLevelOptions reads this value back on the
	/// next wake.
	/// </summary>
	private void SaveTeamCount(int size)
	{
		teamSize.text = size.ToString();
		GameSettingsController.Config.TeamSize = size;
	}

    private void SaveMode(ModeTypes mode)
    {
        modeName.text = GetModeNameByType(mode);
        GameSettingsController.Config.mode = mode;
    }

    private void SaveDifficulty(DifficultyType diffType)
    {
        difficultyName.text = GetDifficultyNameByType(diffType);
        GameSettingsController.Config.difficulty = diffType;
    }

	/// <summary>
	/// Picks the reward for Game.GameDiff. If it matches none of the five cases, prizeCount keeps
	/// its previous value, which is 0 before the first match.
	/// </summary>
	private void ShowPrize()
	{
		if(Game.GameDiff == DifficultyType.Easy)
			prizeCount = GameSettingsController.Config.easyPrize;
		if(Game.GameDiff == DifficultyType.Normal)
			prizeCount = GameSettingsController.Config.normalPrize;
		if(Game.GameDiff == DifficultyType.Hard)
			prizeCount = GameSettingsController.Config.hardPrize;
		if(Game.GameDiff == DifficultyType.Insane)
			prizeCount = GameSettingsController.Config.insanePrize;
		if(Game.GameDiff == DifficultyType.Fair)
			prizeCount = GameSettingsController.Config.fairPrize;
		prizeCountText.text = "奖励: "+prizeCount.ToString()+"$";
	}
	
	/// <summary>
	/// Left moves CTF to Survival to DeathMatch and back to CTF; right runs the other way, so right
	/// from CTF gives DeathMatch. An unknown side keeps the mode but still refreshes the view.
	/// </summary>
	private void ChangeMode(string side)
	{
		switch (side)
		{
		case "left":
			switch(modeType)
			{
			case ModeTypes.CTF:
				modeType = ModeTypes.Survival;
				break;
			case ModeTypes.Survival:
				modeType = ModeTypes.DeathMatch;
				break;
			case ModeTypes.DeathMatch:
				modeType = ModeTypes.CTF;
				break;
			}
			break;
		case "right":
			switch(modeType)
			{
			case ModeTypes.CTF:
				modeType = ModeTypes.DeathMatch;
				break;
			case ModeTypes.Survival:
				modeType = ModeTypes.CTF;
				break;
			case ModeTypes.DeathMatch:
				modeType = ModeTypes.Survival;
				break;
			}
			break;
		}
		ChangeModeNames(modeType);
	}
	
	/// <summary>
	/// Every case calls SelectModeview, which reads the modeType field rather than this parameter,
	/// so modeType must already hold the new mode, as ChangeMode ensures. It then refreshes
	/// gameMode and the description and saves the mode to Config.
	/// </summary>
	private void ChangeModeNames(ModeTypes mode) 
	{		
		switch (mode)
		{
			case ModeTypes.CTF:
				SelectModeview();
				break;
			case ModeTypes.Survival:
				SelectModeview();
				break;
			case ModeTypes.DeathMatch:
				SelectModeview();
				break;
		}
		gameMode = (int) mode;
		descriptionTV.text = InitDescription(gameMode);
		SaveMode(mode);
	}
	
    private void NextButtonClicked()
    {
        // Publishes the chosen mode before the scene changes; the weapon and upgrade values depend
        // on Game.GameDiff, which Awake or DifficultySwitcher set last.
        Game.gameMode = gameMode;
		SelectWeaponAndUpgradePersent();
		// Sets the global listener volume to 0 while loading.
		AudioListener.volume = 0;
		LoadingBoard.SetActive(true);
        gameObject.SetActive(false);
		// Clears any pending Invoke on this component so only one LoadingGame is queued, one
		// second later.
		CancelInvoke();
		Invoke("LoadingGame", 1);
    }
	
	/// <summary>
	/// Loads the scene named Game, which replaces the current scene and this setup screen with it.
	/// </summary>
	void LoadingGame()
	{
		Application.LoadLevel("Game");
	}
}
