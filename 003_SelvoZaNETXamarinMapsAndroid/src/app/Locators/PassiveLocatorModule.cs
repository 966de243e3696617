/*
 * Feeds the owning locator with positions from Android's passive provider, which reports fixes
 * that other apps request instead of asking for new ones. Activation seeds the position from the
 * last cached fix and then registers the listener. Each fix, from either path, goes through
 * setPosition, which stores it, matches it to a venue and forwards it to the master. Deactivation
 * unregisters the listener.
 */
using System;
using Java.Lang;
using Java.Util;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Esri.ArcGISRuntime.Geometry;
using Object = Java.Lang.Object;

namespace LabsFollowXamarin.Locators {

    class PassiveLocatorModule : LocatorModule {

        private LocationManager locman;
        private Location position;
        private PassiveLocatorListener listener;

        internal PassiveLocatorModule(Locator master) : base(master) {
           // A null service here is what is_available reports as unavailable.
           locman = (LocationManager) ctx.GetSystemService(Context.LocationService);
           listener = new PassiveLocatorListener(this);
        }


        public override bool is_available() {
           return locman != null;
        }

        public override bool activate() {
           getSetLastPosition();

           startListening();

           if (position != null) {
                Calendar timestamp = Calendar.Instance;
                timestamp.TimeInMillis = position.Time;
                LFLog.D("POSITION", "Last position: {0},{1} at {2} ", position.Longitude, position.Latitude, timestamp);
           }

           // Succeeds even when no cached fix exists; position then stays null until the first
           // update.
           return true;
        }

        public override void Deactivate() {
           stopListening();
        }

        public override LFLocation getLastPosition() {
            if (position != null) {
                // Built from the raw stored fix without the venue match, so callers get null
                // before any fix arrives.
                return new LFLocation(position.Longitude, position.Latitude, null, null, null, position.Time);
            }
            return null;
        }

        void startListening() {
           LFLog.D("PROVIDER", "Have provider passive? {0}", locman.IsProviderEnabled(LocationManager.PassiveProvider));
           // Zero minimum time and distance ask for every passive fix to be delivered.
           locman.RequestLocationUpdates(LocationManager.PassiveProvider, 0, 0, listener);
        }

        void stopListening() {
           // Works only because the same listener instance that was registered is kept in a field.
           locman.RemoveUpdates(listener);
        }

        void getSetLastPosition() {
           // Null when nothing is cached, which leaves the current position unchanged.
           Location last = locman.GetLastKnownLocation(LocationManager.PassiveProvider);
           if (last != null) {
                 position = last;
                 setPosition(position);
           }
        }

        internal void setPosition(Location position) {
            this.position = position;
            LFLog.D("LOC/NETGPS", "received loc updates from LOCMAN and provider {0}", position.Provider);
            string match = getVenueMatch(position);
            LFLog.D("LOC/NETGPS", "Matching coordinates to mapset: {0} ",  match);
            LFLocation mappedposition = new LFLocation(position, match);
            master.HandlePositionUpdate(mappedposition, this);
        }
    }
    
    /// <summary>
    /// Derives from Java.Lang.Object so Android can call this Java listener interface.
    /// </summary>
    class PassiveLocatorListener : Object, ILocationListener {
       private PassiveLocatorModule master;
       internal PassiveLocatorListener(PassiveLocatorModule master) {
           this.master = master;
       }

       public void OnProviderDisabled(string provider) { }

       public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras) { }

       public void OnLocationChanged(Location location) {
           LFLog.D("PROVIDER", "PASSIVE PROVIDER UPDATE: "+location);
           master.setPosition(location);
       }

       public void OnProviderEnabled(string provider) { }
    }
}
