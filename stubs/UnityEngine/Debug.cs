// Stand-in for Unity's UnityEngine.Debug: the log goes to the console (stdout) and to the Debug.logged hook; drawing is a no-op.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Stand-in hook: every message logged, with its type.</summary>
        public static event Action<LogType, string> logged;

        static void Write(LogType type, string text)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Out.WriteLine(prefix + text);
            logged?.Invoke(type, text);
            Application.RaiseLog(text, type == LogType.Exception ? text : "", type);
        }
        static string Str(object message) => message == null ? "Null" : message.ToString();
        static string Fmt(string format, object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

        public static void Log(object message) => Write(LogType.Log, Str(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, Fmt(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, Fmt(format, args));
        public static void LogError(object message) => Write(LogType.Error, Str(message));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, Fmt(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
        /// <summary>
        /// Ignores context here; Unity links the Console entry to that object.
        /// </summary>
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception.ToString());

        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }
}
