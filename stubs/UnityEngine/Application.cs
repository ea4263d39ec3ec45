// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, SystemInfo, Screen, QualitySettings, LayerMask.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime, _fixedDelta = 0.02f, smooth;
        // Kept in double, as the engine keeps them, so that long runs do not lose time to float sums.
        static double _time, _fixedTime;
        internal static bool inFixed;
        // Inside FixedUpdate, the fixed step's time, as in Unity.
        public static float time => (float)(inFixed ? _fixedTime : _time);
        public static float deltaTime => inFixed ? _fixedDelta : _deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => smooth;
        public static float fixedDeltaTime { get => _fixedDelta; set => _fixedDelta = value; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            _deltaTime = dt * timeScale; _time += _deltaTime;
            smooth = frameCount == 1 ? _deltaTime : smooth + (_deltaTime - smooth) * 0.2f;
        }
        internal static void BeginFixed() { _fixedTime += _fixedDelta; inFixed = true; }
        internal static void Reset() { _time = _fixedTime = _deltaTime = unscaledDeltaTime = smooth = 0; frameCount = 0; timeScale = 1; _fixedDelta = 0.02f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        static void Write(LogType type, object message, string trace = null)
        {
            var msg = message?.ToString() ?? "Null";
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine((type == LogType.Log ? "" : type + ": ") + msg + (type == LogType.Exception ? "\n" + trace : ""));
            Application.Dispatch(msg, trace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        /// <summary>
        /// Draws nothing; Unity draws the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback registered;
        [ThreadStatic] static bool dispatching;
        // Every log goes to the handlers of logMessageReceived; RegisterLogCallback keeps one of them, replacing the last.
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived -= registered; logMessageReceived += registered = handler; }
        // Logs written by a handler itself are not passed back to the handlers.
        internal static void Dispatch(string msg, string trace, LogType type)
        {
            var h = logMessageReceived;
            if (h == null || dispatching) return;
            dispatching = true;
            try { h(msg, trace ?? new StackTrace(3, true).ToString(), type); }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally { dispatching = false; }
        }
        // The game is built for Android: the platform branches take the device's path.
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        // The project's asset folder, where the editor's tools write: an "Assets" folder under the persistent data path (the host
        // makes the folders the code writes into).
        public static string dataPath => persistentDataPath + "/Assets";
        internal static string persistent;
        public static string persistentDataPath
        {
            get
            {
                if (persistent != null) return persistent;
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                Directory.CreateDirectory(p);
                return persistent = p.Replace('\\', '/');
            }
        }
        public static void Quit() => EngineLoop.Quit();
        /// <summary>
        /// Only logs the URL; Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    // Kept as "key<TAB>type<TAB>value" lines in persistentDataPath/PlayerPrefs.txt; written on Save and on each change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length < 3) continue;
                        var key = Uri.UnescapeDataString(p[0]); var v = Uri.UnescapeDataString(p[2]);
                        data[key] = p[1] == "i" ? int.Parse(v) : (object)v;
                    }
                return data;
            }
        }
        /// <summary>
        /// Unity, unlike this, keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object v) { D[key] = v; Save(); }
        static T Get<T>(string key, T def) => D.TryGetValue(key, out var v) && v is T t ? t : def;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in D)
                sb.Append(Uri.EscapeDataString(kv.Key)).Append(kv.Value is int ? "\ti\t" : "\ts\t").Append(Uri.EscapeDataString(kv.Value.ToString())).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    public static class SystemInfo
    {
        // Stable per machine: a hash of the machine and user names.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, with dpi 0; Unity reports the real display or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 0;
        public static bool fullScreen { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        // Built-in layers keep their numbers; other names get the next free number the first time they are asked for.
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            // Unity returns -1 for any name not set in the project's layer settings; here the
            // first new name gets 8, as 0 to 7 are taken, and numbers stop at 31.
            names.Add(name); return names.Count - 1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }
}
