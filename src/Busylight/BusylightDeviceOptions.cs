/*
 * Merges per-device color or pulse-sequence settings with per-device volumes into one options
 * entry per device id, plus one default entry keyed by the empty string. A device's own values are
 * used where given, and gaps are filled from the defaults that the color, sequence and volume
 * helpers find. The shared sound clip goes into every entry. The default entry is built after all
 * id-specific entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Busylight
{
    /// <summary>
    /// Links a device id to the options built for it; an empty id marks the entry built purely from
    /// defaults.
    /// </summary>
    class BusylightDeviceOptions
    {
        internal string uniqueid { get; set; }
        internal BusylightOptions busylightOptions {get; set;}

        /// <summary>
        /// Color entries decide the first set of devices, and volume entries add the rest with the
        /// default color. For example, colors {A: Red, "": Blue} and volumes {B: v1} give A with
        /// Red and Mute, B with Blue and v1, and "" with Blue and Mute.
        /// </summary>
        internal static List<BusylightDeviceOptions> CreateList(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes)
        {
            Dictionary<string, BusylightDeviceOptions> options = new Dictionary<string, BusylightDeviceOptions>();

            BusylightColor defaultColor = BusylightDeviceColor.FindDefaultColor(colors);
            BusylightVolume defaultVolume = BusylightDeviceVolume.FindDefaultVolume(volumes);

            foreach (BusylightDeviceColor bdc in colors)
            {
                if (!string.IsNullOrEmpty(bdc.uniqueid))
                {
                    BusylightVolume? bv = BusylightDeviceVolume.FindDeviceVolume(bdc.uniqueid, volumes);
                    if (!bv.HasValue)
                    {
                        bv = defaultVolume;    // if the volume is not set, use the default volume
                    }

                    BusylightDeviceOptions bdo = new BusylightDeviceOptions(){ uniqueid = bdc.uniqueid, 
                                                                               busylightOptions = new BusylightOptions(bdc.busylightColor, clip, bv.Value) };
                    // Dictionary.Add throws ArgumentException if colors repeats a non-empty id.
                    options.Add(bdc.uniqueid, bdo);
                }
            }

            foreach (BusylightDeviceVolume bdv in volumes)
            {
                if (!string.IsNullOrEmpty(bdv.uniqueid))
                {
                    // An id that already has a color entry took its volume from the first matching
                    // volume entry above, so it is skipped here; a repeated volume id is also
                    // skipped after its first entry.
                    if (!options.ContainsKey(bdv.uniqueid))
                    {
                        BusylightDeviceOptions bdo = new BusylightDeviceOptions()
                        {
                            uniqueid = bdv.uniqueid,
                            busylightOptions = new BusylightOptions(defaultColor, clip, bdv.busylightVolume)
                        };
                        options.Add(bdv.uniqueid,bdo);
                    }
                }
            }

            BusylightDeviceOptions defaultDevice = new BusylightDeviceOptions(){uniqueid = string.Empty,
                                                         busylightOptions = new BusylightOptions(defaultColor, clip, defaultVolume)};
            // The loops above skip empty ids, so the empty key is still free and this Add cannot
            // clash.
            options.Add(string.Empty, defaultDevice);

            // The order of the returned list follows Dictionary enumeration, which .NET does not
            // guarantee.
            return options.Values.ToList();

        }

        /// <summary>
        /// Works like the color overload, but pulse sequences take the place of colors; a repeated
        /// non-empty sequence id also makes Add throw.
        /// </summary>
        internal static List<BusylightDeviceOptions> CreateList(List<DevicePulseSequence> sequences, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes)
        {
            Dictionary<string, BusylightDeviceOptions> options = new Dictionary<string, BusylightDeviceOptions>();

            PulseSequence defaultPulseSequence = DevicePulseSequence.FindDefaultSequence(sequences);
            BusylightVolume defaultVolume = BusylightDeviceVolume.FindDefaultVolume(volumes);

            foreach (DevicePulseSequence dps in sequences)
            {
                if (!string.IsNullOrEmpty(dps.uniqueid))
                {
                    BusylightVolume? bv = BusylightDeviceVolume.FindDeviceVolume(dps.uniqueid, volumes);
                    if (!bv.HasValue)
                    {
                        bv = defaultVolume;    // if the volume is not set, use the default volume
                    }

                    BusylightDeviceOptions bdo = new BusylightDeviceOptions()
                    {
                        uniqueid = dps.uniqueid,
                        busylightOptions = new BusylightOptions(dps.sequence, clip, bv.Value)
                    };
                    options.Add(dps.uniqueid, bdo);
                }
            }

            foreach (BusylightDeviceVolume bdv in volumes)
            {
                // Both checks are folded into one condition here, with the same effect as the
                // nested checks in the color overload.
                if (!string.IsNullOrEmpty(bdv.uniqueid) && !options.ContainsKey(bdv.uniqueid))
                {
                    BusylightDeviceOptions bdo = new BusylightDeviceOptions()
                    {
                        uniqueid = bdv.uniqueid,
                        busylightOptions = new BusylightOptions(defaultPulseSequence, clip, bdv.busylightVolume)
                    };
                    options.Add(bdv.uniqueid, bdo);
                }
            }

            BusylightDeviceOptions defaultDevice = new BusylightDeviceOptions()
            {
                uniqueid = string.Empty,
                busylightOptions = new BusylightOptions(defaultPulseSequence, clip, defaultVolume)
            };
            options.Add(string.Empty, defaultDevice);

            return options.Values.ToList();

        }

        /// <summary>
        /// Collects entries in a plain list rather than a dictionary, so repeated ids are kept
        /// rather than rejected. Each entry starts from PulseSequence.Standard and then has the
        /// device's color assigned to Color; no clip or volume is supplied.
        /// </summary>
        internal static List<BusylightDeviceOptions> CreatePulsingList(List<BusylightDeviceColor> colors)
        {
            List<BusylightDeviceOptions> options = new List<BusylightDeviceOptions>();
            BusylightColor defaultColor = BusylightDeviceColor.FindDefaultColor(colors);

            foreach (BusylightDeviceColor bdc in colors)
            {
                if (!string.IsNullOrEmpty(bdc.uniqueid))
                {
                    // build an option
                    BusylightOptions bo = new BusylightOptions(PulseSequence.Standard);
                    bo.Color = bdc.busylightColor;
                    BusylightDeviceOptions buddo = new BusylightDeviceOptions(){uniqueid = bdc.uniqueid, busylightOptions = bo};
                    options.Add(buddo);
                }
            }

            // The default entry is appended last and takes the default color, which is Off when
            // colors has no empty-id entry.
            BusylightDeviceOptions bdo = new BusylightDeviceOptions(){uniqueid = string.Empty, busylightOptions = new BusylightOptions(PulseSequence.Standard)};
            bdo.busylightOptions.Color = defaultColor;
            options.Add(bdo);

            return options;
        }

    }
}
