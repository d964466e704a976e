using UnityEngine;

/// <summary>
/// The Menu scene's objects: the UI controller, the music, and MenuScript with its screens (the
/// first menu, the options with the music and sound switches and the health-bar label, the level
/// menu with its ex2D back button, the leaderboard, hidden in the scene, and the menu camera).
/// Create it inside EngineHost.Build, after the settings.
/// </summary>
public class MenuScene
{
    public readonly MenuScript Menu;
    public readonly GameObject FirstMenu, Options, PerCam, LevelMenu, LeaderBoard, BackFromLevelMenu;
    public readonly SoundController Switches;
    public readonly GameObject[] MusicIcons, SoundIcons;
    public readonly exSpriteFont HealthBarLabel;
    public readonly AudioSource Music;
    /// <summary>The leaderboard's labels: campaign, survival, death match.</summary>
    public readonly exSpriteFont[] Scores = new exSpriteFont[3];

    public MenuScene()
    {
        new GameObject("UIController").AddComponent<UIControllerScript>();
        Music = new GameObject("Music").AddComponent<AudioSource>();
        Music.loop = true;
        Music.playOnAwake = false;
        Music.gameObject.AddComponent<MusicScript>();

        FirstMenu = new GameObject("UI_FirstMenu");
        PerCam = new GameObject("PerCam");
        Options = new GameObject("UI_OptionsMenu");
        HealthBarLabel = Child(Options, "OnOff_text").AddComponent<exSpriteFont>();
        MusicIcons = new[] { Child(Options, "MusicOn"), Child(Options, "MusicOff") };
        SoundIcons = new[] { Child(Options, "SoundOn"), Child(Options, "SoundOff") };
        Switches = Options.AddComponent<SoundController>()
            .SetField("music_icons", MusicIcons).SetField("sound_icons", SoundIcons);

        LevelMenu = new GameObject("LevelMenu");
        BackFromLevelMenu = Child(LevelMenu, "BackFromLevelMenu");
        BackFromLevelMenu.AddComponent<exSprite>();
        BackFromLevelMenu.AddComponent<Button>();

        LeaderBoard = new GameObject("LeaderBoard");
        LeaderBoard.SetActive(false);
        string[] labels = { "CampaignTextObj", "SurvivalTextObj", "DeathMatchTextObj" };
        LeaderBoardScript board = LeaderBoard.AddComponent<LeaderBoardScript>();
        for (int i = 0; i < 3; i++)
        {
            Scores[i] = Child(LeaderBoard, labels[i]).AddComponent<exSpriteFont>();
            board.SetField(labels[i], Scores[i].gameObject);
        }

        Menu = new GameObject("Menu").AddComponent<MenuScript>()
            .SetField("UI_FirstMenu", FirstMenu).SetField("UI_OptionsMenu", Options)
            .SetField("PerCam", PerCam).SetField("LevelMenu", LevelMenu)
            .SetField("LeaderBoard", LeaderBoard).SetField("BackFromLevelMenu", BackFromLevelMenu)
            .SetField("OnOff_text", HealthBarLabel);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
