// Stand-in for UnityEngine.Debug and LogType: log lines go to the console (errors to standard error) and to the log listeners; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Debug
    {
        public static bool logEnabled = true;

        internal static event Action<string, string, LogType> messageLogged;

        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString(), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message == null ? "Null" : message.ToString(), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message == null ? "Null" : message.ToString(), null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        private static void Write(LogType type, string text, string stackTrace)
        {
            if (logEnabled)
            {
                if (type == LogType.Log) Console.Out.WriteLine(text);
                else Console.Error.WriteLine(type + ": " + text);
            }
            Action<string, string, LogType> listeners = messageLogged;
            if (listeners != null)
            {
                // Without a given trace, listeners get Environment.StackTrace taken here, whose
                // frames and layout differ from Unity's stack trace text.
                listeners(text, stackTrace ?? Environment.StackTrace, type);
            }
        }
    }
}
