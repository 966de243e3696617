// Stand-in for Mono.Android's Android.Hardware: the phone's sensors; SensorManager keeps its listeners (no readings come).
using System.Collections.Generic;
using System.Linq;

namespace Android.Hardware
{
    public enum SensorType
    {
        Orientation,
        StepDetector
    }

    public enum SensorDelay
    {
        Normal
    }

    public enum SensorStatus
    {
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        public Sensor Sensor { get; }

        public IList<float> Values { get; }
    }

    public class SensorManager : Java.Lang.Object
    {
        readonly Dictionary<SensorType, Sensor> sensors = new Dictionary<SensorType, Sensor>();
        readonly List<KeyValuePair<ISensorEventListener, Sensor>> listeners = new List<KeyValuePair<ISensorEventListener, Sensor>>();

        public Sensor GetDefaultSensor(SensorType type)
        {
            lock (sensors)
            {
                Sensor sensor;
                // Any type yields a sensor here, made on first request; Android returns null when
                // the device has no such sensor.
                if (!sensors.TryGetValue(type, out sensor))
                {
                    sensor = new Sensor(type);
                    sensors.Add(type, sensor);
                }
                return sensor;
            }
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriod)
        {
            lock (listeners)
            {
                listeners.Add(new KeyValuePair<ISensorEventListener, Sensor>(listener, sensor));
            }
            // Always true and the sampling period is ignored; Android returns false when the
            // listener cannot be registered.
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (listeners)
            {
                listeners.RemoveAll(l => l.Key == listener);
            }
        }
    }
}
