/*
 * Pairs one color with ontime and offtime bytes, each in the range 0 to 255.
 */
namespace Busylight
{
    internal class BusylightHubBlinkParameter
    {
        public BusylightColor color { get; set; }

        public byte ontime { get; set; }

        public byte offtime { get; set; }
    }
}
