// Stand-in for Google Play Services Maps (Android.Gms.Maps.Model): coordinates, bounds, camera positions, and the markers and polylines a map keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public double Latitude;
        public double Longitude;

        /// <summary>
        /// Values are stored as given. The library's LatLng clamps latitude to [-90, 90] and wraps
        /// longitude into [-180, 180), so LatLng(95, 190) there reads 90, -170.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public override string ToString()
        {
            return "lat/lng: (" + Latitude.ToString(CultureInfo.InvariantCulture) + "," + Longitude.ToString(CultureInfo.InvariantCulture) + ")";
        }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public readonly LatLng Southwest;
        public readonly LatLng Northeast;

        /// <summary>
        /// There is no check here. The library throws IllegalArgumentException when the southern
        /// latitude lies above the northern one.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Center
        {
            // This stub takes plain averages. The library adds 360 before halving when
            // Southwest.Longitude exceeds Northeast.Longitude, so bounds from 170 to -170 center
            // on the 180th meridian there rather than on 0.
            get { return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2); }
        }

        public override string ToString()
        {
            return "LatLngBounds{southwest=" + Southwest + ", northeast=" + Northeast + "}";
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LatLng> points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                points.Add(new LatLng(point.Latitude, point.Longitude));
                return this;
            }

            public LatLngBounds Build()
            {
                if (points.Count == 0)
                    throw new Java.Lang.IllegalStateException("no included points");
                // Longitudes take a plain minimum and maximum here. The library's builder may
                // instead span the 180th meridian when that gives the narrower bounds.
                return new LatLngBounds(new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)),
                                        new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public readonly LatLng Target;
        public readonly float Zoom;
        public readonly float Tilt;
        public readonly float Bearing;

        /// <summary>
        /// There are no checks here. The library rejects a null target and a tilt outside [0, 90],
        /// and it normalizes bearing into [0, 360).
        /// </summary>
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public static Builder InvokeBuilder()
        {
            return new Builder();
        }

        public override string ToString()
        {
            return "CameraPosition{target=" + Target + ", zoom=" + Zoom.ToString(CultureInfo.InvariantCulture)
                + ", tilt=" + Tilt.ToString(CultureInfo.InvariantCulture) + ", bearing=" + Bearing.ToString(CultureInfo.InvariantCulture) + "}";
        }

        public sealed class Builder : Java.Lang.Object
        {
            LatLng target;
            float zoom;
            float tilt;
            float bearing;

            public Builder Target(LatLng location)
            {
                target = location;
                return this;
            }

            public Builder Zoom(float zoom)
            {
                this.zoom = zoom;
                return this;
            }

            public Builder Tilt(float tilt)
            {
                this.tilt = tilt;
                return this;
            }

            public Builder Bearing(float bearing)
            {
                this.bearing = bearing;
                return this;
            }

            public CameraPosition Build()
            {
                return new CameraPosition(target, zoom, tilt, bearing);
            }
        }
    }

    // A marker image: the default pin in a hue (degrees).
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(float hue)
        {
            Hue = hue;
        }

        internal float Hue { get; }

        public override string ToString()
        {
            return "pin hue " + Hue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;
        public const float HueAzure = 210f;

        public static BitmapDescriptor DefaultMarker()
        {
            return new BitmapDescriptor(HueRed);
        }

        public static BitmapDescriptor DefaultMarker(float hue)
        {
            if (hue < 0f || hue >= 360f)
                throw new Java.Lang.IllegalArgumentException("Hue must be in [0, 360)");
            return new BitmapDescriptor(hue);
        }
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal Marker(MarkerOptions options)
        {
            if (options.Position == null)
                throw new Java.Lang.IllegalArgumentException("latlng cannot be null - a position is required.");
            Position = options.Position;
            Icon = options.Icon ?? BitmapDescriptorFactory.DefaultMarker();
        }

        public LatLng Position { get; }

        internal BitmapDescriptor Icon { get; }

        public override string ToString()
        {
            return "marker at " + Position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + Position.Longitude.ToString(CultureInfo.InvariantCulture) + " (" + Icon + ")";
        }
    }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        internal int ColorValue = unchecked((int)0xff000000);
        internal bool IsGeodesic;

        public PolylineOptions Add(params LatLng[] points)
        {
            Points.AddRange(points);
            return this;
        }

        public PolylineOptions InvokeColor(int color)
        {
            ColorValue = color;
            return this;
        }

        public PolylineOptions Geodesic(bool geodesic)
        {
            IsGeodesic = geodesic;
            return this;
        }
    }

    public sealed class Polyline : Java.Lang.Object
    {
        internal Polyline(PolylineOptions options)
        {
            Points = options.Points.ToList();
            Color = options.ColorValue;
            Geodesic = options.IsGeodesic;
        }

        public IList<LatLng> Points { get; }

        public int Color { get; }

        public bool Geodesic { get; }

        public override string ToString()
        {
            string ends = Points.Count == 0 ? "" : " from " + Points[0].Latitude.ToString(CultureInfo.InvariantCulture) + "," + Points[0].Longitude.ToString(CultureInfo.InvariantCulture)
                + " to " + Points[Points.Count - 1].Latitude.ToString(CultureInfo.InvariantCulture) + "," + Points[Points.Count - 1].Longitude.ToString(CultureInfo.InvariantCulture);
            return "polyline of " + Points.Count + " points" + ends + " (color #" + Color.ToString("x8") + ")";
        }
    }
}
