/*
 * Shows the splash screen for three seconds. Awake sets screen and quality settings, Start begins
 * the SDK login, whose callbacks only log the result, and Update hides the black mask after half
 * the time and loads the Menu scene at the end.
 */
using com.dataeye.apptutti.supersdk;
using UnityEngine;

public class SplashController : MonoBehaviour, SuperLoginCallback
{

    private const float TIME_SHOW_SPLASH = 3;
    private float timeShowSplash;


    [SerializeField]
    private GameObject BlackMask;

    void Awake()
    {
        Screen.SetResolution(1200, 800, true);
        Application.targetFrameRate = 80;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        QualitySettings.shadowCascades = 0;
        QualitySettings.shadowDistance = 40;
        // In Unity, -1 keeps the screen from sleeping.
        Screen.sleepTimeout = -1;
    }

    public void onCancel(string reason)
    {
        Debug.Log("login cancel:" + reason);
    }

    public void onComplete(string accountInfo)
    {
        Debug.Log("login success");
    }

    public void onError(string reason)
    {
        Debug.Log("login error:" + reason);
    }

    void Start()
    {
        timeShowSplash = 0;
        SuperSDK.getInstance().login(transform.name);
    }

    void Update()
    {
        if (timeShowSplash > TIME_SHOW_SPLASH / 2 && BlackMask.activeSelf)
        {
            BlackMask.SetActive(false);
        }

        // Loading the scene depends only on the timer and does not wait for any login callback.
        if (timeShowSplash >= TIME_SHOW_SPLASH)
        {
            Application.LoadLevel("Menu");
        }
        else
        {
            timeShowSplash += DT.dt;
        }

    }

}
