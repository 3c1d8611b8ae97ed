/*
 * Pairs a per-device color list with one ontime byte and one offtime byte, each in the range 0 to
 * 255.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubBlinkDeviceParameter
    {
        public List<BusylightDeviceColor> color { get; set; }

        public byte ontime { get; set; }

        public byte offtime { get; set; }
    }
}
