/*
 * Wraps a base location with an optional metric shift and works out the shifted end position once,
 * in the constructor. When a shift is given, combineCoordsShift turns its east and north meters
 * into degrees using Earth circumference constants. The result becomes a new LFLocation that
 * copies venue, map, provider, timestamp and tolerance from the base, and isLive is set to true.
 * Without a shift, every derived field stays null and isLive is false. The getters only return
 * what the constructor stored.
 */
using System;
using Java.Lang;
using Object = Java.Lang.Object;

namespace LabsFollowXamarin.Locators {
    public class LFLiveLocation {
        static readonly long EQUATOR = 40075000;
        static readonly long POLES_DISTANCE = 40008000;
        /// <summary>
        /// Meters spanned by one degree of longitude at the equator: 40075000 / 360 ≈ 111319.4.
        /// </summary>
        static readonly double LONGITUDE_DEGREE_EQUATOR = EQUATOR/ 360.0;
        static readonly double LATITUDE_DEGREE = POLES_DISTANCE/ 180.0;

        private LFLocation location;
        private PositionDelta positionDelta;
        private Tuple<double, double> combinedcoords;
        private LFLocation combinedlocation;
        private double? endBearing;
        public readonly bool isLive;

        


        public LFLiveLocation(LFLocation location, PositionDelta posdelta) {
            if (posdelta != null) {
                // The tuple holds longitude first and latitude second, which is the order the
                // LFLocation constructor on the next line takes them.
                combinedcoords = combineCoordsShift(location.Lon, location.Lat, posdelta.metricShiftEast, posdelta.metricShiftNorth);
                combinedlocation = new LFLocation(combinedcoords.Item1, combinedcoords.Item2, location.Venue, location.Map, location.provider, location.timestamp, location.tolerance);
                endBearing = posdelta.endBearing;
                isLive = true;
            } else {
                isLive = false;
                combinedcoords = null;
                combinedlocation = null;
                endBearing = null;
            }
            this.location = location;
            positionDelta = posdelta;
            
        }

        /// <summary>
        /// A degree of longitude shrinks with the cosine of latitude, so the east shift is divided
        /// by the equatorial degree length scaled by cos(lat), with lat converted to radians.
        /// Example: at latitude 60, cos is 0.5 and one degree spans about 55660 m, so 100 m east
        /// adds about 0.0018 degrees. Near ±90 the divisor approaches zero and the longitude change
        /// grows without bound.
        /// </summary>
        static Tuple<double, double> combineCoordsShift(double lon, double lat, double metersE, double metersN) {
            double new_lon = lon + metersE / (LONGITUDE_DEGREE_EQUATOR * System.Math.Cos(lat * System.Math.PI / 180.0));
            double new_lat = lat + metersN / LATITUDE_DEGREE;
            return new Tuple<double, double>(new_lon, new_lat);
        }

        /// <summary>
        /// Null when the object was built without a shift.
        /// </summary>
        Tuple<double, double> GetCombinedLonLat() {
            return combinedcoords;
        }

        public LFLocation GetBasePosition() {
            return location;
        }

        /// <summary>
        /// Null unless a PositionDelta was given, so check isLive first.
        /// </summary>
        public LFLocation getEndPosition() {
            return combinedlocation;
        }

        public PositionDelta GetMetricShift() {
            return positionDelta;
        }

        public double? GetEndBearing() {
            return endBearing;
        }
    }
}
