// Stand-in for Esri ArcGIS Runtime (Esri.ArcGISRuntime.Geometry): spatial references, points, polygons and GeometryEngine, the geometry work done by NetTopologySuite.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using Nts = NetTopologySuite.Geometries;

namespace Esri.ArcGISRuntime.Geometry
{
    public sealed class SpatialReference
    {
        static readonly ConcurrentDictionary<int, SpatialReference> known = new ConcurrentDictionary<int, SpatialReference>();

        SpatialReference(int wkid)
        {
            Wkid = wkid;
        }

        public int Wkid { get; }

        /// <summary>
        /// This stub accepts any wkid without checking it against known coordinate systems, unlike
        /// ArcGIS Runtime, which throws for an unsupported one; each wkid maps to one shared
        /// instance.
        /// </summary>
        public static SpatialReference Create(int wkid)
        {
            return known.GetOrAdd(wkid, w => new SpatialReference(w));
        }

        public override string ToString()
        {
            return "wkid " + Wkid;
        }
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84 => SpatialReference.Create(4326);
    }

    public abstract class Geometry
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public SpatialReference SpatialReference { get; }

        internal abstract Nts.Geometry ToNts();

        internal static string Text(double x, double y)
        {
            return x.ToString("R", CultureInfo.InvariantCulture) + " " + y.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public class MapPoint : Geometry
    {
        public MapPoint(double x, double y, SpatialReference spatialReference) : base(spatialReference)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        internal override Nts.Geometry ToNts()
        {
            return Factory.CreatePoint(new Coordinate(X, Y));
        }

        public override string ToString()
        {
            return "POINT (" + Text(X, Y) + ")";
        }
    }

    public class Polygon : Geometry
    {
        readonly List<List<MapPoint>> rings;

        // The rings through their points in order (each closed if it isn't), the first the outer one and the others its holes; null points are skipped.
        public Polygon(IEnumerable<IEnumerable<MapPoint>> parts, SpatialReference spatialReference) : base(spatialReference)
        {
            rings = parts.Select(points => points.Where(p => p != null).ToList()).ToList();
        }

        internal override Nts.Geometry ToNts()
        {
            List<Coordinate[]> closed = rings.Select(Close).ToList();
            if (closed.Count == 0 || closed[0].Length < 4)
                return Factory.CreatePolygon();
            return Factory.CreatePolygon(Factory.CreateLinearRing(closed[0]), closed.Skip(1).Where(r => r.Length >= 4).Select(Factory.CreateLinearRing).ToArray());
        }

        static Coordinate[] Close(List<MapPoint> points)
        {
            List<Coordinate> ring = points.Select(p => new Coordinate(p.X, p.Y)).ToList();
            if (ring.Count > 0 && !ring[0].Equals2D(ring[ring.Count - 1]))
                ring.Add(ring[0].Copy());
            return ring.ToArray();
        }

        public override string ToString()
        {
            return "POLYGON (" + string.Join(", ", rings.Select(r => "(" + string.Join(", ", r.Select(p => Text(p.X, p.Y))) + ")")) + ")";
        }
    }

    public static class GeometryEngine
    {
        // True when geometry2 lies inside geometry1 (not on its boundary only); both must share a spatial reference.
        public static bool Contains(Geometry geometry1, Geometry geometry2)
        {
            if (geometry1.SpatialReference != geometry2.SpatialReference)
                throw new ArgumentException("The geometries have different spatial references");
            return geometry1.ToNts().Contains(geometry2.ToNts());
        }
    }
}
