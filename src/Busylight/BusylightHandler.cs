/*
 * Owns the USB handler, creating it when this handler is built.
 */
namespace Busylight
{
    internal class BusylightHandler
    {
        internal UsbHandler usbHandler;

        internal BusylightHandler()
        {
            usbHandler = new UsbHandler();
        }
    }
}
