using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Busylight.WMCOPYDATAClient;
using Xunit;

namespace BusylightTests
{
    /// <summary>
    /// Runs stubs/hub under the window title that WMCOPYDATAClient looks for and reads the lines it prints.
    /// </summary>
    sealed class Hub : IDisposable
    {
        const string Title = "kuandoHUBHandle";
        readonly Process process;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();

        internal Hub(WMCOPYDATAClient client)
        {
            var start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hub"), Title)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            Assert.True(Until(() => client.IsConnected), "the hub stand-in did not start");
        }

        /// <summary>
        /// The next line the hub printed, or null when none comes within two seconds.
        /// </summary>
        internal string Next()
        {
            lines.TryTake(out string line, 2000);
            return line;
        }

        internal static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
