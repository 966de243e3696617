// Stand-in for Mono.Android's Android.Locations: Location keeps its values; LocationManager keeps its listeners and last locations, and the Device hands it locations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Criteria : Java.Lang.Object
    {
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Location[{0} {1:0.000000},{2:0.000000} acc={3} t={4}]", Provider, Latitude, Longitude, Accuracy, Time);
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";
        public const string ModeChangedAction = "android.location.MODE_CHANGED";

        sealed class Registration
        {
            internal ILocationListener Listener;
            internal string Provider; // null: any real provider (a Criteria request)
            internal Looper Looper;
        }

        readonly object sync = new object();
        readonly List<Registration> registrations = new List<Registration>();
        readonly Dictionary<string, Location> lastKnown = new Dictionary<string, Location>();

        public IList<string> AllProviders => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };

        /// <summary>
        /// Always true here; Android reflects the device's location setting.
        /// </summary>
        public bool IsLocationEnabled => true;

        public bool IsProviderEnabled(string provider)
        {
            // All three known providers count as enabled; Android checks each provider's own
            // setting.
            return AllProviders.Contains(provider);
        }

        public IList<string> GetProviders(bool enabledOnly)
        {
            return AllProviders.Where(p => !enabledOnly || IsProviderEnabled(p)).ToList();
        }

        public Location GetLastKnownLocation(string provider)
        {
            lock (sync)
            {
                if (provider == PassiveProvider)
                    return lastKnown.Values.OrderByDescending(l => l.Time).FirstOrDefault();
                Location location;
                return lastKnown.TryGetValue(provider, out location) ? location : null;
            }
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored, so every delivered location reaches the
            // listener; Android throttles updates by them.
            Register(new Registration { Listener = listener, Provider = provider });
        }

        public void RequestLocationUpdates(long minTime, float minDistance, Criteria criteria, ILocationListener listener, Looper looper)
        {
            // The criteria are ignored here; Android uses them to choose a provider.
            Register(new Registration { Listener = listener, Provider = null, Looper = looper });
        }

        void Register(Registration registration)
        {
            lock (sync)
            {
                registrations.RemoveAll(r => r.Listener == registration.Listener && r.Provider == registration.Provider);
                registrations.Add(registration);
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (sync)
            {
                registrations.RemoveAll(r => r.Listener == listener);
            }
        }

        // Stand-in only: the Device hands in a location (provider gps when unset). It becomes the provider's last
        // known location and goes to each listener of that provider, of a Criteria request, and of the passive provider.
        public void Deliver(Location location)
        {
            if (location.Provider == null)
                location.Provider = GpsProvider;
            List<Registration> targets;
            lock (sync)
            {
                lastKnown[location.Provider] = location;
                targets = registrations.Where(r => r.Provider == location.Provider || r.Provider == PassiveProvider
                                                   || (r.Provider == null && location.Provider != PassiveProvider)).ToList();
            }
            foreach (Registration r in targets)
            {
                ILocationListener listener = r.Listener;
                if (r.Looper != null)
                    r.Looper.Post(() => listener.OnLocationChanged(location));
                else
                    listener.OnLocationChanged(location);
            }
        }
    }

    public class Address : Java.Lang.Object
    {
        readonly System.Collections.Generic.Dictionary<int, string> lines = new System.Collections.Generic.Dictionary<int, string>();

        public Address(Java.Util.Locale locale) { Locale = locale; }

        public Java.Util.Locale Locale { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Always true, as is HasLongitude; Android reports true only after that coordinate has
        /// been set.
        /// </summary>
        public bool HasLatitude => true;
        public bool HasLongitude => true;
        public void SetAddressLine(int index, string line) { lines[index] = line; }
        public string GetAddressLine(int index) { return lines.TryGetValue(index, out var line) ? line : null; }
    }
}
