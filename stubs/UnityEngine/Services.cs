// Stand-in for Unity's UnityEngine static services (Debug, Application, Screen, PlayerPrefs, Input, JsonUtility, ...) on a desktop player (the engine is not part of this project).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>
        /// The context object is dropped; Unity uses it to point the editor at the object the
        /// warning is about.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        // A desktop player is on a wired network (its servers may well be on this very machine).
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate = -1;

        // The player's data folder is a folder "Data" in the current directory.
        public static string dataPath { get { return System.IO.Path.Combine(Environment.CurrentDirectory, "Data"); } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(dataPath, "StreamingAssets"); } }

        // Raised by Quit; the player stops its frames on it.
        public static event Action quitting;

        public static void Quit() { quitting?.Invoke(); }

        // No browser is opened from this player.
        public static void OpenURL(string url) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// A fixed 96 whatever the display, where Unity reports the screen's own dpi.
        /// </summary>
        public static float dpi => 96f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        /// <summary>
        /// Only the sizes are stored: the fullscreen flag is ignored and no window changes, where
        /// Unity switches the player's resolution and screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace = long.MaxValue;
    }

    public static class SystemInfo
    {
        // Stable for this machine, as Unity's is.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    // Kept in a small JSON file in the current directory, written at every change.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FileName)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllText(FileName, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public enum KeyCode { Escape = 27, M = 109, N = 110, Home = 278, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // What the player's commands set: the mouse (its left button) and keys. Down/Up last one frame;
    // the end of every frame clears them. A desktop has no touch screen.
    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        static Input() { EngineLoop.FrameEnded += EndFrame; }

        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            // A release in the frame of its press is seen on the next frame, as a real click spans frames.
            if (!pressed && held && down) { releaseNextFrame = true; return; }
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        static bool releaseNextFrame;

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
            if (releaseNextFrame)
            {
                releaseNextFrame = false;
                up = true;
                held = false;
            }
            EventSystems.PointerInput.FrameEnded();
        }

        /// <summary>
        /// Any button but the left one reads false, where Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static int touchCount => 0;
        public static Touch[] touches => Array.Empty<Touch>();
    }

    // Public fields (and [SerializeField] ones) only, as Unity's serializer does.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.GetCustomAttribute<SerializeField>() == null) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // A real HTTP GET; a coroutine that yields it resumes once it is over.
    public sealed class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW(string url) { request = client.GetStringAsync(url); }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string text => request.IsCompletedSuccessfully ? request.Result : "";
        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;
    }

    // No Android here: nothing is called.
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public void Dispose() { }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => default;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    // No movie is played on this player.
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => false;
    }

    // Scene-view drawing: there is no scene view.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public sealed class GUILayoutOption { }

    // Immediate-mode GUI: this player draws none, so no window shows and no button is ever pressed.
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static void DragWindow(Rect position) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => screenRect;
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
    }
}
