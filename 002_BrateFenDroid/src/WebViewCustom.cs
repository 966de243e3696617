/*
 * Hosts a WebView in an Android activity. The activity loads the URL passed in its launching
 * intent after running it through EshopTokenManager.getEshopUrl, and shows a loading indicator
 * while pages load. WVClient reports page start, page finish and shop pages back to the activity
 * through three events. On a shop page the activity opens the URL in an external viewer and closes
 * itself. WVClient also retries loads that fail with a connection reset, and sends a login URL and
 * two portal URLs to other activities instead of loading them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Webkit;
using BrateFen.Utils;
using Android.Views;
using Android.Net;
using System.Timers;


namespace BrateFen.Droid
{
	[Activity(Label = "WebViewCustom", ScreenOrientation = ScreenOrientation.Portrait)]
	public class WebViewCustom : BaseActivity
	{
		private const int ANIM_DURATION = 400;


		WebView webView;
		LinearLayout mainWebViewLayout;
		WVClient wvclient;
		Timer timer;

		private bool ShouldAvoidIndoorTrip = false;

		/// <summary>
		/// Intent extra key read in OnCreate, where a missing value counts as false;
		/// NavigateToStaticIndoorNavigation sets it to true.
		/// </summary>
		public static string KEY_BOOL_AVOID_TRIP = "KEY_BOOL_AVOID_TRIP";

		string urlEnrich;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetView(Resource.Layout.WebView, false, true, false, false, false, false);

			{
				mainWebViewLayout = FindViewById<LinearLayout>(Resource.Id.mainWebViewLayout);
				// Clears the layout and then adds a WebView built in code, so the layout holds
				// only this one view, sized to fill it.
				mainWebViewLayout.RemoveAllViews();

				var layoutParams = new RelativeLayout.LayoutParams(
			 LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);

				webView = null;
				webView = new WebView(this) { LayoutParameters = layoutParams };
				webView.ClearCache(true);
				mainWebViewLayout.AddView(webView);

				var extras = Intent.Extras;
				// The launching intent must carry extras, because Extras is dereferenced directly
				// here.
				var urlToLoad = extras.GetString("UrlToLoad");
				ShouldAvoidIndoorTrip = extras.GetBoolean(KEY_BOOL_AVOID_TRIP, false);

				TrackPage(AnalyticsCodes.WEB_VIEW?.ToString() + " - " + urlToLoad);

				// The WebView loads the URL returned by getEshopUrl, while the page tracking above
				// records the raw extra.
				urlEnrich = EshopTokenManager.getEshopUrl(urlToLoad);

				wvclient = new WVClient(ShouldAvoidIndoorTrip);
				// These handlers connect the client's page events to the loading indicator and the
				// timer in this activity.
				wvclient.PageLoaded += onPageLoaded;
				wvclient.PageStarted += onPageStarted;
				wvclient.PageShop += onPageShop;

				webView.Settings.JavaScriptEnabled = true;
				webView.Settings.DomStorageEnabled = true;
				webView.Settings.LoadWithOverviewMode = true;
				// With NeverAllow, a page loaded over HTTPS will not load HTTP subresources.
				webView.Settings.MixedContentMode = MixedContentHandling.NeverAllow;
				// Appends to the default user agent string instead of replacing it.
				webView.Settings.UserAgentString += " maas";

				webView.SetWebViewClient(wvclient);
				webView.LoadUrl(urlEnrich);

				showLoading();

			}
		}

		/// <summary>
		/// Stops the timer so it cannot fire after the activity closes. It then opens the WebView's
		/// current URL, passed again through getEshopUrl, with an ACTION_VIEW intent and finishes
		/// this activity.
		/// </summary>
		void onPageShop(object sender, EventArgs e)
		{
			Console.WriteLine("onPageLoaded");
			hideLoading();

			if (timer != null)
			{
				timer.Elapsed -= OnTimedEvent;
				timer.Stop();
			}

			var eShopIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(EshopTokenManager.getEshopUrl(webView.Url)));
			this.StartActivity(eShopIntent);
			this.Finish();
		}

		/// <summary>
		/// Sets a 35000 ms interval, which is 35 seconds. System.Timers.Timer repeats by default,
		/// but OnTimedEvent disposes the timer on its first tick, so it fires only once.
		/// </summary>
		void startTimeoutTimer()
		{
			timer = new Timer();
			timer.Interval = 35000;
			timer.Elapsed += OnTimedEvent;
			timer.Enabled = true;
		}

		/// <summary>
		/// Hides the indicator and releases the timer, then sets the field to null so the null
		/// checks in onPageLoaded and onPageShop skip it.
		/// </summary>
		void OnTimedEvent(object sender, ElapsedEventArgs e)
		{
			hideLoading();
			timer.Elapsed -= OnTimedEvent;
			timer.Stop();
			timer.Close();
			timer.Dispose();
			timer = null;
		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{

			// Back first steps through the WebView's own history; the default behaviour applies
			// only when there is no earlier page.
			if (keyCode == Keycode.Back && webView.CanGoBack())
			{
				webView.GoBack();
				return true;
			}

			return base.OnKeyDown(keyCode, e);
		}



		void onPageStarted(object sender, EventArgs e)
		{
			showLoading();
		}

		void onPageLoaded(object sender, EventArgs args)
		{
			webView.Alpha = 1;
			hideLoading();

			if (timer != null)
			{
				timer.Elapsed -= OnTimedEvent;
				timer.Stop();
			}
		}

		public override void Finish()
		{
			// Removes every view from the window's decor view before the base Finish runs.
			var view = (ViewGroup)Window.DecorView;
			view.RemoveAllViews();
			base.Finish();
		}
	}

	public class WVClient : WebViewClient
	{
		const string CONNECTION_ERROR_DESCRIPTION = "net::ERR_CONNECTION_RESET";

		private bool ShouldAvoidIndoorTrip = false;

		public WVClient(bool shouldAvoidIndoorTrip)
		{
			ShouldAvoidIndoorTrip = shouldAvoidIndoorTrip;
		}

		// This field is used to avoid that OnPageFinished method set the view visibility back to VISIBLE
		// when there is a network error. In case of network error, the view visibility will be GONE.
		private bool IsOnErrorStatus;

		public event EventHandler<EventArgs> PageLoaded;
		public event EventHandler<EventArgs> PageStarted;
		public event EventHandler<EventArgs> PageShop;

		public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
		{
			// Raised before the shop check, so the loading indicator is shown even for a page that
			// is then sent to PageShop.
			PageStarted?.Invoke(this, null);
			var urlEnrich = EshopTokenManager.getEshopUrl(url);
			if (SharedUtils.shouldOpenEShopWebview(urlEnrich) || urlEnrich.Contains("carpark-service"))
			{
				PageShop?.Invoke(this, null);
			}
			else
			{
				// Passes the enriched URL and a null favicon to the base implementation.
				base.OnPageStarted(view, urlEnrich, null);
			}
		}

		public override void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
		{
			// Only an exact match on the connection-reset text triggers a retry; other errors
			// leave the view and the flag unchanged.
			if (description == CONNECTION_ERROR_DESCRIPTION)
			{
				IsOnErrorStatus = true;
				view.Visibility = ViewStates.Gone;
				// Retries the failing URL after 500 ms while the view stays hidden.
				view.PostDelayed(() =>
				{
					view.LoadUrl(failingUrl);
				}, 500);
			}
		}

		public override void OnPageFinished(WebView view, string url)
		{
			// For example, a reset sets the flag and hides the view. The failed page's finish
			// leaves the view hidden and clears the flag, and the retry's finish then makes the
			// view visible.
			if (!IsOnErrorStatus)
				view.Visibility = ViewStates.Visible;

			PageLoaded?.Invoke(this, null);
			IsOnErrorStatus = false;

			base.OnPageFinished(view, url);

		}

		public override bool ShouldOverrideUrlLoading(WebView view, String url)
		{
			// Matches a substring, so any URL containing this path opens LoginActivity. Returning
			// true stops the WebView from loading it.
			if (url.Contains("secure.airport-operator.example/idp/login-app"))
			{
				Intent intent = new Intent(view.Context, typeof(LoginActivity));
				view.Context.StartActivity(intent);
				return true;
			}

			// These two exact URLs open in a new WebViewCustom without the avoid-trip extra, so
			// that activity reads it as false.
			if (url == "https://www.airport-portal.example/it/i-nostri-aeroporti/come-raggiungerci" || 
				url == "https://www.airport-portal.example/en/our-airports/how-to-reach-the-airports")
            {
				Bundle bundle = new Bundle();
				bundle.PutString("UrlToLoad", url);
				Intent intent = new Intent(view.Context, typeof(WebViewCustom));
				intent.PutExtras(bundle);
				view.Context.StartActivity(intent);
				return true;
			}

			// Returning false lets the WebView load every other URL itself.
			return false;
		}

		/// <summary>
		/// The only choice, OK, opens the static indoor page for the URL.
		/// </summary>
		void ShowMissingPermissionErrorDialog(Context c, string url)
		{
			new Android.App.AlertDialog.Builder(c)
					 .SetTitle(AppResources.Strings.INDOOR_MISSING_PERMISSION_TITLE)
					 .SetMessage(AppResources.Strings.INDOOR_MISSING_PERMISSION_MESSAGE)
					 .SetPositiveButton(AppResources.Strings.GENERALE_TEXT_OK, (dialog, i) => {

						 NavigateToStaticIndoorNavigation(c, url);
					 }).Create().Show();
		}

		/// <summary>
		/// Yes starts indoor navigation for codSpec, and No falls back to the static page for the
		/// URL.
		/// </summary>
		void ShowLabsFollowConfirmDialog(Context c, string codSpec, string url)
		{
			new Android.App.AlertDialog.Builder(c)
				   .SetTitle(AppResources.Strings.INDOOR_NAVIGATION_START_TITLE)
				   .SetMessage(AppResources.Strings.INDOOR_NAVIGATION_START_MESSAGE)
				   .SetPositiveButton(AppResources.Strings.GENERALE_TEXT_SI, (dialog, i) => {

					   StartIndoorNavigation(c, codSpec);
				   })
				   .SetNegativeButton(AppResources.Strings.GENERALE_TEXT_NO, (dialog, i) => {

					   NavigateToStaticIndoorNavigation(c, url);
				   }).Create().Show();

		}

		void StartIndoorNavigation(Context c, string codSpec)
		{
			var intent = new Intent(c, typeof(IndoorNavigationActivity));
			intent.PutExtra(IndoorNavigationActivity.KEY_CODSPEC, codSpec);
			c.StartActivity(intent);
		}

		/// <summary>
		/// Opens the URL in a new WebViewCustom with the avoid-trip extra set to true.
		/// </summary>
		void NavigateToStaticIndoorNavigation(Context c, string url)
		{
			Intent intent = new Intent(c, typeof(WebViewCustom));
			intent.PutExtra("UrlToLoad", url);
			intent.PutExtra(WebViewCustom.KEY_BOOL_AVOID_TRIP, true);
			c.StartActivity(intent);
		}

		/// <summary>
		/// Returns true only when the Bluetooth permission is granted.
		/// </summary>
		bool HasBluetoothPermission(Context c)
		{
			var p = Android.Support.V4.Content.ContextCompat.CheckSelfPermission(c, Android.Manifest.Permission.Bluetooth);
			if (p == Android.Content.PM.Permission.Granted)
				return true;
			else return false; ;
		}

		bool HasLocationPermission(Context c)
		{
			var p = Android.Support.V4.Content.ContextCompat.CheckSelfPermission(c, Android.Manifest.Permission.AccessFineLocation);
			if (p == Android.Content.PM.Permission.Granted)
				return true;
			else return false; ;
		}
	}
}
