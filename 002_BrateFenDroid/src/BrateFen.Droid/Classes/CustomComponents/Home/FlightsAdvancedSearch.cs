/*
 * Builds a slide-down flight search panel with an airline spinner, a date spinner, an airport
 * autocomplete field and a flight number box. On construction it inflates the layout, fills the
 * date spinner at once and starts two async loads that fill the airline and airport lists when
 * their responses arrive. Submitting turns the chosen display strings back into codes and a date
 * range, then calls the flight service. Loading and Loaded bracket the call, and SearchResult is
 * raised with the flights and the filters used. showPanel and hidePanel animate the form and keep
 * IsOpen in step.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
	public class FlightsAdvancedSearch : RelativeLayout
	{
		const string BTN_TEXT_COLOR = "#ffffff";
		const string TEXT_COLOR = "#3d3d3d";
		const float TEXT_SIZE = 14.0F;
		const float TEXT_SIZE_BTN = 18.0F;
		const string DATE_FORMAT = "{0:dd/MM/yy}";
		/// <summary>
		/// Number of consecutive days, starting today, offered in the date spinner.
		/// </summary>
		const int DATE_DAYS_NUMBER = 5;
		const int DATE_DAYS_BEFORE_TODAY = -2;
		/// <summary>
		/// Animation length in milliseconds for both the show and the hide slide.
		/// </summary>
		const int ANIM_DURATION = 300;

		Spinner company;
		Spinner dateSpinner;
		AutoCompleteTextView city;
		EditText flightNum;
		Button submit;
		ControlFlight cf;
		ControlAirports af;
		LinearLayout formContainer;
		/// <summary>
		/// Maps airline display name to airline code; it stays null until LoadAirlines succeeds.
		/// </summary>
		Dictionary<string, string> AirlinesList = null;
		/// <summary>
		/// Maps airport code to the "NAME - CODE" text that the autocomplete shows.
		/// </summary>
		Dictionary<string, string> AirportsList = null;
		/// <summary>
		/// Maps each formatted date label to midnight of that day.
		/// </summary>
		Dictionary<string, DateTime> DateList = null;

		public event EventHandler<EventArgs> SlideUpEnd;
		public event EventHandler<EventArgs> Loading;
		public event EventHandler<EventArgs> Loaded;
		public event EventHandler<AdvancedSearchArgs> SearchResult;
		public event EventHandler<EventArgs> ClickOutsideView;

		public bool IsOpen { get; private set; }

		public FlightsAdvancedSearch(Context context) : base(context)
		{
			Initialize();
		}

		public FlightsAdvancedSearch(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public FlightsAdvancedSearch(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Runs from every constructor. CalcDateList works synchronously, while LoadAirlines and
		/// LoadAirports return at their first await, so the airline and airport adapters appear
		/// later. Until then the airline spinner has no adapter and the city field has no
		/// suggestions.
		/// </summary>
		void Initialize()
		{
			Inflate(Context, Resource.Layout.FlightsAdvancedSearch, this);
			Clickable = true;

			company = FindViewById<Spinner>(Resource.Id.compagnySpinner);
			cf = ControlFlight.SharedInstance;
			af = ControlAirports.SharedInstance;
			dateSpinner = FindViewById<Spinner>(Resource.Id.dateSpinner);
			city = FindViewById<AutoCompleteTextView>(Resource.Id.cityAuto);
			flightNum = FindViewById<EditText>(Resource.Id.flightNumberEd);
			flightNum.Hint = AppResources.Strings.ADVANCEDSEARCH_FLIGHTNUM_LABEL;
			submit = FindViewById<Button>(Resource.Id.submitBtn);
			submit.SetText(AppResources.Strings.ADVANCEDSEARCH_SUBMIT_LABEL, TextView.BufferType.Normal);
			formContainer = FindViewById<LinearLayout>(Resource.Id.formContainer);

			flightNum.SetPadding(px("8dp"), 0, 0, 0);
			flightNum.SetTextColor(Color.ParseColor(TEXT_COLOR));
			flightNum.TextSize = TEXT_SIZE;
			flightNum.Typeface = FontCache.Instance.HelveticaLight;
			submit.SetTextColor(Color.ParseColor(BTN_TEXT_COLOR));
			submit.Typeface = FontCache.Instance.HelveticaBoldCn;
			submit.SetTextSize(ComplexUnitType.Dip, TEXT_SIZE_BTN);

			CalcDateList();
			LoadAirlines();
			LoadAirports();

			submit.Click += onSubmit;
			// The root view is clickable, so a tap that reaches it rather than a child hides the
			// panel.
			Click += onExternalClick;
		}

		public void ScrollUp()
		{
			if (SlideUpEnd != null)
				SlideUpEnd(this, null);
		}

		void onSubmit(object sender, EventArgs args)
		{
			LoadFlightsAdvSearch();
		}

		void onExternalClick(object sender, EventArgs args)
		{
			hidePanel();
			ClickOutsideView(sender, args);
		}

		/// <summary>
		/// Loaded is raised after the await whether or not the call failed. This lets listeners
		/// always close their loading state.
		/// </summary>
		protected async void LoadFlightsAdvSearch()
		{
			dispatchLoading();
			// The spinner shows airline names, so the name is turned back into its code through
			// AirlinesList.
			string selectedAirline = company.SelectedItem != null ? AirlinesList[company.SelectedItem.ToString()] : "";
			string selectedDateStr = dateSpinner.SelectedItem != null ? dateSpinner.SelectedItem.ToString() : "";
			DateTime selectedDate = DateTime.Now;
			DateTime endDate = DateTime.Now;
			if (!string.IsNullOrEmpty(selectedDateStr))
			{
				selectedDate = DateList[selectedDateStr];
				// The range covers the whole chosen day, from 00:00:00 to 23:59:59. With no date
				// chosen, both ends are the current time.
				endDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, 23, 59, 59);
			}
			// Text that matches the hint label is treated as no flight number.
			string selectedFlightNum = flightNum.Text.Equals(AppResources.Strings.ADVANCEDSEARCH_FLIGHTNUM_LABEL) ? "" : flightNum.Text;
			string selectedAirport = city.Text;
			// Suggestions have the form "NAME - CODE", so the last dash-separated part is the
			// code. For example, "ROMA - FCO" becomes "FCO", even when the name itself contains
			// dashes. Typed text without a dash is sent as it is.
			if (selectedAirport.Contains("-"))
			{
				try
				{
					string[] split = selectedAirport.Split('-');
					selectedAirport = split[split.Length - 1];
					selectedAirport = selectedAirport.Trim();
				}
				catch (Exception)
				{
					selectedAirport = "";
				}
			}

			BrateFen.Models.Response<List<BrateFen.Models.Flights>> responseFlights = await cf.NewGetFlights(selectedDate, endDate, selectedAirline, selectedFlightNum, selectedAirport);
			dispatchLoaded();

			if (responseFlights.Error)
			{
				MyAlert myAlert = new MyAlert();
				myAlert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, responseFlights.MessageError, "", (res) => { });
			}
			else
			{
				// On success, args carries the airline code and the extracted airport rather than
				// the displayed text.
				if (SearchResult != null) {
					AdvancedSearchArgs args = new AdvancedSearchArgs();
					args.Flights = responseFlights.Value;
					args.Airport = selectedAirport;
					args.AirLine = selectedAirline;
					args.Date = selectedDate;
					args.FlightNum = selectedFlightNum;
					SearchResult(this, args);
				}
			}
		}

		protected async void LoadAirlines()
		{
			BrateFen.Models.Response<List<BrateFen.Models.Airline>> res = await cf.LoadAirlines();
			if (!res.Error)
			{
				if (res.Value != null)
				{
					List<BrateFen.Models.Airline> listaAirlines = res.Value;
					// The list is sorted by name before insertion, and an airline whose name was
					// already seen is logged and skipped, so the first one in name order wins.
					listaAirlines.Sort(delegate (BrateFen.Models.Airline x, BrateFen.Models.Airline y) {
						return x.Name.CompareTo(y.Name);
					});
					AirlinesList = new Dictionary<string, string>();
					foreach (BrateFen.Models.Airline c in listaAirlines)
					{
						if (AirlinesList.ContainsKey(c.Name))
						{
							System.Console.WriteLine(c.Name + " AirlinesList alredy insert -----");
						}
						else
						{
							AirlinesList.Add(c.Name, c.Code);
						}
					}

					String[] arr = new String[AirlinesList.Count];
					AirlinesList.Keys.CopyTo(arr, 0);
					TextView labelView = GetViewLabel(AppResources.Strings.ADVANCEDSEARCH_AIRLINES_LABEL);
					ArrayAdapter<string> spinnerArrayAdapter = new ArrayAdapter<string>(Context, Resource.Layout.SpinnerItemTextView, arr);
					// The wrapping adapter receives a label view titled with the airline prompt.
					company.Adapter = new NothingSelectedSpinnerAdapter(spinnerArrayAdapter, Resource.Layout.SpinnerItemTextView, Context, labelView);
				}
			}
		}

		protected async void LoadAirports()
		{
			BrateFen.Models.Response<List<BrateFen.Models.Airport>> res = await af.getAirports();
			if (!res.Error)
			{
				if (res.Value != null)
				{
					List<BrateFen.Models.Airport> listaCitta = res.Value;
					listaCitta.Sort(delegate (BrateFen.Models.Airport x, BrateFen.Models.Airport y) {
						return x.name.CompareTo(y.name);
					});
					AirportsList = new Dictionary<string, string>();
					foreach (BrateFen.Models.Airport c in listaCitta)
					{
						// Duplicates are detected by airport code; the first airport in name order
						// keeps the entry.
						if (AirportsList.ContainsKey(c.code))
						{
							System.Console.WriteLine(c.code + " AirportsList alredy insert --- ");
						}
						else
						{
							// The display text ends with " - CODE", which LoadFlightsAdvSearch
							// splits off again on submit.
							AirportsList.Add(c.code, c.name.ToUpper(CultureInfo.InvariantCulture) + " - " + c.code);
						}
					}

					String[] arr = new String[AirportsList.Count];
					AirportsList.Values.CopyTo(arr, 0);
					ArrayAdapter<string> spinnerArrayAdapter = new ArrayAdapter<string>(Context, Resource.Layout.AutoCompleteTextViewStyle, arr);
					city.Adapter = spinnerArrayAdapter;
					city.Hint = AppResources.Strings.ADVANCEDSEARCH_CITY_LABEL;
				}
			}
		}

		/// <summary>
		/// The dictionary is built only once per instance. The adapter is rebuilt on every call,
		/// however, so repeated calls keep the dates computed at first use.
		/// </summary>
		protected void CalcDateList()
		{
			if (DateList == null)
			{
				DateTime dt = DateTime.Now;
				DateList = new Dictionary<string, DateTime>();
				for (int i = 0; i < DATE_DAYS_NUMBER; i++)
				{
					DateTime newDate = dt.AddDays(i);
					TimeSpan ts = new TimeSpan(00, 00, 00);
					// Adding a zero TimeSpan to Date leaves the value at midnight of that day.
					newDate = newDate.Date + ts;
					// The key is the day formatted as dd/MM/yy, which is the label shown in the
					// spinner. With this custom format, the "/" takes the current culture's date
					// separator.
					DateList.Add(string.Format(DATE_FORMAT, newDate), newDate);
				}
			}
			String[] arr = new String[DateList.Count];
			DateList.Keys.CopyTo(arr, 0);
			TextView labelView = GetViewLabel("");
			ArrayAdapter<string> spinnerArrayAdapter = new ArrayAdapter<string>(Context, Resource.Layout.SpinnerItemTextView, arr);
			dateSpinner.Adapter = new NothingSelectedSpinnerAdapter(spinnerArrayAdapter, Resource.Layout.SpinnerItemTextView, Context, labelView);
			// Selects position 1 of the wrapping adapter rather than of the raw date array.
			dateSpinner.SetSelection(1);
		}

		/// <summary>
		/// Builds the placeholder view that is handed to NothingSelectedSpinnerAdapter, styled like
		/// the other fields.
		/// </summary>
		TextView GetViewLabel(string label)
		{
			TextView labelView = new TextView(Context);
			labelView.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.FlIGHTS_ADVANCEDSEARCH_SPINNER_ITEM_BG);
			labelView.SetPadding(px("8dp"), 0, 0, 0);
			labelView.SetTextColor(Color.ParseColor(TEXT_COLOR));
			labelView.Text = label;
			labelView.Gravity = GravityFlags.CenterVertical;
			labelView.TextSize = TEXT_SIZE;
			labelView.Typeface = FontCache.Instance.HelveticaLight;
			labelView.Id = View.GenerateViewId();
			return labelView;
		}

		void dispatchLoading()
		{
			if (Loading != null)
				Loading(this, null);
		}

		void dispatchLoaded()
		{
			if (Loaded != null)
				Loaded(this, null);
		}

		/// <summary>
		/// IsOpen is set at the start of the slide. On the first show the form still sits at Y 0,
		/// so it is moved up by its own height and then animated down to a translation of 0.
		/// </summary>
		public void showPanel()
		{
			if (!IsOpen)
			{
				IsOpen = true;
				if (formContainer.GetY() == 0)
					formContainer.SetY(-formContainer.Height);
				this.Visibility = ViewStates.Visible;
				formContainer.Animate()
					.TranslationY(0)
					.SetDuration(ANIM_DURATION)
					.SetListener(null)
					.Start();
			}
		}

		/// <summary>
		/// IsOpen stays true until the slide-up ends, so showPanel calls made during the hide are
		/// ignored. Each call attaches a new listener to the animation.
		/// </summary>
		public void hidePanel()
		{
			if (IsOpen)
			{
				AnimatorListener animatorListener = new AnimatorListener(Context);
				animatorListener.AnimationEnd += onPanelHided;
				formContainer.Animate()
					.TranslationY(-formContainer.Height)
					.SetDuration(ANIM_DURATION)
					.SetListener(animatorListener)
					.Start();
			}
		}

		/// <summary>
		/// Runs when the hide animation ends. It clears IsOpen and removes the whole view from
		/// layout.
		/// </summary>
		void onPanelHided(object sender, EventArgs args)
		{
			IsOpen = false;
			this.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Converts a dimension string such as "8dp" to pixels for the current display.
		/// </summary>
		int px(string dp)
		{
			return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
		}
	}

	/// <summary>
	/// Event payload for SearchResult. Airport holds the extracted code or the raw text, and
	/// AirLine holds the airline code. Date is midnight of the chosen day, or the current time when
	/// no date was chosen.
	/// </summary>
	public class AdvancedSearchArgs : EventArgs
	{
		public List<BrateFen.Models.Flights> Flights { get; set; }
		public string Airport { get; set; }
		public string FlightNum { get; set; }
		public DateTime Date { get; set; }
		public string AirLine { get; set; }
	}
}
