/*
 * Holds one color, one jingle clip and one volume, with no per-device lists.
 */
namespace Busylight
{
    internal class BusylightHubJingleParameter
    {
        public BusylightColor color { get; set; }

        public BusylightJingleClip clip { get; set; }

        public BusylightVolume volume { get; set; }
    }
}
