/*
 * Volume levels; Mute is the only named value, numbered zero.
 */
namespace Busylight
{
    public enum BusylightVolume
    {
        Mute
    }
}
