// Stand-in for UnityEngine.Debug: log lines go to standard output (the host prints them).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where log lines go; the host and tests may redirect them.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink("[Log] " + message); }
        /// <summary>
        /// The context object is dropped here, while Unity uses it to point at that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Sink("[Warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Sink("[Error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Sink("[Exception] " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        /// <summary>
        /// Failed assertions go out as errors here, while Unity logs them as assertions.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
        // Drawing is the renderer's; nothing is drawn here.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
