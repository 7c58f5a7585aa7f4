// Stand-ins for UnityEngine's Time, Application, Debug, PlayerPrefs, Resources, TextAsset,
// ScriptableObject and the script attributes (the engine can't be installed here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class Time
    {
        private static float s_time;

        private static float s_realtime;

        private static float s_deltaTime;

        public static float timeScale = 1f;

        public static float fixedDeltaTime = Engine.FrameTime;

        public static float time
        {
            get { return s_time; }
        }

        public static float deltaTime
        {
            get { return s_deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return s_realtime; }
        }

        internal static void Advance(float frame)
        {
            s_deltaTime = frame * timeScale;
            s_time += s_deltaTime;
            // Here realtimeSinceStartup advances only by the simulated frame length. In Unity it
            // follows wall-clock time, whatever timeScale is.
            s_realtime += frame;
        }

        internal static void ResetClock()
        {
            s_time = 0f;
            s_realtime = 0f;
            s_deltaTime = 0f;
            timeScale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        Android = 11,
    }

    public sealed class Application
    {
        internal static string s_loadedLevelName = "";

        public static int targetFrameRate = -1;

        // The game's target: purchases and ads go through the phone's Java side.
        public static RuntimePlatform platform
        {
            // This is fixed whatever the host is, while Unity reports the platform actually
            // running.
            get { return RuntimePlatform.Android; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string unityVersion
        {
            get { return "2017.4.0f1"; }
        }

        public static NetworkReachability internetReachability
        {
            // This always reports a local-network connection, while Unity reports the device's
            // actual reachability.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // The folder named by GAME_DATA, else a folder under the temp folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        // The level loads at the end of the current frame: every object not kept by DontDestroyOnLoad
        // is destroyed, and the level's objects are built by Engine.LevelLoaded's handlers.
        public static void LoadLevel(string name)
        {
            Engine.s_pendingLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { m_level = name };
            Engine.s_pendingAsync = op;
            return op;
        }
    }

    public enum LogType
    {
        Error,
        /// <summary>
        /// Exception is 1 here but 4 in Unity, where Assert, Warning and Log sit between Error and
        /// Exception.
        /// </summary>
        Exception
    }

    public sealed class Debug
    {
        // The crash reporter's hook (stubs/Bugly): each error and exception logged, those the engine
        // catches from a script too. A fresh start (Engine.Reset) clears it.
        internal static Action<string> s_errorLogged;

        public static bool isDebugBuild
        {
            // This is always false, while Unity gives true in the editor and in development
            // builds.
            get { return false; }
        }

        public static void Log(object message)
        {
            Engine.AddLog(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Engine.AddLog("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.AddLog("Error: " + message);
            s_errorLogged?.Invoke(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            Engine.AddLog("Exception: " + exception);
            s_errorLogged?.Invoke(exception.ToString());
        }

        /// <summary>
        /// This draws nothing, while Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    // Kept in a file under Application.persistentDataPath, written at the end of a frame when changed.
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string s_file;

        private static bool s_dirty;

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_values == null || s_file != file)
                {
                    s_file = file;
                    s_values = Read(file);
                    s_dirty = false;
                }
                return s_values;
            }
        }

        private static Dictionary<string, object> Read(string file)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(file))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(parts[1]);
                string text = Uri.UnescapeDataString(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        values[key] = int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        values[key] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default:
                        values[key] = text;
                        break;
                }
            }
            return values;
        }

        internal static void Flush()
        {
            if (!s_dirty || s_values == null)
            {
                return;
            }
            s_dirty = false;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
            }
            File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
        }

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            s_dirty = true;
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

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                s_dirty = true;
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_dirty = true;
        }

        public static void Save()
        {
            Flush();
        }
    }

    public class TextAsset : Object
    {
        private string m_text = "";

        public TextAsset()
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_text = Encoding.UTF8.GetString(bytes);
        }

        public string text
        {
            get { return m_text; }
        }
    }

    public class ScriptableObject : Object
    {
        // An `.asset` placeholder's lines after its type line: what the asset holds, in a form its stand-in reads.
        internal virtual void Read(string[] lines)
        {
        }
    }

    // The game's Resources folder is `Resources/` beside the build output. A data file loads as a
    // TextAsset; a blank placeholder file names an asset's kind by its extension (`.controller`: an
    // animator controller; `.asset`: the ScriptableObject type written on its first line, which reads
    // the lines after it (a behaviour tree's tasks); `.prefab`:
    // a prefab whose lines give a child path, `.` for the root, and the scripts it carries); art that
    // isn't there loads as a blank placeholder of the requested type (an empty GameObject by default).
    public sealed class Resources
    {
        private static readonly string[] s_textExtensions = { ".csv", ".txt", ".json", ".xml", ".bytes", ".yaml" };

        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (s_cache.TryGetValue(key, out Object cached) && cached)
            {
                return cached;
            }
            // A missing or mismatched file still gives a placeholder object here, while Unity's
            // Resources.Load returns null.
            Object asset = LoadFile(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
            s_cache[key] = asset;
            return asset;
        }

        private static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file)
                {
                    continue;
                }
                string ext = Path.GetExtension(candidate).ToLowerInvariant();
                Object asset = null;
                if (Array.IndexOf(s_textExtensions, ext) >= 0)
                {
                    asset = new TextAsset(File.ReadAllBytes(candidate));
                }
                else if (ext == ".controller")
                {
                    asset = new RuntimeAnimatorController();
                }
                else if (ext == ".prefab")
                {
                    asset = Prefab(file, File.ReadAllLines(candidate));
                    if (typeof(Component).IsAssignableFrom(type))
                    {
                        // If the prefab lacks the requested component, it is added here, while
                        // Unity returns null for a prefab without that component.
                        asset = ((GameObject)asset).GetComponent(type) ?? ((GameObject)asset).AddComponent(type);
                    }
                }
                else if (ext == ".asset")
                {
                    string[] lines = File.ReadAllLines(candidate);
                    Type t = lines.Length == 0 ? null : FindType(lines[0].Trim());
                    asset = t == null ? null : (Object)Activator.CreateInstance(t, true);
                    (asset as ScriptableObject)?.Read(lines[1..]);
                }
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    asset.name = file;
                    return asset;
                }
            }
            return null;
        }

        private static GameObject Prefab(string name, string[] lines)
        {
            GameObject root = GameObject.CreateAsset(name);
            foreach (string line in lines)
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }
                Transform t = root.transform;
                foreach (string step in parts[0].Split('/'))
                {
                    if (step == "." || step == "")
                    {
                        continue;
                    }
                    Transform child = t.Find(step);
                    if (child == null)
                    {
                        GameObject go = GameObject.CreateAsset(step);
                        go.transform.SetParentInternal(t, false);
                        child = go.transform;
                    }
                    t = child;
                }
                for (int i = 1; i < parts.Length; i++)
                {
                    Type ct = FindType(parts[i]);
                    if (ct == null)
                    {
                        throw new TypeLoadException("Prefab " + name + ": no script " + parts[i]);
                    }
                    t.gameObject.AddComponent(ct);
                }
            }
            return root;
        }

        // A type by its full name, or by its bare name in the game or in UnityEngine.
        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        private static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.CreateAsset(name);
                if (type == typeof(Transform))
                {
                    return go.transform;
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    return go.AddComponent(type);
                }
                return go;
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This unloads nothing and keeps the cache, so later loads return the same objects;
            // Unity actually frees assets that are no longer referenced.
            return AsyncOperation.Done();
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped here, while Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type form exists here; Unity also takes two or three types and stores them
        /// in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped here, while Unity keeps it in the attribute's menuItem field.
        /// </summary>
        public ContextMenu(string itemName)
        {
        }
    }
}
