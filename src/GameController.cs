/*
 * Scene singleton that runs the match from PRESTART to GAME. Awake resets the static Game data and
 * raises both grids to water level. Start either begins at once or tells the camera it is in
 * prestart. OnStart switches the state, enables ships and game UI, and in Survival mode starts a
 * once-per-second countdown. The countdown ends through InvokeDelayedEnd, which plays a fanfare
 * and shows the result screen a second later.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public HUDBombs UIBombs;
    public HUDRockets UIWeapons;

    [SerializeField]
    private GameObject[] UIprestart, UIgame;
    [SerializeField]
    private GameObject pauseScr, hudScr;

    [SerializeField]
    private Water _water;
    [SerializeField]
    private GameObject Level;
    public GameState State = GameState.PRESTART;
    public bool inTheGame = false;

    void OnDestroy()
    {
        Instance = null;
    }

    void Awake()
    {
        inTheGame = false;
        _water.m_TextureSize = 256;
        Instance = this;
        ResetValues();

        // Both grid objects must exist by name, because Find returns null otherwise.
        GameObject.Find("ShipsGrid").transform.SetPos(y: Constants.OnWater);
        GameObject.Find("LinkorGrid").transform.SetPos(y: Constants.OnWater);
    }

    void Start()
    {
        if (State != GameState.PRESTART)
        {
            Camera.main.orthographic = false;
            OnStart();
            // This state is set only when State was not PRESTART, so the OnStart call just above
            // returns before changing anything.
            Spawner spawner = GetComponent<Spawner>();
        }
        else
        {
            Camera.main.SendMessage("Prestart", enabled);
        }
    }

    private void UpdateState()
    {
        // Ships and the game UI are enabled only while State is GAME.
        bool isRunning = (State == GameState.GAME);

        // Enables or disables the ShipBehaviour on each object tagged "Ship" to match the state.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("Ship").Length; i++)
        {
            GameObject ship = GameObject.FindGameObjectsWithTag("Ship")[i];
            ship.GetComponent<ShipBehaviour>().enabled = isRunning;
        }

        if (UIprestart.Length > 0 && UIgame.Length > 0)
        {
            // Hides one UI set and shows the other, and only when both arrays are non-empty.
            SetActiveArray(isRunning ? UIprestart : UIgame, false);
            SetActiveArray(isRunning ? UIgame : UIprestart, true);
        }
    }


    private void ResetValues()
    {
        // Game fields are static and outlive a scene reload, so each new controller clears them.
        Game.ShipsList.Clear();

        Game.RedFlagCarrier = null;
        Game.BlueFlagCarrier = null;

        Game.RedFlagsCounter = 0;
        Game.BlueFlagsCounter = 0;

        Game.isBigShips = false;

        inTheGame = false;
    }

    private void PauseClicked()
    {
        hudScr.SetActive(false);
        pauseScr.SetActive(true);

        // Zero time scale also halts the scaled Invoke timers, so the survival countdown pauses
        // too.
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    private void ResumeClicked()
    {
        pauseScr.SetActive(false);
        hudScr.SetActive(true);

        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    private void OnStart()
    {
        // The match starts once, from PRESTART.
        if (State != GameState.PRESTART)
        {
            return;
        }
        State = GameState.GAME;
        UpdateState();
        Camera.main.SendMessage("Prestart", !enabled);
        if(Game.gameMode == (int)ModeTypes.Survival)
        {
            secondsLeft = GameSettingsController.Config.SURV_TimeInSec;
            // First tick after 0.5 s, then one tick each second.
            InvokeRepeating("Timer", 0.5f, 1);
        }
    }

    int secondsLeft = -1;
    void Timer()
    {
        // Without a HUD, the tick is skipped and the countdown does not advance.
        if (HUDFlags.Instance == null) return;
        secondsLeft--;
        // Seconds are zero-padded: 75 shows "1:15" and 65 shows "1:05".
        int minutes = secondsLeft / 60;
        int seconds = secondsLeft % 60;
        string s = string.Format("{0}:{1}", minutes, ((seconds > 9) ? seconds.ToString() : "0" + seconds));
        HUDFlags.Instance.UpdateCounter(s);
        if (secondsLeft <= 0)
        {
            InvokeDelayedEnd();
        }
    }

    void DelayedEnd()
    {
        UIResultScr.I.Show();
    }

    public void InvokeDelayedEnd()
    {
        // Extra calls within the one-second window neither replay the fanfare nor reschedule the
        // end.
        if (IsInvoking("DelayedEnd"))
            return;

        Sound.Play("Fanfare");
        CancelInvoke("Timer");

        Invoke("DelayedEnd", 1);
    }

    void SetActiveArray(GameObject[] GOs, bool flag)
    {
        for (int i = 0; i < GOs.Length; i++)
        {
            GOs[i].SetActive(flag);
        }
    }
}
