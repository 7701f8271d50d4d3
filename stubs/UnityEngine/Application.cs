// Stand-in for Unity's Application, Screen, QualitySettings and Resources: state kept, paths on this machine, nothing loaded.
using System;
using System.IO;

namespace UnityEngine
{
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
        /// <summary>
        /// These setters and that of systemLanguage exist only here; in Unity the names come from
        /// the player settings and the language from the system, all read-only.
        /// </summary>
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "game";
        /// <summary>
        /// Always true here, while Unity reports false outside play mode in the editor.
        /// </summary>
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Engine.QuitRequested = true;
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
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static Resolution currentResolution => current;
        public static void SetResolution(int w, int h, bool full) => SetResolution(w, h, full, 0);
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate)
        {
            // The new size takes effect at once, while Unity applies a resolution change only
            // after the current frame ends.
            width = w; height = h; fullScreen = full;
            fullScreenMode = full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            if (full) current = new Resolution { width = w, height = h, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : current.refreshRate };
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Engine.endOfFrameOps.Add(op);
            return op;
        }
    }
}
