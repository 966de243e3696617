using Android.Content;
using Android.Util;
using Esri.ArcGISRuntime.Geometry;
using Java.IO;
using Org.Json;
using System.Collections.Generic;

namespace LabsFollowXamarin
{
	/* Note: A fence can be unrelated to an actual venue
   * (i.e a colour highlight on a map for advertisement)
   */
	public class GeoFence
	{

		internal Polygon poly;
		internal string fenceid;
		public FenceClass fenceclass;
		private IDictionary<string, GeoFence> contained;//shallow list of other fences within this fence, with the same fence class (painted fences in a venue, NOT the venue itself)

		public enum FenceClass { VENUE, FLOOR }

    /// <summary>
    /// The WKT is parsed here, so a malformed number makes the constructor throw; coordinate pairs
    /// without exactly two values become null points.
    /// </summary>
    public GeoFence(string fenceid, FenceClass fenceclass, string wkt) {
      this.fenceid = fenceid;
      this.fenceclass = fenceclass;
      poly = GeometryOps.CreatePolygonWkt(wkt);
      contained = new Dictionary<string, GeoFence>();
    }

		private void addContained(GeoFence fence) {
			// Throws on a duplicate fenceid.
			contained.Add(fence.fenceid, fence);
		}
  }
}
