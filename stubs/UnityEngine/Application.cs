// Stand-in for Unity's runtime services: Application, Time, Screen, Input, Debug, Camera.
// Paths and device answers come from environment settings (see the README), with defaults.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        private static string s_Persistent, s_Streaming;

        /// <summary>WELROLIO_PERSISTENT_PATH, default ./save under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = s_Persistent ?? Environment.GetEnvironmentVariable("WELROLIO_PERSISTENT_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_Persistent = value; }
        }
        /// <summary>WELROLIO_STREAMING_PATH, default StreamingAssets beside the program.</summary>
        public static string streamingAssetsPath
        {
            get { return s_Streaming ?? Environment.GetEnvironmentVariable("WELROLIO_STREAMING_PATH") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
            set { s_Streaming = value; }
        }
        /// <summary>
        /// Fixed at Android unless set, where Unity reports the real platform and has no setter.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>WELROLIO_LANGUAGE (a SystemLanguage name), default English.</summary>
        public static SystemLanguage systemLanguage { get; set; } =
            Enum.TryParse(Environment.GetEnvironmentVariable("WELROLIO_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        /// <summary>WELROLIO_OFFLINE=1 makes the device report no network.</summary>
        public static NetworkReachability internetReachability { get; set; } =
            Environment.GetEnvironmentVariable("WELROLIO_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>The URLs OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }
        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("[Application] Quit");
        }
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        internal static void RaiseLog(string message, string stack, LogType type) { logMessageReceived?.Invoke(message, stack, type); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Gives unscaledTime, which moves only when the host sets it, unlike Unity, where
        /// realtimeSinceStartup follows the real clock even within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static float dpi { get; set; } = 326f;
    }

    /// <summary>The host sets the pointer and buttons; the scripts read them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static readonly HashSet<int> ButtonsDown = new HashSet<int>();
        public static int touchCount { get; set; }
        /// <summary>
        /// True for as long as the host keeps the button in ButtonsDown, unlike Unity, which
        /// answers true only on the frame the button went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return ButtonsDown.Contains(button); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception e) { Write(e, LogType.Exception); }

        private static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            string stack = type == LogType.Exception || type == LogType.Error ? Environment.StackTrace : string.Empty;
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, stack, type);
        }
    }

    public class Camera : Behaviour
    {
        private static Camera s_Main;
        /// <summary>The camera of the "Main Camera" object, made on first use: its world space is the screen's.</summary>
        public static Camera main
        {
            get
            {
                // Made on demand when missing, unlike Unity, where Camera.main is null if no
                // enabled camera is tagged MainCamera.
                if (s_Main == null) s_Main = new GameObject("Main Camera").AddComponent<Camera>();
                return s_Main;
            }
        }
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which projects it through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }
}
