// Stand-in for the Geolocator plugin (Plugin.Geolocator, .Abstractions): the phone's position is the one the Device sets (`location <lat> <lon>`); setting it answers a waiting GetPositionAsync.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// Only latitude and longitude are kept. The plugin's Position also carries accuracy, altitude,
    /// heading, speed and a timestamp.
    /// </summary>
    public class Position
    {
        public Position() { }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// No constructor sets Position here, so it stays null. The plugin's class takes the position
    /// in its constructor.
    /// </summary>
    public class PositionEventArgs : EventArgs
    {
        public Position Position { get; private set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationEnabled { get; }
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
        Task<bool> StopListeningAsync();
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        sealed class DeviceGeolocator : IGeolocator
        {
            public bool IsGeolocationEnabled { get { return GeolocationEnabled; } }

            public double DesiredAccuracy { get; set; } = 100;

            // The current position at once; with none yet, the next one the Device sets, until the timeout (then TaskCanceledException).
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
            {
                if (!GeolocationEnabled)
                    return Task.FromException<Position>(new InvalidOperationException("Location services are turned off."));
                TaskCompletionSource<Position> next = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);
                Action<Position> handler = p => next.TrySetResult(p);
                lock (sync)
                {
                    if (position != null)
                        return Task.FromResult(Copy(position));
                    waiting += handler;
                }
                if (timeout.HasValue && timeout.Value > TimeSpan.Zero)
                {
                    CancellationTokenSource timer = new CancellationTokenSource(timeout.Value);
                    timer.Token.Register(() =>
                    {
                        lock (sync)
                            waiting -= handler;
                        next.TrySetCanceled();
                        timer.Dispose();
                    });
                }
                return next.Task;
            }

            public Task<bool> StopListeningAsync()
            {
                return Task.FromResult(true);
            }
        }

        static readonly object sync = new object();
        static readonly DeviceGeolocator current = new DeviceGeolocator();
        static Position position;
        static Action<Position> waiting;

        public static IGeolocator Current
        {
            get { return current; }
        }

        // Stand-in only: whether the phone's location services are on (the Device turns them off).
        public static bool GeolocationEnabled { get; set; } = true;

        // Stand-in only: the phone's position, set by the Device; setting it answers a waiting GetPositionAsync.
        public static Position CurrentPosition
        {
            get
            {
                lock (sync)
                    return position == null ? null : Copy(position);
            }
            set
            {
                Action<Position> told;
                lock (sync)
                {
                    position = value == null ? null : Copy(value);
                    told = waiting;
                    waiting = null;
                }
                if (value == null)
                    return;
                if (told != null)
                    told(Copy(value));
            }
        }

        static Position Copy(Position p)
        {
            return new Position(p.Latitude, p.Longitude);
        }
    }
}
