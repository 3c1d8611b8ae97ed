/*
 * Holds two single colors, named color and flash, and no other settings.
 */
namespace Busylight
{
    internal class BusylightHubColorWithFlashParameter
    {
        public BusylightColor color { get; set; }

        public BusylightColor flash { get; set; }
    }
}
