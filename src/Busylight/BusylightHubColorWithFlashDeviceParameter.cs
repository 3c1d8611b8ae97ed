/*
 * Holds two per-device color lists, one named color and one named flash, and nothing else.
 */
using System.Collections.Generic;

namespace Busylight
{
    internal class BusylightHubColorWithFlashDeviceParameter
    {
        public List<BusylightDeviceColor> color { get; set; }

        public List<BusylightDeviceColor> flash { get; set; }
    }
}
