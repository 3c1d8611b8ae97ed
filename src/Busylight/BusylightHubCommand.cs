/*
 * Holds a command as five strings: action, sender, event type, event name and a parameter that is
 * kept as text rather than a typed object.
 */
namespace Busylight
{
    internal class BusylightHubCommand
    {
        public string action { get; set; }

        public string sender { get; set; }

        public string eventtype { get; set; }

        public string eventname { get; set; }

        public string parameter { get; set; }
    }
}
