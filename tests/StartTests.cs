/*
 * Drives the first scene in EngineHost. BuildSplash adds the settings, DT, AndroidBack and a
 * SplashController with a BlackMask child set into its field. Each test then advances time and
 * checks the mask, the loaded level and the saved settings file.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The first scene: the splash, the settings, DT and the back key.
/// </summary>
public class StartTests : GameTest
{
    GameObject mask;

    void BuildSplash()
    {
        EngineHost.Build(() =>
        {
            AddSettings();
            new GameObject("DT").AddComponent<DT>();
            new GameObject("AndroidBack").AddComponent<AndroidBack>();
            SplashController splash = new GameObject("Splash").AddComponent<SplashController>();
            // The mask is kept in a field so tests can read activeSelf after runs.
            mask = new GameObject("BlackMask");
            mask.transform.parent = splash.transform;
            splash.SetField("BlackMask", mask);
        });
    }

    [Fact]
    public void TheSplashWritesTheStartValuesAndLoadsTheMenuAtThreeSeconds()
    {
        BuildSplash();
        // Run times add up to 1.4, 2.9 and 3.1 s. The mask is still shown at 1.4, hidden by 2.9
        // with no level loaded, and Menu is loaded by 3.1.
        EngineHost.Run(1.4f);
        Assert.True(mask.activeSelf);
        EngineHost.Run(1.5f);
        Assert.False(mask.activeSelf);
        Assert.Null(EngineHost.LoadedLevel);

        EngineHost.Run(0.2f);

        Assert.Equal("Menu", EngineHost.LoadedLevel);
        // The values are read back from the file, so these checks see what the splash saved.
        GameplaySettings saved = GameplaySettings.Load(SettingsFile);
        Assert.Equal(9999, saved.money);
        Assert.False(saved.firstStart);
        Assert.Equal(0, saved.myLifes);
        Assert.All(saved.TeamsItems, slot => Assert.Equal(slot.maxLifeCount, slot.lifeCount));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASavedSettingsFileIsLoadedAndItsProgressKept()
    {
        SaveProgress(s =>
        {
            s.money = 1234;
            s.myLifes = 7;
        });

        BuildSplash();
        EngineHost.Run(3.2f);

        Assert.Equal(1234, GameSettingsController.Config.money);
        Assert.Equal(7, GameplaySettings.Load(SettingsFile).myLifes);
        Assert.Equal("Menu", EngineHost.LoadedLevel);
    }
}
