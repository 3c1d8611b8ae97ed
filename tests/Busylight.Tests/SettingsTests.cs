/*
 * Checks the registry DWORD lookup order: current user, then the 64-bit local machine view, then
 * the given default or 0. Also checks that the logger writes messages at or below its level and
 * nothing at level 0.
 */
using Microsoft.Win32;
using Zentadex.Components;
using Xunit;

namespace BusylightTests
{
    [Collection("Logger")]
    public class SettingsTests
    {
        const string Key = @"Software\Busylight";

        [Fact]
        public void DwordIsReadFromTheUserBeforeTheMachineThenTheDefault()
        {
            using (RegistryKey user = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Key))
            using (RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(Key))
            {
                user.SetValue("TestsBoth", 1, RegistryValueKind.DWord);
                machine.SetValue("TestsBoth", 2, RegistryValueKind.DWord);
                machine.SetValue("TestsMachine", 3, RegistryValueKind.DWord);
                // The values are deleted in finally, so a failed assertion does not leave them
                // behind; the keys themselves stay.
                try
                {
                    Assert.Equal(1, Zentadex.Components.Registry.GetDwordValue("TestsBoth"));
                    // Absent for the user, so the machine value 3 beats the default 7.
                    Assert.Equal(3, Zentadex.Components.Registry.GetDwordValue("TestsMachine", 7));
                    Assert.Equal(7, Zentadex.Components.Registry.GetDwordValue("TestsNeither", 7));
                    Assert.Equal(0, Zentadex.Components.Registry.GetDwordValue("TestsNeither"));
                }
                finally
                {
                    user.DeleteValue("TestsBoth");
                    machine.DeleteValue("TestsBoth");
                    machine.DeleteValue("TestsMachine");
                }
            }
        }

        [Fact]
        public void LogWritesAtOrBelowItsLevelAndNothingAtZero()
        {
            string log = CapturedLog.During(2, () =>
            {
                Logger.Log(1, "level one");
                Logger.Log(2, "level two");
                Logger.Log(3, "level three");
            });
            Assert.Contains("level one", log);
            Assert.Contains("level two", log);
            Assert.DoesNotContain("level three", log);
            // At level 0 even a level-0 message writes nothing, so the captured text is empty.
            Assert.Equal("", CapturedLog.During(0, () => Logger.Log(0, "off")));
        }
    }
}
