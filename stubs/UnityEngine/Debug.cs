// Stand-in for UnityEngine.Debug: log lines to the console (errors and exceptions to stderr, kept in EngineHost.LogErrors).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Error("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Error("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        static void Error(string s) { EngineHost.LogErrors.Add(s); Console.Error.WriteLine(s); }
        /// <summary>
        /// These draw nothing and Break does not pause, while Unity shows the lines in the Scene
        /// view and Break pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }
}
