/*
 * Runs the main menu. Awake shows the start panel and logo and hides the game menu, options and
 * shop, and numbered buttons then switch between these panels. Sound and music flags live on
 * UIControllerScript.instance, which must exist by Start, when the sound icons are synced to it.
 */
using UnityEngine;

public class FirstMenu : MonoBehaviour
{
    public GameObject GameMenu;

    [SerializeField]
    private GameObject StartMenuPanel;
    [SerializeField]
    private GameObject BackButton;
    [SerializeField]
    private GameObject BackButtonMain;
    [SerializeField]
    private GameObject OptionsMenu;
    [SerializeField]
    private GameObject ShopMenu;
    [SerializeField]
    private GameObject ControlPC;
    [SerializeField]
    private GameObject ControlAndroid_IOS;
    [SerializeField]
    private GameObject SoundOn;
    [SerializeField]
    private GameObject SoundOff;
    [SerializeField]
    private GameObject NavyLogo;
    [SerializeField]
    private GameObject ItemsInfo;
    [SerializeField]
    private GameObject Money;


    void Awake()
    {
        GameMenu.SetActive(false);
        BackButton.SetActive(false);
        StartMenuPanel.SetActive(true);
        BackButtonMain.SetActive(false);
        OptionsMenu.SetActive(false);
        ShopMenu.SetActive(false);
        NavyLogo.SetActive(true);
    }



    private void BackButtonClicked()
    {
        StartMenuPanel.SetActive(true);
        BackButtonMain.SetActive(false);
        Deactivation();
    }

    /// <summary>
    /// Returns the sub-panels to their start state; BackButtonClicked re-shows the start panel
    /// itself.
    /// </summary>
    private void Deactivation()
    {
        OptionsMenu.SetActive(false);
        ShopMenu.SetActive(false);
        NavyLogo.SetActive(true);
        Debug.Log("Deactive Panels");
    }

    /// <summary>
    /// 0 opens the game menu with item info and money and hides this menu, 1 opens options with the
    /// back button, and 2 opens an external page.
    /// </summary>
    private void SelectButtonClicked(int buttonParameter)
    {
        if (buttonParameter == 0)
        {
            GameMenuClicked();
            gameObject.SetActive(false);
            ItemsInfo.SetActive(true);
            Money.SetActive(true);
            gameObject.SetActive(false);
            Debug.Log("GAME MENU");
        }
        if (buttonParameter == 1)
        {
            Debug.Log("OPTIONS");
            StartMenuPanel.SetActive(false);
            BackButtonMain.SetActive(true);
            OptionsMenu.SetActive(true);
            // Android and iPhone players get the touch control panel; every other platform gets
            // the PC one.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ControlAndroid_IOS.SetActive(true);
            }
            else
            {
                ControlPC.SetActive(true);
            }
        }
        if (buttonParameter == 2)
        {
            Debug.Log("MoreGames");
            MoreGamesClicked();
        }

    }

    private void GameMenuClicked()
    {
        GameMenu.SetActive(true);
    }


    private void SoundClicked()
    {
        // Flips isSound and swaps the on and off icons so exactly one shows.
        if (UIControllerScript.instance.isSound) { UIControllerScript.instance.isSound = false; SoundOn.SetActive(false); SoundOff.SetActive(true); }
        else { UIControllerScript.instance.isSound = true; SoundOn.SetActive(true); SoundOff.SetActive(false); }
        Debug.Log("SoundClicked");
    }

    private void MusicClicked()
    {
        // Only the flag flips; no music icon is changed here.
        UIControllerScript.instance.isMusic = !UIControllerScript.instance.isMusic;
        Debug.Log("MusicClicked");
    }

    private void MoreGamesClicked()
    {
        // Application.OpenURL hands the page to the system browser or app.
        Application.OpenURL("http://games.example/projects");
    }

    // Use this for initialization
    void Start()
    {
        SoundOn.SetActive(UIControllerScript.instance.isSound);
        SoundOff.SetActive(!UIControllerScript.instance.isSound);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
