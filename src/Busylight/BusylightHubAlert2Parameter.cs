/*
 * Holds a single color, sound clip and volume plus a repeatsteps byte, with no per-device lists.
 */
namespace Busylight
{
    internal class BusylightHubAlert2Parameter
    {
        public byte repeatsteps { get; set; }

        public BusylightColor color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public BusylightVolume volume { get; set; }
    }
}
