// Stand-in for Unity's engine (UnityEngine): Time, Input, TouchScreenKeyboard, Screen, Application, PlayerPrefs, Resources,
// Debug and SceneManager. Not Unity's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is dt times timeScale with no upper bound, unlike Unity, which caps it at
            // Time.maximumDeltaTime, so one long host step passes through whole into time.
            deltaTime = dt * timeScale;
            timeD += deltaTime;
        }
        internal static void Reset() { timeD = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }
    /// <summary>
    /// Only Escape is defined here, at 27 as in Unity; Unity's KeyCode has many more keys.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly Queue<Touch> queued = new Queue<Touch>();
        static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static Touch? touch;
        static Vector2 lastTouch;

        // Stand-in only: a touch for the next frame (one touch per frame; several calls fill the following frames).
        public static void SetTouch(Vector2 screenPos, TouchPhase phase)
        {
            var delta = phase == TouchPhase.Began ? Vector2.zero : screenPos - lastTouch;
            lastTouch = screenPos;
            queued.Enqueue(new Touch { position = screenPos, deltaPosition = delta, phase = phase, fingerId = 0, tapCount = 1 });
        }
        // Stand-in only: the key is released in the next frame.
        public static void SetKeyUp(KeyCode key) => keysQueued.Add(key);

        internal static void BeginFrame()
        {
            if (queued.Count > 0) { touch = queued.Dequeue(); mousePosition = touch.Value.position; }
            keysUp.UnionWith(keysQueued);
            keysQueued.Clear();
        }
        internal static void EndFrame() { touch = null; keysUp.Clear(); }
        internal static void Reset() { queued.Clear(); keysQueued.Clear(); EndFrame(); mousePosition = Vector3.zero; lastTouch = Vector2.zero; }

        /// <summary>
        /// At most one touch per frame is reported, always finger 0 with tapCount 1, unlike Unity,
        /// which reports every finger on the screen.
        /// </summary>
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch[] touches => touch.HasValue ? new[] { touch.Value } : new Touch[0];
        public static Touch GetTouch(int index)
        {
            if (!touch.HasValue || index != 0) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && touch?.phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && touch.HasValue && touch.Value.phase <= TouchPhase.Stationary;
        public static bool GetMouseButtonUp(int button) => button == 0 && (touch?.phase == TouchPhase.Ended || touch?.phase == TouchPhase.Canceled);
        public static Vector3 mousePosition { get; private set; }
    }

    public enum TouchScreenKeyboardType { Default }
    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard current;
        bool open;
        public static bool isSupported => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        public static bool visible => current != null && current.open;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false)
        {
            if (current != null) current.open = false;
            current = new TouchScreenKeyboard { text = text ?? "", open = true };
            Engine.Print($"[keyboard] open \"{current.text}\"");
            return current;
        }
        public bool active
        {
            get => open;
            set { open = value; if (!value && current == this) current = null; }
        }
        public string text { get; set; }

        // Stand-in only: the user types text into the open keyboard (replacing its text); done closes it. False if none is open.
        public static bool HostType(string text, bool done = false)
        {
            if (current == null) return false;
            current.text = text ?? "";
            if (done) current.active = false;
            return true;
        }
        internal static void Reset() => current = null;
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// The new size applies at once and fullscreen is ignored, unlike Unity, where a resolution
        /// switch takes effect when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        internal static void Reset() { width = 1920; height = 1080; sleepTimeout = SleepTimeout.SystemSetting; }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// Always Android in this stub, so TouchScreenKeyboard.isSupported is always true; Unity
        /// reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.example.coloring";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The folder for PlayerPrefs (prefs.json); null keeps them in memory only.
        public static string persistentDataPath { get => dataPath; set { dataPath = value; PlayerPrefs.Reset(); } }
        public static void OpenURL(string url) => Engine.Print($"[url] {url}");
        /// <summary>
        /// Only logs and sets Engine.QuitRequested; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { Engine.Print("[app] quit"); Engine.QuitRequested = true; }
        internal static void Reset() { dataPath = null; targetFrameRate = -1; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var name = CultureInfo.CurrentUICulture.Name;
                if (string.IsNullOrEmpty(name))
                {
                    var env = Environment.GetEnvironmentVariable("LC_ALL");
                    if (string.IsNullOrEmpty(env)) env = Environment.GetEnvironmentVariable("LANG");
                    name = (env ?? "").Split('.', '@')[0].Replace('_', '-');
                    if (name == "" || name == "C" || name == "POSIX") name = "en";
                }
                return Language(name);
            }
        }
        static SystemLanguage Language(string culture)
        {
            var parts = culture.ToLowerInvariant().Split('-');
            if (parts[0] == "zh")
                return parts.Skip(1).Any(p => p == "hant" || p == "tw" || p == "hk" || p == "mo") ? SystemLanguage.ChineseTraditional
                    : parts.Length > 1 ? SystemLanguage.ChineseSimplified : SystemLanguage.Chinese;
            switch (parts[0])
            {
                case "af": return SystemLanguage.Afrikaans; case "ar": return SystemLanguage.Arabic; case "eu": return SystemLanguage.Basque;
                case "be": return SystemLanguage.Belarusian; case "bg": return SystemLanguage.Bulgarian; case "ca": return SystemLanguage.Catalan;
                case "cs": return SystemLanguage.Czech; case "da": return SystemLanguage.Danish; case "nl": return SystemLanguage.Dutch;
                case "en": return SystemLanguage.English; case "et": return SystemLanguage.Estonian; case "fo": return SystemLanguage.Faroese;
                case "fi": return SystemLanguage.Finnish; case "fr": return SystemLanguage.French; case "de": return SystemLanguage.German;
                case "el": return SystemLanguage.Greek; case "he": case "iw": return SystemLanguage.Hebrew; case "hu": return SystemLanguage.Hungarian;
                case "is": return SystemLanguage.Icelandic; case "id": case "in": return SystemLanguage.Indonesian; case "it": return SystemLanguage.Italian;
                case "ja": return SystemLanguage.Japanese; case "ko": return SystemLanguage.Korean; case "lv": return SystemLanguage.Latvian;
                case "lt": return SystemLanguage.Lithuanian; case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                case "pl": return SystemLanguage.Polish; case "pt": return SystemLanguage.Portuguese; case "ro": return SystemLanguage.Romanian;
                case "ru": return SystemLanguage.Russian; case "sr": case "hr": case "bs": case "sh": return SystemLanguage.SerboCroatian;
                case "sk": return SystemLanguage.Slovak; case "sl": return SystemLanguage.Slovenian; case "es": return SystemLanguage.Spanish;
                case "sv": return SystemLanguage.Swedish; case "th": return SystemLanguage.Thai; case "tr": return SystemLanguage.Turkish;
                case "uk": return SystemLanguage.Ukrainian; case "vi": return SystemLanguage.Vietnamese;
                default: return SystemLanguage.Unknown;
            }
        }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                var file = FilePath;
                if (file == null || !File.Exists(file)) return values;
                try
                {
                    foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                        values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)(long)p.Value
                            : p.Value.Type == JTokenType.Float ? (object)(float)(double)p.Value : (string)p.Value;
                }
                catch (Exception e) { Engine.LogException(e); }
                return values;
            }
        }
        static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "prefs.json");
        internal static void Reset() => values = null;

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        // Kept in memory; written to the file by Save, as Unity does on Save, on pause and when the app ends.
        static void Set(string key, object value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            var file = FilePath;
            if (file == null || values == null) return;
            var o = new JObject();
            foreach (var kv in Values) o[kv.Key] = kv.Value is float f ? new JValue((double)f) : JToken.FromObject(kv.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, o.ToString());
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        // Stand-in only: the folder holding the Resources tree.
        public static string RootPath;
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        static string Key(string path) => (path ?? "").Replace('\\', '/').Trim('/');
        // Stand-in only: an asset (usually a prefab made with Engine.MarkAsset) that Load finds under path.
        public static void Register(string path, Object asset) => registered[Key(path)] = asset;
        internal static void Reset() { registered.Clear(); loaded.Clear(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = Key(path);
            var type = systemTypeInstance;
            if (registered.TryGetValue(key, out var asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            if (loaded.TryGetValue((key, type), out var done)) return done;
            var result = FromFile(key, type);
            if (result != null) loaded[(key, type)] = result;
            return result;
        }

        static Object FromFile(string key, Type type)
        {
            if (string.IsNullOrEmpty(RootPath) || key == "") return null;
            var basePath = Path.Combine(RootPath, key);
            var name = Path.GetFileName(key);
            try
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    if (!File.Exists(basePath + ".json")) return null;
                    var so = (ScriptableObject)Activator.CreateInstance(type, true);
                    JsonConvert.PopulateObject(File.ReadAllText(basePath + ".json"), so, Serial.Json);
                    so.RawName = name;
                    so.Wake();
                    return so;
                }
                if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(basePath + ".wav")) return AudioClip.FromWav(basePath + ".wav", name);
                if (type.IsAssignableFrom(typeof(TextAsset)))
                    foreach (var ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv" })
                        if (File.Exists(basePath + ext)) return new TextAsset(File.ReadAllBytes(basePath + ext)) { RawName = name };
            }
            catch (Exception e) { Engine.LogException(e); }
            return null;
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            var text = message == null ? "Null" : message is Object o && !o ? "null" : message.ToString();
            foreach (var line in text.Replace("\r", "").Split('\n')) Engine.Print($"[{kind}] {line}");
        }
        public static void Log(object message) => Write("log", message);
        /// <summary>
        /// The context is ignored here; in Unity it only links the message to that object in the
        /// Editor console.
        /// </summary>
        public static void Log(object message, Object context) => Write("log", message);
        public static void LogFormat(string format, params object[] args) => Write("log", string.Format(format, args));
        public static void LogWarning(object message) => Write("warning", message);
        public static void LogWarning(object message, Object context) => Write("warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("warning", string.Format(format, args));
        public static void LogError(object message) => Write("error", message);
        public static void LogError(object message, Object context) => Write("error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("error", string.Format(format, args));
        public static void LogException(Exception exception) => Engine.LogException(exception);
        public static void LogException(Exception exception, Object context) => Engine.LogException(exception);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName;
        public bool isLoaded => sceneName != null && sceneName == SceneManager.activeScene;
        public GameObject[] GetRootGameObjects() =>
            isLoaded ? Engine.Roots().Where(g => !g.ddol).ToArray() : new GameObject[0];
    }
    public enum LoadSceneMode { Single, Additive }
    public class SceneManager
    {
        internal static string activeScene = "";
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene(activeScene);
        // Carried out at the end of the current (or next) frame, as in Unity.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityEngine.Events.UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                Engine.Safe(() => h(scene, LoadSceneMode.Single));
        }
        internal static void Reset() { activeScene = ""; sceneLoaded = null; }
    }
}
