// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, RemoteSettings, Application, settings holders, Input, WWW, Analytics, Social (no platform: never signed in) and placeholder namespaces. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Write("Error", message, LogType.Error);
        }

        // Prints the first line of the stack trace too.
        public static void LogException(Exception exception)
        {
            string text = exception.GetType().FullName + ": " + exception.Message;
            string where = exception.StackTrace != null ? " (" + exception.StackTrace.Split('\n')[0].Trim() + ")" : "";
            Console.Out.WriteLine("[Exception] " + text + where);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(string kind, object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + kind + "] " + text);
            Application.RaiseLog(text, "", type);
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

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static void DeleteAll()
        {
            lock (s_values)
            {
                s_values.Clear();
            }
        }

        /// <summary>
        /// Unity writes the preferences to storage here; this stub does nothing.
        /// </summary>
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

        /// <summary>
        /// Unity fetches new values from the remote settings service here; this stub does nothing,
        /// so values change only through Set.
        /// </summary>
        public static void ForceUpdate()
        {
        }

        public static bool HasKey(string key)
        {
            return s_values.ContainsKey(key);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? d != 0.0 : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? (int)d : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            double d;
            return TryGetNumber(key, out d) ? (float)d : defaultValue;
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

        // Host values may be bools, numbers or strings of either ("true", "1.5").
        private static bool TryGetNumber(string key, out double value)
        {
            value = 0.0;
            object v;
            if (!s_values.TryGetValue(key, out v) || v == null)
            {
                return false;
            }
            string s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            bool b;
            if (bool.TryParse(s, out b))
            {
                value = b ? 1.0 : 0.0;
                return true;
            }
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }

    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Belarusian,
        English,
        Italian,
        Russian,
        Slovenian,
        Ukrainian
    }

    public static class Application
    {
        // Host API (not Unity's): level numbers map to these names.
        public static string[] Levels = new[] { "Start" };

        // Host API (not Unity's): called with the level name once a level load happened, to build that scene.
        public static Action<string> LevelLoaded;

        // Host API (not Unity's): the setters of these.
        public static string version = "1.0";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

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

        public static string loadedLevelName { get; internal set; } = "";

        public static int targetFrameRate { get; set; } = -1;

        // The load happens at the end of the frame.
        public static void LoadLevel(string name)
        {
            EngineLoop.QueueLevel(name);
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Levels.Length)
            {
                Debug.LogError("Level " + index + " couldn't be loaded: it is not in Application.Levels");
                return;
            }
            EngineLoop.QueueLevel(Levels[index]);
        }

        /// <summary>
        /// Unity opens the URL in the system's browser; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void ResetState()
        {
            loadedLevelName = "";
            Levels = new[] { "Start" };
            LevelLoaded = null;
            logMessageReceived = null;
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Unity switches to the given quality level; this stub ignores the index.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public static class Screen
    {
        /// <summary>
        /// Unity gives the current screen or window width; this stub always gives 1920.
        /// </summary>
        public static int width { get { return 1920; } }

        internal static int height
        {
            get { return 1080; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Console";
        public static string operatingSystem = Environment.OSVersion.ToString();
    }

    // An HTTP GET, done at once (it waits at most 2 seconds): isDone is true when it is made, error says why it failed.
    public sealed class WWW
    {
        public WWW(string url)
        {
            try
            {
                using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                    text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // As Unity's: spaces become '+'
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public string text { get; private set; }
    }

    // No input device: nothing is ever pressed.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        U = 117
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    // Stands in for the analytics service: events are logged and kept in Events.
    public static class Analytics
    {
        // Host API (not Unity's): every event sent, in order; cleared by EngineLoop.Reset.
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        // Host API (not Unity's): the user the events are sent for
        public static string UserId { get; private set; }

        public static AnalyticsResult SetUserId(string userId)
        {
            UserId = userId;
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
            List<string> fields = new List<string>();
            foreach (KeyValuePair<string, object> kv in copy)
            {
                fields.Add(kv.Key + "=" + (kv.Value == null ? "null" : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
            Debug.Log("[Analytics] " + customEventName + " {" + string.Join(", ", fields) + "}");
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
            return AnalyticsResult.Ok;
        }
    }
}

// The game only imports these two namespaces.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    // The social platform the game signs in with: none but the one a plugin activates; with none, the
    // local user is never signed in
    public static class Social
    {
        private sealed class NoUser : SocialPlatforms.ILocalUser, SocialPlatforms.ISocialPlatform
        {
            public string id { get { return ""; } }
            public bool authenticated { get { return false; } }
            public SocialPlatforms.ILocalUser localUser { get { return this; } }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }

        private static readonly SocialPlatforms.ISocialPlatform s_none = new NoUser();

        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return (Active ?? s_none).localUser; }
        }
    }
}
