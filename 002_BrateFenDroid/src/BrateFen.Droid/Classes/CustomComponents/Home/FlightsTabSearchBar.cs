/*
 * Shows a horizontal search bar, made of a text field and a magnifier button, that looks up
 * flights either by airport or by flight code. The constructor builds the views, starts an
 * asynchronous load of the airport list, and wraps a list container in a dropdown popup. Once
 * airports have loaded, typing more than two characters fills the popup with airports whose code
 * or name contains the text. Picking an airport, or tapping the magnifier with a valid flight
 * code, fetches flights and stores them in IntentArgs.Instance.Flights. It then raises
 * StartNewActivity with an intent, and Loading and Loaded bracket every fetch.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using BrateFen.Utils;
using System;
using System.Collections.Generic;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class FlightsTabSearchBar : LinearLayout
    {
        /// <summary>
        /// Dimension constants are dp strings, turned into pixels by px each time they are used.
        /// </summary>
        const string PADDING_IMG = "5dp";

        const string BTN_WIDTH_BAR = "40dp";
        const string BTN_HEIGHT_BAR = "30dp";

        const string BTN_WIDTH_MAG = "35dp";
        const string BTN_HEIGHT_MAG = "35dp";

        const string BTN_IMAGE_DIM = "24dp";

        const string SEARCHBAR_HEIGHT = "32dp";
        const string SEARCHBAR_MARGINS = "16dp";

        const string MAGNIFIER_FS_BGCOLOR = "#696969"; // full screen
        const string TEXT_BGCOLOR = "#ededed";

        ImageButton magnifierIcon;
        List<Airport> airports;
        Dictionary<string, string> addedFlights;

        EditText searchFlightTxt;
        /// <summary>
        /// Built once by createListContainer and reused as the popup's content; ClearFlightList
        /// empties it rather than replacing it.
        /// </summary>
        LinearLayout searchFlightListContainer = null;
        PopupWindow popWin = null;

        public event EventHandler<EventArgs> Loading;
        public event EventHandler<EventArgs> Loaded;
        public event EventHandler<Home.SearchFlightsArgs> StartNewActivity;


        public FlightsTabSearchBar(Context context) : base(context)
        {
            addedFlights = new Dictionary<string, string>();

            Orientation = Orientation.Horizontal;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);


            // first line -> text + magnifier
            searchFlightTxt = new EditText(Context);
            searchFlightTxt.SetMaxLines(1);
            searchFlightTxt.SetBackgroundColor(Color.ParseColor(TEXT_BGCOLOR));
            searchFlightTxt.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
            searchFlightTxt.Typeface = FontCache.Instance.HelveticaLight; ;
            searchFlightTxt.SetTextColor(Color.ParseColor("#3d3d3d"));
            searchFlightTxt.Gravity = GravityFlags.CenterVertical;
            searchFlightTxt.SetPadding(px(PADDING_IMG), 0, 0, 0);
            searchFlightTxt.Hint = AppResources.Strings.HOMEPAGE_CERCAVOLO_TEXTBOX_TEXT.ToUpper();
            // Width 0 with weight 1 lets the text field take all horizontal space left over after
            // the magnifier's fixed width.
            searchFlightTxt.LayoutParameters = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1f);
            // Every edit reruns the airport filtering in onTextChanged.
            searchFlightTxt.TextChanged += onTextChanged;
            AddView(searchFlightTxt);

            var buttonLayoutParams = new RelativeLayout.LayoutParams(px(BTN_WIDTH_MAG), px(BTN_HEIGHT_MAG));
            magnifierIcon = new ImageButton(Context);
            magnifierIcon.LayoutParameters = buttonLayoutParams;
            magnifierIcon.SetBackgroundColor(Android.Graphics.Color.White);
            magnifierIcon.SetPadding(px(PADDING_IMG), px(PADDING_IMG), px(PADDING_IMG), px(PADDING_IMG));
            magnifierIcon.SetImageBitmap(AndroidCommon.DecodeSampledBitmapFromResource(Resources, Resource.Drawable.search_button, px(BTN_IMAGE_DIM), px(BTN_IMAGE_DIM)));
            magnifierIcon.Click += onMagnifierClicked;
            AddView(magnifierIcon);

            // loadAirports is async void, so the constructor returns before airports arrive; until
            // then airports is null and onTextChanged ignores typing.
            loadAirports();
            // The container must exist before the PopupWindow below is built around it.
            createListContainer();


            DisplayMetrics metrics = Resources.DisplayMetrics;
            // The popup spans the parent's width and wraps its rows in height; AddFlightToList
            // shows it under the bar.
            popWin = new PopupWindow(searchFlightListContainer, LayoutParams.MatchParent, LayoutParams.WrapContent);

        
        }

        void createListContainer()
        {
            // The null check makes repeated calls do nothing.
            if (searchFlightListContainer == null)
            {
                searchFlightListContainer = new LinearLayout(Context);
                searchFlightListContainer.Orientation = Orientation.Vertical;
                LinearLayout.LayoutParams listContainerParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                listContainerParams.LeftMargin = px(SEARCHBAR_MARGINS);
                listContainerParams.RightMargin = px(SEARCHBAR_MARGINS);
                searchFlightListContainer.ShowDividers = ShowDividers.Middle;

                Android.Graphics.Drawables.Drawable divider = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.custom_divider, null);
                searchFlightListContainer.SetDividerDrawable(divider);

                searchFlightListContainer.LayoutParameters = listContainerParams;

                searchFlightListContainer.SetBackgroundColor(Color.ParseColor(TEXT_BGCOLOR));

                // Starts fully transparent; AddFlightToList makes it opaque when the first
                // matching row is added.
                searchFlightListContainer.Alpha = 0f;
            }
        }

        /// <summary>
        /// Matching is case-insensitive: typing "MIL" becomes "mil" and lists every airport whose
        /// code or name contains "mil", while one or two characters only clear the list.
        /// </summary>
        void onTextChanged(object sender, TextChangedEventArgs e)
        {
            if (airports != null)
            {
                string text = e.Text.ToString().ToLower();

                if (text.Length > 2)
                {
                    // The list is rebuilt from scratch on each edit, so rows from an earlier
                    // search never remain.
                    ClearFlightList();

                    foreach (Airport airport in airports)
                    {
                        if (airport.code.ToLower().Contains(text) || airport.name.ToLower().Contains(text))
                        {
                            AddFlightToList(airport);
                        }
                    }


                }
                else
                {
                    ClearFlightList();
                }
            }
        }

        void ClearFlightList()
        {
            // The popup is dismissed first and only reshown by AddFlightToList, so a search with
            // zero matches leaves no empty popup open.
            if (popWin.IsShowing) popWin.Dismiss();

            // Click handlers are detached before the rows are removed, so discarded rows no longer
            // hold a delegate to this bar.
            for (int i = 0; i < searchFlightListContainer.ChildCount; i++)
            {
                var child = searchFlightListContainer.GetChildAt(i);
                if (child is AirportListItem)
                {
                    child.Click -= onAirportSelected;
                }
            }
            searchFlightListContainer.RemoveAllViews();
        }

        /// <summary>
        /// Emptying the text fires TextChanged, which, once airports are loaded, clears the list
        /// and dismisses the popup.
        /// </summary>
        public void Close()
        {
            searchFlightTxt.Text = "";
        }

        void AddFlightToList(Airport airport)
        {
            // On the first match the popup drops down anchored directly below this bar, with no
            // offset.
            if (!popWin.IsShowing) popWin.ShowAsDropDown(this, 0, 0); 

            AirportListItem item = new AirportListItem(Context, airport);
            // Each row takes the magnifier's current laid-out height, so rows line up with the
            // button's size.
            item.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, magnifierIcon.Height);
            item.Click += onAirportSelected;
            searchFlightListContainer.AddView(item);

            if (searchFlightListContainer.Alpha < 1f)
            {
                searchFlightListContainer.Alpha = 1f;
            }
        }

        async void onAirportSelected(object sender, EventArgs e)
        {
            var selAirport = (AirportListItem)sender;

            // The handler is detached while the chosen name is written, so setting the text does
            // not rerun the filter and reopen the popup.
            searchFlightTxt.TextChanged -= onTextChanged;
            searchFlightTxt.Text = selAirport.Airport.name.ToUpper();
            // Places the caret after the last character of the inserted name.
            searchFlightTxt.SetSelection(searchFlightTxt.Length());
            searchFlightTxt.TextChanged += onTextChanged;

            ClearFlightList();

            // Loading and Loaded bracket the request; Loaded fires before the result is checked,
            // so it is raised on errors too.
            dispatchLoading();
            var cf = ControlFlight.SharedInstance;
            var responseFlights = await cf.GetFlightsByAirportCode(selAirport.Airport.code);
            dispatchLoaded();

            if (responseFlights.Error)
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, responseFlights.MessageError, "", (res) =>
                {

                });
            }
            else
            {
                // The flight list travels through the shared IntentArgs singleton, while the
                // intent itself carries only the airport code.
                IntentArgs.Instance.Flights = responseFlights.Value;

                Intent intent = new Intent(Context, typeof(Home.FlightsListActivity));

                intent.PutExtra(Home.FlightsListActivity.LOAD_AIRPORT_PARAM, selAirport.Airport.code);

                // The bar does not start the activity itself; a subscriber to StartNewActivity
                // receives the intent and launches it.
                if (intent != null) StartNewActivity?.Invoke(this, new Home.SearchFlightsArgs(intent));
            }
        }


        /// <summary>
        /// On success this stores the airport list, which enables filtering, and opens the soft
        /// keyboard; on error it shows an alert and airports stays null.
        /// </summary>
        async void loadAirports()
        {
            dispatchLoading();

            var resAiports = await ControlAirports.SharedInstance.getAirports();
            if (resAiports.Error)
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, AppResources.Strings.ERR_GENERIC, (res) =>
                {

                });
            }
            else
            {
                if (resAiports != null)
                {
                    airports = resAiports.Value;
                    AndroidCommon.OpenSoftKeyboard(searchFlightTxt);
                }
            }

            dispatchLoaded();
        }

        /// <summary>
        /// Works like airport selection but searches by flight code and puts no extra into the
        /// intent.
        /// </summary>
        async void loadFlight(String code)
        {
            dispatchLoading();

            var responseFlights = await ControlFlight.SharedInstance.GetFlightsByFlightCode(code);

            if (responseFlights.Error)
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, AppResources.Strings.ERR_GENERIC, (res) =>
                {

                });
            }
            else
            {
                if (responseFlights != null)
                {
                    IntentArgs.Instance.Flights = responseFlights.Value;

                    Intent intent = new Intent(Context, typeof(Home.FlightsListActivity));

                    if (intent != null) StartNewActivity?.Invoke(this, new Home.SearchFlightsArgs(intent));
                }
            }

            dispatchLoaded();
        }

        /// <summary>
        /// Only non-empty text that passes SharedUtils.CheckFlightCode starts a search; otherwise
        /// the tap does nothing.
        /// </summary>
        void onMagnifierClicked(object sender, EventArgs args)
        {
            String flightControl = searchFlightTxt.Text;

            if (!String.IsNullOrEmpty(flightControl))
            {
                if (SharedUtils.CheckFlightCode(flightControl))
                {
                    loadFlight(flightControl);
                }
            }
        }

        void onEditClick(object sender, EventArgs args)
        {
            String flightControl = searchFlightTxt.Text;

            if (!String.IsNullOrEmpty(flightControl))
            {
                if (SharedUtils.CheckFlightCode(flightControl))
                {
                }
            }
        }


        void dispatchLoading()
        {
            // Both events pass null as their EventArgs.
            Loading?.Invoke(this, null);
        }

        void dispatchLoaded()
        {
            Loaded?.Invoke(this, null);
        }




        /// <summary>
        /// Turns a dp string such as "16dp" into pixels using the current display metrics.
        /// </summary>
        int px(String dp)
        {
            // convert value in DP into System Px
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
    }
}
