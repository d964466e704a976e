// Stand-in for UnityEngine's static services (Time, Application, Screen, settings, Input,
// PlayerPrefs, Resources, Debug, Gizmos): not Unity's code. The host (EngineHost) sets their state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static float s_deltaTime;
        internal static float s_realtime;
        static float s_timeScale = 1;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float fixedDeltaTime { get; set; }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

        internal static void Reset()
        {
            s_time = 0;
            s_deltaTime = 0;
            s_realtime = 0;
            s_timeScale = 1;
            fixedDeltaTime = 0.02f;
        }

        static Time() { Reset(); }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        internal static string s_persistentDataPath;
        internal static string s_streamingAssetsPath;
        internal static RuntimePlatform s_platform;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
        }

        public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
        public static RuntimePlatform platform { get { return s_platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        public static void Quit() { EngineHost.Quit(); }
        /// <summary>
        /// This stub opens nothing and only records the URL in EngineHost.OpenedUrls, unlike Unity,
        /// which hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }

        internal static void Reset()
        {
            s_persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EngineHost", "persistent");
            s_streamingAssetsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            s_platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
        }

        static Application() { Reset(); }
    }

    public static class Screen
    {
        internal static int s_width = 1200;
        internal static int s_height = 800;

        public static int sleepTimeout { get; set; }

        /// <summary>
        /// This stub ignores the fullscreen argument and only stores the size, unlike Unity, which
        /// also switches the display between fullscreen and windowed.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    /// <summary>
    /// These properties only store what is set in this stub and change no rendering, unlike Unity,
    /// which applies them to the quality of what it draws.
    /// </summary>
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int shadowCascades { get; set; }
        public static float shadowDistance { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color ambientLight { get; set; }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        F5 = 286,
        F6 = 287
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        readonly Vector2 m_position;
        readonly TouchPhase m_phase;

        internal Touch(Vector2 position, TouchPhase phase)
        {
            m_position = position;
            m_phase = phase;
        }

        public Vector2 position { get { return m_position; } }
        public TouchPhase phase { get { return m_phase; } }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static Touch[] s_touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        internal static void Reset()
        {
            s_keysDown.Clear();
            s_touches = new Touch[0];
        }
    }

    /// Kept in a file under persistentDataPath, a line a key.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
                return s_values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once in this stub, whereas Unity keeps changes in
        /// memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in s_values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }

        /// Forgets what was read, so the file under the present persistentDataPath is read again.
        internal static void Reset() { s_values = null; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadResource(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)EngineHost.LoadResource(path, typeof(T)); }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            EngineHost.Errors.Add(Convert.ToString(message));
            System.Console.Error.WriteLine("Error: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
