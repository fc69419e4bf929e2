// Stand-in for Unity's UnityEngine engine (no window): Time, Debug, Application, PlayerPrefs (a file),
// Resources (data files and blank prefabs), yield instructions, and the player-side odds and ends
// (Input, Screen, SystemInfo, Handheld, Ping, WWW, GUI, Gizmos, LayerMask). Nothing reaches the network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double gameTime, realTime, levelStartTime;
        internal static int frames;
        static float scale = 1f;

        public static float time { get { return (float)gameTime; } }
        public static float timeSinceLevelLoad { get { return (float)(gameTime - levelStartTime); } }
        public static float deltaTime { get { return Host.TimeStep * scale; } }
        public static float unscaledDeltaTime { get { return Host.TimeStep; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale cannot be negative"); scale = value; }
        }
        internal static void Reset() { gameTime = realTime = levelStartTime = 0; frames = 0; scale = 1f; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        public static void Log(object message) { Write(LogType.Log, ToText(message), ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, ToText(message), ""); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            string stack = exception.StackTrace ?? "";
            string first = stack.Split('\n')[0].Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (first.Length > 0 ? " (" + first + ")" : ""), stack);
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        static string ToText(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string text, string stack)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
            Application.RaiseLog(text, stack, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17,
        MetroPlayerX86 = 18, WP8Player = 20
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static readonly List<LogCallback> logCallbacks = new List<LogCallback>();
        static LogCallback registered;
        public static void RegisterLogCallback(LogCallback handler)
        {
            if (registered != null) logCallbacks.Remove(registered);
            registered = handler;
            if (handler != null) logCallbacks.Add(handler);
        }
        [ThreadStatic] static bool inLog;
        internal static void RaiseLog(string text, string stack, LogType type)
        {
            if (inLog) return;
            inLog = true;
            try
            {
                foreach (LogCallback cb in logCallbacks.ToArray())
                    try { cb(text, stack, type); } catch (Exception e) { Console.Out.WriteLine("Exception: in log callback: " + e.Message); }
            }
            finally { inLog = false; }
        }
        internal static void ResetLogCallbacks() { logCallbacks.Clear(); registered = null; }

        public static string loadedLevelName { get { return Host.CurrentScene ?? ""; } }
        public static void LoadLevel(string name) { Host.QueueLoad(name, null); }
        public static void LoadLevel(int index) { Host.QueueLoad(Host.SceneName(index), null); }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }

        public static string persistentDataPath
        {
            get
            {
                string p = Host.PersistentDataPathOverride;
                if (string.IsNullOrEmpty(p)) p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static void Quit() { Host.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url + " (not opened)"); }
    }

    // Keys and values are kept in "playerprefs.txt" under Application.persistentDataPath, one "key<TAB>type<TAB>value" a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split(new[] { '\t' }, 3);
                        if (p.Length < 3) continue;
                        string key = Unescape(p[0]), v = Unescape(p[2]);
                        if (p[1] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                        else if (p[1] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                        else values[key] = v;
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }
        internal static void Forget() { values = null; loadedFrom = null; }
    }

    public class TextAsset : Object
    {
        internal string textValue = "";
        internal byte[] bytesValue = new byte[0];
        public string text { get { return textValue; } }
        public override string ToString() { return textValue; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] dataExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", "" };

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance;
            string key = path + "|" + (type == null || type == typeof(GameObject) ? "" : type.FullName);   // a prefab is one asset, asked for as a GameObject or not
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = LoadNew(path, type);
            if (result != null) cache[key] = result;
            return result;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
        internal static void ClearCache() { cache.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string file = DataFile(path);
            if (type == typeof(TextAsset) || ((type == null || type == typeof(Object)) && file != null))
            {
                if (file == null) return null;
                byte[] bytes = File.ReadAllBytes(file);
                return new TextAsset { name = LastSegment(path), bytesValue = bytes, textValue = DecodeText(bytes) };
            }
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Host.CreatePrefab(LastSegment(path), type);
                if (type == null || type == typeof(Object) || type == typeof(GameObject)) return prefab;
                return prefab.GetComponent(type);
            }
            return Host.NewBlank(type, LastSegment(path));
        }
        static string DecodeText(byte[] bytes)
        {
            if (bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF) return Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
            return Encoding.UTF8.GetString(bytes);
        }
        static string LastSegment(string path) { int i = path.LastIndexOf('/'); return i >= 0 ? path.Substring(i + 1) : path; }
        static string DataFile(string path)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in dataExtensions)
                if (File.Exists(basePath + ext)) return basePath + ext;
            return null;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int waitKind;          // 0 next frame, 1 seconds, 2 end of frame, 3 coroutine, 4 isDone poll
        internal int resumeFrame;
        internal double resumeTime;
        internal object waitFor;
        internal Coroutine() { }
    }
}
