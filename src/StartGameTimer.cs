/*
 * Runs the pre-match countdown: StartTimer clears Game.IsStartGame and starts a coroutine that
 * waits seven seconds, sets the flag and hides this object, while Update counts down the shown
 * seconds through the console trace.
 */
using UnityEngine;
using System.Collections;

public class StartGameTimer : MonoBehaviour 
{ 
	private const float timeToStart = 7f;
	
	private WaitForSeconds waitForStart;
	
	private bool goTimer;
	
	private float timerTime = 0;
	
	private int viewTime = 0;

	private string startText = "Start";

	private IEnumerator startRoutine;

	public static StartGameTimer instance { get; private set; }

	void Awake()
	{
		goTimer = false;
		// Only the first instance becomes the static one.
		if(instance == null)		    
			instance = this;
		waitForStart = new WaitForSeconds(timeToStart);
	}
	
	public void StartTimer()
	{
		Game.IsStartGame = false;
		// Stopping the previous routine makes a restart begin a fresh seven-second wait instead of
		// two overlapping ones.
		if (startRoutine != null)
			StopCoroutine(startRoutine);
		startRoutine = StartGameInvoke();
		StartCoroutine(startRoutine);
	}
	
	private IEnumerator StartGameInvoke()
	{
		timerTime = timeToStart;
		goTimer = true;
        yield return waitForStart;
        Game.IsStartGame = true;
        goTimer = false;
        gameObject.SetActive(false);
	}
	
	void Update()
	{
        if (goTimer)
        {
            timerTime -= DT.dt;
            viewTime = (int)timerTime;

            // Seconds are truncated, so 5.9 shows 5; 6 and above show nothing, and zero or below
            // shows the start text.
            if (viewTime <= 0)
            {
                viewTime = 0;
                Console.TimerTrace("走!");
            }
            else if (viewTime < 6)
                Console.TimerTrace(viewTime.ToString());
        }
        else
            viewTime = 0;
	}
}
