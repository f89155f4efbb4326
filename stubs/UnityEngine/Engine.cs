// Stand-in for Unity's engine services (Application, Time, Screen, SystemInfo, Debug, Input,
// PlayerPrefs): the members the game scripts and the host call. It is not Unity.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        English
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string persistentDataPath { get; internal set; }

        public static SystemLanguage systemLanguage { get; } =
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
    }

    /// <summary>The frame clock that EngineHost advances.</summary>
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    /// <summary>A phone screen in portrait.</summary>
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in device";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The fingers come from the host, frame by frame; there is no mouse or keyboard.</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            return 0;
        }
    }

    /// <summary>Keeps its keys in a file in the data folder, so the next start sees them.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
