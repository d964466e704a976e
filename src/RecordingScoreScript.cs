/*
 * Holds three persistent scores in a singleton that survives scene loads. Awake reads the scores
 * from PlayerPrefs, and AddScoreWhenYouWin overwrites them with UIResultScr's static win scores.
 */
using UnityEngine;

public class RecordingScoreScript : MonoBehaviour
{
    private static RecordingScoreScript _instance;

    public static RecordingScoreScript instance
    {
        get
        {
            if (_instance == null)
            {
                // AddComponent runs Awake at once, and Awake assigns _instance, so the getter
                // returns the new object on first use.
                new GameObject("RecordingScore").AddComponent<RecordingScoreScript>();
            }
            return _instance;
        }
    }
    private int campaignScore;
    public int CampaignScore
    {
        get
        {
            return campaignScore;
        }
    }

    private int survivalScore;
    public int SurvivalScore
    {
        get
        {
            return survivalScore;
        }
    }

    private int deathMatchScore;
    public int DeathMatchScore
    {
        get
        {
            return deathMatchScore;
        }
    }

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _instance = this;
        // The scores UIResultScr saved, so the leaderboard shows them also after a restart.
        campaignScore = PlayerPrefs.GetInt("SaveScoreCampaign");
        // PlayerPrefs.GetInt gives 0 for a key never saved, so a first run starts every score at
        // 0.
        survivalScore = PlayerPrefs.GetInt("SaveScoreSurvival");
        deathMatchScore = PlayerPrefs.GetInt("SaveScoreDeathMath");
    }

    public void AddScoreWhenYouWin()
    {
        // Each value replaces the stored one rather than adding to it, and nothing here writes
        // back to PlayerPrefs.
        campaignScore = UIResultScr.levelScoreWinCampaign;
        survivalScore = UIResultScr.levelScoreWinSurvival;
        deathMatchScore = UIResultScr.levelScoreWinDeathMath;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
