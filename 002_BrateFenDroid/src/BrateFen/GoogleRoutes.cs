/*
 * Classes that mirror the JSON of a Directions response for Json.NET. A route holds legs, a leg
 * holds steps, and each carries durations, distances and coordinates. The lowercase, underscored
 * property names match the JSON keys, so renaming one leaves it unfilled.
 */
using System;
using System.Collections.Generic;

namespace BrateFen
{
    // The answer of Google's Directions API (JSON names as Google writes them).
    public class GoogleRoutes
    {
        public string status { get; set; }
        public List<Route> routes { get; set; }

        /// <summary>
        /// When the key is absent, the empty list keeps routes non-null; an explicit null in the
        /// JSON still overwrites it.
        /// </summary>
        public GoogleRoutes()
        {
            routes = new List<Route>();
        }
    }

    public class Route
    {
        public string summary { get; set; }
        public OverviewPolyline overview_polyline { get; set; }
        public List<Leg> legs { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }

    public class Leg
    {
        public Duration duration { get; set; }
        public Distance distance { get; set; }
        public string start_address { get; set; }
        public string end_address { get; set; }
        public GoogleLocation start_location { get; set; }
        public GoogleLocation end_location { get; set; }
        public List<Step> steps { get; set; }
    }

    public class Step
    {
        /// <summary>
        /// Google sends this field as HTML markup, so showing it as plain text displays the tags.
        /// </summary>
        public string html_instructions { get; set; }
        public string travel_mode { get; set; }
        public Duration duration { get; set; }
        public Distance distance { get; set; }
        public GoogleLocation start_location { get; set; }
        public GoogleLocation end_location { get; set; }
    }

    // value in seconds
    public class Duration
    {
        public int value { get; set; }
        public string text { get; set; }
    }

    // value in metres
    public class Distance
    {
        public int value { get; set; }
        public string text { get; set; }
    }

    public class GoogleLocation
    {
        /// <summary>
        /// In decimal degrees. This type is also reused for the geocoding results in
        /// ControlGoogleMaps.
        /// </summary>
        public double lat { get; set; }
        public double lng { get; set; }
    }
}
