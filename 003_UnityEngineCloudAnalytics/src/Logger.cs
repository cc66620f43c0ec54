/*
 * Decides per LogType whether a message is shown, using a dictionary that only its initial entry
 * and SetLogLevel fill, then prefixes the message and sends it to Unity's Debug by severity.
 */
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// The SDK's log. Warnings and errors are on and plain messages off until SetLogLevel says
    /// otherwise.
    /// </summary>
    internal static class Logger
    {
        private static Dictionary<LogType, bool> s_Enabled = new Dictionary<LogType, bool>
        {
            { LogType.Log, false }
        };

        public static void SetLogLevel(LogType logType, bool enableLogging)
        {
            s_Enabled[logType] = enableLogging;
        }

        public static void Log(LogType logType, string message)
        {
            bool enabled;
            // A type with no entry counts as enabled, so only an explicit false silences it.
            if (s_Enabled.TryGetValue(logType, out enabled) && !enabled)
                return;

            message = "[UnityAnalytics] " + message;
            // Error, Assert, Exception and any other type that is not Log or Warning go to
            // LogError.
            if (logType == LogType.Log)
                Debug.Log(message);
            else if (logType == LogType.Warning)
                Debug.LogWarning(message);
            else
                Debug.LogError(message);
        }
    }
}
