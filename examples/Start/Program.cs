// The start: what the Unity player does with the game's first scene. It builds the objects that
// scene holds (the splash with its black mask, the settings, DT and the back key), gives the
// settings object its settings asset as the inspector did, and runs frames until the game loads
// the menu. The settings file goes under ./persistent, or under the folder given as argument.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = args.Length > 0 ? args[0] : System.IO.Path.Combine(Environment.CurrentDirectory, "persistent");

        GameObject mask = null;
        EngineHost.Build(() =>
        {
            new GameObject("GameSettingsController").AddComponent<GameSettingsController>()
                .SetField("GSettings", GameplaySettings.Load(System.IO.Path.Combine(Application.streamingAssetsPath, "_GameplaySettings.xml")));
            new GameObject("DT").AddComponent<DT>();
            new GameObject("AndroidBack").AddComponent<AndroidBack>();
            SplashController splash = new GameObject("Splash").AddComponent<SplashController>();
            mask = new GameObject("BlackMask");
            mask.transform.parent = splash.transform;
            splash.SetField("BlackMask", mask);
        });

        System.Console.WriteLine("Settings file: " + System.IO.Path.Combine(Application.persistentDataPath, "_GameplaySettings.xml"));
        while (EngineHost.LoadedLevel == null && Time.time < 10)
        {
            bool masked = mask.activeSelf;
            EngineHost.Step(0.02f);
            if (masked && !mask.activeSelf)
            {
                System.Console.WriteLine("t = " + Time.time.ToString("0.00") + " s: the black mask is lifted");
            }
        }
        System.Console.WriteLine("t = " + Time.time.ToString("0.00") + " s: Application.LoadLevel(\"" + EngineHost.LoadedLevel + "\")");
        System.Console.WriteLine("Money in the settings: " + GameSettingsController.Config.money);
    }
}
