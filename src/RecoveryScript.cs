using UnityEngine;

/// <summary>
/// Once per new calendar day restores every ship's lives and resets ad-watch attempts, using the
/// date stored in PlayerPrefs.
/// </summary>
public class RecoveryScript : MonoBehaviour
{
    private int lastDay; // last played day
    private int lastMonth; // last played month

    public static int attemts; // Attempts to watch the video for vitamins

    private int counter; // The counter, which is responsible for recovery vitamins

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Missing keys read as 0, so lastDay 0 marks a first launch.
        lastDay = PlayerPrefs.GetInt("LastDay");
        lastMonth = PlayerPrefs.GetInt("LastMonth");
        attemts = PlayerPrefs.GetInt("AttemptsAppodeal");

        // First launch: only remember the date
        if (lastDay == 0)
        {
            PlayerPrefs.SetInt("LastDay", System.DateTime.Today.Day);
            PlayerPrefs.SetInt("LastMonth", System.DateTime.Today.Month);
        }
        // Day tomorrow!!! And recuperation IS POSSIBLE!!!
        else if ((lastDay - System.DateTime.Today.Day) < 0)
        {
            // Save day
            PlayerPrefs.SetInt("LastDay", System.DateTime.Today.Day);
            // Save month
            PlayerPrefs.SetInt("LastMonth", System.DateTime.Today.Month);

            // Recovery for all ships...
            RecoveryLifesForShips();

            // Reset the number of Attempts to watch a video
            attemts = 0;
            // Persisted at once so the reset survives a restart before the next save.
            PlayerPrefs.SetInt("AttemptsAppodeal", attemts);
        }

        // Data strange, let's try to find recovery!
        else if (((lastDay - System.DateTime.Today.Day) >= 0))
        {
            // But possible recuperation if MONTH different
            if (lastMonth != System.DateTime.Today.Month)
            {
                // Save day
                PlayerPrefs.SetInt("LastDay", System.DateTime.Today.Day);
                // Save month
                PlayerPrefs.SetInt("LastMonth", System.DateTime.Today.Month);

                // Recovery for all ships...
                RecoveryLifesForShips();

                // Reset the number of Attempts to watch a video
                attemts = 0;
                PlayerPrefs.SetInt("AttemptsAppodeal", attemts);
            }
        }

        Debug.Log("lastDay: "+lastDay + " LastMonth :" + lastMonth);
    }

    /// <summary>
    /// Sets every ship back to its maximum lives and clears the stored recovery counter.
    /// </summary>
    private void RecoveryLifesForShips()
    {
        foreach (var item in GameSettingsController.Config.ReturnShips())
        {
            item.lifeCount = item.maxLifeCount;
        }

        counter = 0;
        PlayerPrefs.SetInt("Counter", counter);
    }
}
