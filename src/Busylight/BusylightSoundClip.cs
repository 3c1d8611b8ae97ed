/*
 * Sound clip selection; OpenOffice is the only named value, zero.
 */
namespace Busylight
{
    public enum BusylightSoundClip
    {
        OpenOffice
    }
}
