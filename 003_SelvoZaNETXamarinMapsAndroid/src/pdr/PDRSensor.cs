using System;
using System.Collections.Generic;
using Android.Content;
using Android.Hardware;
using Android.OS;

namespace LabsFollowXamarin.pdr
{
    /// <summary>
    /// Pedestrian dead reckoning: each step from the step detector is a stride along the balanced compass bearing.
    /// The strides are kept as a motion history (elapsed-realtime millis, meters east, meters north), so that the
    /// shift since a time can be summed.
    /// </summary>
    public class PDRSensor : Java.Lang.Object, ISensorEventListener
    {
        protected static readonly double STEP_LENGTH = 0.7; // meters per step
        /// <summary>
        /// A new reading moves the bearing vector a fifth of the way toward it: from 0 degrees, a
        /// reading of 90 gives east 0.2 and north 0.8.
        /// </summary>
        static readonly double BEARING_WEIGHT = 0.2; // weight of a new compass reading in the balanced bearing

        protected readonly Context ctx;
        readonly SensorManager sensorman;
        readonly object sync = new object();
        readonly List<Tuple<long, double, double>> history = new List<Tuple<long, double, double>>();

        protected bool enabled;
        protected bool running;

        // balanced bearing, kept as a unit vector so that 359 and 1 degrees average to 0
        double bearingEast;
        double bearingNorth;
        bool hasBearing;

        public PDRSensor(Context ctx)
        {
            this.ctx = ctx;
            sensorman = (SensorManager)ctx.GetSystemService(Context.SensorService);
        }

        protected void enable()
        {
            enabled = true;
        }

        protected void StartSensors()
        {
            // Does nothing until enable() has been called, and does nothing once running, so the
            // listeners are never registered twice.
            if (!enabled || running || sensorman == null)
            {
                return;
            }
            Sensor steps = sensorman.GetDefaultSensor(SensorType.StepDetector);
            Sensor compass = sensorman.GetDefaultSensor(SensorType.Orientation);
            // Both sensors are needed; if either is missing, nothing is registered and running
            // stays false.
            if (steps == null || compass == null)
            {
                LFLog.W("LOCATOR/PDR", "No step detector or compass on this device");
                return;
            }
            sensorman.RegisterListener(this, steps, SensorDelay.Normal);
            sensorman.RegisterListener(this, compass, SensorDelay.Normal);
            running = true;
        }

        protected void Disable()
        {
            if (sensorman != null)
            {
                sensorman.UnregisterListener(this);
            }
            running = false;
            enabled = false;
        }

        protected void eraseDataAll()
        {
            lock (sync)
            {
                history.Clear();
            }
        }

        protected void eraseDataBefore(long timestamp)
        {
            lock (sync)
            {
                // Strictly older steps go; a step at exactly the timestamp stays, matching the >=
                // test in getMotionHistoryEffect.
                history.RemoveAll(step => step.Item1 < timestamp);
            }
        }

        /// <summary>
        /// Meters east and north walked since the given elapsed-realtime millis.
        /// </summary>
        protected Tuple<double, double> getMotionHistoryEffect(long timestamp)
        {
            double east = 0;
            double north = 0;
            lock (sync)
            {
                foreach (Tuple<long, double, double> step in history)
                {
                    if (step.Item1 >= timestamp)
                    {
                        east += step.Item2;
                        north += step.Item3;
                    }
                }
            }
            return new Tuple<double, double>(east, north);
        }

        /// <summary>
        /// Smoothed compass bearing in degrees clockwise from north (0 while no reading came).
        /// </summary>
        protected double getBalancedBearing()
        {
            lock (sync)
            {
                if (!hasBearing)
                {
                    return 0;
                }
                // Atan2 takes east first so the angle runs clockwise from north: the vector (east
                // 1, north 0) gives 90. Only the direction counts, so the shorter vector left by
                // averaging distant readings is fine.
                double degrees = Math.Atan2(bearingEast, bearingNorth) * 180.0 / Math.PI;
                // Maps the (-180, 180] range of Atan2 to [0, 360): -90 becomes 270.
                return (degrees + 360.0) % 360.0;
            }
        }

        public void OnSensorChanged(SensorEvent e)
        {
            lock (sync)
            {
                if (e.Sensor.Type == SensorType.Orientation && e.Values.Count > 0)
                {
                    double radians = e.Values[0] * Math.PI / 180.0;
                    // The first reading gets full weight so the vector starts at it rather than
                    // being pulled from (0, 0).
                    double weight = hasBearing ? BEARING_WEIGHT : 1.0;
                    bearingEast += weight * (Math.Sin(radians) - bearingEast);
                    bearingNorth += weight * (Math.Cos(radians) - bearingNorth);
                    hasBearing = true;
                }
                else if (e.Sensor.Type == SensorType.StepDetector && hasBearing)
                {
                    // The nested lock on sync is re-entrant on the same thread. A bearing of 90
                    // gives a stride of 0.7 m east and 0 north. Steps that come before any compass
                    // reading are dropped.
                    double radians = getBalancedBearing() * Math.PI / 180.0;
                    history.Add(new Tuple<long, double, double>(SystemClock.ElapsedRealtime(),
                                                                STEP_LENGTH * Math.Sin(radians),
                                                                STEP_LENGTH * Math.Cos(radians)));
                }
            }
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }
    }
}
