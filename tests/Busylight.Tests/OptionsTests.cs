/*
 * Checks the option helpers. Named colours are fresh objects on each read. Device colour and
 * volume lookups match ids exactly and take the first null or empty id as default. Option lists
 * built from colours or sequences plus volumes give every id their own or the default values and
 * reject duplicates, and the pulsing list gives each colour its own sequence with the default
 * last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Busylight;
using Xunit;

namespace BusylightTests
{
    public class OptionsTests
    {
        /// <summary>
        /// Builds distinct colours so order and identity checks can tell entries apart.
        /// </summary>
        static BusylightColor Rgb(int red, int green, int blue) =>
            new BusylightColor() { RedRgbValue = red, GreenRgbValue = green, BlueRgbValue = blue };

        [Theory]
        [InlineData("Red", "red: 255 green: 0 blue: 0")]
        [InlineData("Green", "red: 0 green: 255 blue: 0")]
        [InlineData("Blue", "red: 0 green: 0 blue: 255")]
        [InlineData("Yellow", "red: 255 green: 255 blue: 0")]
        [InlineData("Off", "red: 0 green: 0 blue: 0")]
        public void NamedColoursAreNewOnEveryRead(string name, string printed)
        {
            // Reads the static colour property of that name through reflection, so each call is a
            // fresh read.
            Func<BusylightColor> read = () => (BusylightColor)typeof(BusylightColor).GetProperty(name).GetValue(null);
            BusylightColor first = read();
            Assert.Equal(printed, first.ToString());
            // Changing the first copy must change neither the next read's identity nor its printed
            // values.
            first.RedRgbValue = 7;
            Assert.NotSame(first, read());
            Assert.Equal(printed, read().ToString());
        }

        [Fact]
        public void DeviceColourAndVolumeFindExactIdsAndTheFirstDefault()
        {
            var colors = new List<BusylightDeviceColor> {
                new BusylightDeviceColor() { uniqueid = "A", busylightColor = BusylightColor.Red },
                new BusylightDeviceColor() { uniqueid = null, busylightColor = BusylightColor.Blue },
                new BusylightDeviceColor() { uniqueid = "", busylightColor = BusylightColor.Green } };
            Assert.Same(colors[0].busylightColor, BusylightDeviceColor.FindDeviceColor("A", colors));
            // Id matching is case-sensitive, and a missing id gives null rather than the default.
            Assert.Null(BusylightDeviceColor.FindDeviceColor("a", colors));
            // The null-id entry wins over the empty-id one because it comes first.
            Assert.Same(colors[1].busylightColor, BusylightDeviceColor.FindDefaultColor(colors));
            // Compared by printed value, since Off is a new object on each read.
            Assert.Equal(BusylightColor.Off.ToString(), BusylightDeviceColor.FindDefaultColor(colors.Take(1).ToList()).ToString());

            var volumes = new List<BusylightDeviceVolume> {
                new BusylightDeviceVolume() { uniqueid = "A", busylightVolume = (BusylightVolume)3 },
                new BusylightDeviceVolume() { uniqueid = "", busylightVolume = (BusylightVolume)2 },
                new BusylightDeviceVolume() { uniqueid = null, busylightVolume = (BusylightVolume)1 } };
            Assert.Equal((BusylightVolume)3, BusylightDeviceVolume.FindDeviceVolume("A", volumes));
            // An absent id gives null.
            Assert.Null(BusylightDeviceVolume.FindDeviceVolume("B", volumes));
            // Here the empty-id entry precedes the null one, so volume 2 is the default.
            Assert.Equal((BusylightVolume)2, BusylightDeviceVolume.FindDefaultVolume(volumes));
            // Without a default entry the volume falls back to Mute.
            Assert.Equal(BusylightVolume.Mute, BusylightDeviceVolume.FindDefaultVolume(volumes.Take(1).ToList()));
        }

        static List<BusylightDeviceVolume> Volumes() => new List<BusylightDeviceVolume> {
            new BusylightDeviceVolume() { uniqueid = "B", busylightVolume = (BusylightVolume)2 },
            new BusylightDeviceVolume() { uniqueid = null, busylightVolume = (BusylightVolume)1 } };

        [Fact]
        public void ColourListGivesEachDeviceItsOwnOrTheDefaultValues()
        {
            BusylightColor red = BusylightColor.Red, yellow = BusylightColor.Yellow;
            var colors = new List<BusylightDeviceColor> {
                new BusylightDeviceColor() { uniqueid = "A", busylightColor = red },
                new BusylightDeviceColor() { uniqueid = "", busylightColor = yellow } };

            // Ids come from both lists, A from the colours and B from the volumes; the null and
            // empty defaults merge into one entry keyed by the empty string.
            Dictionary<string, BusylightOptions> options = BusylightDeviceOptions
                .CreateList(colors, (BusylightSoundClip)4, Volumes()).ToDictionary(o => o.uniqueid, o => o.busylightOptions);

            Assert.Equal(new[] { "", "A", "B" }, options.Keys.OrderBy(k => k));
            Assert.Same(red, options["A"].Color);
            // A has its own colour but no own volume, so it takes default volume 1; B is the
            // reverse.
            Assert.Equal((BusylightVolume)1, options["A"].Volume);
            Assert.Same(yellow, options["B"].Color);
            Assert.Equal((BusylightVolume)2, options["B"].Volume);
            Assert.Same(yellow, options[""].Color);
            Assert.Equal((BusylightVolume)1, options[""].Volume);
            Assert.All(options.Values, o => Assert.Equal((BusylightSoundClip)4, o.SoundClip));

            // A second entry for A makes CreateList itself throw ArgumentException.
            colors.Add(new BusylightDeviceColor() { uniqueid = "A", busylightColor = yellow });
            Assert.Throws<ArgumentException>(() => BusylightDeviceOptions.CreateList(colors, BusylightSoundClip.OpenOffice, Volumes()));
        }

        [Fact]
        public void SequenceListGivesEachDeviceItsOwnOrTheDefaultValues()
        {
            // Standard returns a new object on each read, so own and standard are distinct and
            // Assert.Same can tell them apart.
            PulseSequence own = PulseSequence.Standard, standard = PulseSequence.Standard;
            var sequences = new List<DevicePulseSequence> {
                new DevicePulseSequence() { uniqueid = "A", sequence = own },
                new DevicePulseSequence() { uniqueid = null, sequence = standard } };

            Dictionary<string, BusylightOptions> options = BusylightDeviceOptions
                .CreateList(sequences, (BusylightSoundClip)4, Volumes()).ToDictionary(o => o.uniqueid, o => o.busylightOptions);

            Assert.Equal(new[] { "", "A", "B" }, options.Keys.OrderBy(k => k));
            Assert.Same(own, options["A"].PulseSequence);
            Assert.Equal((BusylightVolume)1, options["A"].Volume);
            Assert.Same(standard, options["B"].PulseSequence);
            Assert.Equal((BusylightVolume)2, options["B"].Volume);
            Assert.Same(standard, options[""].PulseSequence);
            Assert.Equal((BusylightVolume)1, options[""].Volume);

            sequences.Add(new DevicePulseSequence() { uniqueid = "A", sequence = standard });
            Assert.Throws<ArgumentException>(() => BusylightDeviceOptions.CreateList(sequences, BusylightSoundClip.OpenOffice, Volumes()));
        }

        [Fact]
        public void PulsingListPutsEachColourOnItsOwnSequenceAndTheDefaultLast()
        {
            var colors = new List<BusylightDeviceColor> {
                new BusylightDeviceColor() { uniqueid = "A", busylightColor = Rgb(1, 2, 3) },
                new BusylightDeviceColor() { uniqueid = "", busylightColor = Rgb(4, 5, 6) },
                new BusylightDeviceColor() { uniqueid = "B", busylightColor = Rgb(7, 8, 9) } };

            List<BusylightDeviceOptions> options = BusylightDeviceOptions.CreatePulsingList(colors);

            // Entries with ids keep their list order, and the empty-id default is moved to the
            // end.
            Assert.Equal(new[] { "A", "B", "" }, options.Select(o => o.uniqueid));
            Assert.Equal(new[] { colors[0], colors[2], colors[1] }.Select(c => c.busylightColor), options.Select(o => o.busylightOptions.Color));
            Assert.All(options, o => Assert.Same(o.busylightOptions.Color, o.busylightOptions.PulseSequence.Color));
            // PulseSequence does not override equality, so Distinct counts objects: each option
            // has its own sequence.
            Assert.Equal(3, options.Select(o => o.busylightOptions.PulseSequence).Distinct().Count());
        }
    }
}
