/*
 * Describes a data source by its name and version, with a dictionary that maps keys to event
 * types, each holding event names and an alert-priority flag.
 */
using System.Collections.Generic;

namespace Busylight
{
    public class BusylightHubDataSourceParameter
    {
        public string DataSourceName { get; set; } = string.Empty;

        public string Version { get; set; } = string.Empty;

        /// <summary>
        /// The dictionary is created empty rather than null, as are both strings and the EventNames
        /// list.
        /// </summary>
        public Dictionary<string, BusylightEventType> eventnames { get; set; } = new Dictionary<string, BusylightEventType>();

    }

    public class BusylightEventType
    {
        public List<string> EventNames { get; set; } = new List<string>();
        public bool IsAlertPriority { get; set; } = false;

    }
}
