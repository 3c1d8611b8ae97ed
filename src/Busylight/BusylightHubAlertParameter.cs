/*
 * Holds one color, one sound clip, one volume and one pulse sequence, each a single value rather
 * than a per-device list.
 */
namespace Busylight
{
    internal class BusylightHubAlertParameter
    {
        public BusylightColor color { get; set; }

        public BusylightSoundClip clip { get; set; }

        public BusylightVolume volume { get; set; }

        public PulseSequence pulseSequence { get; set; }
    }
}
