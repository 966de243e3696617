/*
 * Portrait activity that shows a route in a GoogleMapFragment. Optional start and destination
 * positions arrive as JSON-serialized Position extras. The activity forwards the fragment's
 * Loading and Loaded events to its progress ring and hands the positions over only after MapReady,
 * because the fragment's setters draw only once the map exists.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using BrateFen.Droid.Classes.Utils;
using Android.Util;

namespace BrateFen.Droid
{
	[Activity(Label = "RouteByCar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class RouteByCar : BaseActivity
	{
		public const string STARTING_POSITION = "startingPosition";
		public const string DESTINATION_POSITION = "destinationPosition";

		private GoogleMapFragment mapFrag;
		private Position startingPosition;
		private Position destinationPosition;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.FragmentWrapper, false, true, false, false, false);

			// Either extra may be absent; the matching field then stays null.
			if (Intent.HasExtra(STARTING_POSITION))
			{
				startingPosition = JsonConvert.DeserializeObject<Position>(Intent.GetStringExtra(STARTING_POSITION));
			}
     
			if (Intent.HasExtra(DESTINATION_POSITION))
			{
				destinationPosition = JsonConvert.DeserializeObject<Position>(Intent.GetStringExtra(DESTINATION_POSITION));
			}

			mapFrag = new GoogleMapFragment();
			mapFrag.Loading += onLoading;
			mapFrag.Loaded += onLoaded;
			mapFrag.MapReady += onMapViewCreated;


			FragmentManager.BeginTransaction().Replace(Resource.Id.fragment_container, mapFrag).Commit();
		}

		protected override void onLoading(object sender, EventArgs e)
		{
			mapFrag.showLoading();
		}

		protected override void onLoaded(object sender, EventArgs e)
		{
			mapFrag.hideLoading();
		}

		private void onMapViewCreated(object sender, EventArgs args)
		{
			// Assigned even when null, which triggers a draw using the airport fallback; a present
			// destination then replaces the fallback and redraws.
			mapFrag.StartingPosition = startingPosition;
			if (destinationPosition != null)
				mapFrag.DestinationPosition = destinationPosition;
		}
	}
}
