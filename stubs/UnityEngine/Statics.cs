// Stands in for Unity's static services: Time (a fixed step of 1/30 s), Input (set by the host for one frame), Screen,
// Application, SystemInfo, Debug (one line on standard error), PlayerPrefs (kept in a file under persistentDataPath),
// Resources (prefabs by name, blank placeholders for art), the inspector attributes and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float step = 1f / 30;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Unlike Unity, where deltaTime is the measured length of the last frame, here it is
        /// always 1/30 s times timeScale.
        /// </summary>
        public static float deltaTime => step * timeScale;
        public static float unscaledDeltaTime => step;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// In Unity this is wall-clock time; here it counts only stepped frames, 1/30 s each,
        /// whatever timeScale is.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += step;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f; time = 0; unscaledTime = 0; timeSinceLevelLoad = 0; frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Space = 32, Alpha1 = 49, R = 114, Escape = 27, Return = 13 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp;

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        /// <summary>
        /// Only button 0 is reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static void ResetInputAxes() => Clear();

        /// <summary>The host's part: what the next frame sees.</summary>
        public static void SetMouse(bool down, bool held, bool up) { mouseDown = down; mouseHeld = held; mouseUp = up; }
        public static void PressKey(KeyCode key) { keysDown.Add(key); keysHeld.Add(key); }

        internal static void Clear()
        {
            keysDown.Clear(); keysHeld.Clear();
            mouseDown = mouseHeld = mouseUp = false;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity gives the current window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 0f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { LinuxPlayer = 13, OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        public static string version => "1.3.2";
        public static string identifier => "com.dungeon.defence";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = 30;
        public static string persistentDataPath => Directory.CreateDirectory(Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "save")).FullName;
        public static void OpenURL(string url)
        {
            Engine.openedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => "PC";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        /// <summary>A prefab path gives a GameObject holding the game class named like the path's last part; other assets are blank placeholders.</summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        /// <summary>
        /// Never null here, unlike Unity, which gives null when no asset is at the path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Engine.LoadAsset(type);
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
            return placeholder;
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The named scene replaces the current one at the end of this frame; objects kept by DontDestroyOnLoad stay.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
