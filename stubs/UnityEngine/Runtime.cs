// Stand-ins for Unity's static runtime classes: Time (advanced by Engine.Step), Input (keys and the
// one pointer, touch or mouse, that the host presses), Application (a desktop player unless
// RACE_PLATFORM names another), Screen, SystemInfo, QualitySettings and Debug (to standard output).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
        static float s_levelLoadTime;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            Input.NextFrame();
        }
        internal static void LevelLoaded() { s_levelLoadTime = time; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Y = 121, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pendingUp = new HashSet<KeyCode>();

        // The one pointer (a touch, which is also mouse button 0) while it is down and on the frame it lifts.
        static Touch? s_touch;
        static Vector2 s_pointer;
        static bool s_pointerPending;
        static Vector2? s_pointerNext;

        /// <summary>The host puts the pointer down at, or moves it to, a screen point, or lifts it (null), from the next frame on.</summary>
        public static void SetPointer(Vector2? position)
        {
            s_pointerPending = true;
            s_pointerNext = position;
        }

        /// <summary>The host holds (true) or releases (false) a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) s_pendingDown.Add(key); else s_pendingUp.Add(key);
        }

        internal static void NextFrame()
        {
            s_down.Clear(); s_up.Clear();
            foreach (KeyCode k in s_pendingDown) if (s_held.Add(k)) s_down.Add(k);
            foreach (KeyCode k in s_pendingUp) if (s_held.Remove(k)) s_up.Add(k);
            s_pendingDown.Clear(); s_pendingUp.Clear();
            bool wasDown = s_touch != null && s_touch.Value.phase != TouchPhase.Ended;
            Vector2 at = s_pointerPending && s_pointerNext != null ? s_pointerNext.Value : s_pointer;
            if (s_pointerPending && s_pointerNext == null) s_touch = wasDown ? new Touch { phase = TouchPhase.Ended, position = s_pointer } : (Touch?)null;
            else if (s_pointerPending || wasDown) s_touch = new Touch { phase = !wasDown ? TouchPhase.Began : at != s_pointer ? TouchPhase.Moved : TouchPhase.Stationary, position = at };
            else s_touch = null;
            s_pointer = at;
            s_pointerPending = false;
        }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        /// <summary>
        /// Only button 0, the single pointer, is ever reported; Unity also reports the right and
        /// middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_touch?.phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_touch?.phase == TouchPhase.Ended; }
        public static Vector3 mousePosition { get { return s_pointer; } }
        /// <summary>
        /// At most one touch exists here, unlike Unity, which reports every finger on the screen.
        /// </summary>
        public static int touchCount { get { return s_touch == null ? 0 : 1; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || s_touch == null) throw new ArgumentOutOfRangeException(nameof(index), "No touch at this index.");
            return s_touch.Value;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>The player the game runs as: RACE_PLATFORM (e.g. Android) when set, else a desktop player.</summary>
        public static RuntimePlatform platform
        {
            get { return Enum.TryParse(Environment.GetEnvironmentVariable("RACE_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer; }
        }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// A fixed value, where Unity reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>The save folder: RACE_DATA_DIR when set, else "persistent" beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("RACE_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Only logs and sets a flag, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1280 by 720, whereas Unity gives the current window or display
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "desktop-" + Environment.MachineName; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string graphicsDeviceVersion { get { return "Stand-in 1.0"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }

    public static class QualitySettings { public static int antiAliasing { get; set; } }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
