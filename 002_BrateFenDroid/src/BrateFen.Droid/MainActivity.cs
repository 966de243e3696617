/*
 * Provides a flight search bar that sits docked at the bottom and expands into a dimmed
 * full-screen overlay when its text field is touched. On expanding it animates to the Y set
 * through setTopY. On the first touch release after opening it loads the airport list and starts
 * filtering it as the user types. Picking an airport or submitting a flight code fetches flights,
 * stores them in IntentArgs.Instance and raises StartNewActivity with an Intent for
 * FlightsListActivity for the host to start. Loading and Loaded bracket each network call, and
 * Opening and Closing bracket the expand and collapse.
 */
using AppResources;
using BrateFen.Services.FlightServices;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Services;
using BrateFen.Models;
using BrateFen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Views.View;
using static AppResources.Strings;
using Android.Text.Style;
using Android.App;
using Android.Runtime;
using Android.Content.Res;
using Android.Views.InputMethods;
using Android.Provider;
using FFImageLoading.Views;
using FFImageLoading;
using Android;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System.Security.Cryptography;
using Android.Gms.Common;
using Plugin.DeviceInfo;
using Android.Graphics.Drawables.Shapes;
using Android.Gms.Common.Apis;
using Java.Lang;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    /// <summary>
    /// A vertical LinearLayout whose first child is the search row. Once airports are loaded, a
    /// suggestion list is added below it.
    /// </summary>
    public class SearchFlightsBar : LinearLayout
    {
        /// <summary>
        /// Dimensions are kept as dp strings and turned into pixels through px at the point of use.
        /// </summary>
        private const string PADDING_IMG = "5dp";
        private const string BTN_WIDTH_BAR = "40dp";
        private const string BTN_HEIGHT_BAR = "30dp";
        private const string BTN_WIDTH_MAG = "35dp";
        private const string BTN_HEIGHT_MAG = "30dp";
        private const string BTN_IMAGE_DIM = "19dp";
        private const string SEARCHBAR_HEIGHT = "32dp";
	    private const string SEARCHBAR_MARGINS = "16dp";
	    private const string MAGNIFIER_FS_BGCOLOR = "#696969";
        private const string TEXT_BGCOLOR = "#ededed";
        /// <summary>
        /// Target Y of the opening animation, supplied by the host through setTopY. It stays 0 if
        /// never set, so the bar then animates to the parent's top edge.
        /// </summary>
        private int topY;
        /// <summary>
        /// Y recorded on the first open and restored by closeMenu. Zero means "not yet recorded",
        /// so a bar that really sits at Y 0 re-reads its position on every open.
        /// </summary>
        private int startingy;

        private ImageButton magnifierIcon;
        private ImageButton barcodeIcon;
        /// <summary>
        /// Stays null until loadAirports succeeds. The touch handler and onTextChanged use null to
        /// mean "not loaded yet".
        /// </summary>
        private List<Airport> airports;
        private Dictionary<string, string> addedFlights;

        private Application application;
        private LinearLayout searchFlight;
        private EditText searchFlightTxt;
        private LinearLayout searchFlightListContainer;

        /// <summary>
        /// Becomes true before the opening animation starts, and false only when the closing
        /// animation ends.
        /// </summary>
        public bool IsOpen { get; private set; }
        /// <summary>
        /// Bottom params give the text field width 0 with weight 1. Top params use a fixed width
        /// that OpenWidget computes once.
        /// </summary>
        private LayoutParams searchFlightTxtBtmPar;
        private LayoutParams searchFlightTxtTopPar;
        private LayoutParams mainLayoutParamsBtm;

        public event EventHandler<EventArgs> Loading;
        public event EventHandler<EventArgs> Loaded;
        public event EventHandler<SearchFlightsArgs> StartNewActivity;
        public event EventHandler<EventArgs> Opening;
        public event EventHandler<EventArgs> Closing;

        /// <summary>
        /// Builds the row (text field plus magnifier), sets it into this layout with the
        /// bottom-docked margins, and wires the touch, editor and click handlers.
        /// </summary>
        public SearchFlightsBar(Application mainAppRef, Context context) : base(context)
        {
            application = mainAppRef;
            this.addedFlights = new Dictionary<string, string>();
            this.IsOpen = false;
            this.Orientation = Orientation.Vertical;

            this.mainLayoutParamsBtm = this.createMainLayoutParamsDown();
           
            this.searchFlight = new LinearLayout(Context);
            this.searchFlight.LayoutParameters = mainLayoutParamsBtm;
            this.searchFlight.Orientation = Orientation.Horizontal;

            // Width 0 with weight 1 lets the text field take all the width the magnifier leaves
            // free.
            this.searchFlightTxtBtmPar = new LayoutParams(0, LayoutParams.MatchParent);
            this.searchFlightTxtBtmPar.Weight = 1;
               
          this.searchFlightTxt = new EditText(Context);
            this.searchFlightTxt.SetSingleLine(true);
            this.searchFlightTxt.SetBackgroundColor(Color.ParseColor(TEXT_BGCOLOR));
            this.searchFlightTxt.SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
            this.searchFlightTxt.Typeface = FontCache.Instance.HelveticaLight;
            this.searchFlightTxt.SetTextColor(Color.Black);
            this.searchFlightTxt.Gravity = GravityFlags.CenterVertical;
            this.searchFlightTxt.SetPadding(px(PADDING_IMG), 0, 0, 0);
            // Touch is used instead of Click, so the down and up phases are handled separately in
            // OpenFlightSearchView.
            this.searchFlightTxt.Touch += OpenFlightSearchView;
            this.searchFlightTxt.Hint = HOMEPAGE_CERCAVOLO_TEXTBOX_TEXT.ToUpper();
            this.searchFlightTxt.SetHintTextColor(Color.Black);
            this.searchFlightTxt.LayoutParameters = searchFlightTxtBtmPar;
            this.searchFlightTxt.EditorAction += onKeyPress;
           

            this.searchFlight.AddView(this.searchFlightTxt);

            LayoutParams magnifierBtmPar = new LayoutParams(px(BTN_WIDTH_MAG), px(BTN_HEIGHT_MAG));
            this.magnifierIcon = new ImageButton(Context);
            this.magnifierIcon.LayoutParameters = magnifierBtmPar;
            this.magnifierIcon.SetBackgroundColor(Color.White);
            this.magnifierIcon.SetImageBitmap(AndroidCommon.DecodeSampledBitmapFromResource(Context.Resources, Resource.Drawable.ic_magnifierforound, px(BTN_IMAGE_DIM), px(BTN_IMAGE_DIM)));
            this.magnifierIcon.Touch += onMagnifierClicked;
            this.searchFlight.AddView(this.magnifierIcon);

            // Margine tra magnificiro e barcode
            Space space = new Space(this.Context);

            LayoutParams spacePar = new LayoutParams(px("7dp"), LayoutParams.MatchParent);
            space.LayoutParameters = spacePar;

            LayoutParams barcode = new LayoutParams(px(BTN_WIDTH_BAR), px(BTN_HEIGHT_BAR));
            barcode.Gravity = GravityFlags.Right;
            this.barcodeIcon = new ImageButton(Context);
            this.barcodeIcon.SetPadding(0, px("1dp"), 0, 0);
            this.barcodeIcon.LayoutParameters = barcode;
            this.barcodeIcon.SetImageBitmap(AndroidCommon.DecodeSampledBitmapFromResource(Context.Resources, Resource.Drawable.ic_barcode, px(BTN_IMAGE_DIM), px(BTN_IMAGE_DIM)));
            this.barcodeIcon.SetBackgroundColor(Android.Graphics.Color.White);
            this.barcodeIcon.Click += ScanBarcode;

            this.AddView(this.searchFlight);
        }

        /// <summary>
        /// Bottom-docked margins: left, right and bottom, with no top margin.
        /// </summary>
        private LayoutParams createMainLayoutParamsDown()
        {
            LayoutParams _params = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            _params.LeftMargin = this.px(SEARCHBAR_MARGINS);
            _params.BottomMargin = this.px(SEARCHBAR_MARGINS);
            _params.RightMargin = this.px(SEARCHBAR_MARGINS);

            return _params;
        }

        /// <summary>
        /// Top-docked margins for the open state: top, left and right, with no bottom margin.
        /// </summary>
        private LayoutParams createMainLayoutParamsTop()
        {
            LayoutParams _params = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            _params.TopMargin = this.px(SEARCHBAR_MARGINS);
            _params.LeftMargin = this.px(SEARCHBAR_MARGINS);
            _params.RightMargin = this.px(SEARCHBAR_MARGINS);

            return _params;
        }

        private void onKeyPress(object sender, TextView.EditorActionEventArgs args)
        {
            // Accepts either a hardware Enter key-up or the IME Done action. Soft keyboards can
            // report an action with no KeyEvent, so Event is checked for null first.
            if ((args.Event != null && args.Event.KeyCode.Equals(Keycode.Enter) && args.Event.Action.Equals(KeyEventActions.Up)) || args.ActionId == ImeAction.Done)
            {
                searchFlightNum();
            }
        }

        private void OpenFlightSearchView(object sender, TouchEventArgs e)
        {
            // Finger down opens the widget, and finger up finishes setup. The first release after
            // opening starts the airport load, and later releases only reopen the keyboard.
            switch (e.Event.Action & e.Event.ActionMasked)
            {
                case MotionEventActions.Down:
                    // tap down
                    if (!this.IsOpen) this.OpenWidget();
                    break;

                case MotionEventActions.Up:

                    // airports is still null when opening has succeeded but no load has completed.
                    // This branch creates the list container and hooks filtering, which is the
                    // only place TextChanged is first subscribed.
                    if (this.airports == null && IsOpen)
                    {
                        this.loadAirports();
                        this.createListContainer();
                        this.searchFlightTxt.TextChanged += this.onTextChanged;
                    }
                    else
                    {
                        AndroidCommon.OpenSoftKeyboard(searchFlightTxt);
                    }

                    break;
            }
        }

        private void createListContainer()
        {
            // The container is created once and kept. Later calls only reuse it.
            if (this.searchFlightListContainer == null)
            {
                this.searchFlightListContainer = new LinearLayout(Context);
                this.searchFlightListContainer.Orientation = Orientation.Vertical;
                LayoutParams listContainerPar = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

                listContainerPar.LeftMargin = this.px(SEARCHBAR_MARGINS);
                listContainerPar.RightMargin = this.px(SEARCHBAR_MARGINS);
                this.searchFlightListContainer.ShowDividers = ShowDividers.Middle;
                
                Drawable divider = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.search_bar_divider, null);
                this.searchFlightListContainer.SetDividerDrawable(divider);
                this.searchFlightListContainer.LayoutParameters = listContainerPar;
                this.searchFlightListContainer.SetBackgroundColor(Color.ParseColor(TEXT_BGCOLOR));
                // Alpha 0 keeps the empty container and its background invisible until
                // AddFlightToList adds the first match.
                this.searchFlightListContainer.Alpha = 0;
                this.AddView(this.searchFlightListContainer);
            }
        }

        private void onTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.airports != null)
            {
                // Filtering starts at three characters. For example, "rom" (length 3) rebuilds the
                // list from every airport whose code or name contains it, ignoring case, while
                // "ro" just clears the list.
                string query = e.Text.ToString().ToLower();
                if (query.Length > 2)
                {
                    this.ClearFlightList();
                    foreach (Airport airport in this.airports)
                    {
                        if (airport.code.ToLower().Contains(query) || airport.name.ToLower().Contains(query))
                        {
                            this.AddFlightToList(airport);
                        }
                    }
                }
                else
                {
                    this.ClearFlightList();
                }
            }
        }

        /// <summary>
        /// Click handlers are detached before the items are removed, so discarded items no longer
        /// call back into this bar.
        /// </summary>
        private void ClearFlightList()
        {
            if (this.searchFlightListContainer != null)
            {
                for (int i = 0; i < this.searchFlightListContainer.ChildCount; i++)
                {
                    View _view = searchFlightListContainer.GetChildAt(i);
                    if (_view is AirportListItem)
                    {
                        _view.Click -= this.onAirportSelected;
                    }
                }
                searchFlightListContainer.RemoveAllViews();
            }
        }

        private void AddFlightToList(Airport airport)
        {
            AirportListItem tv = new AirportListItem(this.Context, airport);
            // Each item reuses the open-state text field params, which OpenWidget sets before any
            // item can exist. Items therefore match the field's width and height.
            tv.LayoutParameters = searchFlightTxtTopPar;
            tv.Click += this.onAirportSelected;
            searchFlightListContainer.AddView(tv);

            if (searchFlightListContainer.Alpha < 1)
            {
                searchFlightListContainer.Alpha = 1;
            }
        }

        /// <summary>
        /// async void because it is an event handler. The label is set before the request so the
        /// field shows the chosen airport while flights load.
        /// </summary>
        private async void onAirportSelected(object sender, EventArgs e)
        {
            AirportListItem selAirport = (AirportListItem)sender;

            this.changeAirportLabel(selAirport.Airport.name);

            await this.loadFlightsAirport(selAirport.Airport.code);
        }

        private void changeAirportLabel(string label)
        {
            // The filter handler is detached while the text is set from code. Otherwise the new
            // label would re-run filtering and rebuild the list. The cursor is then moved to the
            // end.
            this.searchFlightTxt.TextChanged -= this.onTextChanged;
            this.searchFlightTxt.Text = label.ToUpper();
            this.searchFlightTxt.SetSelection(this.searchFlightTxt.Length());
            this.searchFlightTxt.TextChanged += this.onTextChanged;
        }

        /// <summary>
        /// Raises Loading, then awaits the flights and raises Loaded. On error it shows the service
        /// message, clears the list and returns false. On success it stores the flights, builds the
        /// Intent with the airport code extra, raises StartNewActivity, clears the list and returns
        /// true.
        /// </summary>
        private async Task<bool> loadFlightsAirport(string airportCode)
        {
            this.dispatchLoading();

            ControlFlight cf = ControlFlight.SharedInstance;
            var responseFlights = await cf.GetFlightsByAirportCode(airportCode);
            this.dispatchLoaded();

            if (responseFlights.Error)
            {
                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(this.Context, GENERALE_TEXT_OK, responseFlights.MessageError, "", res => { });
                this.ClearFlightList();
                return false;
            }

            // The flight list travels through the shared IntentArgs.Instance, not as an Intent
            // extra. Only the airport code is put on the Intent.
            IntentArgs.Instance.Flights = responseFlights.Value;
            Intent intent = new Intent(this.Context, typeof(FlightsListActivity));

            intent.PutExtra(FlightsListActivity.LOAD_AIRPORT_PARAM, airportCode);

            if (intent != null)
            {
                StartNewActivity?.Invoke(this, new SearchFlightsArgs(intent));
            }

            this.ClearFlightList();

            return true;
        }

        /// <summary>
        /// Without a connection it only shows a toast and leaves IsOpen false. Otherwise it raises
        /// Opening, switches to the open appearance with a white magnifier on grey, the barcode
        /// button hidden, a translucent black backdrop and full-parent RelativeLayout params, then
        /// animates to topY in 200 ms.
        /// </summary>
        private void OpenWidget()
        {
            if (!AndroidCommon.InternetConnected(this.Context))
            {
                AndroidCommon.ShowNoInternetToast(this.Context);
            }
            else
            {
                Opening?.Invoke(this, null);

                // Unsubscribing before subscribing keeps a single backdrop handler across repeated
                // opens.
                this.Click -= onBgClick;
                this.Click += onBgClick;

                if (this.startingy == 0) this.startingy = (int)this.GetY();

                if (this.searchFlightTxtTopPar == null)
                {
                    // Computed once from the current sizes. For example, a 1080 px bar at density
                    // 3 (16dp = 48 px) with a 105 px magnifier gives 1080 - 96 - 105 = 879 px,
                    // with the magnifier's height. Later size changes are not picked up.
                    this.searchFlightTxtTopPar = new LayoutParams(this.Width - px(SEARCHBAR_MARGINS) * 2 - magnifierIcon.Width, magnifierIcon.Height);
                }
                this.searchFlightTxt.LayoutParameters = this.searchFlightTxtTopPar;
                this.magnifierIcon.SetImageDrawable(this.changeColorIcon(this.magnifierIcon.Drawable, Color.White));
                this.magnifierIcon.SetBackgroundColor(Color.ParseColor(MAGNIFIER_FS_BGCOLOR));
                this.barcodeIcon.Visibility = ViewStates.Gone;
                this.SetBackgroundColor(Color.ParseColor("#77000000"));
                this.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
                
                this.searchFlight.LayoutParameters = this.createMainLayoutParamsTop();

                AnimatorListener listener = new AnimatorListener(this.Context);
                listener.AnimationEnd += this.onBarMovedToTop;

                // Set before the animation starts, so the touch release that follows the opening
                // tap already sees the open state.
                this.IsOpen = true;

                this.Animate().Y(this.topY).SetDuration(200).SetListener(listener).Start();

               
            }
            
        }

        /// <summary>
        /// async void, so the caller goes on at once to create the container and hook TextChanged
        /// before airports arrive. onTextChanged ignores input until airports is assigned. On
        /// success the keyboard is opened.
        /// </summary>
        private async void loadAirports()
        {
            this.dispatchLoading();

            var resAiports = await ControlAirports.SharedInstance.getAirports();

            if (resAiports.Error)
            {
                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(this.Context, GENERALE_TEXT_OK, SEARCHFLIGHT_NO_FLIGHT_FOUND, ERR_GENERIC, res => { });
            }
            else
            {
                if (resAiports != null)
                {
                    this.airports = resAiports.Value;
                    AndroidCommon.OpenSoftKeyboard(searchFlightTxt);
                }
            }

            this.dispatchLoaded();
        }

        /// <summary>
        /// A click on the dimmed backdrop closes the overlay in 500 ms.
        /// </summary>
        private void onBgClick(object sender, EventArgs args)
        {
            if (this.IsOpen)
            {
                closeMenu(500);
            }
        }

        /// <summary>
        /// Detaches the backdrop handler and hides the keyboard, then animates back to startingy.
        /// IsOpen and the docked appearance are reset only when the animation ends, in
        /// onBarMovedToBottom.
        /// </summary>
        private void closeMenu(int duration)
        {
            this.Click -= onBgClick;
            AndroidCommon.HideSoftKeyboard(searchFlightTxt);
            AnimatorListener listener = new AnimatorListener(this.Context);
            listener.AnimationEnd += onBarMovedToBottom;

            this.Animate().Y(this.startingy).SetDuration(duration).SetListener(listener).Start();
        }

        /// <summary>
        /// Once the bar reaches the top, a non-empty field has its cursor moved into the visible
        /// part of the text.
        /// </summary>
        private void onBarMovedToTop(object sender, EventArgs args)
        {
            if (this.searchFlightTxt.Text.Length > 0)
            {
                this.searchFlightTxt.MoveCursorToVisibleOffset();
            }
        }

        /// <summary>
        /// Runs when the closing animation ends. goBottom then restores the docked layout and
        /// raises Closing.
        /// </summary>
        private void onBarMovedToBottom(object sender, EventArgs args)
        {
            this.IsOpen = false;
            this.goBottom();
        }

        /// <summary>
        /// Must be called before the first open for the animation to reach the intended position.
        /// </summary>
        public void setTopY(int y)
        {
            this.topY = y;
        }

        private async void ScanBarcode(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reverses the visual changes made by OpenWidget and restores the bottom-docked params,
        /// then notifies the host through Closing.
        /// </summary>
        private void goBottom()
        {
            this.searchFlightTxt.LayoutParameters = this.searchFlightTxtBtmPar;
            this.magnifierIcon.SetImageDrawable(this.changeColorIcon(this.magnifierIcon.Drawable, Color.Black));
            this.magnifierIcon.SetBackgroundColor(Color.White);
            this.barcodeIcon.Visibility = ViewStates.Visible;
            this.SetBackgroundColor(Color.Transparent);
            this.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            this.searchFlight.LayoutParameters = this.createMainLayoutParamsDown();
            Closing?.Invoke(this, null);
        }

        /// <summary>
        /// Searches only on finger release, so one tap triggers one search.
        /// </summary>
        private void onMagnifierClicked(object sender, TouchEventArgs args){
            if(args.Event.Action.Equals(MotionEventActions.Up))
            {
                searchFlightNum();
            }
        }

        /// <summary>
        /// When closed it just opens the widget. When open with text, it chooses among three cases.
        /// Text that passes both flight-code checks loads by flight number. If exactly one
        /// suggestion is listed, that airport is used. Otherwise the raw text is sent as an airport
        /// code.
        /// </summary>
        private async void searchFlightNum()
        {
            if (this.IsOpen)
            {
                string currentStr = this.searchFlightTxt.Text;
                if (!string.IsNullOrEmpty(currentStr))
                {
                    if (SharedUtils.CheckFlightCodeSubstring(currentStr) && SharedUtils.CheckFlightCode(currentStr))
                    {
                        this.loadFlight(currentStr);
                    }
                    else if (this.searchFlightListContainer != null && this.searchFlightListContainer.ChildCount == 1)
                    {
                        // With a single match, for example typing a full airport name, the item's
                        // airport code is sent instead of the typed name.
                        AirportListItem item = (AirportListItem)this.searchFlightListContainer.GetChildAt(0);
                        this.changeAirportLabel(item.Airport.name);

                        await this.loadFlightsAirport(item.Airport.code);
                    }
                    else
                    {
                        await this.loadFlightsAirport(currentStr);
                    }
                }
            }
            else
            {
                this.OpenWidget();
            }
        }

        /// <summary>
        /// Same load-and-raise pattern as loadFlightsAirport. Here no extra is added to the Intent,
        /// the list is left as is, and errors show a fixed message instead of the service message.
        /// </summary>
        private async void loadFlight(string code)
        {
            this.dispatchLoading();

            var responseFlights = await ControlFlight.SharedInstance.GetFlightsByFlightCode(code);
            if (responseFlights.Error)
            {
                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(this.Context, GENERALE_TEXT_OK, SEARCHFLIGHT_NO_FLIGHT_FOUND, ERR_GENERIC, res => { });
            }
            else
            {
                if (responseFlights != null)
                {
                    IntentArgs.Instance.Flights = responseFlights.Value;
                    Intent intent = new Intent(this.Context, typeof(FlightsListActivity));
                    if (intent != null)
                    {
                        StartNewActivity?.Invoke(this, new SearchFlightsArgs(intent));
                    }
                }
            }

            this.dispatchLoaded();
        }

        /// <summary>
        /// DrawableCompat.Wrap makes tinting work through the support library on older API levels.
        /// The tinted drawable is returned for the caller to set back on the button.
        /// </summary>
        private Drawable changeColorIcon(Drawable icon, Color color)
        {
            Drawable wrapped = DrawableCompat.Wrap(icon);
            DrawableCompat.SetTint(wrapped, (int)color);
            return wrapped;
        }
        /// <summary>
        /// Duration 0 makes the bar jump back immediately. The animation-end listener still runs,
        /// so goBottom resets the layout and Closing is raised. The text is cleared without
        /// triggering filtering.
        /// </summary>
        public void closeWidget()
        {
            this.closeMenu(0);
            this.ClearFlightList();
            this.searchFlightTxt.TextChanged -= this.onTextChanged;
            this.searchFlightTxt.Text = "";
            this.searchFlightTxt.TextChanged += this.onTextChanged;

        }

        /// <summary>
        /// Loading and Loaded are raised with null args. Every network path raises both so the host
        /// can show and hide a busy indicator.
        /// </summary>
        private void dispatchLoading()
        {
            Loading?.Invoke(this, null);
        }

        private void dispatchLoaded()
        {
            Loaded?.Invoke(this, null);
        }

        /// <summary>
        /// Converts a dp string to pixels for this display. For example, "16dp" at density 3 gives
        /// 48.
        /// </summary>
        private int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Event data for StartNewActivity. It carries the ready-built Intent, which the host starts.
    /// </summary>
    public class SearchFlightsArgs : EventArgs
    {
        public SearchFlightsArgs(Intent intent)
        {
            this.Intent = intent;
        }

        public Intent Intent { get; private set; }
    }

    // Utilizzato per mantenere viva l'istanza dell'aeroporto per la lista che viene generata dinamicamente
    public class AirportListItem : TextView
    {
        /// <summary>
        /// The airport behind this row, read back when the item is clicked or when it is the only
        /// suggestion.
        /// </summary>
        public Airport Airport { get; private set; }

        /// <summary>
        /// Shows the airport name in upper case with a 5dp left padding. Sizing comes from the
        /// layout params set by AddFlightToList.
        /// </summary>
        public AirportListItem(Context context, Airport airport) : base(context)
        {
            this.Airport = airport;
            this.Typeface = FontCache.Instance.HelveticaLight;
            this.Text = this.Airport.name.ToUpper();
            this.SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
            this.SetTextColor(Color.ParseColor("#3d3d3d"));
            this.Gravity = GravityFlags.CenterVertical;
            this.SetPadding(DimensionConverter.stringToDimensionPixelSize("5dp", this.Resources.DisplayMetrics), 0, 0, 0);
        }
    }
}
