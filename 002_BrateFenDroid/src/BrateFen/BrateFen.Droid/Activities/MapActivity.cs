/*
 * Shows one point on a Google map. OnCreate reads latitude and longitude extras from the intent.
 * SetupView builds a fixed camera over that point and requests the map asynchronously. OnMapReady
 * then enables zoom and compass controls and moves the camera there. If either extra is missing,
 * the activity backs out.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BrateFen.Utils;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.FlightServices;
using static Android.Gms.Maps.GoogleMap;
using Android.Support.V4.App;
using AppResources;

namespace BrateFen.Droid
{
	[Activity (Label = "MapActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class MapActivity : BaseActivity, IOnMapReadyCallback
	{
		public const string PARAM_LONGITUDE = "LONGITUDE";
		public const string PARAM_LATITUDE = "LATITUDE";

		private LinearLayout layout;
		private CameraPosition cameraPosition;

		protected override void OnCreate (Bundle savedInstanceState)
		{			
			base.OnCreate (savedInstanceState);
			base.SetView (Resource.Layout.content_map, false, true, false, false, false, false);

			if (Intent.HasExtra(PARAM_LATITUDE) && Intent.HasExtra(PARAM_LONGITUDE))
			{
				TrackPage (BrateFen.Utils.AnalyticsCodes.MAP_GOOGLE_MAPS.ToString());
				SetupView (Intent.Extras.GetDouble(PARAM_LATITUDE), Intent.Extras.GetDouble(PARAM_LONGITUDE));
			}
			else
			{
				OnBackPressed ();
			}
		}

		protected void SetupView(double latitude, double longitude)
		{
			layout = FindViewById<LinearLayout>(Resource.Id.poi_map_section);

			LatLng location = new LatLng(latitude, longitude);
			CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
			builder.Target(location);
			// Zoom 18, bearing 155 degrees clockwise from north, tilt 65 degrees from vertical.
			builder.Zoom(18);
			builder.Bearing(155);
			builder.Tilt(65);
			// Kept in a field because OnMapReady runs later, after GetMapAsync returns the map,
			// and needs this position.
			cameraPosition = builder.Build();

			MapFragment mapFrag = (MapFragment)FragmentManager.FindFragmentById (Resource.Id.map);
			mapFrag.GetMapAsync (this);
		}

		public void OnMapReady (GoogleMap googleMap)
		{
			var map = googleMap;

			// If no map instance is delivered, camera and control setup are skipped.
			if (map != null)
			{
				map.UiSettings.ZoomControlsEnabled = true;
				map.UiSettings.CompassEnabled = true;

				CameraUpdate cu = CameraUpdateFactory.NewCameraPosition(cameraPosition);
				map.MoveCamera(cu);
			}
		}
	}
}
