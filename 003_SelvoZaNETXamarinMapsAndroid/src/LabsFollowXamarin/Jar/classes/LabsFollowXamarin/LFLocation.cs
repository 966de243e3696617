/*
 * Holds one immutable position fix: longitude, latitude, venue, optional map, the producing
 * locator class, a timestamp and a tolerance. It is built from raw values or from an Android
 * Location, whose time and accuracy become timestamp and tolerance. ToString prints coordinates,
 * then map and venue only when a venue is set.
 */
using Android.Locations;
using LabsFollowXamarin.Locators;
using Org.Json;

namespace LabsFollowXamarin
{
  //A location combines coordinated to localize while in a venue
	public class LFLocation
	{
    //THIS POINT is the precise one
    public double Lat { get; }
    public double Lon { get;  }
    public readonly string Venue; //can't be null? rather empty string
    public readonly string Map; //map can be null?
    public readonly LocModFactory.LocatorClass? provider;

    public readonly long timestamp;
    public readonly double tolerance;


    /// <summary>
    /// Longitude comes before latitude here, the reverse of the property order; swapping arguments
    /// silently transposes the point.
    /// </summary>
    public LFLocation(double lon, double lat, string venue, string map, LocModFactory.LocatorClass? provider, long timestamp, double tolerance)
    {
      Lat = lat;
      Lon = lon;
      Venue = venue;
      Map = map;
			this.provider = provider;
			this.timestamp = timestamp;
			this.tolerance = tolerance;
    }

		public LFLocation(double lon, double lat, string venue, string map, LocModFactory.LocatorClass? provider, long timestamp)
		{
			Lat = lat;
			Lon = lon;
			Venue = venue;
			Map = map;
			this.provider = provider;
			this.timestamp = timestamp;
			// Without an accuracy value the tolerance is zero.
			this.tolerance = 0;
		}

		//This should not exist... YAGNI
		private LocModFactory.LocatorClass? getProvider()
    {
			return provider;
		}


		public LFLocation(Location location, string venue, LocModFactory.LocatorClass? provider)
    {
      Lon = location.Longitude;
      Lat = location.Latitude;
      Venue = venue;
      // An Android Location carries no map, so Map stays null.
      Map = null;
      this.provider = provider;
			timestamp = location.Time;
			tolerance = location.Accuracy;
    }

    public LFLocation(Location location, string venue) : this(location, venue, null)
    {
    }

    public override string ToString() {
      var res = $"{Lon:###.#####}E,{Lat:###.#####}N";
      // A map is printed only with a venue, e.g. "12.34568E,45.6N @L2 in Hall".
      if (Venue != null) {
        if (Map != null)
          res += $" @{Map}";
        res += $" in {Venue}";
      }
      return res;
    }


	}
}
