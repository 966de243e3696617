// Stand-in for Google Play Services Maps (Android.Gms.Maps): MapFragment and its view hold a GoogleMap that keeps its markers, polylines and camera, so the screen lists them (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }

        public bool ZoomControlsEnabled { get; set; }

        public bool CompassEnabled { get; set; } = true;

        public bool MapToolbarEnabled { get; set; } = true;
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        readonly Func<GoogleMap, CameraPosition> apply;

        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply)
        {
            this.apply = apply;
        }

        internal CameraPosition ApplyTo(GoogleMap map)
        {
            return apply(map);
        }
    }

    public static class CameraUpdateFactory
    {
        const double TileSize = 256;
        const float MaxZoom = 21f;

        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
        {
            return new CameraUpdate(map => cameraPosition);
        }

        // The camera looks straight down at the middle of the bounds, at the largest zoom that shows them inside the map less the padding.
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding)
        {
            return new CameraUpdate(map =>
            {
                // This runs even before layout, using the fallback size from ViewWidth and
                // ViewHeight. The library throws IllegalStateException when a bounds update is
                // applied to a map that has not been laid out yet.
                double width = Math.Max(1, map.ViewWidth - 2 * padding);
                double height = Math.Max(1, map.ViewHeight - 2 * padding);
                double lngSpan = bounds.Northeast.Longitude - bounds.Southwest.Longitude;
                if (lngSpan < 0)
                    lngSpan += 360;
                double latSpan = (MercatorY(bounds.Northeast.Latitude) - MercatorY(bounds.Southwest.Latitude)) / (2 * Math.PI);
                double zoom = MaxZoom;
                if (lngSpan > 0)
                    zoom = Math.Min(zoom, Math.Log(width / TileSize / (lngSpan / 360), 2));
                if (latSpan > 0)
                    zoom = Math.Min(zoom, Math.Log(height / TileSize / latSpan, 2));
                return new CameraPosition(bounds.Center, (float)Math.Max(0, zoom), 0f, 0f);
            });
        }

        static double MercatorY(double latitude)
        {
            double sin = Math.Sin(Math.Max(-85.0511, Math.Min(85.0511, latitude)) * Math.PI / 180);
            return Math.Log((1 + sin) / (1 - sin)) / 2;
        }
    }

    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        internal bool? CompassEnabled;
        internal bool? MapToolbarEnabled;

        public GoogleMapOptions InvokeCompassEnabled(bool enabled)
        {
            CompassEnabled = enabled;
            return this;
        }

        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled)
        {
            MapToolbarEnabled = enabled;
            return this;
        }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        /// <summary>
        /// The lock lets any thread use the map in this stub. The library's GoogleMap must be
        /// called on the main thread and throws IllegalStateException otherwise.
        /// </summary>
        readonly object sync = new object();
        readonly List<Marker> markers = new List<Marker>();
        readonly List<Polyline> polylines = new List<Polyline>();
        readonly MapView view;
        CameraPosition camera = new CameraPosition(new LatLng(0, 0), 2f, 0f, 0f);

        internal GoogleMap(MapView view, GoogleMapOptions options)
        {
            this.view = view;
            if (options != null && options.CompassEnabled.HasValue)
                UiSettings.CompassEnabled = options.CompassEnabled.Value;
            if (options != null && options.MapToolbarEnabled.HasValue)
                UiSettings.MapToolbarEnabled = options.MapToolbarEnabled.Value;
        }

        public UiSettings UiSettings { get; } = new UiSettings();

        public CameraPosition CameraPosition
        {
            get { lock (sync) return camera; }
        }

        // Stand-in only: what the map shows, for the screen.
        public IList<Marker> Markers
        {
            get { lock (sync) return markers.ToList(); }
        }

        public IList<Polyline> Polylines
        {
            get { lock (sync) return polylines.ToList(); }
        }

        // The map's size on the screen (the screen's when its view has none yet).
        internal int ViewWidth
        {
            get { return view != null && view.Width > 0 ? view.Width : 1080; }
        }

        internal int ViewHeight
        {
            get { return view != null && view.Height > 0 ? view.Height : 1920; }
        }

        public Marker AddMarker(MarkerOptions options)
        {
            Marker marker = new Marker(options);
            lock (sync)
                markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            Polyline polyline = new Polyline(options);
            lock (sync)
                polylines.Add(polyline);
            return polyline;
        }

        // Removes the markers and polylines.
        public void Clear()
        {
            lock (sync)
            {
                markers.Clear();
                polylines.Clear();
            }
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition next = update.ApplyTo(this);
            lock (sync)
                camera = next;
        }

        // Animations end at once.
        public void AnimateCamera(CameraUpdate update)
        {
            MoveCamera(update);
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            lock (sync)
            {
                text.Append("map: camera at ").Append(camera.Target.Latitude.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(camera.Target.Longitude.ToString(CultureInfo.InvariantCulture))
                    .Append(" zoom ").Append(camera.Zoom.ToString("0.##", CultureInfo.InvariantCulture))
                    .Append(", ").Append(markers.Count).Append(" markers, ").Append(polylines.Count).Append(" polylines");
                foreach (Marker marker in markers)
                    text.Append('\n').Append("  ").Append(marker);
                foreach (Polyline polyline in polylines)
                    text.Append('\n').Append("  ").Append(polyline);
            }
            return text.ToString();
        }
    }

    // The map's view: it holds the map (whose contents the screen lists).
    [Android.Runtime.Register("com/google/android/gms/maps/MapView")]
    public class MapView : FrameLayout
    {
        public MapView(Context context) : this(context, (GoogleMapOptions)null) { }

        public MapView(Context context, IAttributeSet attrs) : this(context, (GoogleMapOptions)null) { }

        public MapView(Context context, GoogleMapOptions options) : base(context)
        {
            // The map exists as soon as the view does. The library's MapView gives its map only
            // through GetMapAsync, once its OnCreate has been forwarded.
            Map = new GoogleMap(this, options);
        }

        // Stand-in only: the map this view shows.
        public GoogleMap Map { get; }

        public override string ToString()
        {
            return Map.ToString();
        }
    }

    // The map is ready once the fragment's view exists; callbacks asked before then wait for it, and all run on the UI thread.
    [Android.Runtime.Register("com/google/android/gms/maps/MapFragment")]
    public class MapFragment : Android.App.Fragment
    {
        readonly List<IOnMapReadyCallback> waiting = new List<IOnMapReadyCallback>();
        GoogleMapOptions options;
        MapView mapView;

        public MapFragment() { }

        public static MapFragment NewInstance()
        {
            return new MapFragment();
        }

        public static MapFragment NewInstance(GoogleMapOptions options)
        {
            return new MapFragment { options = options };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (mapView == null)
                mapView = new MapView(inflater.Context, options);
            IOnMapReadyCallback[] ready;
            lock (waiting)
            {
                ready = waiting.ToArray();
                waiting.Clear();
            }
            foreach (IOnMapReadyCallback callback in ready)
                Deliver(callback);
            return mapView;
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (mapView == null)
            {
                lock (waiting)
                    waiting.Add(callback);
                return;
            }
            Deliver(callback);
        }

        void Deliver(IOnMapReadyCallback callback)
        {
            GoogleMap map = mapView.Map;
            new Handler(Looper.MainLooper).Post(() => callback.OnMapReady(map));
        }
    }
}
