// The engine's stand-in (not the engine itself): time on the host's own clock, input and screen
// set by the host, the application, the log, PlayerPrefs kept in a file in the working folder,
// and the Android activity, a stand-in for the ad, rating, analytics and leaderboard services
// behind it that prints each call and answers nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = 0;
            time = 0;
            realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        B,
        E,
        Escape,
        P,
        T
    }

    /// <summary>
    /// Holds what the host pressed for the current frame; downs and ups last one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseHeld;
        internal static bool mouseDown;
        internal static bool mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void Key(KeyCode key, bool down)
        {
            (down ? keysDown : keysUp).Add(key);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            mouseDown = false;
            mouseUp = false;
        }
    }

    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        English
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Read from the LANG setting: zh_* is Chinese, anything else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    /// <summary>
    /// Stored in playerprefs.txt in the working folder, one "kind, key, value" line a preference,
    /// written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal const string FileName = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            string[] parts = line.Split('\t', 3);
                            values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2]) : (object)parts[2];
                        }
                    }
                }
                return values;
            }
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                lines.Add((pair.Value is int ? "i" : "s") + "\t" + pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FileName, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        internal static void Reload(bool deleteFile)
        {
            if (deleteFile)
            {
                File.Delete(FileName);
            }
            values = null;
        }
    }

    /// <summary>
    /// A Java object: "java.lang.String" stands for its text, any other for the object itself, whose
    /// calls are printed with their arguments and answered with nothing.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            List<string> shown = new List<string>();
            foreach (object arg in args)
            {
                shown.Add(arg is AndroidJavaObject || arg is string ? "\"" + arg + "\"" : arg.ToString());
            }
            Console.WriteLine("activity: " + methodName + "(" + string.Join(", ", shown) + ")");
        }

        /// <summary>
        /// Holds no Java reference here, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className == "java.lang.String" ? args[0].ToString() : className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
