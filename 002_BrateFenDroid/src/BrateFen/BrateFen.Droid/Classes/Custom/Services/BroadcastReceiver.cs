/*
 * Turns the AltBeacon library's Java-side ranging callback into a .NET event. RangeNotifier
 * receives each ranging result and raises DidRangeBeaconsInRegionComplete with the beacons and
 * region packed into RangeEventArgs. MonitorEventArgs carries a region and an integer state for
 * the monitoring handlers.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using AltBeaconOrg.BoundBeacon;

namespace BrateFen.Droid
{
	public class RangeEventArgs : EventArgs
	{
		public AltBeaconOrg.BoundBeacon.Region Region { get; set; }
		public System.Collections.Generic.ICollection<AltBeaconOrg.BoundBeacon.Beacon> Beacons { get; set; }
	}

	public class RangeNotifier : Java.Lang.Object,  IRangeNotifier
	{
		public event EventHandler<RangeEventArgs> DidRangeBeaconsInRegionComplete;

		public void DidRangeBeaconsInRegion(System.Collections.Generic.ICollection<AltBeaconOrg.BoundBeacon.Beacon> beacons, AltBeaconOrg.BoundBeacon.Region region)
		{
			OnDidRangeBeaconsInRegion(beacons, region);
		}

		private void OnDidRangeBeaconsInRegion(System.Collections.Generic.ICollection<AltBeaconOrg.BoundBeacon.Beacon> beacons, AltBeaconOrg.BoundBeacon.Region region)
		{
			// With no subscriber the ranging result is dropped. The service attaches its handler
			// only after its beacon configuration loads.
			if (DidRangeBeaconsInRegionComplete != null)
				DidRangeBeaconsInRegionComplete(this, new RangeEventArgs { Beacons = beacons, Region = region });
		}
	}

	public class MonitorEventArgs : EventArgs
	{
		public AltBeaconOrg.BoundBeacon.Region Region { get; set; }
		public int State { get; set; }
	}
}
