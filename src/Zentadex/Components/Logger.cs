/*
 * Writes diagnostic messages to debugger output when their level is at or below the
 * registry-configured log level, where level zero disables all output.
 */
using System.Diagnostics;

namespace Zentadex.Components
{
    internal class Logger
    {
        internal static void Log(int level, string message)
        {
            if (LogLevel != 0)
                if (LogLevel >= level)
                {
                    Debug.WriteLine(message);
                }
        }

        internal static void WriteLine(string message)
        {
            Logger.Log(1, message);
        }

        internal static int LogLevel = Registry.GetDwordValue("SDKLogLevel");
    }
}
