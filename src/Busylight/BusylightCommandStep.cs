/*
 * Plain settable data for one command step: byte-sized timing, sequencing and audio values plus a
 * color, with no validation or behavior of its own.
 */
namespace Busylight
{
    class BusylightCommandStep
    {
        public byte NextStep
        {
            get;
            set;
        }

        public byte RepeatInterval
        {
            get;
            set;
        }

        public BusylightColor Color
        {
            get;
            set;
        }

        public byte OnTimeSteps
        {
            get;
            set;
        }

        public byte OffTimeSteps
        {
            get;
            set;
        }

        public byte AudioByte
        {
            get;
            set;
        }

    }
}
