/*
 * Shows one day's departures and arrivals in a two-tab list, with pull-to-refresh, an advanced
 * search panel, and a tap on a row that fetches that flight's detail and opens a detail screen.
 * Every flight list, whether loaded here, passed in through IntentArgs or returned by the search
 * panel, goes through showData: it keeps the first Flights element, copies its departure and
 * arrival lists into depFlights and arrFlights, then CheckTab and showList choose the highlighted
 * tab and the adapter. The date arrows step currentFlightsDate between today and four days ahead.
 * The shared fields currentFlightsDate, ShowDeparturesTab, the three filter strings and
 * advancedSearchResults decide what each refresh or step requests. SetupView must run after
 * SetView, because it looks up views in the layout that SetView installs.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Droid.Classes.CustomComponents;
using BrateFen.Droid.Classes.CustomComponents.Home;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using BrateFen.Utils;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Widget;
using AppResources;
using Newtonsoft.Json;
using static Android.Widget.AdapterView;

namespace BrateFen.Droid
{
	[global::Android.App.Activity(Label = "FlightsListActivity", WindowSoftInputMode = (SoftInput.StateAlwaysHidden | SoftInput.AdjustResize), ScreenOrientation = ScreenOrientation.Portrait)]
	public class FlightsListActivity : BaseActivity
	{
		const int ANIM_DURATION = 400;

		/// <summary>
		/// Tints applied to the date arrow images by disableArrow and enableArrow.
		/// </summary>
		const string COLOR_DISABLED_ARROW = "#7c7c7c";
		const string COLOR_ENABLED_ARROW = "#FFFFFF";

		const string COLOR_SELECTED_TAB = "#000000";
		const string COLOR_SELECTED_TAB_TEXT = "#FFFFFF";
		const string COLOR_NOT_SELECTED_TAB = "#292929";
		const string COLOR_NOT_SELECTED_TAB_TEXT = "#99a8b1";


		/// <summary>
		/// Background colours read from resources in OnCreate: blue_dark marks a tab that is not
		/// selected and blue_light marks the selected tab.
		/// </summary>
		Android.Graphics.Color blue_dark;
		Android.Graphics.Color blue_light;


		/// <summary>
		/// The day being shown. When it is today it holds the current time minus 30 minutes, so the
		/// request starts half an hour ago; other days are held at midnight.
		/// </summary>
		DateTime currentFlightsDate;
		Flights currentFlightsData;

		/// <summary>
		/// currentFlightsDate minus today's midnight. Its Days value sets the arrow limits, from 0
		/// (today) to 4.
		/// </summary>
		TimeSpan difference;

		ControlFlight cf;

		/// <summary>
		/// Rows behind the adapters. They are replaced by fillLists, reset to empty lists by
		/// initData, and indexed by row position in OnListItemClick.
		/// </summary>
		List<Flight> depFlights;
		List<Flight> arrFlights;

		FlightsAdvancedSearch advancedMenu;

		RelativeLayout flightsListLayout;

		ImageView dateBack;
		ImageView dateForward;

		TextView textViewDepartures;
		TextView advancedSearchText;
		ImageView plusImage;
		Drawable plus_min_ic;
		Drawable min_plus_ic;

		LinearLayout advancedSearchBtn;
		TextView textViewArrivals;

		TextView textViewData;
		TextView textViewToday;

		ListView listViewVoli;

		SwipeRefreshLayout refresher;

		/// <summary>
		/// Filters from the advanced search, passed to NewGetFlights by LoadFlights.
		/// initData(false) blanks all three.
		/// </summary>
		string AirportCode;
		string AirLine;
		string FlightCode;

		bool ShowDeparturesTab;

		/// <summary>
		/// Intent extra keys. LOAD_TYPE_PARAM is compared with DEPARTURES, and LOAD_AIRPORT_PARAM
		/// carries an airport code for the refresh path.
		/// </summary>
		public static string LOAD_TYPE_PARAM = "loadTypeParam";
		public static string LOAD_AIRPORT_PARAM = "loadAirportParam";
		public static string START_RANGE_DATE_PARAM = "startRangeDateParam";
		public static string END_RANGE_DATE_PARAM = "endRangeDateParam";

		public static string DEPARTURES = "departures";
		public static string ARRIVALS = "arrivals";

		/// <summary>
		/// Set once a search result arrives, so that pull-to-refresh repeats the filtered search
		/// instead of a plain day load.
		/// </summary>
		bool advancedSearchResults;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			advancedSearchResults = false;
			blue_dark = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.blueStatusBarC));
			blue_light = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.blueTabSelectedC));

			SetView(Resource.Layout.FlightsListLayout, showTopBarWithAirports: false, showTopBarWithBack: true, showTopBarWithSettings: false,
				showHomeButton: false, hideTopBarUser: false, showQuickMenu: false);
			base.TrackPage(AnalyticsCodes.FLIGHTS_LIST.ToString());

			refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			refresher.SetColorSchemeColors(Android.Graphics.Color.Red, Android.Graphics.Color.Black, Android.Graphics.Color.CadetBlue);
			// Chooses one of three reloads: repeat the advanced search, load by the airport code
			// from the intent, or reload the shown day. Each branch keeps the tab choice
			// (initData(true)) and stops the spinner itself.
			refresher.Refresh += async (sender, e) =>
			{
				try
				{
					if (advancedSearchResults == true)
					{

						var flights = await LoadFlights();
						initData(true);
						showData(flights);
						refresher.Refreshing = false;
					}
					else if (!String.IsNullOrEmpty(AirportCode))
					{

						var response = await this.cf.GetFlightsByAirportCode(AirportCode);
						List<Flights> _flights = response.Value;
						initData(true);
						showData(_flights);
						refresher.Refreshing = false;
					}
					else
					{
						// For example, a date of today at 09:30 minus today's midnight gives 9.5
						// hours, so Days is 0 and the window restarts at now minus 30 minutes. A
						// date of tomorrow gives Days 1, so the time is reset to midnight.
						difference = this.currentFlightsDate - new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
						if (difference.Days == 0)
						{
							this.currentFlightsDate = DateTime.Now.AddMinutes(-30);
						}
						else
						{
							this.currentFlightsDate = new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month
								, this.currentFlightsDate.Day, 0, 0, 0);
						}
						var response = await BrateFen.Services.FlightServices.ControlFlight.SharedInstance.NewGetFlights(this.currentFlightsDate, new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month
								, this.currentFlightsDate.Day, 23, 59, 0));
						List<Flights> flights = response.Value;
						initData(true);
						showData(flights);
						refresher.Refreshing = false;
					}


				}
				catch (System.Exception ex)
				{
					// Any failure only stops the spinner and logs the stack trace; the list keeps
					// its previous content.
					refresher.Refreshing = false;
					Android.Util.Log.Debug("DEBUG_SEA", ex.StackTrace);
				}
			};
			SetupView();
		}

		#region basehandlers

		protected void SetupView()
		{
			cf = ControlFlight.SharedInstance;

			AirportCode = null;

			var flightsContainer = FindViewById<RelativeLayout>(Resource.Id.flightsContainer);

			flightsListLayout = FindViewById<RelativeLayout>(Resource.Id.flightsListLayout);

			advancedSearchBtn = FindViewById<LinearLayout>(Resource.Id.btn_advanced_search);

			advancedSearchText = FindViewById<TextView>(Resource.Id.btn_filtri_avanzati);
			advancedSearchText.SetText(Strings.RICERCAVOLO_ADVANCEDSEARCH_LABEL_TEXT, TextView.BufferType.Normal);
			textViewDepartures = FindViewById<TextView>(Resource.Id.textViewDepartures);
			textViewDepartures.SetText(Strings.RICERCAVOLO_PARTENZE_LABEL_TEXT, TextView.BufferType.Normal);

			textViewArrivals = FindViewById<TextView>(Resource.Id.textViewArrivals);
			textViewArrivals.SetText(Strings.RICERCAVOLO_ARRIVI_LABEL_TEXT, TextView.BufferType.Normal);

			dateBack = FindViewById<ImageView>(Resource.Id.imageViewDateBack);
			dateForward = FindViewById<ImageView>(Resource.Id.imageViewDateForward);

			textViewData = FindViewById<TextView>(Resource.Id.textViewData);
			textViewToday = FindViewById<TextView>(Resource.Id.textViewToday);

			listViewVoli = FindViewById<ListView>(Resource.Id.flightsList);

			progressRing = FindViewById(Resource.Id.ll_progressbar);

			plusImage = FindViewById<ImageView>(Resource.Id.plus_image);

			// The animated plus/minus drawables are used only on API 23 and later; older versions
			// get static images.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				plus_min_ic = GetDrawable(Resource.Drawable.plus_min_ic);
				min_plus_ic = GetDrawable(Resource.Drawable.min_plus_ic);
				plusImage.SetImageDrawable(plus_min_ic);
			}
			else
			{
				plusImage.SetImageResource(Resource.Drawable.plus_design);
			}

			TextView emptyListText = FindViewById<TextView>(Resource.Id.emptyListText);
			emptyListText.SetText(Strings.GENERALE_NO_RESULTS, TextView.BufferType.Normal);
			emptyListText.Typeface = FontCache.Instance.HelveticaLight;
			emptyListText.Text = Strings.GENERALE_NO_RESULTS;
			textViewDepartures.Typeface = FontCache.Instance.HelveticaBoldCn;
			textViewDepartures.Text = Strings.RICERCAVOLO_PARTENZE_LABEL_TEXT;
			textViewDepartures.Click += onTabClicked;
			textViewArrivals.Typeface = FontCache.Instance.HelveticaBoldCn;
			textViewArrivals.Text = Strings.RICERCAVOLO_ARRIVI_LABEL_TEXT;
			textViewArrivals.Click += onTabClicked;

			advancedSearchText.Typeface = FontCache.Instance.HelveticaBoldCn;
			advancedSearchText.Text = Strings.RICERCAVOLO_ADVANCEDSEARCH_LABEL_TEXT;

			textViewToday.Text = "( " + Strings.RICERCAVOLO_DATAODIERNA_LABEL_TEXT + " )";
			textViewToday.Typeface = FontCache.Instance.HelveticaBoldCn;
			dateBack.Click += onBackClicked;

			dateForward.Click += onForwardClicked;

			listViewVoli.ItemClick += OnListItemClick;

			advancedSearchBtn.Click += onAdvancedSearchBtn;

			advancedMenu = new FlightsAdvancedSearch(this);
			// The panel is added invisible rather than gone. The posted action below runs after
			// layout, when advancedSearchBtn.Height is known, places the panel under the button
			// and only then sets it to Gone.
			advancedMenu.Visibility = ViewStates.Invisible;
			advancedMenu.ClickOutsideView += onClickOutsideView;
			advancedMenu.SearchResult += onSearchResult;
			advancedMenu.Loading += onLoading;
			advancedMenu.Loaded += onLoaded;

			flightsListLayout.AddView(advancedMenu);

			// Resets the tab to departures and blanks the filters before the intent extras below
			// can override them.
			initData(false);
			string loadTypeParam = "";
			if (this.Intent.HasExtra(LOAD_TYPE_PARAM))
				loadTypeParam = Intent.Extras.GetString(LOAD_TYPE_PARAM);

			// A missing or empty load type leaves the departures tab selected.
			if (!string.IsNullOrEmpty(loadTypeParam))
				this.ShowDeparturesTab = loadTypeParam.Equals(DEPARTURES);

			if (this.Intent.HasExtra(LOAD_AIRPORT_PARAM))
				this.AirportCode = Intent.GetStringExtra(LOAD_AIRPORT_PARAM);

			// Preloaded flights are shown at once, dated by the first element's date string.
			// disableArrow and enableArrow act only on a state change, so both arrows are first
			// forced to disabled; this leaves back disabled and forward enabled. Without preloaded
			// data nothing is loaded here.
			if (IntentArgs.Instance.Flights != null && IntentArgs.Instance.Flights.Count > 0)
			{
				currentFlightsDate = DateTime.Parse(IntentArgs.Instance.Flights.First().date);
				disableArrow(dateBack);
				disableArrow(dateForward);
				enableArrow(dateForward);
				showData(IntentArgs.Instance.Flights);
			}

			advancedSearchBtn.Post(() =>
			{
				advancedMenu.SetY(flightsContainer.GetY() + advancedSearchBtn.Height);
				advancedMenu.Visibility = ViewStates.Gone;
			});
		}

		#endregion


		#region events

		/// <summary>
		/// First() throws on an empty list; showData calls this only when Count is above zero.
		/// </summary>
		void parseReceivedData(List<Flights> flights)
		{
			this.currentFlightsData = flights.First();
		}

		void fillLists()
		{
			this.depFlights = this.currentFlightsData.departureFlights;
			this.arrFlights = this.currentFlightsData.arrivalFlights;

		}

		/// <summary>
		/// Departures are shown only when requested and non-empty; otherwise arrivals are used. If
		/// departures are requested but empty and arrivals hold 3 rows, the arrivals adapter is
		/// shown. With no arrivals the list is hidden instead and the old adapter stays.
		/// </summary>
		void showList(bool ShowDeparturesFlights)
		{
			this.refresher.Visibility = ViewStates.Visible;
			if (ShowDeparturesFlights && this.depFlights.Count > 0)
			{
				this.listViewVoli.Adapter = new VoliElencoAdapter(this, this.depFlights);
			}
			else
			{
				if (arrFlights.Count > 0)
				{
					this.listViewVoli.Adapter = new VoliElencoAdapter(this, this.arrFlights);
				}
				else
				{
					refresher.Visibility = ViewStates.Gone;
				}
			}
		}

		/// <summary>
		/// Requests from currentFlightsDate to 23:59 of the same day with the search filters. On an
		/// error or an empty result it shows an alert and returns an empty list, which showData
		/// turns into the "--" state.
		/// </summary>
		async Task<List<Flights>> LoadFlights()
		{
			var startDate = currentFlightsDate;

			DateTime secondDate = new DateTime(currentFlightsDate.Year, currentFlightsDate.Month, currentFlightsDate.Day, 23, 59, 00);

			Response<List<Flights>> response = await this.cf.NewGetFlights(startDate, secondDate, AirLine, FlightCode, AirportCode);

			if (response.Error)
			{
				ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR,
					response.MessageError, new Action<Android.App.Result>((Android.App.Result res) =>
					{

					}));
				return new List<Flights>();
			}

			if (response.Value.Count <= 0)
			{
				ShowAlert(Strings.GENERALE_TEXT_OK, Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND,
								 response.MessageError, new Action<Android.App.Result>((Android.App.Result res) =>
								 {

								 }));
				return new List<Flights>();
			}

			return response.Value;
		}

		/// <summary>
		/// The tab is chosen by comparing the sender's view Id with the departures tab. CheckTab
		/// may switch the choice to arrivals when departures are empty, and only then is showList
		/// called.
		/// </summary>
		protected void onTabClicked(object sender, EventArgs args)
		{
			closeTopBar();
			this.ShowDeparturesTab = ((TextView)sender).Id == textViewDepartures.Id;
			CheckTab();
			showList(ShowDeparturesTab);
		}

		/// <summary>
		/// Steps one day back only while the date is after today (Days &gt; 0). Example: at Days 2
		/// the date moves to tomorrow at midnight; at Days 1 it moves to today at now minus 30
		/// minutes. At Days 0 nothing is fetched. An error response undoes the step; an exception,
		/// including First() on an empty result, restores the saved date.
		/// </summary>
		protected async void onBackClicked(object sender, EventArgs args)
		{
			var previousFlightsDate = currentFlightsDate;
			try
			{
				showLoading();
				Console.WriteLine("current date " + currentFlightsDate.ToString());

				DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
				difference = this.currentFlightsDate - now;

				Console.WriteLine(" DateTime.Now.Date.CompareTo(currentFlightsDate.Date) -------------->" + difference.Days);

				if (difference.Days > 0)
				{
					currentFlightsDate = currentFlightsDate.AddDays(-1);

					if (difference.Days == 1)
					{
						currentFlightsDate = DateTime.Now.AddMinutes(-30);
					}
					else
					{
						this.currentFlightsDate = new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month
							, this.currentFlightsDate.Day, 0, 0, 0);
					}

					var response = await ControlFlight.SharedInstance.NewGetFlights(this.currentFlightsDate, new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month
							, this.currentFlightsDate.Day, 23, 59, 0));
					if (response.Error)
					{
						currentFlightsDate = currentFlightsDate.AddDays(+1);
					}
					else
					{
						var flights = response.Value;
						this.currentFlightsData = flights.First();
						difference = this.currentFlightsDate - now;
						SetDate(this.currentFlightsDate);
						// Recomputed from the new date, so the arrows match the day now shown.
						CheckButtons(difference);
						fillLists();
						showList(ShowDeparturesTab);
					}
				}

				hideLoading();
			}
			catch (Exception ex)
			{
				currentFlightsDate = previousFlightsDate;
				hideLoading();
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Steps one day forward while Days &lt; 4, so the furthest day is today plus four. From
		/// Days 3 the move reaches Days 4 and CheckButtons disables the forward arrow. The request
		/// always starts at midnight of the new day, and failures are rolled back as in
		/// onBackClicked.
		/// </summary>
		protected async void onForwardClicked(object sender, EventArgs args)
		{
			var previousFlightsDate = currentFlightsDate;
			try
			{
				showLoading();
				Console.WriteLine("current date " + currentFlightsDate.ToString());

				DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
				difference = this.currentFlightsDate - now;

				Console.WriteLine(" DateTime.Now.Date.CompareTo(currentFlightsDate.Date) -------------->" + difference.Days);

				if (difference.Days < 4)
				{
					currentFlightsDate = currentFlightsDate.AddDays(+1);

					var response = await ControlFlight.SharedInstance.NewGetFlights(new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month, this.currentFlightsDate.Day, 0, 0, 0)
						, new DateTime(this.currentFlightsDate.Year, this.currentFlightsDate.Month
							, this.currentFlightsDate.Day, 23, 59, 0));
					if (response.Error)
					{
						currentFlightsDate = currentFlightsDate.AddDays(-1);
					}
					else
					{
						var flights = response.Value;
						this.currentFlightsData = flights.First();
						difference = this.currentFlightsDate - now;
						SetDate(this.currentFlightsDate);
						CheckButtons(difference);
						fillLists();
						showList(ShowDeparturesTab);
					}
				}

				hideLoading();

			}
			catch (Exception ex)
			{
				currentFlightsDate = previousFlightsDate;
				hideLoading();
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// The "today" label is shown only when the date falls on the current calendar day.
		/// </summary>
		private void SetDate(DateTime date)
		{
			textViewData.Text = dateFormatter(date);
			if (date.Date == DateTime.Now.Date)
				textViewToday.Visibility = ViewStates.Visible;
			else
				textViewToday.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// The row position is read from the list of the current tab. The detail is fetched by
		/// flight number and passed to FlightDetailActivity as JSON in the "Flight" extra; an error
		/// response shows an alert and opens nothing.
		/// </summary>
		private async void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			Flight f;
			if (ShowDeparturesTab)
			{
				f = this.depFlights.ElementAt(e.Position);
			}
			else
			{
				f = this.arrFlights.ElementAt(e.Position);
			}

			showLoading();
			var response = await cf.RetrieveFlightDetail(f.FlightNumber, null);
			FlightDetail _fd = response.Value;
			hideLoading();
			if(response.Error)
			{
				ShowAlert(Strings.ERR_GENERIC, Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND,
								 response.MessageError, new Action<Android.App.Result>((Android.App.Result res) =>
								 {

								 }));
				return;
			}
			Intent i = new Intent(Application.Context, typeof(FlightDetailActivity));
			i.PutExtra("Flight", JsonConvert.SerializeObject(_fd));
			StartActivity(i);
		}

		/// <summary>
		/// Toggles the search panel and swaps the icon to match; any exception is ignored.
		/// </summary>
		private void onAdvancedSearchBtn(object sender, EventArgs args)
		{
			try
			{
				closeTopBar();
				if (advancedMenu.IsOpen)
				{
					ToPlusImage();
					advancedMenu.hidePanel();
				}
				else
				{
					ToMinusImage();
					advancedMenu.showPanel();
				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// On API 23 and later, sets the minus-to-plus drawable and starts its animation; older
		/// versions show the static plus image.
		/// </summary>
		private void ToPlusImage()
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				plusImage.SetImageDrawable(min_plus_ic);
				plusImage.Drawable.JavaCast<IAnimatable>().Start();
				
			}
			else
			{
				plusImage.SetImageResource(Resource.Drawable.plus_design);
			}
		}

		private void ToMinusImage()
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				plusImage.SetImageDrawable(plus_min_ic);
				plusImage.Drawable.JavaCast<IAnimatable>().Start();
			}
			else
			{
				plusImage.SetImageResource(Resource.Drawable.minus_design);
			}
		}

		/// <summary>
		/// With data, keeps the first Flights element, fills both lists and shows its date. With an
		/// empty list, shows " -- " and hides the list and the today label. In both cases the tabs
		/// and the list are then updated from the current lists.
		/// </summary>
		private void showData(List<Flights> list)
		{
			if (list.Count > 0)
			{
				this.parseReceivedData(list);
				this.fillLists();
				SetDate(currentFlightsDate);
				refresher.Visibility = ViewStates.Visible;
			}
			else
			{
				textViewData.Text = " -- ";
				refresher.Visibility = ViewStates.Gone;
				textViewToday.Visibility = ViewStates.Gone;
			}
			CheckTab();
			showList(ShowDeparturesTab);
		}

		/// <summary>
		/// Hides the keyboard. If no view has focus, CurrentFocus is null, the call throws and the
		/// error is ignored. The icon is then turned back to plus.
		/// </summary>
		private void onClickOutsideView(object sender, EventArgs args)
		{
			try
			{
				InputMethodManager inputMethodManager = (InputMethodManager)
				this.GetSystemService(
				Activity.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken,
				   HideSoftInputFlags.None);
			}
			catch (Exception ex)
			{

			}
			ToPlusImage();
		}

		/// <summary>
		/// initData(false) runs before the filters are stored, because it blanks them. Both arrows
		/// are disabled, so search results are not stepped by date, and the date changes only if
		/// the result has elements.
		/// </summary>
		private void onSearchResult(object sender, AdvancedSearchArgs args)
		{
			try
			{
				InputMethodManager inputMethodManager = (InputMethodManager)
				this.GetSystemService(
				Activity.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken,
				   HideSoftInputFlags.None);
			}
			catch (Exception ex)
			{

			}
			ToPlusImage();
			advancedMenu.hidePanel();
			advancedSearchResults = true;
			initData(false);
			AirportCode = args.Airport;
			AirLine = args.AirLine;
			FlightCode = args.FlightNum;
			if (args.Flights.Count > 0)
				currentFlightsDate = DateTime.Parse(args.Flights.First().date);
			disableArrow(dateBack);
			disableArrow(dateForward);
			showData(args.Flights);
		}

		#endregion

		#region UTILS

		/// <summary>
		/// With mantainPref false, the tab goes back to departures and the filters are blanked. The
		/// flight lists are emptied in both cases.
		/// </summary>
		private void initData(bool mantainPref)
		{
			if (mantainPref == false)
			{
				this.ShowDeparturesTab = true;
				this.AirportCode = "";
				this.AirLine = "";
				this.FlightCode = "";
			}

			depFlights = new List<Flight>();
			arrFlights = new List<Flight>();
		}

		/// <summary>
		/// Both arrows are first enabled. Days 0 disables back and Days 4 disables forward; any day
		/// between leaves both active.
		/// </summary>
		private void CheckButtons(TimeSpan diff)
		{
			enableArrow(dateBack);
			enableArrow(dateForward);
			if (diff.Days == 0)
			{
				disableArrow(dateBack);
			}
			if (diff.Days == 4)
			{
				disableArrow(dateForward);
			}
		}

		/// <summary>
		/// Example: departures selected but empty and arrivals holding 5 rows gives
		/// ShowDeparturesTab = false with arrivals highlighted. If the final branch runs, both tabs
		/// are dark, and a tab is disabled only when its own list is empty.
		/// </summary>
		private void CheckTab()
		{
			textViewArrivals.Enabled = true;
			textViewDepartures.Enabled = true;
			if (ShowDeparturesTab && ListHasElements(depFlights))
			{
				enableTab(textViewDepartures);
				disableTab(textViewArrivals);
			}
			else if (ListHasElements(arrFlights))
			{
				this.ShowDeparturesTab = false;
				enableTab(textViewArrivals);
				disableTab(textViewDepartures);
			}
			else
			{
				disableTab(textViewArrivals);
				disableTab(textViewDepartures);
				if (!ListHasElements(arrFlights))
					textViewArrivals.Enabled = false;
				if (!ListHasElements(depFlights))
					textViewDepartures.Enabled = false;

			}
		}

		private bool ListHasElements(List<Flight> list)
		{
			if (list != null && list.Count > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gives the day without a leading zero, the full month name in the UI culture and the
		/// year, all upper-cased.
		/// </summary>
		private string dateFormatter(DateTime date)
		{
			var dayStr = date.Day.ToString();
			var monthStr = date.ToString("MMMM", System.Globalization.CultureInfo.CurrentUICulture);
			var yearStr = date.Year.ToString();

			string dt = string.Format("{0} {1} {2}", dayStr, monthStr, yearStr);

			return dt.ToUpper();
		}

		private void disableTab(TextView tab)
		{
			tab.SetBackgroundColor(blue_dark);
		}

		private void enableTab(TextView tab)
		{
			tab.SetBackgroundColor(blue_light);
		}

		/// <summary>
		/// Acts only on a state change, so the grey tint is applied once, through a DrawableCompat
		/// wrapper.
		/// </summary>
		private void disableArrow(ImageView img)
		{
			if (img.Enabled)
			{
				img.Enabled = false;
				img.SetImageDrawable(colorImage(DrawableCompat.Wrap(img.Drawable), COLOR_DISABLED_ARROW));
			}
		}

		private void enableArrow(ImageView img)
		{
			if (!img.Enabled)
			{
				img.Enabled = true;
				img.SetImageDrawable(colorImage(DrawableCompat.Wrap(img.Drawable), COLOR_ENABLED_ARROW));
			}
		}

		private Drawable colorImage(Drawable img, string hexColor)
		{
			Drawable wrappedDrawable = DrawableCompat.Wrap(img);
			DrawableCompat.SetTint(wrappedDrawable, Color.ParseColor(hexColor));
			return wrappedDrawable;
		}

		void closeTopBar()
		{
			if (topBar.isOpen)
				topBar.closeWidget();
		}

		/// <summary>
		/// Back is ignored while the progress view is visible. Otherwise an open search panel is
		/// closed first, and only a second press leaves the screen.
		/// </summary>
		public override void OnBackPressed()
		{
			if (progressRing.Visibility == ViewStates.Gone)
			{
				closeTopBar();
				if (advancedMenu.IsOpen)
				{
					ToPlusImage();
					advancedMenu.hidePanel();
				}
				else
					base.OnBackPressed();
			}
		}


		#endregion
	}
}
