/*
 * Converts WKT polygon text into an Esri Polygon in WGS84. CreatePolygonWkt splits the text into
 * rings, Parse turns each ring's text into a point list, and Point reads one "lon lat" pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Esri.ArcGISRuntime.Geometry;
using Java.IO;
using Java.Lang;

namespace LabsFollowXamarin
{

  internal class GeometryOps
  {

    private static readonly SpatialReference SR = SpatialReferences.Wgs84;

    internal static Polygon CreatePolygonWkt(string src)
    {
      // For "POLYGON ((30 10, 40 40, 20 40, 30 10))" there is no ring separator, so one ring of
      // four points results.
      return new Polygon(src.Replace("), (", "),(").Split("),(").Select(ring => Parse(ring)),SR);
    }

    internal static List<MapPoint> Parse(string stringToParse)
    {
      string[] bd;
      // Strips the POLYGON keyword and doubled parentheses, then splits any remaining rings; the
      // points of all of them are flattened into one list.
      bd = stringToParse.Replace("POLYGON ", "").Replace("POLYGON", "").Replace("), (", "),(").Replace(" ((", "(").Replace(")) ", ")").Replace("((", "(").Replace("))", ")").Split("),(");
      var tmp = bd.Select(x => x.Replace("(", "").Replace(")", ""));
      var temparr = new string[bd.Length][];
      var tempindex = 0;
      foreach (var item in tmp)
      {
        temparr[tempindex] = item.Split(",");
        tempindex++;
      }

      var pointlist = new List<MapPoint>();
      int index = 0;
      while (index < temparr.Length)
      {
        for (var j2 = 0; j2 < temparr[index].Length; j2++)
        {
          var newpoint = Point(temparr[index][j2]);
          pointlist.Add(newpoint);
        }
        index++;
      }
      return pointlist;
    }

    internal static MapPoint Point(string stringToParse)
    {
      char[] charsToTrim = { '\r', '\n' };
      string[] stringArray = stringToParse.Trim().Trim(charsToTrim).Split(" ");
      // Only exactly two tokens are read, as longitude then latitude with invariant culture; any
      // other count yields null.
      if (stringArray.Length == 2)
      {
        double lon = double.Parse(stringArray[0], System.Globalization.CultureInfo.InvariantCulture);
        double lat = double.Parse(stringArray[1], System.Globalization.CultureInfo.InvariantCulture);
        return new MapPoint(lon, lat, SR);
      }
      return null;
    }

  }
}
