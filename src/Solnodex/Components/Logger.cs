/*
 * Writes a debug message only when the registry-read level is nonzero and at least the message's
 * level; level 0 turns logging off.
 */
using System.Diagnostics;

namespace Solnodex.Components
{
    internal class Logger
    {
        internal static int LogLevel = Solnodex.Components.Registry.GetDwordValue("SDKLogLevel");

        internal static void Log(int level, string message)
        {
            if (LogLevel != 0 && LogLevel >= level)
            {
                Debug.WriteLine(message);
            }
        }
    }
}
