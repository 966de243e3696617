/*
 * Runs the airport home screen. OnCreate wires the views, the knob side menu, a popup layer and
 * the flight search bar, then posts getStartParams so that layout sizes are known before the
 * weather, clock, background, alert banner, menu icons and promotions load. Knob events reach
 * onKnobEvent, which opens the submenu, a web view or the map. Icons appear only once the knob has
 * scaled in and the icons report Ready. OnResume starts position tracking, may prompt a rating and
 * shows the flight banner with a 5-second countdown timer. OnPause detaches the listener, drops
 * the indoor map and disposes that timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BrateFen.Droid.Classes;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Droid.Classes.CustomComponents;
using BrateFen.Droid.Classes.CustomComponents.Home;
using BrateFen.Droid.Classes.CustomComponents.Knob;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Droid.Classes.Utils.LabsFollow;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.GateNorvaLinService;
using BrateFen.Services.GenericPageService;
using BrateFen.Services.HomeServices;
using BrateFen.Services.MyPurchasesService;
using BrateFen.Utils;
using Com.Adobe.Mobile;
using FFImageLoading;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
	/// <summary>
	/// SingleTask means a later launch reaches the existing home through OnNewIntent instead of
	/// creating a new instance; the soft keyboard starts hidden and never resizes the layout.
	/// </summary>
	[Activity(Label = "Milan Airports", LaunchMode=LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait,
		WindowSoftInputMode=SoftInput.StateHidden | SoftInput.AdjustNothing)]
	public class HomeActivity : BaseActivity, ILFManagerPositionListener
	{
		/// <summary>
		/// Milliseconds shared by the selector rotation, the knob opening and the menu open and
		/// close animations.
		/// </summary>
		const int ANIM_DURATION = 400;
		/// <summary>
		/// How far the knob shifts when its menu opens; converted to pixels both for the HomeMenu
		/// constructor and for OpenKnob.
		/// </summary>
		const string KNOB_MENU_OFFSET = "220dp";
		const int SELECTOR_START_POSITION = -90;
		/// <summary>
		/// Multiplier on the menu offset; at 1.0 the menu gets the full converted offset.
		/// </summary>
		const float KNOB_SCALE = 1.0f;

		/// <summary>
		/// Indoor web map wrapper created by GetMap; OnPause destroys it and sets it back to null.
		/// </summary>
		LFActivity NavigationActivity;
		/// <summary>
		/// Assigned only by CheckLabsFollow when the device is not already in the airport, so it
		/// can stay null; every use checks for null.
		/// </summary>
		LFManager LabsFollowManager;
		/// <summary>
		/// Created once by EnableTimer while the flight is still in the future; OnPause disposes it
		/// and nulls it so a later resume can create a fresh one.
		/// </summary>
		Timer FlightTimer = null;

		/// <summary>
		/// Main alert from ControlHome; its Id is saved under alertPrefkey when the banner is
		/// dismissed, which marks it as seen.
		/// </summary>
		Alert homeAlert;
		List<Alert> AlertList;
		/// <summary>
		/// Index of the shortcut now shown in the banner; advanced by the close handler in
		/// buildShortCutView.
		/// </summary>
		int currentIndex = 0;

		WeatherWidget wea;
		ClockWidget clockwd;
		Knob knob;

		HomeIcons icons;
		RelativeLayout layout;
		ImageView dummyView;
		Android.Views.Animations.IInterpolator interpolator;
		/// <summary>
		/// Tick count of the last back press that showed the exit toast; a second press within 2000
		/// ms leaves the screen.
		/// </summary>
		int mLastPress = 0;

		List<HomeMenuItem> MenuInfo;
		HomeMenu menu;
		HomeIcon selectedIcon;
		SearchFlightsBar searchBar;

		FFImageLoading.Views.ImageViewAsync background;

		RelativeLayout popupLayer;

		RecyclerView promoView;
		LinearLayoutManager promoViewManager;
		HorizontalScrollView homeMessageLayout;
		TextView homeMessageText;
		LinearLayout homeMessageCloseButton;
		PromoListAdapter promoAdapter;
		LinearLayout myPurchasesItem;
		TextView myPurchaseTitle;
		LinearLayout topScrollableView;
		LinearLayout homeAlertStopButton;
		bool isTarget = false;

		LinearLayout IndoorView;
		LinearLayout topFloorLayout, topRelativeLayout, floorLeftLayout;
		LinearLayout floorRightLayout;
		FlightDetail detail;
		TextView flightTimerLabel, flightTitle, floorLabel;
		/// <summary>
		/// Set when the knob reports KnobScaled; icons that become ready later are shown only if
		/// this is already true.
		/// </summary>
		bool IsKnobShown;
		/// <summary>
		/// ShowMyPurchasesButton fetches purchases only while this is false, so a visible button is
		/// not re-checked.
		/// </summary>
		bool isMyPurchaseButtonVisible;

		/// <summary>
		/// Preferred airport, read once in OnCreate; choosing another airport recreates the
		/// activity, which reads it again.
		/// </summary>
		string AirportSelected;
		/// <summary>
		/// Per-airport preference key; for example, airport "A" gives PREFS_ALERT_A, so a dismissed
		/// alert is remembered separately for each airport.
		/// </summary>
		string alertPrefkey;
		/// <summary>
		/// Stops OnResume from opening a second rating prompt while one is on screen; each final
		/// answer resets it to false.
		/// </summary>
		bool rateIsVisibleNow;

		/// <summary>
		/// The same list instance is owned by promoAdapter; getStartParams clears and refills it in
		/// place so NotifyDataSetChanged shows the new items.
		/// </summary>
		List<HomePromotion> data;

		void SetMessageSize()
		{
			// Makes the banner text exactly one screen wide inside its horizontal scroll view.
			homeMessageText.LayoutParameters.Width = Resources.DisplayMetrics.WidthPixels;
		}

		void SetPositionSize()
		{
			// This local shadows the topFloorLayout field, which OnCreate assigns only later.
			LinearLayout topFloorLayout = FindViewById<LinearLayout>(Resource.Id.top_floor_layout);
			// Leaves room for the stop button. For example, a 1080 px screen and a 120 px button
			// give the floor layout 960 px.
			topFloorLayout.LayoutParameters.Width = Resources.DisplayMetrics.WidthPixels - homeAlertStopButton.LayoutParameters.Width;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetView(Resource.Layout.Home, true, false, false, false, false, false);
			TrackPage(AnalyticsCodes.HOME.ToString());

			selectedIcon = null;

			AirportSelected = SharedUtils.getPreferredAirport();
			alertPrefkey = string.Format("{0}_{1}", "PREFS_ALERT", AirportSelected);

			// progressRing is inherited; OnBackPressed ignores the back key while it is visible.
			progressRing = FindViewById(Resource.Id.progressRing);

			layout = FindViewById<RelativeLayout>(Resource.Id.rootLayoutHome);
			IndoorView = FindViewById<LinearLayout>(Resource.Id.bottomlayout);
			background = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.backgroundView);
			background.SetScaleType(ImageView.ScaleType.CenterCrop);
			// This drawable remains as the fallback under the image that getStartParams loads
			// later.
			background.Background = ContextCompat.GetDrawable(this, Resource.Drawable.assets_background);

			promoView = FindViewById<RecyclerView>(Resource.Id.promo_list);

			homeMessageText = FindViewById<TextView>(Resource.Id.message_text);
			homeMessageCloseButton = FindViewById<LinearLayout>(Resource.Id.message_close);
			homeMessageLayout = FindViewById<HorizontalScrollView>(Resource.Id.message_layout);

			floorRightLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout1);
			floorLeftLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
			// The left part of the banner opens indoor navigation and the right part opens the
			// flight detail.
			floorLeftLayout.Click += OnFloorTapped;
			floorRightLayout.Click += OnFlightTapped;
			flightTitle = FindViewById<TextView>(Resource.Id.tv_home_flight_next);
			flightTitle.Text = AppResources.Strings.HOMEPAGE_BANNER_FLIGHT_TITLE;
			promoViewManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
			topFloorLayout = FindViewById<LinearLayout>(Resource.Id.top_floor_layout);
			topRelativeLayout = FindViewById<LinearLayout>(Resource.Id.topRelativeLayout);
			floorLabel = FindViewById<TextView>(Resource.Id.floorLabel);

			// The knob is a fragment declared in the layout, so it is looked up through the
			// FragmentManager and not as a view.
			knob = (Knob)FragmentManager.FindFragmentById(Resource.Id.home_knob);
			icons = FindViewById<HomeIcons>(Resource.Id.home_icons);

			dummyView = FindViewById<ImageView>(Resource.Id.dummyView);

			myPurchasesItem = FindViewById<LinearLayout>(Resource.Id.ll_home_my_purchase);

			// Icons stay hidden until showIcons, which needs both the knob scaled in and the icons
			// ready.
			icons.Visibility = ViewStates.Gone;

			interpolator = new Android.Views.Animations.DecelerateInterpolator();

			myPurchaseTitle = FindViewById<TextView>(Resource.Id.tv_my_p_btn_title);
			flightTimerLabel = FindViewById<TextView>(Resource.Id.tv_home_flight_time);
			SetMessageSize();
			wea = new WeatherWidget();
			clockwd = new ClockWidget();

			homeAlertStopButton = FindViewById<LinearLayout>(Resource.Id.message_tofloor);
			// Must run after homeAlertStopButton is assigned on the line above, because its width
			// is read there.
			SetPositionSize();

			LoadTopNavigation();

            // The offset is 220dp converted with the display metrics, for example 660 px at
            // density 3, then multiplied by KNOB_SCALE and truncated to int.
            menu = new HomeMenu(this, (int)(DimensionConverter.stringToDimension(KNOB_MENU_OFFSET,
                                                                                 Resources.DisplayMetrics) * KNOB_SCALE));

            // The menu starts collapsed vertically; SelectorMoved sets the scale back to 0 before
            // opening it.
            menu.ScaleY = 0.0f;
            menu.CloseMenu += onCloseMenu;
			menu.Loading += onLoading;
			menu.Loaded += onLoaded;
			menu.StartNewActivity += onStartNewActivity;

			knob.setSelectorStartPosition(SELECTOR_START_POSITION);
			knob.setWidgetView("KnobBottomView", wea);
			knob.setWidgetView("KnobTopView", clockwd);
			// The knob starts at zero scale; AnimateScale at the end of getStartParams grows it
			// back.
			knob.ScaleX(0f);
			knob.ScaleY(0f);

			// The clock widget refreshes whenever ControlHome reports a time change.
			ControlHome.SharedInstance.timeChanged += (sender, e) => clockwd.Update(ControlHome.SharedInstance.getTime());

			// Container for popups, centred horizontally with a 10dp top margin; clipping is off
			// so its children may draw outside its bounds.
			popupLayer = new RelativeLayout(this);
			popupLayer.Id = View.GenerateViewId();
			popupLayer.SetClipChildren(false);
			RelativeLayout.LayoutParams relParam = new RelativeLayout.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.WrapContent
			);
			relParam.AddRule(LayoutRules.CenterHorizontal);
			relParam.SetMargins(0, px("10dp"), 0, 0);
			popupLayer.LayoutParameters = relParam;

			// Tapping the dummy view closes the knob menu, but only if it is open.
			dummyView.Click += onCloseMenu;

			// Menu, popup layer and search bar are added after the layout's own children, so they
			// draw above them in this order.
			layout.AddView(menu);
			layout.AddView(popupLayer);

			searchBar = new SearchFlightsBar(Application, this);
			searchBar.Loading += onLoading;
			searchBar.Loaded += onLoaded;
			searchBar.StartNewActivity += onSearchStartNewActivity;
			layout.AddView(searchBar);

			data = new List<HomePromotion>();
			promoView.SetLayoutManager(promoViewManager);

			promoAdapter = new PromoListAdapter(this, data);
			promoView.SetAdapter(promoAdapter);

			// Posting defers this until after the first layout pass, so heights are real. For
			// example, an 1800 px layout and a 600 px menu place the menu at y 600; getStartParams
			// also uses layout.Width and Height for the icon centre.
			layout.Post(delegate ()
			{
				// Knob events are subscribed only here, so none are handled before the first
				// layout.
				knob.Event += onKnobEvent;

				menu.Visibility = ViewStates.Gone;
				menu.SetY(layout.Height / 2 - menu.Height / 2);

				getStartParams();
			});

			myPurchasesItem.Click += MyPurchasesItem_Click;

			// Permission and welcome-service setup runs right away, independently of the posted
			// startup load.
			getWelcome();
			ShowTrackError(Intent);

			// The stop button ends indoor guidance. It detaches and stops tracking, clears the
			// target, swaps the banner back to the message text and empties the indoor view.
			homeAlertStopButton.Click += (sender, s) =>
			{

			  if (LabsFollowManager != null)
			  {
				  LabsFollowManager.RemovePositionListener(this);
				  LabsFollowManager.StopTracking();
			  }

			  // -1 means no target; EnableTimer and ShowAlertLayout test LastTarget < 1 for that
			  // case.
			  LFManager.LastTarget = -1;
			  topFloorLayout.Visibility = ViewStates.Gone;
			  homeAlertStopButton.Visibility = ViewStates.Gone;
			  homeMessageText.Visibility = ViewStates.Visible;
			  homeMessageCloseButton.Visibility = ViewStates.Visible;

			  IndoorView.Visibility = ViewStates.Gone;
			  IndoorView.RemoveAllViews();

			  homeMessageLayout.ScrollTo(0, 0);

              // Saving the alert id marks it as seen, so CreateAlertList shows the shortcuts
              // instead the next time.
              if (homeAlert != null)
                  NewPreferences.SetPreference<string>(alertPrefkey, homeAlert.Id);
            };

			// Dismissing the message clears any popups and remembers the alert as seen for this
			// airport.
			homeMessageCloseButton.Click += (sender, e) =>
			{
				popupLayer.RemoveAllViews();
                if (homeAlert != null)
                    NewPreferences.SetPreference<string>(alertPrefkey, homeAlert.Id);
                popupLayer.Visibility = ViewStates.Gone;
            };

		}

		/// <summary>
		/// With SingleTask, later launches arrive here, so a tracking error passed with them is
		/// still shown.
		/// </summary>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			ShowTrackError(intent);
		}

		// A tracked flight's notification whose flight could not be loaded (FlightDetailIntent) comes back here with the error.
		void ShowTrackError(Intent intent)
		{
			if (intent != null && intent.HasExtra("track_err"))
			{
				ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, intent.GetStringExtra("track_err"), (result) => { });
				intent.RemoveExtra("track_err"); // shown once, not again when the home is recreated
			}
		}

		/// <summary>
		/// Decides whether the right part of the banner stays. Estimate must match yyyy-MM-dd HH:mm
		/// or ParseExact throws. A past or current flight hides it, plus the whole banner when
		/// there is no navigation target. A future flight shows it and starts the refresh timer.
		/// </summary>
		private void EnableTimer()
		{
			if (detail == null)
				return;

			string _newDateFormat = detail.Estimate;
			DateTime flightDate = DateTime.ParseExact(_newDateFormat, "yyyy-MM-dd HH:mm", null);
			DateTime currentDate = DateTime.Now;
			// Compare returns zero or less when the estimate is not later than now and a positive
			// value otherwise; for example, an estimate of 10:30 with now at 10:00 is positive.
			int result = DateTime.Compare(flightDate, currentDate);

			if (result <= 0)
			{
				RunOnUiThread(() =>
				{
					floorRightLayout.Visibility = ViewStates.Gone;
					if (LFManager.LastTarget < 1)
					{
						topFloorLayout.Visibility = ViewStates.Gone;
						homeAlertStopButton.Visibility = ViewStates.Gone;
						homeMessageText.Visibility = ViewStates.Visible;
						homeMessageCloseButton.Visibility = ViewStates.Visible;
					}
                });
			}
			else
			{
				if (result > 0)
				{
					RunOnUiThread(() =>
					{
						floorRightLayout.Visibility = ViewStates.Visible;
					});
					// The timer is created only if none exists, so repeated resumes do not stack
					// timers before OnPause disposes it.
					if (FlightTimer == null)
					{
						//5 seconds
						FlightTimer = new Timer(5000);
						// Refreshes at once so the label is correct before the first 5-second
						// tick.
						UpdateFlightLabel();
						// System.Timers raises Elapsed on a thread-pool thread, which is why
						// UpdateFlightLabel posts its view changes through RunOnUiThread.
						FlightTimer.Elapsed += OnTimedEvent;
						FlightTimer.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Formats the time left. A full day or more shows 24+. Less than a day with a positive
		/// minute part shows hours and minutes; for example, 2 h 15 min gives 2H 15M. Anything
		/// else, including exactly 3 h 0 min or a past time, hides the right part. Reads detail
		/// without a null check, so callers must set it first.
		/// </summary>
		private void UpdateFlightLabel()
        {
			string _newDateFormat = detail.Estimate;
			DateTime currentDate = DateTime.Now;
			DateTime flightDate = DateTime.ParseExact(_newDateFormat, "yyyy-MM-dd HH:mm", null);
			TimeSpan ts = flightDate - currentDate;
			//More than a day, show 24+
			if (ts.Days >= 1)
			{
				RunOnUiThread(() =>
				{
					floorRightLayout.Visibility = ViewStates.Visible;
					flightTimerLabel.Text = "24+";
					flightTimerLabel.Invalidate();
				});
			}
			else if (ts.Days < 1 && ts.Hours < 24 && ts.Minutes > 0)
			{
				RunOnUiThread(() =>
				{
					floorRightLayout.Visibility = ViewStates.Visible;
					flightTimerLabel.Text = ts.Hours.ToString() + "H " + ts.Minutes.ToString() + "M";
					flightTimerLabel.Invalidate();
				});
			}

			else
				RunOnUiThread(() => floorRightLayout.Visibility = ViewStates.Gone);
		}

		/// <summary>
		/// Timer callback; it runs off the UI thread.
		/// </summary>
		private void OnTimedEvent(Object source, ElapsedEventArgs args)
        {
			UpdateFlightLabel();
		}
		/// <summary>
		/// Starts tracking only when LFManager says the device is not in the airport; otherwise
		/// LabsFollowManager keeps whatever value it had, possibly null.
		/// </summary>
		private void CheckLabsFollow()
		{
            if (!LFManager.IsInAirport())
            {
				LabsFollowManager = LFManager.Instance(ApplicationContext);
				LabsFollowManager.AddPositionListener(this);
				LabsFollowManager.StartTracking();
            }

		}

		/// <summary>
		/// Opens the profile screen on its purchase section through the SECTION extra.
		/// </summary>
		private void MyPurchasesItem_Click(object sender, EventArgs e)
		{
			Bundle data = new Bundle();
			data.PutString(ProfileActivity.SECTION, "purchaseSection");

			Intent intent = new Intent(this, typeof(ProfileActivity));
			intent.PutExtras(data);
			this.StartActivity(intent);
		}

		/// <summary>
		/// With fine location granted, starts the welcome service and checks Bluetooth. On API 23
		/// or later without it, asks for fine and coarse location with request code 124, which
		/// OnRequestPermissionsResult handles. The power-saver helper is called in every case.
		/// </summary>
		private async void getWelcome()
		{
			bool isLocationEnabled = new PermissionManager(this).CheckPermission(Manifest.Permission.AccessFineLocation);
            if (isLocationEnabled)
            {
				WelcomeService.Instance.StartListening();
				VerityBluetooth();
            }
            else
				if ((int)Build.VERSION.SdkInt >= 23)
            {
				RequestPermissions(new string[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation}, 124);
            }

            // Check if MIUI
			MIUIUtils.StartPowerSaverIntent(this);
		}

		/// <summary>
		/// Sends the ordered broadcast only when an adapter exists, is enabled and the system is
		/// below API 26; any exception is only written to the console.
		/// </summary>
		private void VerityBluetooth()
		{
			try
			{
				bool isBluetoothEnabled = true;
				var bluetoothAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
				if (bluetoothAdapter == null)
				{
					//no bluetooth adapter can't be enabled
					isBluetoothEnabled = false;
				}
				else
				{
					if (!bluetoothAdapter.IsEnabled)
					{
						isBluetoothEnabled = false;
					}
				}

				if (isBluetoothEnabled)
				{
					if ((int)Build.VERSION.SdkInt < 26)
					{
						var intent = new Intent();
						intent.SetAction("com.melvibex.malpensa.STARTBROADCAST");
						SendOrderedBroadcast(intent, null);
					}
				}
			}

			catch(Exception TrowedEx)
			{
				Console.WriteLine(TrowedEx);
			}
		}
		#region PERMISSION
		/// <summary>
		/// Only the first result is checked. If it is granted, this repeats what getWelcome does
		/// for an existing grant, and when the first permission was fine location it also lets the
		/// tracking manager retry. An empty result array, as from a cancelled request, does
		/// nothing.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
												[Android.Runtime.GeneratedEnum] Permission[] grantResults)
		{

			if (grantResults.Length == 0)
				return;

			if (grantResults[0] == Permission.Granted)
			{
				WelcomeService.Instance.StartListening();
				VerityBluetooth();

				if(permissions.Length > 0 && permissions[0] == Android.Manifest.Permission.AccessFineLocation)
				{
					// Null-conditional because the manager exists only if CheckLabsFollow started
					// tracking.
					LabsFollowManager?.ForceRetryStartTrackingAfterpermission();
				}
			}
			else
			{
				System.Console.WriteLine("Unable to start welcome Service");
			}
		}
		#endregion
		/// <summary>
		/// Startup load, run once after the first layout. The info request is started without
		/// awaiting, so it runs while the menu and the promotions are awaited one after the other.
		/// </summary>
		private async void getStartParams()
		{
			showLoading();
			ShowMyPurchasesButton();
			var tInfo = ControlHome.SharedInstance.retrieveInfo(true, null);
			var tMenu = await ControlHome.SharedInstance.GetMenu();
			var promoItems = await ControlHomePromo.SharedInstance.RetrieveHomePromo();

			// Makes sure the info request has finished before its Result is read below.
			await tInfo;

			try
			{
				wea.Update(ControlHome.SharedInstance.getMeteo());
				var _clock = ControlHome.SharedInstance.getTime();
				clockwd.Update(_clock);

				if (!tInfo.Result.Error)
				{
					try
					{
						// Caches the large home image for 720 hours, that is 30 days; if loading
						// fails, the bundled background drawable is restored.
						await ImageService.Instance.LoadUrl(tInfo.Result.Value.HomeImgs.L, new System.TimeSpan(720, 0, 0)).IntoAsync(background);
					}
					catch (Exception)
					{
						background.Background = ContextCompat.GetDrawable(this, Resource.Drawable.assets_background);
					}
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex);
			}
			// Alert and shortcuts are read only after the info request has completed, then the
			// banner is built from them.
			homeAlert = ControlHome.SharedInstance.getAlert();
			AlertList = ControlHome.SharedInstance.getShortcut();

			CreateAlertList(homeAlert, AlertList);

			MenuInfo = tMenu.Value;

			// Ready is subscribed before create, so a Ready raised while creating is still
			// handled; the icon ring is centred in the root layout.
			icons.Ready += onIconsReady;
			icons.create(MenuInfo);
			icons.setCenter(layout.Width / 2, layout.Height / 2);

			// Promotions are shown only when the response carries a value, and the list is
			// replaced rather than appended to.
			if (promoItems.Value != null)
			{
				promoView.Visibility = ViewStates.Visible; 
				data.Clear();
				data.AddRange(promoItems.Value.HomePromotions);

				promoAdapter.NotifyDataSetChanged();

				promoAdapter.ItemClick += PromoAdapter_ItemClick;
			}
			hideLoading();
			// Grows the knob in; its KnobScaled event leads to OnKnobShown, which shows the icons
			// if they are ready.
			knob.AnimateScale();
		}

		/// <summary>
		/// Shows the purchases shortcut when a logged-in user has active or past purchases; a
		/// logged-out user always has it hidden. A failed request leaves the current state
		/// unchanged.
		/// </summary>
		private async void ShowMyPurchasesButton()
		{
			// The title is lower-cased first, then the helper formats its first letter.
			myPurchaseTitle.Text = ((AndroidCommon.toLowerFirstLetterUpper(AppResources.Strings.QM_PURCHASES_BTN.ToLower())));
            bool userIsLoggedIn = SharedUtils.IsLoggedIn();
			if (userIsLoggedIn)
			{
				if (!isMyPurchaseButtonVisible)
				{
					Response<MyPurchases> res = await ControlMyPurchases.SharedInstance.RetrievePurchases(LoggedUser, true);

					if (res.Error)
						return;

					if (res.Value.Active.Count > 0 || res.Value.History.Count > 0 && !isMyPurchaseButtonVisible)
					{
						isMyPurchaseButtonVisible = true;
						myPurchasesItem.Visibility = ViewStates.Visible;
					}
					else
					{
						myPurchasesItem.Visibility = ViewStates.Gone;
						isMyPurchaseButtonVisible = false;
					}
				}
			}
			else
			{
				myPurchasesItem.Visibility = ViewStates.Gone;
				isMyPurchaseButtonVisible = false;
			}
		}

		/// <summary>
		/// Handles promotion taps. URLs starting with sea:, in any case, open an editorial page;
		/// anything else opens in the in-app web view.
		/// </summary>
		private void PromoAdapter_ItemClick(object sender, PromoListAdapterClickEventArgs e)
		{
			string url = e.Url;
			if (url.StartsWith("sea:", StringComparison.InvariantCultureIgnoreCase))
			{
				//Load an editorial page
				string _lng = "";
				string _pageName = "";
				string url_page = url.Substring(6);
				string[] _params = url_page.Split('/');
				if (_params.Length == 2)
				{ //only page name
					_pageName = _params[1];
					showLoading();
					// The loading indicator is hidden in the callback whatever the result; a page
					// that loads is handed to WebDetailActivity as JSON.
					ControlGenericPage.SharedInstance.RetrievePageAsync(_pageName, delegate (Response<GenericPage> resPage)
					{
						hideLoading();
						if (resPage != null && !resPage.Error)
						{
							//OpenActivity
							Intent intent = new Intent(this, typeof(WebDetailActivity));
							intent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, JsonConvert.SerializeObject(resPage.Value));
							intent.SetFlags(ActivityFlags.NewTask);
							StartActivity(intent);
						}
					});
				}
				else if (_params.Length == 3)
				{ //lang and page name
					_lng = _params[1];
					_pageName = _params[2];
					showLoading();
					ControlGenericPage.SharedInstance.RetrievePageWithLangAsync(_pageName, _lng, delegate (Response<GenericPage> resPage)
					{
						hideLoading();
						if (resPage != null)
						{
							if (!resPage.Error)
							{
								//OpenActivity
								Intent intent = new Intent(this, typeof(WebDetailActivity));
								intent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, JsonConvert.SerializeObject(resPage.Value));
								intent.SetFlags(ActivityFlags.NewTask);
								StartActivity(intent);
							}
						}
					});
				}
			}
			else
			{
				// Non-sea URLs open in the custom web view; a failure to start it is only logged.
				try
				{
					Bundle extras = new Bundle();
					extras.PutString("UrlToLoad", url);
					Intent browserIntent = new Intent(this, typeof(WebViewCustom));
					browserIntent.PutExtras(extras);
					browserIntent.SetFlags(ActivityFlags.NewTask);
					StartActivity(browserIntent);
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex);
				}
			}
		}

		/// <summary>
		/// Icons may finish before or after the knob scales in; this handles the case where they
		/// finish after.
		/// </summary>
		private void onIconsReady(object sender, HomeIconsArgs e)
		{
			if (IsKnobShown)
				showIcons();
		}

		/// <summary>
		/// A tapped icon either opens its URL (EXT_URL) or loads its submenu items into the menu.
		/// In both cases the selector then rotates to the icon's angle, converted from radians to
		/// degrees.
		/// </summary>
		private void onIconSelected(object sender, HomeIconsArgs e)
		{
			// Icon touch stays off until the SelectorMoved else-branch or the KnobClosed fade
			// re-enables it.
			icons.disableWidget();
			selectedIcon = e.SelectedIcon;

			if (selectedIcon.IconId.Equals("EXT_URL") && !string.IsNullOrEmpty(selectedIcon.Url))
            {
                // we should show the shop page
                OpenCustomWebView(selectedIcon.Url);

            } else if (selectedIcon.SubMenu != null && selectedIcon.SubMenu.Count > 0)
			{
				//this is the case we need to open the menu
				menu.setData(e.SelectedIcon);
			}

			knob.AnimateSelector((float)Java.Lang.Math.ToDegrees(e.Angle), ANIM_DURATION, interpolator);
		}

		private void onKnobEvent(object sender, EventArgs args)
		{
			KnobEventArgs eventArgs = (KnobEventArgs)args;

			switch (eventArgs.Animation)
			{
				// Maps the touched angle to an icon through chooseSelectedIcon, prepares its
				// submenu or opens its URL, marks only that icon selected and rotates the selector
				// to it.
				case "AngleSelected":

					selectedIcon = icons.chooseSelectedIcon(eventArgs.Angle);
					var angle = Java.Lang.Math.ToDegrees(selectedIcon.Degrees);

					if ((selectedIcon.SubMenu != null && selectedIcon.SubMenu.Count > 0))
					{
						//this is the case we need to open the menu
						menu.setData(selectedIcon);
					}
                    else
					{
                        if (!string.IsNullOrEmpty(selectedIcon.Url))
						{
							OpenCustomWebView(selectedIcon.Url);
						}
					}

					icons.resetIcons();
					selectedIcon.setSelected();
					knob.AnimateSelector((float)angle, ANIM_DURATION, interpolator);

					break;
				// If the knob is closed and the icon has a submenu, the icons fade out over 280
				// ms, and only then does the knob shift by the menu offset and the menu open.
				// Otherwise the icons are re-enabled, and an icon with neither submenu nor URL
				// opens the map screen.
				case "SelectorMoved":

					if (!knob.isOpen && selectedIcon != null && selectedIcon.SubMenu != null && selectedIcon.SubMenu.Count > 0)
					{
						//this is the case we need to open the menu
						menu.ScaleY = 0.0f;
						menu.Visibility = ViewStates.Visible;
						var listener = new AnimatorListener(this);
						listener.AnimationEnd += delegate
						{
							knob.OpenKnob(ANIM_DURATION, px(KNOB_MENU_OFFSET), null);
							menu.Open(ANIM_DURATION);
							icons.Visibility = ViewStates.Gone;
						};
						icons.Animate().SetListener(listener).Alpha(0).SetDuration(280).Start();
					}
					else
					{
						icons.enableWidget();
						if (selectedIcon != null && (selectedIcon.SubMenu == null || selectedIcon.SubMenu.Count == 0) && string.IsNullOrEmpty(selectedIcon.Url))
						{
							var type = selectedIcon.IconId;

							Intent intent = new Intent(this, typeof(MapActivity));
							// MAP_LIN adds a fixed coordinate pair; any other icon reaching this
							// point starts the map activity without coordinates.
							if (type.Equals("MAP_LIN"))
							{
								intent.PutExtra("LATITUDE", 45.4611512);
								intent.PutExtra("LONGITUDE", 9.2795372);
							}
							this.StartActivity(intent);
						}
					}

					break;
				// Hides the menu and fades the icons back in; touch is re-enabled and the menu
				// reset only when the fade ends.
				case "KnobClosed":
					//run the animation to restore the icons
					menu.Visibility = ViewStates.Gone;
					icons.Visibility = ViewStates.Visible;

					var listener1 = new AnimatorListener(this);
					listener1.AnimationEnd += delegate
					{
						//reactivate the onTouch
						icons.enableWidget();
						//reset the already opened swart
						menu.reset(false);
					};

					icons.Animate().SetListener(listener1).Alpha(1).SetDuration(280).Start();

					break;
				case "KnobScaled":
					OnKnobShown();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Builds the indoor web map only once, returning early if the indoor view already holds a
		/// child. The HTML is fetched asynchronously, then the WebView is created on the UI thread
		/// and the map is started at LastTarget.
		/// </summary>
		private async void GetMap(LabsFollowXamarin.LFLocation location)
        {
			if (IndoorView.ChildCount > 0)
				return;

			string latitude = location.Lat.ToString().Replace(",", ".");
			string longitude = location.Lon.ToString().Replace(",", ".");

			string html = await NorvaLinMap.GetHTMLMap(this, true, false);

			RunOnUiThread(delegate {

				WebView webV = new WebView(this);
                webV.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				IndoorView.AddView(webV);

				NavigationActivity = new LFActivity(this, webV);
				IndoorView.Visibility = ViewStates.Visible;

				NavigationActivity.WebMap.StartWebMap(html, LFManager.LastTarget);		
			});
		}

		void LoadTopNavigation()
        {
            // Lets this app's WebView contents be inspected with remote debugging tools.
            WebView.SetWebContentsDebuggingEnabled(true);
		}

		/// <summary>
		/// Requires a known position inside the airport; otherwise shows a toast. The target is
		/// LastTarget if positive, else the stored flight's gate resolved to an id for this
		/// airport; with neither, navigation opens without a target.
		/// </summary>
		private async void OnFloorTapped(object sender, EventArgs e)
		{
		  if (!LFManager.IsInAirport() || LFManager.LastPosition == null)
          {
				Toast.MakeText(this, "Library not ready yet.", ToastLength.Short).Show();
				return;
          }

			Intent destination = new Intent(this, typeof(IndoorNavigationActivity));
			destination.PutExtra(IndoorNavigationActivity.KEY_LATITUDE, LFManager.LastPosition.Lat);
			destination.PutExtra(IndoorNavigationActivity.KEY_LONGITUDE, LFManager.LastPosition.Lon);
			destination.PutExtra(IndoorNavigationActivity.KEY_FLOOR, LFManager.LastPosition.Map);

			if (LFManager.LastTarget > 0)
			{
				destination.PutExtra(IndoorNavigationActivity.KEY_TARGET, LFManager.LastTarget);
			}
			else if (detail != null)
			{
				var NTId = await GateNorvaLinControl.Shared.GetNorvaLinId(AirportSelected, detail.Gate);
				destination.PutExtra(IndoorNavigationActivity.KEY_TARGET, NTId);
			}

			StartActivity(destination);
		}

		private void OnFlightTapped(object sender, EventArgs e)
        {
			Intent flightIntent = new Intent(this, typeof(FlightDetailActivity));
			StartActivity(flightIntent);
		}

		/// <summary>
		/// Acts only while the knob is open, and closes knob and menu together over the same
		/// duration.
		/// </summary>
		private void onCloseMenu(object sender, EventArgs e)
		{
			if (knob.isOpen)
			{
				knob.CloseKnob();
				menu.Close(ANIM_DURATION);
			}
		}

		/// <summary>
		/// Called on KnobScaled; the flag lets a later onIconsReady show the icons too.
		/// </summary>
		void OnKnobShown()
		{
			IsKnobShown = true;
			showIcons();
		}

		/// <summary>
		/// The visibility check stops a second call, from KnobScaled or Ready, from re-animating
		/// the icons or subscribing IconSelected twice.
		/// </summary>
		void showIcons()
		{
			if (icons.IsReady && icons.Visibility != ViewStates.Visible)
			{
				icons.Visibility = ViewStates.Visible;
				icons.startAnimation();
				icons.IconSelected += onIconSelected;
				icons.enableWidget();
				knob.enableGesture();
			}
		}

		/// <summary>
		/// Recreating re-runs OnCreate, so the preferred airport and its alert key are read again.
		/// </summary>
		void onSelectedAirport(object sender, TobBarEventArgs args)
		{
			Recreate();
		}

		public void updateMenu()
		{
		}


		/// <summary>
		/// Menu items may carry no intent, in which case nothing starts.
		/// </summary>
		void onStartNewActivity(object sender, HomeMenuArgs args)
		{
			if (args.Intent != null)
				StartActivity(args.Intent);
		}

		/// <summary>
		/// Closes the search bar before leaving, so it is closed when the user returns.
		/// </summary>
		void onSearchStartNewActivity(object sender, SearchFlightsArgs args)
		{
			searchBar.closeWidget();
			StartActivity(args.Intent);
		}

		/// <summary>
		/// Shows the alert if its id differs from the one last dismissed for this airport,
		/// otherwise the shortcuts if there are any. Any exception, such as one from a null alert
		/// or list, is caught and only logged.
		/// </summary>
		void CreateAlertList(Alert alert, List<Alert> list)
		{

			//check if the alert has changed and if so forget the last viewed alert/shortcut
			try
			{
				string _lastViewedAlert = NewPreferences.GetPreference<string>(alertPrefkey, "");


				if (!string.IsNullOrEmpty(alert.Id) && !alert.Id.Equals(_lastViewedAlert))
				{
					BuildAlertView(alert);
				}
				else if (list.Count > 0)
				{
						buildShortCutView(list, layout, this);
				}
			}
			catch(Exception ex)
            {
			 	Console.WriteLine("Error while trying to add alert in home - {0}", ex.Message);
            }

		}

		/// <summary>
		/// Fills the banner with the upper-cased alert message. Tapping it opens the alert URL, and
		/// the close button hides the text and button while the layout stays visible.
		/// </summary>
		void BuildAlertView(Alert alert)
		{
			homeMessageLayout.Visibility = ViewStates.Visible;
			if (alert.Message == null || alert.Message.Length < 0)
				return;

			homeMessageText.Text = alert.Message.ToUpper();
            homeMessageText.Typeface = FontCache.Instance.HelveticaBoldCn;

			// Redirect to url
			homeMessageText.Click += delegate 
			{
				Bundle extras = new Bundle();
				extras.PutString("UrlToLoad", alert.Url);
				Intent browserIntent = new Intent(this, typeof(WebViewCustom));
				browserIntent.PutExtras(extras);
				this.StartActivity(browserIntent);
			};

            homeMessageCloseButton.Click += delegate
            {
                homeMessageLayout.Visibility = ViewStates.Visible;
                homeMessageText.Visibility = ViewStates.Gone;
                homeMessageCloseButton.Visibility = ViewStates.Gone;
            };


			// The stop button shows unless the alert is a tracking message; this reads the
			// homeAlert field, which is what CreateAlertList passes in.
			homeAlertStopButton.Visibility = homeAlert.IsLabsFollowMessage ? ViewStates.Gone : ViewStates.Visible;
		}

		/// <summary>
		/// Shows shortcuts one at a time from currentIndex. For example, with three shortcuts, two
		/// closes show the second and third, and a third close hides the text and the close button.
		/// </summary>
		void buildShortCutView(List<Alert> shortCutsParam, RelativeLayout layout, Context context)
		{
			if (shortCutsParam != null && shortCutsParam.Count > 0)
			{
				{
				  homeMessageLayout.Visibility = ViewStates.Visible;
				  homeMessageText.Text = shortCutsParam[currentIndex].Message.ToUpper();
                  homeMessageText.Typeface = FontCache.Instance.HelveticaBoldCn;

				  homeMessageText.Click += delegate
				  {
					Bundle extras = new Bundle();
					// currentIndex is read at tap time, so the URL matches the shortcut shown at
					// that moment.
					extras.PutString("UrlToLoad", shortCutsParam[currentIndex].Url);
					Intent browserIntent = new Intent(this, typeof(WebViewCustom));
					browserIntent.PutExtras(extras);
					this.StartActivity(browserIntent);
				  };

				  homeMessageCloseButton.Click += delegate
				  {
					if (currentIndex + 1 == shortCutsParam.Count)
					{
						homeMessageLayout.Visibility = ViewStates.Visible;
						homeMessageText.Visibility = ViewStates.Gone;
						homeMessageCloseButton.Visibility = ViewStates.Gone;
					}
					else
						{
							currentIndex++;
							homeMessageText.Text = shortCutsParam[currentIndex].Message;
                        }
				  };
                }

			}
			else
			{
				homeMessageLayout.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// While hidden, stops listening for positions, frees the indoor map and its view, and
		/// disposes the flight timer; OnResume re-adds the listener, and ShowAlertLayout may
		/// restart the timer.
		/// </summary>
		protected override void OnPause()
		{
			base.OnPause();
			if(LabsFollowManager != null)
			 LabsFollowManager.RemovePositionListener(this);

			if (NavigationActivity != null)
			{
				System.GC.Collect();
				NavigationActivity.DestroyAll();
				NavigationActivity = null;
				IndoorView.Visibility = ViewStates.Gone;
            }

			if (FlightTimer != null)
            {
				FlightTimer.Enabled = false;
				FlightTimer.Dispose();
				FlightTimer = null;
            }
		}

		/// <summary>
		/// Loads the last stored flight detail, then on the UI thread shows the top banner when
		/// there is a flight or a target. The left part needs to be inside the airport with
		/// LastTarget above 1, and the right part needs a flight; with neither, leftover indoor
		/// views are removed.
		/// </summary>
		async Task ShowAlertLayout()
        {
			BrateFen.Services.FlightDetailService.FlightDetailService flightDetailService = await BrateFen.Services.FlightDetailService.FlightDetailService.SharedInstance();
			detail = flightDetailService.GetLastFlightDetail();

			RunOnUiThread(() =>
			{

				if (detail == null && LFManager.LastTarget < 1)
					return;

				topFloorLayout.Visibility = ViewStates.Visible;
				homeAlertStopButton.Visibility = ViewStates.Visible;
				homeMessageText.Visibility = ViewStates.Gone;
				homeMessageCloseButton.Visibility = ViewStates.Gone;

				var hasLastTarget = LFManager.IsInAirport() && LFManager.LastTarget > 1;
				floorLeftLayout.Visibility = hasLastTarget ? ViewStates.Visible : ViewStates.Gone;
				floorRightLayout.Visibility = detail != null ? ViewStates.Visible : ViewStates.Gone;

				if (hasLastTarget && LFManager.LastPosition != null)
				{
					floorLeftLayout.Visibility = ViewStates.Visible;
					floorLabel.Visibility = ViewStates.Visible;
					floorLabel.Text = AppResources.Strings.HOMEPAGE_BANNER_RESUME_NAVIGATION;
				}

				if (detail != null)
				{
					UpdateFlightLabel();
					EnableTimer();
				}
				if (!hasLastTarget && detail == null)
				{
					IndoorView.RemoveAllViews();
				}
			});

		}
		/// <summary>
		/// Tracking is started if needed, a menu left open is reset, the rating prompt may appear,
		/// the listener removed in OnPause is re-added, and the banner is refreshed without
		/// awaiting.
		/// </summary>
		protected override void OnResume()
        {
			base.OnResume();

			CheckLabsFollow();

			if (menu.isOpen)
				menu.reset(true);

			if (RateAppManager.ShouldOpenRateApp() && rateIsVisibleNow == false)
			{
				RateAppAlert rateAlert = new RateAppAlert();
				rateAlert.Rate(this, handleRateResponse);
				rateIsVisibleNow = true;
			}

			if(LabsFollowManager != null) 
			LabsFollowManager.AddPositionListener(this);

			ShowAlertLayout();
		}

		/// <summary>
		/// GOOD sends a positive rating, stops future prompts and opens the store page. BAD opens a
		/// feedback form. CANCEL resets the prompt counter.
		/// </summary>
		void handleRateResponse(string obj)
		{
			switch (obj)
			{
				case "GOOD":
					ControlRateApp.SharedInstance.SendRateApp(true, null, null);
					RateAppManager.DontShowMeMoreRate();
					rateIsVisibleNow = false;
					AdobeTrackingManager.TrackAction("SENT APP REVIEW");
                    AndroidCommon.OpenPlayStore(this, PackageName);
					break;
				case "BAD":
					formRateAlert();
					break;

				case "CANCEL":
					RateAppManager.ResetCountForRating();
					rateIsVisibleNow = false;
					break;

				default:
					break;
			}
		}

		void formRateAlert()
		{
			RateAppAlert rateAlert = new RateAppAlert();
			rateAlert.Form(this, handleRateFormResponse);
		}
		/// <summary>
		/// obj[0] holds the action. For SEND, obj[1] and obj[2] are sent as feedback, and the
		/// request runs only when obj[1] is not null. Success stops future prompts and shows
		/// thanks; failure or a null obj[1] shows the request error. rateIsVisibleNow is cleared
		/// either way.
		/// </summary>
		async void handleRateFormResponse(string[] obj)
		{
			switch (obj[0])
			{
				case "CANCEL":
					RateAppManager.ResetCountForRating();
					rateIsVisibleNow = false;
					break;

				case "SEND":

					bool resultRateCal = false;

					if (obj[1] != null)
					{
						showLoading();
						resultRateCal = await ControlRateApp.SharedInstance.SendRateApp(false, obj[1], obj[2]);

						hideLoading();
					}

					if (resultRateCal)
					{
						RateAppManager.DontShowMeMoreRate();
						AdobeTrackingManager.TrackAction("SENT APP COMMENT");
						ShowAlert(AppResources.Strings.GENERALE_TEXT_OK
							, AppResources.Strings.RATE_FINAL_TITLE, AppResources.Strings.RATE_FINAL_MSG, (result) =>
							  {

							  });
					}
					else
					{
						ShowAlert(AppResources.Strings.GENERALE_TEXT_OK
							, AppResources.Strings.GENERALE_TEXT_ERROR, AppResources.Strings.ERR_REQUEST, (result) =>
							{

							});
					}
					rateIsVisibleNow = false;
					break;

			}
		}

		/// <summary>
		/// The same web view launch as for banner taps, without the NewTask flag used for
		/// promotions.
		/// </summary>
		void OpenCustomWebView(string url)
        {
                Bundle extras = new Bundle();
                extras.PutString("UrlToLoad", url);
                Intent browserIntent = new Intent(this, typeof(WebViewCustom));
                browserIntent.PutExtras(extras);
		        this.StartActivity(browserIntent);
		}

		/// <summary>
		/// Ignored while loading. Otherwise the top bar, the knob menu or the search bar is closed,
		/// in that priority. With nothing open, presses at 10000 and 11500 ms exit, while presses
		/// at 10000 and 12500 ms only show the toast again.
		/// </summary>
		public override void OnBackPressed()
		{
			if(progressRing.Visibility == ViewStates.Gone)
			{
				if (topBar.isOpen)
				{
					topBar.closeWidget();
				}
				else if (knob.isOpen)
				{
					menu.closeWidget();
				}
				else if (searchBar.IsOpen)
				{
					searchBar.closeWidget();
				}
				else
				{
					Toast toast = Toast.MakeText(this, AppResources.Strings.HOMEPAGE_BACK_PRESS, ToastLength.Short);
					int currentTime = System.Environment.TickCount;
					if (currentTime - mLastPress > 2000)
					{
						toast.Show();
						mLastPress = currentTime;
					}
					else
					{
						toast.Cancel();
						base.OnBackPressed();
					}
				}
			}
		}

		#region OverridenMethods labsFollow
		/// <summary>
		/// Any position update stops tracking, so tracking runs only until the first update after
		/// CheckLabsFollow starts it.
		/// </summary>
		public void OnPositionReceived(LabsFollowXamarin.events.PositionUpdate location)
		{
			if(LabsFollowManager != null)
			LabsFollowManager.StopTracking();
		}


        /// <summary>
        /// Location events stop tracking in the same way.
        /// </summary>
        public void OnLocationEvent(LabsFollowXamarin.events.LocationEvent locationEvent)
        {
			if (LabsFollowManager != null)
				LabsFollowManager.StopTracking();
		}
        #endregion
    }
}
