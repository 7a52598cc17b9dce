// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug and Input (driven by the StandIn host handle).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get; internal set; }
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "standin-persistent")).FullName;

        internal static void Log(LogType type, string message, string stackTrace = "")
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
        }
        internal static void Reset() { isPlaying = false; logMessageReceived = null; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    // Writes to the console and raises Application.logMessageReceived.
    public static class Debug
    {
        static string S(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) { Application.Log(LogType.Log, S(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Application.Log(LogType.Warning, S(message)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Application.Log(LogType.Error, S(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Application.Log(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }
        public static void Assert(bool condition) { Assert(condition, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Application.Log(LogType.Assert, S(message)); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input for the current frame: StandIn's MouseDown/MouseMove/MouseUp/Touch set it, the end of StandIn.Frame clears it.
    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void EndFrame()
        {
            down = up = false;
            touchList.Clear();
        }
    }
}
