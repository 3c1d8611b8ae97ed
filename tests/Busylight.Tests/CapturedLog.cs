/*
 * Captures trace output. During adds a listener, sets the logger level and runs the action, then
 * restores the level and removes the listener even if the action throws, and returns the gathered
 * text.
 */
using System;
using System.Diagnostics;
using System.Text;
using Zentadex.Components;

namespace BusylightTests
{
    /// <summary>
    /// Collects what Logger writes while an action runs at a given LogLevel.
    /// </summary>
    class CapturedLog : TraceListener
    {
        /// <summary>
        /// Locked on every write and on the final read, since trace writes may come from other
        /// threads.
        /// </summary>
        readonly StringBuilder text = new StringBuilder();

        public override void Write(string message) { lock (text) text.Append(message); }

        public override void WriteLine(string message) { lock (text) text.AppendLine(message); }

        internal static string During(int logLevel, Action action)
        {
            var log = new CapturedLog();
            int before = Logger.LogLevel;
            Trace.Listeners.Add(log);
            try
            {
                Logger.LogLevel = logLevel;
                action();
            }
            finally
            {
                Logger.LogLevel = before;
                Trace.Listeners.Remove(log);
            }
            lock (log.text) return log.text.ToString();
        }
    }
}
