using System;
using Android.Gms.Maps;

namespace BrateFen.Droid
{
	// A map fragment's GetMapAsync callback as an event.
	public class OnMapReadyClass : Java.Lang.Object, IOnMapReadyCallback
	{
		public event Action<GoogleMap> MapReadyAction;

		public void OnMapReady(GoogleMap googleMap)
		{
			MapReadyAction?.Invoke(googleMap);
		}
	}
}
