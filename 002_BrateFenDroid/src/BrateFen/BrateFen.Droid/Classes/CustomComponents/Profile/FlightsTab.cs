/*
 * Shows the logged user's flights in two tabs, backed by the Active and History lists, inside a
 * pull-to-refresh list whose rows can be swiped left to reveal a delete action or tapped to open
 * details. FlightsTab loads the data through ControlMyFlights and keeps it in flights. Each
 * updateView builds a new FlightsAdapter over the list for the selected button. The adapter
 * reports row taps as FlightDelete and FlightDetail events carrying a position in FlightsListArgs.
 * The fragment maps that position to a flight, then either removes the row after a delete call or
 * raises StartNewActivity with an intent holding the fetched detail as JSON.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using BrateFen.Models;
using BrateFen.Services.MyFlightsService;
using BrateFen.Services.FlightServices;
using BrateFen.Utils;

using Android.Graphics;
using BrateFen.Droid.Classes.Utils;
using Android.Util;
using Android.Support.V4.Widget;
using Fragment = Android.App.Fragment;
using Java.Lang;
using System;
using System.Threading.Tasks;
using Android.Support.V4.View;
using BrateFen.Droid.Classes.CustomComponents.Home;
using Plugin.Connectivity;
using System.Collections.Generic;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    /// <summary>
    /// The host activity must be both a BaseActivity and a ProfileActivity, because the fragment
    /// casts Activity to each of them.
    /// </summary>
    public class FlightsTab : Android.App.Fragment
    {
        /// <summary>
        /// Raised with the detail intent instead of starting the activity here; with no subscriber,
        /// tapping a flight opens nothing.
        /// </summary>
        public event System.EventHandler<StartNewActivityArgs> StartNewActivity;

		/// <summary>
		/// Text size in dip units, applied by skinBtn.
		/// </summary>
		const int BTN_FONT_SIZE = 16;

		/// <summary>
		/// Colours for the unselected tab button; they are parsed by Color.ParseColor on every
		/// disableBtn call.
		/// </summary>
		const string BK_DISABLED_COLOR = "#292929";
		const string FONT_DISABLED_COLOR = "#99a8b1";

		const string BK_ENABLED_COLOR = "#000000";
		const string FONT_ENABLED_COLOR = "#FFFFFF";

		Button activeBtn;
		Button historyBtn;
		/// <summary>
		/// Whichever of activeBtn or historyBtn was last passed to enableBtn; updateView,
		/// onDeleteFlight and onDetailFlight all use it to pick the Active or History list.
		/// </summary>
		Button selectedButton;

		private TextView noResultLbl;

		ListView list;

		User user;
		ControlMyFlights cp;
		/// <summary>
		/// Result of the last successful RetrieveFlights; while it is null, updateView does
		/// nothing.
		/// </summary>
		BrateFen.Models.MyFlights flights;
		RelativeLayout view;
		RelativeLayout flightsTabContainer;
		RelativeLayout searchBarContainer;

		BaseActivity baseActivity;

        SwipeRefreshLayout refresher;

        public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Cached here because DeleteFlight and GetData show alerts through it after awaits.
			baseActivity = (BaseActivity)Activity;
			user = baseActivity.LoggedUser;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{	
			view = (RelativeLayout)inflater.Inflate (Resource.Layout.FlightsView, container, false);

			flightsTabContainer = view.FindViewById<RelativeLayout> (Resource.Id.iF_FlightsContainer);
            this.refresher = this.view.FindViewById<SwipeRefreshLayout>(Resource.Id.flightsRefresher);

            noResultLbl = view.FindViewById<TextView>(Resource.Id.iF_NoFlights);
			noResultLbl.Typeface = FontCache.Instance.HelveticaLight;
			noResultLbl.Text = AppResources.Strings.NO_FLIGHTS;
			searchBarContainer = view.FindViewById<RelativeLayout>(Resource.Id.iF_SBarContainer);
			searchBarContainer.Visibility = ViewStates.Gone;
			list = view.FindViewById<ListView> (Resource.Id.iF_Flights);

			activeBtn = view.FindViewById<Button> (Resource.Id.iF_ActiveBtn);
			activeBtn.Text = AppResources.Strings.ACTIVE;
			historyBtn = view.FindViewById<Button> (Resource.Id.iF_HistoryBtn);
			historyBtn.Text = AppResources.Strings.CRONOLOGY;

			// Active starts selected: enableBtn sets selectedButton, so the first updateView shows
			// the Active list.
			this.skinBtn (activeBtn);
			this.enableBtn (activeBtn);
			this.skinBtn (historyBtn);
			this.disableBtn (historyBtn);

			// Not awaited, so the view is returned at once and the list fills in when the cached
			// retrieval completes.
			this.GetData (true);

            refresher.SetColorSchemeColors((int)Color.Red, (int)Color.Black, (int)Color.CadetBlue);
            refresher.Refresh += async (c, d) =>
            {
                // The spinner is stopped immediately; progress is then shown by the activity's
                // loading indicator inside GetData, which on refresh bypasses the cache.
                refresher.Refreshing = false;
                await this.GetData(false);

            };
            return view;
		}

		private void skinBtn(Button btn){
			btn.SetTextSize (ComplexUnitType.Dip, BTN_FONT_SIZE);
			btn.Typeface = FontCache.Instance.HelveticaBoldCn;
			// Both tab buttons share onBtnClick, which tells them apart by reference.
			btn.Click += this.onBtnClick;
		}

		private void onBtnClick(object sender, System.EventArgs args){
			Button senderBtn = (Button)sender;

			// Any sender other than activeBtn is treated as the history button.
			if (senderBtn == this.activeBtn) {
				enableBtn (activeBtn);
				disableBtn (historyBtn);
			} else {
				enableBtn (historyBtn);
				disableBtn (activeBtn);
			}

			this.updateView ();
		}

		private void disableBtn(Button btn){
			btn.SetBackgroundColor (Color.ParseColor(BK_DISABLED_COLOR));
			btn.SetTextColor (Color.ParseColor(FONT_DISABLED_COLOR));
		}

		private void enableBtn(Button btn){
			// Selecting a button here is what decides which list the next updateView binds.
			selectedButton = btn;
			btn.SetBackgroundColor (Color.ParseColor(BK_ENABLED_COLOR));
			btn.SetTextColor (Color.ParseColor(FONT_ENABLED_COLOR));
		}

		/// <summary>
		/// Rebuilds the list from flights each time, with a fresh adapter, so any open swipe state
		/// on rows is discarded. Example: with Active empty, History holding 3 items and Active
		/// selected, the container is shown but the list is hidden and the no-results label is
		/// visible.
		/// </summary>
		private void updateView(){
			if (this.flights != null) {
				// When both lists are empty the whole container is hidden, whichever tab is
				// selected.
				if (flights.Active.Count > 0 || flights.History.Count > 0) {
					this.flightsTabContainer.Visibility = ViewStates.Visible;
					if (this.flightsTabContainer.Alpha < 1.0f)
						this.flightsTabContainer.Animate ().Alpha (1.0f).SetDuration (200);
					if (selectedButton == activeBtn) {
						FlightsAdapter adapter = new FlightsAdapter (Activity, this.flights.Active);
						adapter.FlightDelete += this.onDeleteFlight;
						adapter.FlightDetail += this.onDetailFlight;
						this.list.Adapter = adapter;
                        this.noResultLbl.Visibility = this.flights.Active.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
                        this.list.Visibility = this.flights.Active.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
					} else {
						// Only the delete handler is attached here, so taps on History rows raise
						// FlightDetail with no subscriber.
						FlightsAdapter adapter = new FlightsAdapter (Activity, this.flights.History);
						adapter.FlightDelete += this.onDeleteFlight;
						this.list.Adapter = adapter;
                        this.noResultLbl.Visibility = this.flights.History.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
                        this.list.Visibility = this.flights.History.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

                    }
				} else {
					this.flightsTabContainer.Visibility = ViewStates.Gone;
                    this.list.Visibility = ViewStates.Gone;
                    noResultLbl.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// args.ItemPos indexes the list of the current tab; it lines up because the adapter wraps
		/// that same list object.
		/// </summary>
		private void onDeleteFlight(object sender, FlightsListArgs args){
			MyFlight flight;
			FlightsAdapter adapter = (FlightsAdapter)sender;
			if (this.selectedButton == activeBtn) {
				flight = this.flights.Active [args.ItemPos];
			} else {
				flight = this.flights.History [args.ItemPos];
			}
			
			this.DeleteFlight (adapter, flight);
		}

		private void onDetailFlight(object sender, FlightsListArgs args){
			MyFlight flight;
			if (this.selectedButton == activeBtn) {
				flight = this.flights.Active [args.ItemPos];
			} else {
				flight = this.flights.History [args.ItemPos];
			}

			this.GetDetail (flight);
		}

		/// <summary>
		/// async void: callers cannot await it, and the adapter row stays on screen until the
		/// delete call returns.
		/// </summary>
		private async void DeleteFlight(FlightsAdapter adapter, BrateFen.Models.MyFlight flight){
			ControlMyFlights cf = ControlMyFlights.SharedInstance;
			Response<GenericResponse> response = await cf.DeleteFlight (flight);
			if (response.Error) {
				this.baseActivity.ShowAlert (
					AppResources.Strings.GENERALE_TEXT_OK,
					AppResources.Strings.ERR_GENERIC,
					"",
					(res) => { }
				);
				// The list is hidden here, but updateView then recalculates visibility from the
				// unchanged flights.
				flightsTabContainer.Visibility = ViewStates.Gone;
                this.list.Visibility = ViewStates.Gone;
                noResultLbl.Visibility = ViewStates.Visible;
				updateView ();
			} else {
				// Removes the row at the position recorded in onTouch. Because it is the same List
				// object, flights loses the entry too, and updateView then rebinds the shorter
				// list.
				adapter.DeleteItem ();
				updateView ();
			}
		}

		/// <summary>
		/// Fetches full detail for the flight by its id while the activity's loading indicator
		/// shows. Both the error response and any thrown exception hide the indicator and end with
		/// an alert instead of navigation.
		/// </summary>
		private async void GetDetail(BrateFen.Models.MyFlight flight){
			((ProfileActivity)Activity).showLoading ();
			BrateFen.Services.FlightServices.ControlFlight cf = BrateFen.Services.FlightServices.ControlFlight.SharedInstance;
			try{
				
				BrateFen.Models.Response<BrateFen.Models.FlightDetail> response = await cf.RetrieveFlightDetail(flight.FlightId.ToString(), null); 				//Get detail from backend
				var _fd = response.Value;
				((ProfileActivity)Activity).hideLoading ();
				if (response.Error) {
					//Show error
					this.baseActivity.ShowAlert (
						AppResources.Strings.ERR_GENERIC,
						AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND,
						response.MessageError,
						(res) => { }
					);
					return;
				}

				Intent i = new Intent ( Application.Context, typeof( FlightDetailActivity ) );
				// The detail object travels as a JSON string under the "Flight" key.
				i.PutExtra ( "Flight", Newtonsoft.Json.JsonConvert.SerializeObject(_fd) );

				if ( i != null )
				{
					EventHandler<StartNewActivityArgs> handler = this.StartNewActivity;
					if (handler != null)
					{
						handler (this, new StartNewActivityArgs ( i ));
					}
				}
			}catch( System.Exception ex ){
				((ProfileActivity)Activity).hideLoading ();
				this.baseActivity.ShowAlert (
					AppResources.Strings.ERR_GENERIC,
					AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND,
					ex.Message,
					(res) => { }
				);
			}
		}
			
		/// <summary>
		/// useCache is true for the first load and false for pull-to-refresh. On error, flights
		/// keeps its previous value and the list is left as it was.
		/// </summary>
		private async Task GetData(bool useCache){
			if (user != null) {
				// Avoid multiple istance of Controlller Flights
				if (this.cp == null) {
					// Reuses the shared controller instance across refreshes.
					cp = ControlMyFlights.SharedInstance;
				}

				((ProfileActivity)Activity).showLoading ();
				Response<BrateFen.Models.MyFlights> res = await cp.RetrieveFlights (user, useCache);
				if (res.Error) {
					baseActivity.ShowAlert (
						AppResources.Strings.GENERALE_TEXT_OK,
						res.MessageError,
						"",
						(rest) => { }
					);

				} else {
					this.flights = res.Value;
					this.updateView ();
				}
				((ProfileActivity)Activity).hideLoading ();
			}

			// Runs even when no user is logged in, in which case nothing is fetched.
			hideSoftKeyboard (Activity);
		}

		/// <summary>
		/// Starts the intent carried by a SearchFlightsArgs, skipping a null intent.
		/// </summary>
		void onStartNewActivity (object sender, SearchFlightsArgs args)
        {
			if ( args.Intent != null )
			{
				this.StartActivity (args.Intent);
			}
		}

		/// <summary>
		/// Does nothing when the activity has no focused view, since there is no window token to
		/// hide from.
		/// </summary>
		public void hideSoftKeyboard(Activity activity) 
		{  
			InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);  
			if (activity.CurrentFocus != null)  
			inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, 0);  
		}  

    }

    /// <summary>
    /// Binds MyFlight items to swipeable rows. The list is held by reference, so DeleteItem changes
    /// the caller's list as well.
    /// </summary>
    public class FlightsAdapter : BaseAdapter<MyFlight>
    {
        //Globals
        private Activity context;
        private List<MyFlight> list;

        public event System.EventHandler<FlightsListArgs> FlightDelete;
        public event System.EventHandler<FlightsListArgs> FlightDetail;
        /// <summary>
        /// Set to the row being bound on every GetView call; px reads display metrics from it.
        /// </summary>
        private View mainView;

        /// <summary>
        /// Gesture state is held per adapter, not per row, so only one touch sequence is tracked at
        /// a time.
        /// </summary>
        private bool touchActive = false;
        private float startTouchX = 0;

        /// <summary>
        /// Set in onTouch just before FlightDelete is raised, then read by DeleteItem.
        /// </summary>
        private int deletingItemPosition;

        /// <summary>
        /// Remembers the click handler attached to each recycled PDF button so it can be detached
        /// on rebinding.
        /// </summary>
        private Dictionary<View, System.EventHandler> pdfHandlers = new Dictionary<View, System.EventHandler>();

        public FlightsAdapter(Activity _context, List<MyFlight> _list)
        {
            this.context = _context;
            this.list = _list;
        }

        public override int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override MyFlight this[int index]
        {
            get
            {
                return this.list[index];
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            this.mainView = convertView;

            MyFlight item = this[position];


            //re-use an existing view, if one is available
            if(this.mainView == null)
            {
                //otherwise create a new one
                this.mainView = context.LayoutInflater.Inflate(Resource.Layout.FlightsItem, parent, false);
                // The touch handler is attached only when a view is inflated, so recycled rows
                // keep a single subscription.
                this.mainView.Touch += this.onTouch;
            }

            LinearLayout contDelete = this.mainView.FindViewById<LinearLayout>(Resource.Id.iFI_deleteFlightContainer);
            LinearLayout pdfContainer = this.mainView.FindViewById<LinearLayout>(Resource.Id.iFI_pdfContainer);
            TextView deleteLbl = this.mainView.FindViewById<TextView>(Resource.Id.iFI_deleteFlightText);

            RelativeLayout pdfButton = mainView.FindViewById<RelativeLayout>(Resource.Id.iFI_pdfButtonContainer);
            TextView pdfBtnLbl = mainView.FindViewById<TextView>(Resource.Id.iFI_pdfButtonLabel);
            pdfBtnLbl.Text = AppResources.Strings.MF_TRACKING_OPEN;

            TextView dateLbl = this.mainView.FindViewById<TextView>(Resource.Id.iFI_Date);
            TextView hourLbl = this.mainView.FindViewById<TextView>(Resource.Id.iFI_Hour);
            TextView airport1 = this.mainView.FindViewById<TextView>(Resource.Id.iFI_airport1);
            TextView airport2 = this.mainView.FindViewById<TextView>(Resource.Id.iFI_airport2);
            TextView flightCode = this.mainView.FindViewById<TextView>(Resource.Id.iFI_flightCode);
            TextView terminal = this.mainView.FindViewById<TextView>(Resource.Id.iFI_terminal);
            TextView id = this.mainView.FindViewById<TextView>(Resource.Id.iFI_itemId);
            // The position is written into a hidden label so onTouch can recover which item a
            // recycled row currently shows.
            id.Text = position.ToString();

            dateLbl.Typeface = FontCache.Instance.HelveticaMdCn;
            hourLbl.Typeface = FontCache.Instance.HelveticaMdCn;
            airport1.Typeface = FontCache.Instance.HelveticaBoldCn;
            airport2.Typeface = FontCache.Instance.HelveticaBoldCn;
            flightCode.Typeface = FontCache.Instance.HelveticaMdCn;
            terminal.Typeface = FontCache.Instance.HelveticaBoldCn;
            deleteLbl.Typeface = FontCache.Instance.HelveticaBold;
            pdfBtnLbl.Typeface = FontCache.Instance.HelveticaBold;

            // Schedule is parsed with the yyyy-MM-dd HH:mm pattern and split into a day/month/year
            // label and an hour:minute label.
            dateLbl.Text = SharedUtils.ApplyFormatter(item.Schedule,"yyyy-MM-dd HH:mm","dd/MM/yyyy");
            hourLbl.Text = SharedUtils.ApplyFormatter(item.Schedule, "yyyy-MM-dd HH:mm", "HH:mm");
            airport1.Text = item.Airport.ToUpper();
            airport2.Text = "";
            flightCode.Text = item.Code;

            // When Schedairport equals "LIN" the terminal label is left blank.
            if (item.Schedairport != "LIN")
            {
                terminal.Text = item.Terminal;

            }
            else
            {
                terminal.Text = "";
            }
            if (!string.IsNullOrEmpty(item.PdfUrl))
            {
                pdfContainer.Visibility = ViewStates.Visible;
                pdfButton.Visibility = ViewStates.Visible;
                deleteLbl.Text = AppResources.Strings.MF_TRACKING_ENABLED;

                System.EventHandler previousPdfHandler;
                // Without removing the earlier handler, a recycled row would open the previous
                // item's PDF as well as the new one.
                if (this.pdfHandlers.TryGetValue(pdfButton, out previousPdfHandler))
                    pdfButton.Click -= previousPdfHandler;
                System.EventHandler pdfHandler = (object sender, System.EventArgs e) =>
                {
                    try
                    {
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetDataAndType(Android.Net.Uri.Parse(item.PdfUrl), "application/pdf");
                        context.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException)
                    {
                        Toast.MakeText(context, "No PDF Viewer Installed", ToastLength.Long).Show();
                    }
                };
                this.pdfHandlers[pdfButton] = pdfHandler;
                pdfButton.Click += pdfHandler;
            }
            else
            {
                // Only the container is hidden here, so pdfButton keeps whatever visibility and
                // handler it had from earlier binds.
                pdfContainer.Visibility = ViewStates.Gone;
            }
            // Posted so it runs after layout, when airport1.Width is known. The measured text
            // width is stored in height. If it exceeds the label width minus 20 px, the name is
            // split at spaces, with the first two words on line one and the rest on line two. For
            // example, "A B C D" becomes "A B " and "C D ".
            this.mainView.Post( () => {
                Rect bounds = new Rect();
                Paint textPaint = airport1.Paint;
                textPaint.GetTextBounds(item.Airport, 0, item.Airport.Length, bounds);
                int height = bounds.Width();

                if(height > airport1.Width - 20 )
                {
                    string[] arr =  item.Airport.Split(' ');
                    airport1.Text = "";
                    airport2.Text = "";
                    for(int i = 0; i< arr.Length; i++)
                    {
                        if(i<2)
                        {
                            airport1.Text += (arr[i] + " ");
                        }
                        else
                        {
                            airport2.Text += (arr[i] + " ");
                        }
                    }
                }
                // Every bind hides the delete area again, and the remove-then-add keeps exactly
                // one touch handler on it.
                contDelete.Visibility = ViewStates.Gone;
                contDelete.Touch -= this.onTouch;
                contDelete.Touch += this.onTouch;
            });

			return mainView;
        }

        /// <summary>
        /// Does nothing when the list is empty or the recorded position is past the end.
        /// </summary>
        public void DeleteItem()
        {
            if (this.list.Count > 0 && this.deletingItemPosition < this.list.Count )
                this.list.RemoveAt(this.deletingItemPosition);
        }

        /// <summary>
        /// Handles touches on both the row and its delete area. Down records the start X. Up or
        /// Cancel compares it with the end X. A left swipe of over 50 px reveals delete, a right
        /// swipe of over 50 px hides it, and a short Up counts as a tap.
        /// </summary>
        private void onTouch(object sender, View.TouchEventArgs args)
        {
            View senderView = (View)sender;
            bool isFromDeleteBtn = false;

            // A touch on the delete area is redirected to its parent row, so the lookups below
            // work the same way for both.
            if (senderView.Id == Resource.Id.iFI_deleteFlightContainer)
            {
                senderView = (View)senderView.Parent;
                isFromDeleteBtn = true;
            }

            LinearLayout content = senderView.FindViewById<LinearLayout>(Resource.Id.iFI_itemContainer);
            switch (args.Event.Action & MotionEventActions.Mask)
            {
            case MotionEventActions.Down:
                // The delete area is stretched to the row's current height before any swipe can
                // reveal it.
                RelativeLayout.LayoutParams lparam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, senderView.Height);
                    senderView.FindViewById<LinearLayout>(Resource.Id.iFI_deleteFlightContainer).LayoutParameters = lparam;
                    this.touchActive = true;
                this.startTouchX = args.Event.RawX;
                break;

            case MotionEventActions.Move:
                break;

            case MotionEventActions.Up:
            case MotionEventActions.Cancel:
                // Positive means a move to the left; for example, starting at 400 and ending at
                // 320 gives 80, which reveals the delete button.
                float x = this.startTouchX - args.Event.RawX;
                LinearLayout deleteBtn = senderView.FindViewById<LinearLayout>(Resource.Id.iFI_deleteFlightContainer);

                if (this.touchActive && x > 50 && senderView.GetX() > -1)
                {
                    deleteBtn.Visibility = ViewStates.Visible;
                    // Slides the content 100dp left to uncover the delete button underneath.
                    content.Animate().TranslationX(-this.px("100dp")).SetDuration(300);
                }
                else if (x < -50)
                {
                    // The button is hidden only after the 300 ms slide back ends, so it stays
                    // visible while the content covers it.
                    content.Animate().TranslationX(0).SetDuration(300).WithEndAction(new Runnable(() =>
                    {
                        deleteBtn.Visibility = ViewStates.Gone;
                    }));
                }
                else if (args.Event.ActionMasked != MotionEventActions.Up)
                {
                    // Gesture taken over by the list: not a tap
                }
                else if (isFromDeleteBtn)
                {
                    // Reads the position written by GetView and records it for DeleteItem before
                    // notifying the listener.
                    TextView itemId = senderView.FindViewById<TextView>(Resource.Id.iFI_itemId);
                    int itemPos = System.Int32.Parse(itemId.Text);
                    this.deletingItemPosition = itemPos;
                    this.FlightDelete?.Invoke(this, new FlightsListArgs(itemPos));

                }
                else
                {
                    TextView itemId = senderView.FindViewById<TextView>(Resource.Id.iFI_itemId);
                    int itemPos = System.Int32.Parse(itemId.Text);
                    this.FlightDetail?.Invoke(this, new FlightsListArgs(itemPos));

                }
                this.touchActive = false;
                break;
            }

            // Re-layout after any touch so visibility and size changes take effect.
            content.RequestLayout();
            content.Invalidate();
        }

        /// <summary>
        /// Converts a dimension string such as "100dp" to pixels using the current row's display
        /// metrics.
        /// </summary>
        private int px(string dp)
        {
            return BrateFen.Droid.Classes.Utils.DimensionConverter.stringToDimensionPixelSize(dp, this.mainView.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Carries the row position of a tapped or deleted item.
    /// </summary>
    public class FlightsListArgs : System.EventArgs
    {
        public FlightsListArgs(int position)
        {
            this.ItemPos = position;
        }

        public int ItemPos { get; private set; }
    }

}
