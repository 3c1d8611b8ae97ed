/*
 * Holds a repeatsteps byte with a single color, sound clip and volume, which are the same fields
 * as BusylightHubAlert2Parameter.
 */
namespace Busylight
{
    internal class BusylightHubAlertSpecificTimeParameter
    {
        public byte repeatsteps { get; set; }

        public BusylightColor color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public BusylightVolume volume { get; set; }
    }
}
