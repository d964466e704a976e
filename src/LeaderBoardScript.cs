/*
 * Reads the campaign, survival and death-match scores from RecordingScoreScript when it wakes and
 * writes each one into its exSpriteFont label. It also sums the three into totalBestScore.
 */
using UnityEngine;

// Класс LeaderBoardScript отвечает за подсчет и отображение результатов игрока.
public class LeaderBoardScript : MonoBehaviour 
{
	[SerializeField] private GameObject CampaignTextObj; // кампания
	[SerializeField] private GameObject SurvivalTextObj; // выживание
	[SerializeField] private GameObject DeathMatchTextObj; // на смерть
	
	private int campaignScore;
	private int survivalScore;
	private int deathMatchScore;
	
	private int CampaignScore
	{
		get
		{
			return campaignScore;
		}
	}
	private int SurvivalScore
	{
		get 
		{
			return survivalScore;
		}
	}
	private int DeathMatchScore
	{
		get
		{
			return deathMatchScore;
		}
	}
	
	private int totalBestScore { get; set; }
	
	/// <summary>
	/// InitScores must run first so the labels show the recorded values and not the zeros set in
	/// Awake.
	/// </summary>
	void ShowScores()
	{
		InitScores();

		CampaignTextObj.GetComponent<exSpriteFont>().text = CampaignScore.ToString();
		SurvivalTextObj.GetComponent<exSpriteFont>().text = SurvivalScore.ToString();
		DeathMatchTextObj.GetComponent<exSpriteFont>().text = DeathMatchScore.ToString();

	}

	// опрашиваем запись с очками
	void InitScores()
	{
		// Needs RecordingScoreScript.instance to exist during this Awake; if it is null, the
		// lookup throws.
		campaignScore = RecordingScoreScript.instance.CampaignScore;
		survivalScore = RecordingScoreScript.instance.SurvivalScore;
		deathMatchScore = RecordingScoreScript.instance.DeathMatchScore;
		// Example: scores of 10, 20 and 5 give 35.
		totalBestScore = campaignScore + survivalScore + deathMatchScore;
	}
	
	void Awake()
	{
		campaignScore = 0;
		survivalScore = 0;	
		deathMatchScore = 0;		
		ShowScores();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Only writes a log line.
	/// </summary>
	void GameCenterClicked()
	{

		Debug.Log("GameCenterClicked");
	}

	void Start()
	{
	}
}
