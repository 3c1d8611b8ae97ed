/*
 * Holds an enabled flag, a sender, an event type, a list of event names and an alert-priority flag
 * that defaults to false.
 */
using System.Collections.Generic;

namespace Busylight
{
    public class BusylightHubPriorityParameter
    {
        public bool enabled { get; set; }

        public string sender { get; set; }

        public string eventtype { get; set; }

        public List<string> eventnames { get; set; } = new List<string>();
        public bool IsAlertPriority { get; set; } = false;
    }
}
