/*
 * Pairs a single color with a single pulse sequence.
 */
namespace Busylight
{
    internal class BusylightHubPulseParameter
    {
        public BusylightColor color { get; set; }

        public PulseSequence pulsesequence { get; set; }
    }
}
