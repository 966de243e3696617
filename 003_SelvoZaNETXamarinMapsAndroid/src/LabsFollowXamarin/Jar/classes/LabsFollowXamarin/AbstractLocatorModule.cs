using System;
using Esri.ArcGISRuntime.Geometry;
using LabsFollowXamarin.Locators;

namespace LabsFollowXamarin
{
	public abstract class AbstractLocatorModule
	{

    //OVERRIDE
    public enum OVERRIDES {OVERRIDE_BLETIMINGS}
    public static readonly int PRIORITY = 99;
		public Exception failstate;

    //IMPLEMENTATION-DEPENDENT
    public abstract bool is_available(); //Implementation shall return true if action available/activatable on device, and set a failstate to null, otherwie set a detailed failstate

    public int getReliabilityLevel() { return 0; }
    public abstract bool activate(); // Implementation shall return true if activation succesful, fail silently (failstate null) if module not available
    public abstract void Deactivate(); // Implementation shall deactivate module if activated (silently or with failstate on error)

    //ACCESSORS
    public abstract LFLocation getLastPosition(); // Implementation shall return null if no location is known or cached

    //SETTERS
    public abstract void setConnector(string serviceurl, string apikey, string clientid, string versionid); // Setter for connectivity data
    public abstract void ResetBoundaries();// Implementation shall clear internal list of geofences
    public abstract void AddBoundary(Polygon poly, string fenceid); // Implementation shall add geofence to local lookup table, erase others if not if necessary

    public void AddBoundary(GeoFence geofence)
    {
      AddBoundary(geofence.poly, geofence.fenceid);
    }

    public virtual void ApplyOverride(OVERRIDES param, object value)
    {

    }
  }
}
