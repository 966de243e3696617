/*
 * Fetches a flight's details in the background from the "flightId" intent extra. It then opens
 * either the home screen with an error extra, or the flight detail screen with the flight
 * serialized as JSON.
 */
using System;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using AppResources;

namespace BrateFen.Droid
{
	[Service]
	public class FlightDetailIntent : IntentService
	{
		ControlFlight cf;
		string flightId;
		protected override async void OnHandleIntent(Intent intent)
		{
			cf = ControlFlight.SharedInstance;
			flightId = intent.GetStringExtra("flightId");
			// With no flightId extra, nothing is fetched or opened.
			if (flightId != null) {

				var response = await cf.RetrieveFlightDetail (flightId, null);

				// if there is an error, take back to home page
				if (response.Error) {

					Intent i = new Intent (this, typeof(HomeActivity));
					i.PutExtra("track_err", Strings.FLIGHTDETAIL_ERROR);
					// Starting an activity from a service context requires the NewTask flag.
					i.SetFlags (ActivityFlags.NewTask);
					StartActivity (i);
				} 
				else {

					Intent i = new Intent (this, typeof(FlightDetailActivity));
					i.PutExtra ("Flight", JsonConvert.SerializeObject(response.Value));

					// Adds the parent activities declared for FlightDetailActivity to the stack,
					// so back navigation leads to them.
					TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
					stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(FlightDetailActivity)));
					stackBuilder.AddNextIntent (i);

					// With request code 0 and UpdateCurrent, an existing matching pending intent
					// keeps its identity but takes the new flight extra.
					PendingIntent pendingIntent = stackBuilder.GetPendingIntent (0, PendingIntentFlags.UpdateCurrent);
					pendingIntent.Send ();
				}
			}

		}
	}
}
