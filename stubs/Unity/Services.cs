// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, RemoteSettings, Application, settings holders, Input, Analytics and placeholder namespaces. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string kind, object message)
        {
            Write(kind, message, KindToType(kind), "");
        }

        private static void Write(string kind, object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + kind + "] " + text);
            Application.RaiseLog(text, stackTrace, type);
        }

        private static LogType KindToType(string kind)
        {
            switch (kind)
            {
                case "Error":
                    return LogType.Error;
                case "Warning":
                    return LogType.Warning;
                case "Assert":
                    return LogType.Assert;
                default:
                    return LogType.Log;
            }
        }

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void Log(object message, Object context)
        {
            Write("Log", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("Log", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception != null && exception.StackTrace != null)
            {
                string[] lines = exception.StackTrace.Split('\n');
                if (lines.Length > 0)
                {
                    where = " (" + lines[0].Trim() + ")";
                }
            }
            if (exception == null)
            {
                Write("Exception", "Null", LogType.Exception, "");
                return;
            }
            string text = exception.GetType().FullName + ": " + exception.Message;
            Console.Out.WriteLine("[Exception] " + text + where);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write("Assert", "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write("Assert", message);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_values)
            {
                object v;
                return s_values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_values)
            {
                s_values[key] = value;
            }
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (s_values)
            {
                return s_values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_values)
            {
                s_values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_values)
            {
                s_values.Clear();
            }
        }

        public static void Save()
        {
        }
    }

    public static class RemoteSettings
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        // Host API (not Unity's): the value the game reads for a key.
        public static void Set(string key, object value)
        {
            s_values[key] = value;
        }

        internal static void ResetState()
        {
            s_values.Clear();
        }

        public static void ForceUpdate()
        {
        }

        public static bool HasKey(string key)
        {
            return s_values.ContainsKey(key);
        }

        public static string[] GetKeys()
        {
            return new List<string>(s_values.Keys).ToArray();
        }

        public static int GetCount()
        {
            return s_values.Count;
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            object v;
            if (!s_values.TryGetValue(key, out v) || v == null)
            {
                return defaultValue;
            }
            if (v is bool)
            {
                return (bool)v;
            }
            string s = v as string;
            if (s != null)
            {
                bool b;
                if (bool.TryParse(s.Trim(), out b))
                {
                    return b;
                }
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d != 0.0;
                }
                return defaultValue;
            }
            try
            {
                return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0.0;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? (int)d : defaultValue;
        }

        public static long GetLong(string key, long defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? (long)d : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? (float)d : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            if (!s_values.TryGetValue(key, out v) || v == null)
            {
                return defaultValue;
            }
            IFormattable f = v as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : v.ToString();
        }

        private static bool TryGetNumber(string key, out double value)
        {
            value = 0.0;
            object v;
            if (!s_values.TryGetValue(key, out v) || v == null)
            {
                return false;
            }
            if (v is bool)
            {
                value = (bool)v ? 1.0 : 0.0;
                return true;
            }
            string s = v as string;
            if (s != null)
            {
                bool b;
                if (bool.TryParse(s.Trim(), out b))
                {
                    value = b ? 1.0 : 0.0;
                    return true;
                }
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
            try
            {
                value = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans,
        Arabic,
        Basque,
        Belarusian,
        Bulgarian,
        Catalan,
        Chinese,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Faroese,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Icelandic,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        SerboCroatian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public static class Application
    {
        private static string s_loadedLevelName = "";
        private static int s_loadedLevel = -1;
        private static int s_targetFrameRate = -1;

        // Host API (not Unity's): level numbers map to these names.
        public static string[] Levels = new[] { "Start" };

        // Host API (not Unity's): called with the level name once a level load happened, to build that scene.
        public static Action<string> LevelLoaded;

        // Host API (not Unity's): the setters of these.
        public static string version = "1.0";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Exception] " + e.GetType().FullName + ": " + e.Message + " (in a logMessageReceived handler)");
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        public static int loadedLevel
        {
            get { return s_loadedLevel; }
        }

        public static int targetFrameRate
        {
            get { return s_targetFrameRate; }
            set { s_targetFrameRate = value; }
        }

        public static string persistentDataPath
        {
            get { return System.IO.Path.GetTempPath(); }
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.QueueLevel(name);
        }

        public static void LoadLevel(int index)
        {
            if (Levels == null || index < 0 || index >= Levels.Length)
            {
                Debug.LogError("Level " + index + " couldn't be loaded: it is not in Application.Levels");
                return;
            }
            EngineLoop.QueueLevel(Levels[index]);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        internal static void SetLoaded(string name)
        {
            s_loadedLevelName = name;
            s_loadedLevel = Levels != null ? Array.IndexOf(Levels, name) : -1;
        }

        internal static void ResetState()
        {
            s_loadedLevelName = "";
            s_loadedLevel = -1;
            s_targetFrameRate = -1;
            Levels = new[] { "Start" };
            LevelLoaded = null;
            logMessageReceived = null;
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            platform = RuntimePlatform.LinuxPlayer;
        }
    }

    public static class QualitySettings
    {
        private static int s_level;

        public static void SetQualityLevel(int index)
        {
            s_level = index;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_level = index;
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }

        internal static void ResetState()
        {
            s_level = 0;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;

        internal static void ResetState()
        {
            volume = 1f;
            pause = false;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 96f;

        internal static void ResetState()
        {
            width = 1920;
            height = 1080;
            dpi = 96f;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Console";
        public static string operatingSystem = Environment.OSVersion.ToString();
        public static string deviceUniqueIdentifier = "00000000000000000000000000000000";
    }

    // No input device: nothing is ever pressed.
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304,
        LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    // Stands in for the analytics service: events are logged and kept in Events.
    public static class Analytics
    {
        // Host API (not Unity's): every event sent, in order; cleared by EngineLoop.Reset.
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder("[Analytics] ").Append(customEventName).Append(" {");
            bool first = true;
            foreach (KeyValuePair<string, object> kv in copy)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                first = false;
                IFormattable f = kv.Value as IFormattable;
                sb.Append(kv.Key).Append('=').Append(f != null ? f.ToString(null, CultureInfo.InvariantCulture) : (kv.Value == null ? "null" : kv.Value.ToString()));
            }
            sb.Append('}');
            Debug.Log(sb.ToString());
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name
        {
            get { return Application.loadedLevelName; }
        }
    }
}
