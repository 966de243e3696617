/*
 * Pairs a polygon with a fence id and tests WGS84 points against it with ArcGIS
 * GeometryEngine.Contains. Any exception during the test is written to the console and counts as
 * not contained, so getVenueMatch moves on to the next boundary.
 */
using System;
using Android.Locations;
using Esri.ArcGISRuntime.Geometry;

namespace LabsFollowXamarin.Locators {

    public class VenueBoundary {
        private static readonly SpatialReference SR = SpatialReferences.Wgs84;

        private Polygon poly;
        public String fenceid;


        public VenueBoundary(Polygon poly, String fenceid) {
            this.poly = poly;
            this.fenceid = fenceid;
        }


        public Boolean contains(Location position) {
            return contains(position.Longitude, position.Latitude);
        }

        public Boolean contains(double lon, double lat) {
            try {
                MapPoint pp = new MapPoint(lon, lat, SR);
                LFLog.D("LOC/BOUNDS", "bound {0} comparing {1},{2} w poly {3}", fenceid, lon, lat, poly);
                return GeometryEngine.Contains(poly, pp);
            } catch (System.Exception e) {
                Console.WriteLine(e);
            }
            return false;
        }
    }
}
