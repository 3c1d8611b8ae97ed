/*
 * Pairs device ids with colors and finds either a device's color or the default color, which comes
 * from the first entry whose id is null or empty.
 */
using System.Collections.Generic;

namespace Busylight
{
	public class BusylightDeviceColor : iBusylightDeviceColor
	{
		public string uniqueid { get; set; }
        public BusylightColor busylightColor { get; set; }

		internal static BusylightColor FindDeviceColor(string uniqueid, List<BusylightDeviceColor> colors)
		{
			// Stays null when no id matches, so callers must handle a null result.
			BusylightColor b = null;
			foreach (BusylightDeviceColor bdc in colors)
			{
				if (bdc.uniqueid == uniqueid)
				{
					b = bdc.busylightColor;
					break;
				}
			}
			return b;
		}

		internal static BusylightColor FindDefaultColor(List<BusylightDeviceColor> colors)
		{
			// Falls back to Off when the list has no default entry.
			BusylightColor b = BusylightColor.Off;
			foreach (BusylightDeviceColor bdc in colors)
			{
				if (string.IsNullOrEmpty(bdc.uniqueid))
				{
					b = bdc.busylightColor;
					break;
				}
			}
			return b;
		}
	}
}
