/*
 * Holds a repeatsteps byte, per-device color and volume lists, and one sound clip shared by all
 * the devices.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubAlert2DeviceParameter
    {
        public byte repeatsteps { get; set; }

        public List<BusylightDeviceColor> color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public List<BusylightDeviceVolume> volume { get; set; }
    }
}
