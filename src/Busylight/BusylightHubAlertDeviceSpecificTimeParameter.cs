/*
 * Has the same fields as the per-device Alert2 parameters: a repeatsteps byte, per-device color
 * and volume lists, and one clip.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubAlertDeviceSpecificTimeParameter
    {
        public byte repeatsteps { get; set; }

        public List<BusylightDeviceColor> color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public List<BusylightDeviceVolume> volume { get; set; }
    }
}
