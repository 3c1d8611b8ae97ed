/*
 * Pairs a per-device color list with a per-device pulse-sequence list and nothing else.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubPulseDeviceParameter
    {
        public List<BusylightDeviceColor> color { get; set; }

        public List<DevicePulseSequence> pulsesequence { get; set; }
    }
}
