using System.Collections.Generic;

namespace Busylight
{
    public class DevicePulseSequence
    {
        public string uniqueid { get; set; }
        public PulseSequence sequence { get; set; }

        /// <summary>
        /// Takes the sequence of the first entry with a null or empty id, and returns the standard
        /// sequence when there is none.
        /// </summary>
        internal static PulseSequence FindDefaultSequence(List<DevicePulseSequence> sequences)
        {
            PulseSequence ps = PulseSequence.Standard;
            foreach (DevicePulseSequence dps in sequences)
            {
                if (string.IsNullOrEmpty(dps.uniqueid))
                {
                    ps = dps.sequence;
                    break;
                }
            }
            return ps;
        }
    }
}
