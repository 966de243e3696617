/*
 * Implements the Java IMonitorNotifier interface and re-raises each callback as a C# event
 * carrying the region, so C# code can subscribe instead of implementing the interface.
 */
using System;

using AltBeaconOrg.BoundBeacon;

namespace BrateFen.Droid
{
	// The beacon manager's monitoring callbacks (entering, leaving a region, its state) as events.
	public class MonitorNotifier : Java.Lang.Object, IMonitorNotifier
	{
		public event EventHandler<MonitorEventArgs> EnterRegionComplete;
		public event EventHandler<MonitorEventArgs> ExitRegionComplete;
		public event EventHandler<MonitorEventArgs> DetermineStateForRegionComplete;

		public void DidDetermineStateForRegion(int state, AltBeaconOrg.BoundBeacon.Region region)
		{
			// Only the state callback fills State; the enter and exit events leave it at its
			// default.
			DetermineStateForRegionComplete?.Invoke(this, new MonitorEventArgs { Region = region, State = state });
		}

		public void DidEnterRegion(AltBeaconOrg.BoundBeacon.Region region)
		{
			EnterRegionComplete?.Invoke(this, new MonitorEventArgs { Region = region });
		}

		public void DidExitRegion(AltBeaconOrg.BoundBeacon.Region region)
		{
			ExitRegionComplete?.Invoke(this, new MonitorEventArgs { Region = region });
		}
	}
}
