/*
 * Pairs a device's unique id with the colour chosen for it.
 */
namespace Busylight
{
    public interface iBusylightDeviceColor
    {
        string uniqueid { get; set; }

        BusylightColor busylightColor { get; set; }
    }
}
