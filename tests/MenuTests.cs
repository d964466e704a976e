/*
 * Builds the menu scene beside its settings and works its buttons through SendMessage. The tests
 * check which screens show, whether music and the button sound play, and what the settings file
 * and PlayerPrefs keep across a level load or a Restart. The same approach covers the pause
 * screen, the daily life refill and the Android back key. Restart empties the world but points it
 * at the same persistent folder, so a rebuilt menu finds what the earlier run saved.
 * ButtonSoundPlays tells whether sound is on by playing the button sound and looking for its
 * clone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.dataeye.apptutti.supersdk;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus, the options' music and sound, the leaderboard, pause, the daily life recovery and the
/// back key.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Sound.isEnabled is static, so each test starts with sound on whatever an earlier test left.
    /// </summary>
    public MenuTests() { Sound.isEnabled = true; }

    MenuScene BuildMenu()
    {
        MenuScene menu = null;
        // The settings and the scene are made in one build, and the step runs their start.
        EngineHost.Build(() => { AddSettings(); menu = new MenuScene(); });
        EngineHost.Step();
        return menu;
    }

    /// <summary>What a new start of the application finds: an empty world over the same files.</summary>
    void Restart()
    {
        EngineHost.Reset();
        // Reset alone drops the path, so it is set again to the files the earlier run left.
        EngineHost.PersistentDataPath = persistent;
    }

    static bool Shown(GameObject screen) { return screen.activeSelf; }

    static bool ButtonSoundPlays()
    {
        Sound.Play("UIButtonSound");
        // The played sound appears as a clone object; when none is found, sound is muted.
        return GameObject.Find("UIButtonSound(Clone)") != null;
    }

    [Fact]
    public void TheMenuButtonsSwitchTheScreensAndMoreGamesOpensTheAddress()
    {
        MenuScene menu = BuildMenu();
        Assert.True(Shown(menu.FirstMenu) && Shown(menu.PerCam));
        Assert.False(Shown(menu.Options) || Shown(menu.LevelMenu) || Shown(menu.LeaderBoard));

        // Index 0 opens the level menu and 1 the options; 2 opens an address and leaves the first
        // menu showing.
        menu.Menu.SendMessage("SelectButtonClicked", 0);
        Assert.True(Shown(menu.LevelMenu));
        Assert.False(Shown(menu.FirstMenu) || Shown(menu.PerCam));
        menu.Menu.gameObject.SendMessage("BackFromLevelMenuClicked");
        Assert.True(Shown(menu.FirstMenu) && Shown(menu.PerCam));
        Assert.False(Shown(menu.LevelMenu));

        menu.Menu.SendMessage("SelectButtonClicked", 1);
        Assert.True(Shown(menu.Options));
        Assert.False(Shown(menu.FirstMenu));
        Assert.Equal("条关", menu.HealthBarLabel.text);
        menu.Menu.gameObject.SendMessage("BackFromOptionsClicked");
        Assert.True(Shown(menu.FirstMenu));
        Assert.False(Shown(menu.Options));

        menu.Menu.SendMessage("SelectButtonClicked", 2);
        // Exactly one address was opened, and no screen changed.
        Assert.Equal(new[] { "http://games.example/projects" }, EngineHost.OpenedUrls);
        Assert.True(Shown(menu.FirstMenu));
        EngineHost.Step();
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheOptionsSwitchMusicSoundAndTheHealthBarAndTheSettingsFileKeepsThem()
    {
        MenuScene menu = BuildMenu();
        menu.Menu.SendMessage("SelectButtonClicked", 1);
        EngineHost.Step();
        Assert.True(menu.Music.isPlaying);
        Assert.True(Shown(menu.MusicIcons[0]) && Shown(menu.SoundIcons[0]));

        // Music, sound and the health bar are each switched once from their starting values.
        menu.Switches.gameObject.SendMessage("MusicClicked");
        menu.Switches.gameObject.SendMessage("SoundClicked");
        menu.Menu.gameObject.SendMessage("HealthBarlButton");

        Assert.False(menu.Music.isPlaying);
        Assert.False(ButtonSoundPlays());
        Assert.True(Shown(menu.MusicIcons[1]) && Shown(menu.SoundIcons[1]));
        Assert.False(Shown(menu.MusicIcons[0]) || Shown(menu.SoundIcons[0]));
        Assert.Equal("条开", menu.HealthBarLabel.text);

        // Leaving for the Game scene writes the settings file that is read back below.
        Application.LoadLevel("Game");
        EngineHost.Step();
        GameplaySettings saved = GameplaySettings.Load(SettingsFile);
        Assert.False(saved.isMusic);
        Assert.False(saved.isSound);
        Assert.True(saved.Health_Bar);
        Assert.Empty(EngineHost.Errors);
        // The click left the static sound flag off, so it is turned back on here.
        Sound.isEnabled = true;
    }

    [Fact]
    public void MusicOffPausesAPlayingClipAndStaysOffAfterTheSettingsAreReloaded()
    {
        MenuScene menu = BuildMenu();
        // Three seconds in, the menu music is playing, so the switch below pauses a clip that is
        // playing.
        EngineHost.Run(3);
        Assert.True(menu.Music.isPlaying);
        menu.Menu.SendMessage("SelectButtonClicked", 1);
        EngineHost.Step();
        menu.Switches.gameObject.SendMessage("MusicClicked");
        Assert.False(menu.Music.isPlaying);
        Application.LoadLevel("Game");
        EngineHost.Step();

        // A fresh world over the same files: the music stays off and its off icon shows, and one
        // click plays it again.
        Restart();
        menu = BuildMenu();
        menu.Menu.SendMessage("SelectButtonClicked", 1);
        EngineHost.Run(1);

        Assert.False(menu.Music.isPlaying);
        Assert.True(Shown(menu.MusicIcons[1]));
        Assert.False(Shown(menu.MusicIcons[0]));
        menu.Switches.gameObject.SendMessage("MusicClicked");
        Assert.True(menu.Music.isPlaying);
    }

    [Fact]
    public void FirstMenuShowsTheSavedSoundItsSwitchesMuteTheSoundAndTheMusicAndItsOptionsShowTheTouchControlsOnAndroid()
    {
        EngineHost.Platform = RuntimePlatform.Android;
        MenuScene menu = null;
        FirstMenu first = null;
        var panels = new Dictionary<string, GameObject>();
        // The saved file has sound off, so the first menu must start with SoundOff shown.
        SaveProgress(s => s.isSound = false);
        EngineHost.Build(() =>
        {
            AddSettings();
            menu = new MenuScene();
            first = new GameObject("FirstMenu").AddComponent<FirstMenu>();
            // Each named field of FirstMenu gets its own object, kept in panels for the
            // assertions.
            foreach (string panel in new[] { "GameMenu", "StartMenuPanel", "BackButton", "BackButtonMain", "OptionsMenu",
                "ShopMenu", "ControlPC", "ControlAndroid_IOS", "SoundOn", "SoundOff", "NavyLogo", "ItemsInfo", "Money" })
                first.SetField(panel, panels[panel] = new GameObject(panel));
            // These start hidden so that showing them can be seen.
            foreach (string hidden in new[] { "ControlPC", "ControlAndroid_IOS", "SoundOff" }) panels[hidden].SetActive(false);
        });
        EngineHost.Step();
        Assert.True(menu.Music.isPlaying);
        Assert.True(Shown(panels["SoundOff"]) && !Shown(panels["SoundOn"]));
        first.gameObject.SendMessage("SoundClicked");
        Assert.True(Shown(panels["SoundOn"]) && !Shown(panels["SoundOff"]) && GameSettingsController.Config.isSound);

        first.SendMessage("SelectButtonClicked", 1);
        Assert.True(Shown(panels["OptionsMenu"]));
        // On Android the touch controls show and the PC controls stay hidden.
        Assert.True(Shown(panels["ControlAndroid_IOS"]));
        Assert.False(Shown(panels["ControlPC"]));

        // Sound and music both go off: no button sound, no music, and both flags false in Config.
        first.gameObject.SendMessage("SoundClicked");
        first.gameObject.SendMessage("MusicClicked");

        Assert.False(ButtonSoundPlays());
        Assert.False(menu.Music.isPlaying);
        Assert.True(Shown(panels["SoundOff"]));
        Assert.False(Shown(panels["SoundOn"]));
        Assert.False(GameSettingsController.Config.isSound || GameSettingsController.Config.isMusic);

        // Clicking both again brings the sound and the music back.
        first.gameObject.SendMessage("SoundClicked");
        first.gameObject.SendMessage("MusicClicked");
        Assert.True(ButtonSoundPlays());
        Assert.True(menu.Music.isPlaying);
        Assert.Empty(EngineHost.Errors);
    }

    static string[] OpenLeaderBoard(MenuScene menu)
    {
        // Opens the level menu, then the board, and steps once so the labels fill. The texts come
        // back in campaign, survival, deathmatch order.
        menu.Menu.SendMessage("SelectButtonClicked", 0);
        menu.Menu.gameObject.SendMessage("LeaderBoardClicked");
        EngineHost.Step();
        return Array.ConvertAll(menu.Scores, label => label.text);
    }

    [Fact]
    public void TheLeaderBoardShowsTheSavedWinScoresOfTheThreeModesAlsoAfterAWinAndARestart()
    {
        PlayerPrefs.SetInt("SaveScoreCampaign", 5);
        PlayerPrefs.SetInt("SaveScoreSurvival", 2);
        PlayerPrefs.SetInt("SaveScoreDeathMath", 7);
        MenuScene menu = BuildMenu();
        Assert.Equal(new[] { "5", "2", "7" }, OpenLeaderBoard(menu));
        Assert.True(Shown(menu.LeaderBoard));
        Assert.False(Shown(menu.LevelMenu));
        // While the board is open the level menu's back button is disabled; it is enabled again
        // half a second after returning.
        Assert.True(menu.BackFromLevelMenu.GetComponent<Button>().disable);
        menu.Menu.gameObject.SendMessage("BackFromLeaderBoardClicked");
        Assert.True(Shown(menu.LevelMenu));
        EngineHost.Run(0.5f);
        Assert.False(menu.BackFromLevelMenu.GetComponent<Button>().disable);

        // A won capture-the-flag match, then back to the menu.
        MatchScene match = null;
        // Level builders for both scenes, so each load builds a fresh scene and rebinds match and
        // menu to it.
        EngineHost.Levels["Game"] = () => match = Match.Build();
        EngineHost.Levels["Menu"] = () => menu = new MenuScene();
        Application.LoadLevel("Game");
        EngineHost.Run(0.1f);
        Game.gameMode = 0;
        // Red 3 against blue 1 in capture-the-flag is a win that adds 3 to the campaign score: 5 +
        // 3 = 8.
        Game.RedFlagsCounter = 3;
        Game.BlueFlagsCounter = 1;
        match.Result.Show();
        match.Result.gameObject.SendMessage("ContinueClicked");
        Application.LoadLevel("Menu");
        EngineHost.Step();
        Assert.Equal(new[] { "8", "2", "7" }, OpenLeaderBoard(menu));

        Restart();
        // After a Restart the board reads the same, so the scores are kept outside the world.
        Assert.Equal(new[] { "8", "2", "7" }, OpenLeaderBoard(BuildMenu()));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PauseStopsTheMatchAndItsButtonsResumeItOrLeaveForTheGameScene()
    {
        Game.gameMode = 0;
        MatchScene m = null;
        GameObject loading = null;
        EngineHost.Build(() =>
        {
            AddSettings();
            m = Match.Build();
            loading = new GameObject("Loading");
            loading.SetActive(false);
            m.PauseScreen.AddComponent<PauseScript>().SetField("loadingScr", loading).SetField("hudScr", m.Hud)
                .SetField("Level", m.Level).SetField("GameController_", m.Controller.gameObject);
        });
        m.Hud.SetActive(true);
        EngineHost.Step();

        // Pausing hides the HUD and sets the time scale and the listener volume to 0.
        m.Controller.gameObject.SendMessage("PauseClicked");
        Assert.False(m.Hud.activeSelf);
        Assert.True(m.PauseScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);

        // Button 2 resumes, setting both back to 1.
        m.PauseScreen.SendMessage("PauseClicked", 2);
        Assert.True(m.Hud.activeSelf);
        Assert.False(m.PauseScreen.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        m.Controller.gameObject.SendMessage("PauseClicked");
        SpentItems.team_ups = 2;
        // Button 1 shows the loading screen, restarts time, keeps the volume at 0 and clears the
        // spent upgrades. The next step loads Game and destroys the level and the controller.
        m.PauseScreen.SendMessage("PauseClicked", 1);
        Assert.True(loading.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, SpentItems.team_ups);
        EngineHost.Step();
        Assert.Equal("Game", EngineHost.LoadedLevel);
        Assert.True(m.Level == null && m.Controller == null);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>The recovery beside the settings; the player's slots have lost some lives.</summary>
    void StartWithLivesLost()
    {
        EngineHost.Build(() =>
        {
            AddSettings();
            new GameObject("Recovery").AddComponent<RecoveryScript>();
        });
        // Lives are zeroed after the build but before the step, so the recovery finds them lost
        // when it starts.
        foreach (ItemsInTheShip slot in GameSettingsController.Config.TeamsItems) slot.lifeCount = 0;
        EngineHost.Step();
    }

    static bool LivesFull()
    {
        // True only when every slot is at its maxLifeCount.
        return Array.TrueForAll(GameSettingsController.Config.TeamsItems, slot => slot.lifeCount == slot.maxLifeCount);
    }

    [Fact]
    public void TheFirstStartOfANewDayRefillsEverySlotsLives()
    {
        // Yesterday's day and month are stored as the last start, along with a nonzero attempts
        // counter.
        DateTime yesterday = DateTime.Today.AddDays(-1);
        PlayerPrefs.SetInt("LastDay", yesterday.Day);
        PlayerPrefs.SetInt("LastMonth", yesterday.Month);
        PlayerPrefs.SetInt("AttemptsAppodeal", 3);

        StartWithLivesLost();

        Assert.True(LivesFull());
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("LastDay"));
        Assert.Equal(DateTime.Today.Month, PlayerPrefs.GetInt("LastMonth"));
        // A new day also resets the attempts counter to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("AttemptsAppodeal"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheFirstEverStartOnlyRemembersTheDateAndASecondStartThatDayRefillsNothing()
    {
        // With no stored date, lives stay lost and only today's date is stored.
        StartWithLivesLost();
        Assert.False(LivesFull());
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("LastDay"));
        Assert.Equal(DateTime.Today.Month, PlayerPrefs.GetInt("LastMonth"));

        // A restart on the same day finds today's date and refills nothing.
        Restart();
        StartWithLivesLost();
        Assert.False(LivesFull());
    }

    [Fact]
    public void TheBackKeyOnAndroidAsksTheSdkToExitAndOnlyItsAnswerZeroQuits()
    {
        // onExitComplete("0") calls Application.Quit and then kills the process, so that answer is
        // not given here.
        EngineHost.Build(() => new GameObject("AndroidBack").AddComponent<AndroidBack>());
        Application.LoadLevel("Menu");
        EngineHost.Step();
        // The back key's messages go to the console, so it is captured here and restored in
        // finally.
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            // With answer 1 and a platform other than Android, the key logs nothing.
            SuperSDK.ExitChoice = "1";
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step();
            Assert.Equal("", log.ToString());

            EngineHost.Platform = RuntimePlatform.Android;
            // On Android, the press with answer 1 and the press with no answer together log
            // exactly Exit and Exit game cancel, and never request a quit.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step();
            SuperSDK.ExitChoice = null;
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Run(1);
        }
        finally
        {
            SuperSDK.ExitChoice = null;
            System.Console.SetOut(console);
        }
        Assert.Equal(new[] { "Exit", "Exit game cancel" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.False(EngineHost.QuitRequested);
        Assert.Empty(EngineHost.Errors);
    }
}
