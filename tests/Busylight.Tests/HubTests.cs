/*
 * Sends each client command to a running hub test program and checks the one JSON line it prints:
 * action, sender, event type, event name and parameter. HubFixture gives all of HubCommandTests
 * one client and one hub, so each test must consume exactly the line its command produces.
 * HubWatchTests build their own clients and hubs to check that a command sent with no hub is not
 * delivered later, and that HubChanged fires once when the hub appears and not after Disconnect.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using Busylight;
using Busylight.WMCOPYDATAClient;
using Xunit;

namespace BusylightTests
{
    /// <summary>
    /// Built once per test class by xUnit. The client comes first because Hub's constructor waits
    /// up to five seconds for that client to report a connection and fails otherwise.
    /// </summary>
    public sealed class HubFixture : IDisposable
    {
        internal readonly SDK Sdk = new SDK();
        internal readonly WMCOPYDATAClient Client;
        internal readonly Hub Hub;

        public HubFixture()
        {
            Client = new WMCOPYDATAClient(Sdk);
            Hub = new Hub(Client);
        }

        /// <summary>
        /// Kills the hub process and waits for its exit before disconnecting the client.
        /// </summary>
        public void Dispose()
        {
            Hub.Dispose();
            Client.Disconnect();
        }
    }

    /// <summary>
    /// Both hub test classes share this collection, so xUnit never runs them at the same time and
    /// only one hub process runs at once.
    /// </summary>
    [Collection("Hub")]
    public class HubCommandTests : IClassFixture<HubFixture>
    {
        readonly HubFixture fixture;

        public HubCommandTests(HubFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Colour and flash differ in every component, so a parameter carrying the wrong one fails;
        /// the lists wrap them for device A for the list-taking commands.
        /// </summary>
        static readonly BusylightColor Color = new BusylightColor() { RedRgbValue = 1, GreenRgbValue = 2, BlueRgbValue = 3 };
        static readonly BusylightColor Flash = new BusylightColor() { RedRgbValue = 4, GreenRgbValue = 5, BlueRgbValue = 6 };
        static readonly List<BusylightDeviceColor> Colors = new List<BusylightDeviceColor> { new BusylightDeviceColor() { uniqueid = "A", busylightColor = Color } };
        static readonly List<BusylightDeviceColor> Flashes = new List<BusylightDeviceColor> { new BusylightDeviceColor() { uniqueid = "A", busylightColor = Flash } };
        static readonly List<BusylightDeviceVolume> Volumes = new List<BusylightDeviceVolume> { new BusylightDeviceVolume() { uniqueid = "A", busylightVolume = (BusylightVolume)3 } };
        static readonly PulseSequence Sequence = new PulseSequence() { Color = Flash };
        static readonly List<DevicePulseSequence> Sequences = new List<DevicePulseSequence> { new DevicePulseSequence() { uniqueid = "A", sequence = Sequence } };
        /// <summary>
        /// System.Text.Json writes enums as numbers by default, so the client must send these cast
        /// values as the same numbers.
        /// </summary>
        const BusylightSoundClip Clip = (BusylightSoundClip)2;
        const BusylightJingleClip Jingle = (BusylightJingleClip)5;
        const BusylightVolume Volume = (BusylightVolume)4;

        /// <summary>
        /// Serves both to send RegisterDataSource and as that row's expected parameter, so every
        /// serialized field, nested event list included, must come back unchanged.
        /// </summary>
        static readonly BusylightHubDataSourceParameter Source = new BusylightHubDataSourceParameter() { DataSourceName = "src", Version = "1.0",
            eventnames = { { "call", new BusylightEventType() { EventNames = { "ring" }, IsAlertPriority = true } } } };
        static readonly BusylightHubPriorityParameter Priority = new BusylightHubPriorityParameter() { enabled = true, sender = "src", eventtype = "call", eventnames = { "ring" } };

        /// <summary>
        /// A command, the action it sends, the values its parameter carries and its sender and event fields.
        /// </summary>
        static object[] Row(string action, Action<WMCOPYDATAClient> send, object parameter, params string[] fields) =>
            new object[] { action, send, parameter, fields.Length == 0 ? new[] { "src", "type", "name" } : fields };

        /// <summary>
        /// Sequence alerts share the action name Alert with the colour alert. Off and Logout expect
        /// the text #000000, and StopNotification expects an empty string. Rows passing three nulls
        /// require those fields to be JSON null, since GetString returns null only for a null
        /// value.
        /// </summary>
        public static IEnumerable<object[]> Commands => new[] {
            Row("Off", c => c.Off("src", "type", "name"), "#000000"),
            Row("Light", c => c.Light(Color, "src", "type", "name"), Color),
            Row("LightMD", c => c.Light(Colors, "src", "type", "name"), Colors),
            Row("Alert", c => c.Alert(Color, Clip, Volume, "src", "type", "name"), new { color = Color, clip = Clip, volume = Volume }),
            Row("AlertMD", c => c.Alert(Colors, Clip, Volumes, "src", "type", "name"), new { color = Colors, clip = Clip, volume = Volumes }),
            Row("Alert", c => c.Alert(Sequence, Clip, Volume, "src", "type", "name"), new { pulseSequence = Sequence, clip = Clip, volume = Volume }),
            Row("Alert", c => c.Alert(Sequences, Clip, Volumes, "src", "type", "name"), new { pulseSequence = Sequences, clip = Clip, volume = Volumes }),
            Row("AlertSolid", c => c.AlertSolid(Color, Clip, Volume, "src", "type", "name"), new { color = Color, clip = Clip, volume = Volume }),
            Row("AlertSolidMD", c => c.AlertSolid(Colors, Clip, Volumes, "src", "type", "name"), new { color = Colors, clip = Clip, volume = Volumes }),
            Row("AlertSpecificTime", c => c.AlertSpecificTime(Color, Clip, Volume, 9, "src", "type", "name"), new { repeatsteps = 9, color = Color, clip = Clip, volume = Volume }),
            Row("AlertSpecificTimeMD", c => c.AlertSpecificTime(Colors, Clip, Volumes, 9, "src", "type", "name"), new { repeatsteps = 9, color = Colors, clip = Clip, volume = Volumes }),
            Row("AlertSolidSpecificTime", c => c.AlertSolidSpecificTime(Color, Clip, Volume, 9, "src", "type", "name"), new { repeatsteps = 9, color = Color, clip = Clip, volume = Volume }),
            Row("AlertSolidSpecificTimeMD", c => c.AlertSolidSpecificTime(Colors, Clip, Volumes, 9, "src", "type", "name"), new { repeatsteps = 9, color = Colors, clip = Clip, volume = Volumes }),
            Row("Alert2", c => c.Alert2(Color, Clip, Volume, 9, "src", "type", "name"), new { repeatsteps = 9, color = Color, clip = Clip, volume = Volume }),
            Row("Alert2MD", c => c.Alert2(Colors, Clip, Volumes, 9, "src", "type", "name"), new { repeatsteps = 9, color = Colors, clip = Clip, volume = Volumes }),
            Row("Jingle", c => c.Jingle(Color, Jingle, Volume, "src", "type", "name"), new { color = Color, clip = Jingle, volume = Volume }),
            Row("JingleMD", c => c.Jingle(Colors, Jingle, Volumes, "src", "type", "name"), new { color = Colors, clip = Jingle, volume = Volumes }),
            Row("JingleWithSolidColor", c => c.JingleWithSolidColor(Color, Jingle, Volume, "src", "type", "name"), new { color = Color, clip = Jingle, volume = Volume }),
            Row("JingleWithSolidColorMD", c => c.JingleWithSolidColor(Colors, Jingle, Volumes, "src", "type", "name"), new { color = Colors, clip = Jingle, volume = Volumes }),
            Row("JingleAndColor", c => c.JingleAndColor(Color, Jingle, Volume, "src", "type", "name"), new { color = Color, clip = Jingle, volume = Volume }),
            Row("JingleAndColorMD", c => c.JingleAndColor(Colors, Jingle, Volumes, "src", "type", "name"), new { color = Colors, clip = Jingle, volume = Volumes }),
            Row("Pulse", c => c.Pulse(Sequence, Color, "src", "type", "name"), new { color = Color, pulsesequence = Sequence }),
            Row("PulseMD", c => c.Pulse(Sequences, Colors, "src", "type", "name"), new { color = Colors, pulsesequence = Sequences }),
            Row("AlertAndReturn", c => c.AlertAndReturn(Color, Clip, Volume, "src", "type", "name"), new { color = Color, clip = Clip, volume = Volume }),
            Row("AlertAndReturnMD", c => c.AlertAndReturn(Colors, Clip, Volumes, "src", "type", "name"), new { color = Colors, clip = Clip, volume = Volumes }),
            Row("ColorWithFlash", c => c.ColorWithFlash(Color, Flash, "src", "type", "name"), new { color = Color, flash = Flash }),
            Row("ColorWithFlashMD", c => c.ColorWithFlash(Colors, Flashes, "src", "type", "name"), new { color = Colors, flash = Flashes }),
            Row("Blink", c => c.Blink(Color, 7, 8, "src", "type", "name"), new { color = Color, ontime = 7, offtime = 8 }),
            Row("BlinkMD", c => c.Blink(Colors, 7, 8, "src", "type", "name"), new { color = Colors, ontime = 7, offtime = 8 }),
            Row("StartNotification", c => c.StartNotification(Color, "src", "type", "name"), Color),
            Row("StopNotification", c => c.StopNotification("src", "type", "name"), ""),
            Row("Logout", c => c.Logout("src"), "#000000", "src", "", ""),
            Row("RegisterDataSource", c => c.RegisterDataSource(Source), Source, null, null, null),
            Row("CreateInitialPriority", c => c.CreateInitialPriority(Priority), Priority, null, null, null),
        };

        /// <summary>
        /// The one line the hub printed for a command, parsed.
        /// </summary>
        JsonElement Received(Action<WMCOPYDATAClient> send)
        {
            send(fixture.Client);
            // Waits up to two seconds for the hub's next line; a command that printed two lines
            // would leave one for the next test to read.
            string line = fixture.Hub.Next();
            Assert.NotNull(line);
            return JsonDocument.Parse(line).RootElement;
        }

        [Theory]
        [MemberData(nameof(Commands))]
        public void CommandReachesTheHub(string action, object send, object parameter, string[] fields)
        {
            JsonElement command = Received((Action<WMCOPYDATAClient>)send);

            Assert.Equal(action, command.GetProperty("action").GetString());
            Assert.Equal(fields[0], command.GetProperty("sender").GetString());
            Assert.Equal(fields[1], command.GetProperty("eventtype").GetString());
            Assert.Equal(fields[2], command.GetProperty("eventname").GetString());
            string sent = command.GetProperty("parameter").GetString();
            // Plain text parameters are compared exactly, without parsing.
            if (parameter is string text)
            {
                Assert.Equal(text, sent);
                return;
            }
            // The expected value is serialized with default settings, so names are the C# property
            // names; the sent parameter is itself a JSON string and is parsed again.
            JsonElement given = JsonDocument.Parse(JsonSerializer.Serialize(parameter)).RootElement;
            JsonElement parsed = JsonDocument.Parse(sent).RootElement;
            Assert.Equal(given.ValueKind, parsed.ValueKind);
            // Lists are compared as whole raw text, so element order, property order and
            // formatting must match the serializer's output.
            if (given.ValueKind == JsonValueKind.Array)
            {
                Assert.Equal(given.GetRawText(), parsed.GetRawText());
                return;
            }
            // Objects are checked from the expected side: the sent object may carry extra
            // properties, but each expected one must exist and match as raw text.
            foreach (JsonProperty property in given.EnumerateObject())
            {
                Assert.Equal(property.Value.GetRawText(), parsed.GetProperty(property.Name).GetRawText());
            }
        }

        [Fact]
        public void CapabilitiesCarryTheWindowHandle()
        {
            JsonElement request = Received(c => c.RequestCapabilities());
            Assert.Equal("Capabilities", request.GetProperty("action").GetString());
            // IntPtr.ToString prints the handle in decimal; zero would mean CreateWindowEx made no
            // window.
            string handle = fixture.Sdk.busylightHandler.usbHandler.WindowHandle.ToString();
            Assert.NotEqual("0", handle);
            Assert.Equal(handle, request.GetProperty("parameter").GetString());
        }
    }

    [Collection("Hub")]
    public class HubWatchTests
    {
        [Fact]
        public void CommandWithoutHubIsLost()
        {
            var client = new WMCOPYDATAClient(new SDK());
            // Sent before any hub runs; once the hub starts, its first line must be the Light, so
            // this Off was dropped rather than queued and replayed.
            client.Off("src", "type", "name");
            using (var hub = new Hub(client))
            {
                client.Light(BusylightColor.Red, "src", "type", "name");
                Assert.Contains("\"action\":\"Light\"", hub.Next());
            }
            client.Disconnect();
        }

        [Fact]
        public void HubChangedIsRaisedOnceWhenTheHubStartsAndNotAfterDisconnect()
        {
            var client = new WMCOPYDATAClient(new SDK());
            int raised = 0;
            // Interlocked keeps the count right if the event fires on another thread; the same
            // handler is added twice, yet the count must be exactly one.
            EventHandler handler = (sender, e) => Interlocked.Increment(ref raised);
            client.HubChanged += handler;
            client.HubChanged += handler;
            Assert.False(client.IsConnected);

            using (new Hub(client))
            {
                Assert.True(client.IsConnected);
                Assert.True(Hub.Until(() => raised > 0));
                // Gives any second raise time to appear while the hub keeps running.
                Thread.Sleep(1500);
                Assert.Equal(1, raised);
                client.Disconnect();
                Thread.Sleep(200);
            }
            // The hub was killed on leaving the block; two more seconds check that no raise
            // follows after Disconnect.
            Thread.Sleep(2000);
            Assert.Equal(1, raised);
        }
    }
}
