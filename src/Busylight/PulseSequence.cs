namespace Busylight
{
    public class PulseSequence
    {
        public BusylightColor Color { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so setting the colour of one sequence never alters
        /// the next Standard.
        /// </summary>
        public static PulseSequence Standard
        {
            get
            {
                return new PulseSequence();
            }
        }
    }
}
