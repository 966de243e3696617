/*
 * Abstract base shared by the locator modules. It holds the owning Locator, its Android context, a
 * WGS84 spatial reference (WKID 4326), a ModuleConnector for server requests and a list of venue
 * boundaries. Its activate only checks is_available and stores any exception in failstate;
 * subclasses may override it. Boundaries are registered through AddBoundary. getVenueMatch returns
 * the fence id of the first boundary containing a position, or null when none matches.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Locations;
using Esri.ArcGISRuntime.Geometry;
using LabsFollowXamarin.events;
using LabsFollowXamarin.Locators;
using Object = Java.Lang.Object;

namespace LabsFollowXamarin.Locators {

    public abstract class LocatorModule : AbstractLocatorModule, ILocMod {

        protected Context ctx;
        protected ModuleConnector connector;
        protected Locator master;
        protected Polygon boundary;
        protected SpatialReference sr;
        protected List<VenueBoundary> boundaries;


        internal LocatorModule(Locator master) {
            this.master = master;
            this.ctx = master.ctx;
            this.sr = SpatialReference.Create(4326);
            // Makes the boundary list non-null before any AddBoundary or getVenueMatch call.
            ResetBoundaries();
        }

        public override bool activate() {
            try {
                bool act = is_available();
                // Cleared on success so an earlier failure does not linger after a later check
                // passes.
                failstate = null;
                return act;
            } catch (System.Exception e) {
                this.failstate = e;
                return false;
            }
        }

        /// <summary>
        /// Each call replaces the connector. Modules that send requests, such as the BLE module,
        /// need it set before their first batch is sent, because until then connector is null.
        /// </summary>
        public override void setConnector(string serviceurl, string apikey, string clientid, string versionid) {
            connector = new ModuleConnector(serviceurl,
                                            apikey,
                                            clientid,
                                            versionid);
            LFLog.D("LOCATOR/MODULE", "Connector for {0}: {1}", this, connector);
        }

        public override void ResetBoundaries() {
            boundaries = new List<VenueBoundary>();
        }

        public override void AddBoundary(Polygon poly, string venueid) {
            LFLog.D("LOC/BOUNDS", "Module {0} adding boundary {1} for venue {2}", this, poly, venueid);
            VenueBoundary vb = new VenueBoundary(poly, venueid);
            boundaries.Add(vb);
        }

        /// <summary>
        /// Boundaries are checked in insertion order, so when boundaries overlap the one added
        /// first wins.
        /// </summary>
        protected string getVenueMatch(Location position) {
            foreach (VenueBoundary boundary in boundaries) {
                if (boundary.contains(position)) {
                    return boundary.fenceid;
                }
            }
            return null;
        }

    }
}
