// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug and Input (driven by the StandIn host handle).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// False until the host calls StandIn.Play, and false again after Application.Reset. A
        /// built Unity player always reports true.
        /// </summary>
        public static bool isPlaying { get; internal set; }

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
        public static void LogWarning(object message) { Application.Log(LogType.Warning, S(message)); }
        public static void LogError(object message) { Application.Log(LogType.Error, S(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Application.Log(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input for the current frame: StandIn's MouseDown/MouseMove/MouseUp/Touch set it, the end of StandIn.Frame clears it.
    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false here. Unity also
        /// reports the right and middle buttons.
        /// </summary>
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
