/*
 * Pairs device ids with volumes and finds either a device's volume or the default volume, which
 * comes from the first entry whose id is null or empty.
 */
using System.Collections.Generic;

namespace Busylight
{
	public class BusylightDeviceVolume
	{
		public string uniqueid { get; set; }
		public BusylightVolume busylightVolume { get; set; }

		/// <summary>
		/// Returns a nullable so callers can tell a missing entry for this id apart from a stored
		/// volume.
		/// </summary>
		internal static BusylightVolume? FindDeviceVolume(string uniqueid, List<BusylightDeviceVolume> volumes)
		{
			BusylightVolume? bv = null;
			foreach (BusylightDeviceVolume bdv in volumes)
			{
				if (bdv.uniqueid == uniqueid)
				{
					bv = bdv.busylightVolume;
					break;
				}
			}
			return bv;
		}

		internal static BusylightVolume FindDefaultVolume(List<BusylightDeviceVolume> volumes)
		{
			// Falls back to Mute when the list has no default entry.
			BusylightVolume bv = BusylightVolume.Mute;
			foreach (BusylightDeviceVolume bdv in volumes)
			{
				if (string.IsNullOrEmpty(bdv.uniqueid))
				{
					bv = bdv.busylightVolume;
					break;
				}
			}
			return bv;
		}

	}
}
