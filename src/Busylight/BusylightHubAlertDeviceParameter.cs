/*
 * Groups per-device lists of colors, volumes and pulse sequences with one shared sound clip, and
 * has no repeatsteps value.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubAlertDeviceParameter
    {
        public List<BusylightDeviceColor> color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public List<BusylightDeviceVolume> volume { get; set; }

        public List<DevicePulseSequence> pulseSequence { get; set; }
    }
}
