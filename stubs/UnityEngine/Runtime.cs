// Stand-in for the Unity engine's runtime services: Time, Application, Debug, PlayerPrefs (a file in
// the data folder), JsonUtility (handing on to Newtonsoft.Json with Unity's field rules), Resources
// (JSON files beside the program), Input (set by the host), Screen and Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In Unity this is wall-clock time, but here it is the unscaled sum of the steps the host
        /// passes to Advance.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>Set by the host; CANDYWAR_DATA, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("CANDYWAR_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".candywar");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string productName = "CandyWar";
        public static string identifier = "com.fancy.candywar";
        public static bool isPlaying { get { return true; } }

        /// <summary>Set by Quit; the host ends after the frame.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            // The stub logs the call and only sets a flag. Unity logs nothing here.
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        /// <summary>The language of the environment's culture (LC_ALL, else LANG), as Unity reads the device's.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(lang) || lang == "C" || lang == "POSIX") return SystemLanguage.English;
                var code = lang.Split('.', '@')[0].Replace('_', '-');
                if (code.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                {
                    return code.EndsWith("TW") || code.EndsWith("HK") || code.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                try
                {
                    var name = CultureInfo.GetCultureInfo(code.Split('-')[0]).EnglishName.Split(' ')[0];
                    SystemLanguage result;
                    return Enum.TryParse(name, out result) ? result : SystemLanguage.Unknown;
                }
                catch (CultureNotFoundException)
                {
                    return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>
    /// Unity's LogType also has Assert, between Error and Warning, so the numeric values of
    /// Warning, Log and Exception here differ from Unity's.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line logged, for the host and tests.</summary>
        public static event Action<LogType, string> onLog;

        static void Write(LogType type, string text)
        {
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (onLog != null) onLog(type, text);
        }

        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message)); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
    }

    /// <summary>Key-value storage in PlayerPrefs.json under the data folder, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return s_values;
            }
        }

        /// <summary>Stand-in only: forget what was read, so the next call reads the file again.</summary>
        public static void Unload() { s_values = null; }

        public static void SetInt(string key, int value) { Values[key] = (long)value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            if (s_values != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_values, Formatting.Indented));
        }
    }

    public static class JsonUtility
    {
        class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Object.SerializedFields(objectType)
                    .Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, s_settings); }

        /// <summary>
        /// Unity refuses to create a MonoBehaviour or ScriptableObject this way and throws, but
        /// this stub does not check the type.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, s_settings); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, s_settings);
        }
    }

    /// <summary>Loads Resources/&lt;path&gt;.json beside the program: a ScriptableObject gets its fields
    /// from the JSON.</summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(root, path + ".json");
            if (!File.Exists(file)) return null;
            var text = File.ReadAllText(file);
            // This stub loads only ScriptableObjects. Unity's Resources.Load also returns prefabs,
            // textures and other assets.
            if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            // CreateInstance sends Awake and OnEnable before the JSON fills the fields, so those
            // messages see default values. Unity runs them on a loaded asset after its data is
            // read.
            var so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(text, so);
            return so;
        }
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>Keys and the pointer, set by the host's typed input. A press lasts one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static bool s_pointer;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && s_pointer; }

        /// <summary>Stand-in only: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_down.Add(key); }

        /// <summary>Stand-in only: the pointer goes down (or moves) at this screen position.</summary>
        public static void Touch(Vector2 screenPosition)
        {
            s_pointer = true;
            mousePosition = screenPosition;
        }

        /// <summary>Stand-in only: the pointer goes up.</summary>
        public static void Release() { s_pointer = false; }

        internal static void EndFrame() { s_down.Clear(); }

        internal static void Reset()
        {
            EndFrame();
            s_pointer = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values in this stub, while Unity reports the current display or window
        /// size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub only logs, while Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
