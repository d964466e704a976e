using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own persistent data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = persistent;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
    }

    protected static string SettingsAsset { get { return System.IO.Path.Combine(Application.streamingAssetsPath, "_GameplaySettings.xml"); } }
    protected string SettingsFile { get { return System.IO.Path.Combine(persistent, "_GameplaySettings.xml"); } }
    protected static GameplaySettings Config { get { return GameSettingsController.Config; } }

    /// <summary>
    /// A settings file left by an earlier run: the asset past its first start, changed by progress.
    /// </summary>
    protected void SaveProgress(Action<GameplaySettings> progress)
    {
        GameplaySettings saved = GameplaySettings.Load(SettingsAsset);
        saved.firstStart = false;
        progress(saved);
        Directory.CreateDirectory(persistent);
        saved.Save(SettingsFile);
    }

    /// <summary>
    /// The settings object of the first scene, given its asset as the inspector did. It wakes
    /// with the next build.
    /// </summary>
    protected static GameSettingsController AddSettings()
    {
        return new GameObject("GameSettingsController").AddComponent<GameSettingsController>()
            .SetField("GSettings", GameplaySettings.Load(SettingsAsset));
    }
}
