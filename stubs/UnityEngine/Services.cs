// Stands in for Unity's services: Time, Input, Screen, Application, PlayerPrefs, Debug, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount => Host.FrameCount;
        /// <summary>
        /// Each call steps the clocks by a fixed 1/targetFrameRate, or 1/60 when no rate is set,
        /// with time and deltaTime scaled by timeScale. Unity measures real elapsed time instead,
        /// so here 60 frames always add exactly one second, even to realtimeSinceStartup.
        /// </summary>
        internal static void Advance()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            unscaledDeltaTime = 1f / rate;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
        internal static void ResetClock() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static List<Touch> pendingTouches = new List<Touch>(), current = new List<Touch>();
        internal static void PressKey(KeyCode k) => pending.Add(k);
        internal static void AddTouch(Vector2 p) => pendingTouches.Add(new Touch { position = p, rawPosition = p, phase = TouchPhase.Began, tapCount = 1 });
        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
            current = pendingTouches;
            pendingTouches = new List<Touch>();
        }
        internal static void ResetState() { pending.Clear(); down.Clear(); pendingTouches.Clear(); current.Clear(); }
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// This is always the origin in this stub, whereas Unity reports the pointer's pixel
        /// position.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Quote = 39, Comma = 44, Minus = 45,
        Period = 46, Slash = 47, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Semicolon = 59, Equals = 61,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide,
        KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals, UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15, Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl,
        LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static partial class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
                // Unity picks a per-platform folder; this stub uses the UNITY_PERSISTENT_DATA
                // variable or a PersistentData folder under the working directory, and creates it
                // on every read.
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Environment.CurrentDirectory, "PersistentData") : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void Logged(string text, string trace, LogType type) => logMessageReceived?.Invoke(text, trace, type);
        /// <summary>
        /// This only writes the address to standard error, while Unity hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) => Console.Error.WriteLine("[OpenURL] " + url);
        public static void Quit() => Quit(0);
        /// <summary>
        /// Unlike Unity, the process keeps running and exitCode is ignored. This only marks the
        /// quit, calls OnApplicationQuit once on live scene behaviours, and saves the prefs.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (Host.QuitRequested) return;
            Host.QuitRequested = true;
            foreach (var mb in Runtime.objects.Where(g => !g.asset && !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                Runtime.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        /// <summary>
        /// Prefs live in a UTF-8 text file with one tab-separated line per key carrying an i, f or
        /// s type tag, not in Unity's per-platform store.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[0]), v = Unescape(p[2]);
                        values[k] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Each set rewrites the whole prefs file at once, whereas Unity keeps changes in memory
        /// until Save or a normal quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                sb.Append(Escape(kv.Key)).Append('\t').Append(t).Append('\t').Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public partial interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public partial interface ILogger : ILogHandler
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }

    public partial class Logger : ILogger
    {
        public Logger(ILogHandler handler) { logHandler = handler; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public ILogHandler logHandler { get; set; }
        public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || logType <= filterLogType);
        public void Log(LogType logType, object message) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}", message); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args); }
    }

    sealed class StderrLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Console.Error.WriteLine($"[{logType}] {text}");
            Application.Logged(text, "", logType);
        }
        public void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("[Exception] " + exception);
            Application.Logged(exception.Message, exception.StackTrace, LogType.Exception);
        }
    }

    public static partial class Debug
    {
        public static ILogger unityLogger { get; } = new Logger(new StderrLogHandler());
        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogException(Exception exception) => unityLogger.LogException(exception, null);
    }

    public sealed partial class SerializeField : Attribute { }
    public sealed partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
}
