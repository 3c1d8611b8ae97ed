/*
 * Creating one builds the handler, which creates a USB handler.
 */
namespace Busylight
{
    public class SDK
    {
        internal BusylightHandler busylightHandler;

        public SDK()
        {
            busylightHandler = new BusylightHandler();
        }
    }
}
