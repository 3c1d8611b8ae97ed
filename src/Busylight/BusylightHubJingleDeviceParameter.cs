/*
 * Pairs per-device color and volume lists with one jingle clip, where the alert parameters take a
 * sound clip instead.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubJingleDeviceParameter
    {
        public List<BusylightDeviceColor> color { get; set; }

        public BusylightJingleClip clip { get; set; }

        public List<BusylightDeviceVolume> volume { get; set; }
    }
}
