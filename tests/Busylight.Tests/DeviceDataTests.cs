/*
 * Checks that an incoming device buffer is split into its fields and dumped at log level one. Also
 * checks that the last-command store keeps each device's steps with audio cleared and falls back
 * to the default steps for unknown, empty or cleared ids.
 */
using System.Linq;
using System.Text;
using Busylight;
using Xunit;

namespace BusylightTests
{
    /// <summary>
    /// Shares the Logger collection with the settings tests, so tests that change the global log
    /// level and trace listeners never overlap.
    /// </summary>
    [Collection("Logger")]
    public class DeviceDataTests
    {
        [Fact]
        public void QueryAnswerIsReadFromItsOffsetsAndDumpedAtLevelOne()
        {
            byte[] buffer = new byte[65];
            buffer[0] = 0xEE;
            buffer[1] = 9;
            // Fields follow the status byte back to back at widths of 3, 8, 4, 8, 8, 8 and 4
            // characters, ending at offset 44, so the unique id starts at 45.
            Encoding.ASCII.GetBytes("PIDCUSTOMERMODLSERIAL01MFGID00120261218V1.2").CopyTo(buffer, 2);
            for (int i = 0; i < 20; i++)
            {
                // Twenty id bytes, each i × 13, come back as uppercase hex pairs: byte 1 (13)
                // reads "0D" and byte 19 (247) reads "F7".
                buffer[45 + i] = (byte)(i * 13);
            }

            IncomingData data = IncomingData.FromBuffer(buffer);

            Assert.Equal(9, data.Status);
            Assert.Equal("PID", data.ProductID);
            Assert.Equal("CUSTOMER", data.CustomerID);
            Assert.Equal("MODL", data.model);
            Assert.Equal("SERIAL01", data.serial);
            Assert.Equal("MFGID001", data.mfgid);
            Assert.Equal("20261218", data.mfgdate);
            Assert.Equal("V1.2", data.software_revision);
            Assert.Equal("000D1A2734414E5B6875828F9CA9B6C3D0DDEAF7", data.uniqueid);

            string log = CapturedLog.During(1, data.DumpBuffer);
            Assert.Contains("Status:9", log);
            Assert.Contains("Model: MODL", log);
            Assert.Contains("Unique ID: " + data.uniqueid, log);
        }

        static BusylightCommandStep[] Steps() => new[] {
            new BusylightCommandStep() { NextStep = 1, AudioByte = 5 },
            new BusylightCommandStep() { NextStep = 0, AudioByte = 6 } };

        [Fact]
        public void LastCommandsKeepDeviceStepsWithoutAudio()
        {
            var commands = new LastCommands();
            BusylightCommandStep[] fallback = Steps(), device = Steps(), newer = Steps();
            commands.SetDefaultCommand(fallback);
            commands.SetDeviceCommand("A", device);
            commands.SetDeviceCommand("B", device);
            commands.SetDeviceCommand("A", newer);

            BusylightCommandStep[] kept = commands.GetDeviceCommand("A");
            Assert.Equal(new byte[] { 1, 0 }, kept.Select(s => s.NextStep));
            // The steps started with audio bytes 5 and 6 and both come back as 128, on the very
            // step objects that were passed in.
            Assert.All(kept, s => Assert.Equal(128, s.AudioByte));
            Assert.Same(newer[0], kept[0]);
            Assert.Same(device[1], commands.GetDeviceCommand("B")[1]);
            Assert.Same(fallback[0], commands.GetDeviceCommand("C")[0]);
            Assert.Same(fallback[0], commands.GetDeviceCommand("")[0]);

            commands.ClearDeviceCommands();
            Assert.Same(fallback[0], commands.GetDeviceCommand("A")[0]);
        }
    }
}
