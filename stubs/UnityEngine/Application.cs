// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, Screen, Input, SystemInfo and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityHost;

namespace UnityEngine
{
    /// <summary>
    /// Values Unity reads from the device are fixed here: the platform is always LinuxPlayer, the
    /// screen is 1280 by 720, the language is English and the network is reachable by LAN, and no
    /// touches or mouse input are ever reported, unlike Unity, which reports the running device.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
        Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logHandler;
        static string persistent;

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }
        public static string dataPath { get { return AppContext.BaseDirectory + "Assets"; } }
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                {
                    string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    // The path comes from PERSISTENT_DATA_PATH or from a .unityhost folder in the
                    // user's home, not from the company and product names as in Unity.
                    if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unityhost");
                    Directory.CreateDirectory(p);
                    persistent = p;
                }
                return persistent;
            }
        }
        public static void RegisterLogCallback(LogCallback handler) { logHandler = handler; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        /// <summary>
        /// The context object is ignored; each message goes to standard error, with its log type
        /// put in front for all but plain logs.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception e) { Write(e, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.LogCallback h = Application.logHandler;
            if (h != null) h(text, type == LogType.Exception ? ((Exception)message).StackTrace ?? "" : "", type);
        }
    }

    // Kept in memory and written to persistentDataPath/PlayerPrefs.txt on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static readonly object gate = new object();
        static string PrefsFile { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(PrefsFile))
                    foreach (string line in File.ReadAllLines(PrefsFile))
                    {
                        string[] p = line.Split(' ');
                        if (p.Length != 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }

        static T Get<T>(string key, T def) { lock (gate) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : def; } }
        static void Set(string key, object value) { lock (gate) { Prefs[key] = value; Save(); } }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { lock (gate) return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) { Prefs.Remove(key); Save(); } }
        public static void DeleteAll() { lock (gate) { Prefs.Clear(); Save(); } }

        public static void Save()
        {
            lock (gate)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> p in Prefs)
                {
                    string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                    string v = p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
                    sb.Append(Uri.EscapeDataString(p.Key)).Append(' ').Append(kind).Append(' ').Append(Uri.EscapeDataString(v)).Append('\n');
                }
                File.WriteAllText(PrefsFile, sb.ToString());
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceModel { get { return "PC"; } }
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                if (File.Exists(file)) id = File.ReadAllText(file).Trim();
                if (string.IsNullOrEmpty(id)) File.WriteAllText(file, id = Guid.NewGuid().ToString("N"));
                return id;
            }
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return HostInput.IsDown(key); }
        /// <summary>
        /// GetKeyDown is true on every frame a key is held, not only on the frame it goes down as
        /// in Unity, and GetKeyUp is never true.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return HostInput.IsDown(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }
}
