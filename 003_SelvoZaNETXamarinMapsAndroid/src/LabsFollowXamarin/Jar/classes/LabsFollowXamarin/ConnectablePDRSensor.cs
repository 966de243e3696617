using System;
using Android.Content;
using Android.Hardware;
using LabsFollowXamarin.pdr;

namespace LabsFollowXamarin
{
  class ConnectablePDRSensor : PDRSensor
  {
    private Locator master;

    internal ConnectablePDRSensor(Locator locator) : base(locator.ctx)
		{

		}

    internal void activate()
    {
      enable();
      this.StartSensors();
    }

    internal void deactivate()
    {
      Disable();
    }

    internal bool IsRunning()
    {
      return running;
    }

    internal void resetStartPoint()//implementation shall record current estimates as a reset for later measurements
    {
      eraseDataAll();
    }

    internal void resetStartPoint(long timestamp)
    {
			eraseDataBefore(timestamp);
		}

		//implmentation shall return the current estimated position delta to the origin vector as per last reset
		internal PositionDelta getSince(long timestamp)
    {
      Tuple<double,double> est = getMotionHistoryEffect(timestamp);
      return new PositionDelta(est.Item1,est.Item2, getBalancedBearing());
    }
  }
}
