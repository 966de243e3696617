/*
 * Acts as the launcher screen: it shows the splash layout, initialises the Facebook SDK and counts
 * a start for the rating prompt. Each time it resumes, it runs a background task that preloads
 * consents, countries, menus, airports and airlines for MXP and LIN. The task then opens
 * HomeActivity. NoHistory removes the splash from the back stack once it is left.
 */
namespace BrateFen.Droid
{
	using System;

	using Android.App;
	using Android.Content;
	using Android.Content.PM;
    using Android.Graphics;
    using Android.Graphics.Drawables;
	using Android.OS;
	using Android.Runtime;
	using Android.Views;
	using Android.Widget;
    using BrateFen.Services.FlightServices;
    using BrateFen.Services.HomeServices;
    using BrateFen.Services.PropertiesServices;

    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreenActivity : BaseActivity
	{
		protected override void OnResume()
		{
			base.OnResume();
            var _doOperation = new DoOperation(this.ApplicationContext);
            // A new task is started on every resume, so returning to this screen repeats the
            // preload.
            _doOperation.Execute();
		}

        protected override void OnStart()
        {
            base.OnStart();
            // Runs on every start, so each visit to the splash counts once toward the rating
            // threshold.
            RateAppManager.IncreaseCountForRating();
        }

		protected override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);
			
			SetContentView(Resource.Layout.Splash);   

			// Init Facebook SDK
			global::Xamarin.Facebook.FacebookSdk.SdkInitialize(this.ApplicationContext);
		}

        private class DoOperation : AsyncTask
        {
            /// <summary>
            /// Holds the application context passed in by the activity, which is what starts
            /// HomeActivity later.
            /// </summary>
            public Context Ctx;

            public DoOperation(Context context)
            {
                this.Ctx = context;
            }

            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                try
				{
                    // The calls run in order on the background thread; if one throws, the
                    // remaining ones are skipped.
                    ControlProperties.SharedInstance.GetConsents(false);
                    ControlProperties.SharedInstance.GetCountries();
                    ControlHome.SharedInstance.GetMenu("MXP");
                    ControlHome.SharedInstance.GetMenu("LIN");
                    ControlAirports.SharedInstance.getAirports("MXP");
                    ControlAirports.SharedInstance.getAirports("LIN");
                    ControlFlight.SharedInstance.LoadAirlines("MXP");
                    ControlFlight.SharedInstance.LoadAirlines("LIN");
				}
				catch (Exception e)
				{
                    System.Console.WriteLine("exception ---{0}", e.Message);
                    // Both paths return null, so OnPostExecute proceeds the same way after a
                    // failure.
                    return null;
				}
				return null;
            }

            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);
                // Runs on the UI thread and always opens home, whether or not the preload
                // succeeded.
                var intent = new Intent(this.Ctx, typeof(HomeActivity));
                // NewTask is needed because the activity is started from an application context
                // rather than from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                this.Ctx.StartActivity(intent);  
            }
        }
	}
}
