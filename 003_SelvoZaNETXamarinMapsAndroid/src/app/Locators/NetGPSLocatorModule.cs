/*
 * Feeds Android LocationManager fixes to the master Locator, tagging each with the id of the first
 * venue boundary that contains it. activate starts a dedicated HandlerThread and requests updates
 * with zero time and distance thresholds and default Criteria on that thread's looper. The
 * listener therefore runs there and calls setPosition, which forwards the fix and stores it as
 * latest. forceUpdatePosition instead picks the newest last-known fix among enabled providers and
 * forwards it without storing it. PositionUpdater wraps a Timer that can run that forced update
 * periodically. Deactivate removes the listener and quits the thread.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Esri.ArcGISRuntime.Geometry;
using Java.Util;

namespace LabsFollowXamarin.Locators {
    class NetGPSLocatorModule : LocatorModule {
        LocationManager locman;
        /// <summary>
        /// Set only by setPosition; forced updates do not change it.
        /// </summary>
        LFLocation latest;
        NetGPSLocatorListener listener;
        PositionUpdater updater;
        HandlerThread updatehandler;

        sealed class NetGPSLocatorListener : Java.Lang.Object, ILocationListener {
            private NetGPSLocatorModule master;

            internal NetGPSLocatorListener(NetGPSLocatorModule master) {
                this.master = master;
            }

            public void OnLocationChanged(Location location) {
                master.setPosition(location);
            }

            public void OnProviderEnabled(String s) {
                LFLog.D("LOC/NETGPS", "PROVIDERS: enabled {0}", s);
            }

            public void OnProviderDisabled(String s) {
                LFLog.D("LOC/NETGPS", "PROVIDERS: disabled {0}", s);
            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras) {
            }
        }

        /// <summary>
        /// Timer task whose every run performs one forced position update.
        /// </summary>
        class PositionUpdaterTask : TimerTask {
            private NetGPSLocatorModule master;

            internal PositionUpdaterTask(NetGPSLocatorModule master) {
                this.master = master;
            }

            public override void Run() {
                master.forceUpdatePosition();
            }
        }

        class PositionUpdater {
            Timer controller;
            TimerTask task;

            public PositionUpdater(NetGPSLocatorModule master) {
                controller = new Timer();
                task = new PositionUpdaterTask(master);
            }

            public void start() {
                // First run after 2000 ms, then every 5000 ms at a fixed rate, so runs delayed by
                // a slow task are caught up.
                controller.ScheduleAtFixedRate(task, 2000, 5000);
            }

            /// <summary>
            /// A cancelled java.util.Timer cannot schedule again, so after stop this updater cannot
            /// be restarted.
            /// </summary>
            public void stop() {
                controller.Purge();
                controller.Cancel();
            }
        }

        internal NetGPSLocatorModule(Locator master) : base(master) {
            locman = (LocationManager)ctx.GetSystemService(Context.LocationService);
            listener = new NetGPSLocatorListener(this);
        }


        /// <summary>
        /// Always reports true, even when is_available would be false, and bypasses the base
        /// failstate handling.
        /// </summary>
        public override bool activate() {
            startListening();
            return true;
        }

        void startListening() {
            updatehandler = new HandlerThread("lfnetgps");
            updatehandler.Start();
            locman.RequestLocationUpdates(0, 0, new Criteria(), listener, updatehandler.Looper);
            LFLog.D("LOC/NETGPS", "requested loc updates from LOCMAN");
            foreach (string provider in locman.AllProviders) {
                bool enabled = locman.IsProviderEnabled(provider);
                LFLog.D("LOC/NETGPS", "Provider status for {0}: {1}", provider, enabled);
            }
        }

        /// <summary>
        /// Requires both the GPS and the network provider to be enabled; either one alone gives
        /// false.
        /// </summary>
        public override bool is_available() {
            bool gps_ok = locman.IsProviderEnabled(LocationManager.GpsProvider);
            bool net_ok = locman.IsProviderEnabled(LocationManager.NetworkProvider);

            return gps_ok && net_ok;
        }

        /// <summary>
        /// The null check covers Deactivate being called before any activate.
        /// </summary>
        public override void Deactivate() {
            locman.RemoveUpdates(listener);
            if (updatehandler != null) {
                updatehandler.Quit();
            }
        }

        public override LFLocation getLastPosition() {
            return latest;
        }

        internal void setPosition(Location position) {
            // Age is wall-clock time minus the fix time in milliseconds, logged in seconds; 2500
            // ms shows as 2.5.
            long age = Utils.CurrentTimeMillis() - position.Time;
            LFLog.D("LOC/NETGPS", "received loc updates from LOCMAN and provider {0} ({1} secs old) ", position.Provider, ((double)age)/1000);
            String match = getVenueMatch(position);
            LFLog.D("LOC/NETGPS", "Matching coordinates to mapset: {0}", match);

            // The venue match is attached before the master sees the position, and latest is set
            // only after the master call returns.
            LFLocation mappedposition = new LFLocation(position, match);
            master.HandlePositionUpdate(mappedposition, this);
            latest = mappedposition;
        }

        /// <summary>
        /// Throws IllegalStateException when no provider is enabled, and that exception propagates
        /// out of forceUpdatePosition. Otherwise it returns the fix with the greatest Time, or null
        /// if no provider has one. Example: a GPS fix at time 1000 and a network fix at time 1500
        /// give the network fix.
        /// </summary>
        Location getLocManagerLastPosition() {
            IList<string> providers = locman.GetProviders(true);
            if (providers.Count == 0) {
                throw new Java.Lang.IllegalStateException("no location provider enabled!");
            }

            Location cur_loc = null;
            foreach (string s in providers) {
                Location istored = locman.GetLastKnownLocation(s);
                if (istored != null) {
                    if (cur_loc == null) {
                        cur_loc = istored;
                    } else if (istored.Time > cur_loc.Time) {
                        cur_loc = istored;
                    }
                }
            }
            return cur_loc;
        }

        internal void forceUpdatePosition() {
            LFLog.D("LOCATOR/NETGPS", "Trying forced position update");
            Location loc = getLocManagerLastPosition();
            if (loc != null) {
                String venueid = getVenueMatch(loc);
                LFLocation pos = new LFLocation(loc, venueid);

                long age = Utils.CurrentTimeMillis() - loc.Time;
                LFLog.D("LOCATOR/NETGPS", "Received position {0} from {1} ({2} secs old)", pos, loc.Provider, ((double)age)/1000);
                master.HandlePositionUpdate(pos, this);
            } else {
                LFLog.D("LOCATOR/NETGPS", "No position received (no cause)");
            }
        }
    }
}
