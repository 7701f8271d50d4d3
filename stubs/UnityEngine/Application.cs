// Stand-in for Unity's Application, Screen, QualitySettings and Resources: state kept, paths on this machine, nothing loaded.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        internal static void RaiseQuitting() => quitting?.Invoke();

        static string persistent;
        public static string persistentDataPath
        {
            get
            {
                if (persistent != null && Directory.Exists(persistent)) return persistent;
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                persistent = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity3d", companyName, productName);
                Directory.CreateDirectory(persistent);
                return persistent;
            }
        }
        public static string dataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "game";
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2018.4.0f1";
        public static string identifier => "com." + companyName + "." + productName;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused { get; set; } = true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.QuitRequested = true;
        public static void Quit(int exitCode) => Quit();
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static Resolution currentResolution => current;
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static bool cursorVisible { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool full) => SetResolution(w, h, full, 0);
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate)
        {
            width = w; height = h; fullScreen = full;
            fullScreenMode = full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            if (full) current = new Resolution { width = w, height = h, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : current.refreshRate };
        }
        public static void SetResolution(int w, int h, FullScreenMode mode, int preferredRefreshRate = 0)
        {
            SetResolution(w, h, mode != FullScreenMode.Windowed, preferredRefreshRate);
            fullScreenMode = mode;
        }
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static float shadowDistance { get; set; } = 150f;
        public static int pixelLightCount { get; set; } = 4;
        public static float lodBias { get; set; } = 1f;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
        public static Object Load(string path) => null;
        public static Object Load(string path, Type systemTypeInstance) => null;
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>();
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Engine.endOfFrameOps.Add(op);
            return op;
        }
    }
}
