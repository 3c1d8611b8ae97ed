/*
 * Bundles the color, volume, sound clip and pulse sequence settings. Each of the four constructors
 * fills a different subset of these fields and leaves the rest at their defaults. The Color setter
 * also writes the new color into the pulse sequence.
 */
namespace Busylight
{   
    internal class BusylightOptions
    {
        /// <summary>
        /// Builds a new instance on every read, with color Off, clip OpenOffice and volume Mute, so
        /// a caller can change the result without affecting other callers.
        /// </summary>
        public static BusylightOptions Off => new BusylightOptions(BusylightColor.Off, BusylightSoundClip.OpenOffice, BusylightVolume.Mute);

        BusylightColor color;
        BusylightVolume volume;
        BusylightSoundClip soundClip;
        PulseSequence pulseSequence;

        public BusylightColor Color
        {
            get { return color;  }
            // Setting Color overwrites the pulse sequence's own color, so a sequence passed to a
            // constructor loses its color once Color is assigned.
            set { color = value;
                pulseSequence.Color = value;
            }
        }

        public BusylightVolume Volume { get { return volume; } set { volume = value; } }
        public BusylightSoundClip SoundClip { get { return soundClip; } set { soundClip = value; } }
        public PulseSequence PulseSequence { get { return pulseSequence; } set { pulseSequence = value; } }

        /// <summary>
        /// Leaves pulseSequence at its default and sets a fixed color of blue 100, red 0 and green
        /// 0.
        /// </summary>
        public BusylightOptions(BusylightSoundClip clip, BusylightVolume volume)
        {
            this.volume =volume;
            this.color = new BusylightColor() { BlueRgbValue = 100, RedRgbValue = 0, GreenRgbValue = 0 };
            this.soundClip = clip;
        }

        public BusylightOptions(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume)
        {
            this.color = color; this.soundClip = clip; this.volume = volume;
        }

        /// <summary>
        /// Sets only the pulse sequence, so color, volume and clip keep their default values.
        /// </summary>
        public BusylightOptions(PulseSequence pulseSequence)
        {
            this.pulseSequence = pulseSequence;
        }

        /// <summary>
        /// Sets everything except color, which stays at its default while the sequence holds its
        /// own Color.
        /// </summary>
        public BusylightOptions(PulseSequence pulseSequence, BusylightSoundClip clip, BusylightVolume volume)
        {
            this.pulseSequence = pulseSequence;
            this.soundClip = clip;
            this.volume = volume;
        }
    }
}
