/*
 * Builds the Android quick-menu cards: a tracked-flights card with a swipeable list, plus live
 * chat, VMP and shop cards that each inflate a layout, fill its texts and fonts, and turn clicks
 * into C# events. TrackingLayout shows either a list of the quick-menu item's flights or an
 * empty-state card. Its QMFlightsAdapter binds the rows, reads raw touches to tell a left swipe, a
 * right swipe and a tap apart, and reports the row position through QMFlightsListArgs.
 * TrackingLayout answers those events by deleting the flight through ControlMyFlights, or by
 * loading its detail through ControlFlight and opening FlightDetailActivity. MyTrackedListener's
 * scroll flag blocks detail taps while the list is being dragged. MenuGestureListener turns mostly
 * vertical flings into up and down events by their angle.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using Android.Runtime;
using Newtonsoft.Json;
using AppResources;
using System.Linq;
using BrateFen.Services.MyFlightsService;
using BrateFen.Utils;
using Android.Graphics.Drawables;

namespace BrateFen.Droid
{
    /// <summary>
    /// Gesture listener that reports single taps and vertical flings as events; a fling goes
    /// through OnFling, getDirection, getAngle, get and onSwipe in that order.
    /// </summary>
    internal class MenuGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private Context context;
        /// <summary>
        /// Minimum vertical travel as a dimension string such as "20dp"; it is converted to pixels
        /// on every fling, so it follows the current display density.
        /// </summary>
        private String deltaVertical;

        /// <summary>
        /// Direction of a swipe on screen; up means the finger moved toward the top edge.
        /// </summary>
        public enum Direction
        {
            up, right, down, left
        };

        public event EventHandler<EventArgs> DownScroll;

        public event EventHandler<EventArgs> UpScroll;

        public event EventHandler<EventArgs> SingleTap;

        /// <summary>
        /// ctx supplies the display metrics for the dp conversion, so its Resources must be
        /// available when flings arrive.
        /// </summary>
        public MenuGestureListener(Context ctx, String minDistanceVertical = "20dp")
        {
            context = ctx;

            deltaVertical = minDistanceVertical;
        }

        private int px(String dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, context.Resources.DisplayMetrics);
        }

        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            // Raised with null event args, so handlers must not read e.
            SingleTap?.Invoke(this, null);

            return true;
        }

        /// <summary>
        /// A fling counts only when its vertical travel is more than deltaVertical in pixels and
        /// its vertical speed is more than SWIPE_VELOCITY_THRESHOLD. The direction still comes from
        /// the full angle, so a long diagonal fling that is more horizontal than vertical reaches
        /// onSwipe as left or right and returns false.
        /// </summary>
        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            

            float x1 = e1.GetX();
            float y1 = e1.GetY();
            float x2 = e2.GetX();
            float y2 = e2.GetY();
            float deltaX = x2 - x1;
            float deltaY = y2 - y1;

            // Example: where 20dp is 40 pixels, a fling from y 500 to y 450 travels 50 pixels and
            // passes if its vertical speed is above 100 pixels per second in either direction.
            if (Math.Abs(deltaY) > px(deltaVertical)
                && Math.Abs(velocityY) > SWIPE_VELOCITY_THRESHOLD)
            {
                Direction direction = getDirection(x1, y1, x2, y2);

                return onSwipe(direction);
            }
            else
            {
                System.Console.WriteLine("not enogh");
            }

            return false;
        }

        /// <summary>
        /// Vertical speed limit in pixels per second, compared with the absolute velocity so that
        /// upward flings with negative velocity also qualify.
        /// </summary>
        private static int SWIPE_VELOCITY_THRESHOLD = 100;

        /// <summary>
        /// Only up and down raise events and return true; left and right are reported as not
        /// handled.
        /// </summary>
        public bool onSwipe(Direction direction)
        {
            if (direction.Equals(Direction.down))
            {
                DownScroll?.Invoke(this, null);
                return true;
            }

            if (direction.Equals(Direction.up))
            {
                UpScroll?.Invoke(this, null);
                return true;
            }

            return false;
        }

        public Direction getDirection(float x1, float y1, float x2, float y2)
        {
            double angle = getAngle(x1, y1, x2, y2);
            return get(angle);
        }

        /// <summary>
        /// Screen y grows downward, so y1 - y2 makes upward travel positive. Adding PI in radians
        /// and then 180 degrees adds 360 in all, and the modulo brings the result into 0 up to, but
        /// not including, 360. Example: (100, 500) to (100, 400) gives Atan2(100, 0) = 90 degrees,
        /// so up; moving to (100, 600) instead gives -90 + 360 = 270, so down.
        /// </summary>
        public double getAngle(float x1, float y1, float x2, float y2)
        {
            double rad = Math.Atan2(y1 - y2, x2 - x1) + Math.PI;
            return (rad * 180 / Math.PI + 180) % 360;
        }

        /// <summary>
        /// Four 90-degree sectors centred on the axes: 45 to 135 is up, 225 to 315 is down, and 315
        /// through 0 to 45 is right. Everything from 135 up to 225 is left. Because inRange is
        /// half-open, each boundary belongs to the sector that starts there: 45 is up, 135 is left,
        /// 225 is down and 315 is right.
        /// </summary>
        public static Direction get(double angle)
        {
            if (inRange(angle, 45, 135))
            {
                return Direction.up;
            }
            else if (inRange(angle, 0, 45) || inRange(angle, 315, 360))
            {
                return Direction.right;
            }
            else if (inRange(angle, 225, 315))
            {
                return Direction.down;
            }
            else
            {
                return Direction.left;
            }

        }

        /// <summary>
        /// Half-open range: init is included and end is excluded.
        /// </summary>
        private static bool inRange(double angle, float init, float end)
        {
            return  (angle >= init) && (angle < end);
        }
    }

    /// <summary>
    /// Tracked-flights card. With at least one flight it shows a dimmed backdrop and a vertical box
    /// with a title bar, the flight list and a bottom bar. Otherwise it shows an empty-state card
    /// whose button raises FlightListClick.
    /// </summary>
    public class TrackingLayout : FrameLayout
    {

        private MenuGestureListener listener;
        private QuickMenu quickMenuItem;
        private Activity ctx;

        private bool tracked;
        /// <summary>
        /// Flight whose detail was last requested.
        /// </summary>
        private QMFlight _fd;

        private FlightDetail detail;
        private MyAlert myAlert;
        private MyTrackedListener listnr;

        /// <summary>
        /// Same List object as quickMenuItem.Flights and as the adapter's list, so a removal made
        /// here is seen through all three.
        /// </summary>
        private List<QMFlight> Flights;
        private QMFlightsAdapter adapterFlights;
        private ListView trackingList;

        public event EventHandler<EventArgs> FlightListClick;

        /// <summary>
        /// Raised with null args after a flight has been removed from the list.
        /// </summary>
        public event EventHandler<EventArgs> InvalidateView;

        /// <summary>
        /// context must be a BaseActivity, because the delete and detail handlers cast it to show
        /// and hide the loading indicator.
        /// </summary>
        public TrackingLayout(Activity context, QuickMenu _qmItem) : base(context)
        {
            ctx = context;
            quickMenuItem = _qmItem;

            Initialize();
        }

        private void Initialize()
        {
            trackingList = null;
            adapterFlights = null;
            listener = new MenuGestureListener(ctx, "20dp");

            // tracked stays false when the item or its list is missing or the list is empty, which
            // selects the empty-state branch.
            if (quickMenuItem != null)
            {
                if (quickMenuItem.Flights != null)
                {
                    if (quickMenuItem.Flights.Count > 0)
                    {
                        tracked = true;
                    }
                }
            }

            if(tracked)
            {
                // Full-size dark backdrop at 70% opacity, added first so that the list box draws
                // above it.
                FrameLayout.LayoutParams layoutParamsBackground = new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
                ImageView backgroundIV = new ImageView(ctx);
                backgroundIV.LayoutParameters = layoutParamsBackground;
                backgroundIV.SetBackgroundColor(Color.ParseColor("#1b1b1b"));
                backgroundIV.Alpha = 0.7f;
                this.AddView(backgroundIV);

                FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                // Margins are dp strings converted for the display density, so the box keeps 10dp
                // side gaps on any screen.
                layoutParams.SetMargins(px("10dp"), 0, px("10dp"), 0);

                LinearLayout containerLL = new LinearLayout(ctx);
                containerLL.LayoutParameters = layoutParams;
                containerLL.Orientation = Orientation.Vertical;
                containerLL.SetPadding(0, px("3dp"), 0, px("3dp"));

                FrameLayout.LayoutParams layoutParamsTitle = new FrameLayout.LayoutParams(LayoutParams.MatchParent, px("20dp"));
                layoutParamsTitle.SetMargins(px("10dp"), 0, px("10dp"), 0);
                layoutParamsTitle.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                TextView titleTV = new TextView(ctx);
                titleTV.LayoutParameters = layoutParamsTitle;
                titleTV.SetPadding(px("10dp"),0,0,0);
                titleTV.SetBackgroundResource(Resource.Color.custom_color_3);
                titleTV.SetLines(1);
                titleTV.SetTextColor(Color.White);
                titleTV.Typeface = FontCache.Instance.HelveticaBoldCn;
                titleTV.Text = AppResources.Strings.QM_TRACKING_TITLE;
                containerLL.AddView(titleTV);

                FrameLayout.LayoutParams layoutParamsList = new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                layoutParamsList.SetMargins(px("10dp"), 0, px("10dp"), 0);
                trackingList = new ListView(this.Context);
                trackingList.LayoutParameters = layoutParamsList;

                // The scroll listener is kept in listnr so that DetailFlightClick can read its
                // isScrolling flag.
                listnr = new MyTrackedListener();
                Flights = quickMenuItem.Flights;
                adapterFlights = new QMFlightsAdapter(ctx, Flights);
                // Both adapter events carry the row position, and both handlers index the shared
                // flight list with it.
                adapterFlights.FlightDelete += onDeleteFlight;
                adapterFlights.FlightDetail += DetailFlightClick;
                trackingList.SetOnScrollListener(listnr);
                trackingList.Adapter = adapterFlights;
                containerLL.AddView(trackingList);

                // 15dp bar in custom_color_4 that closes the box below the list.
                FrameLayout.LayoutParams layoutParamsArrow = new FrameLayout.LayoutParams(LayoutParams.MatchParent, px("15dp"));
                layoutParamsArrow.SetMargins(px("10dp"), 0, px("10dp"), 0);
                ImageView arrow = new ImageView(ctx);
                arrow.LayoutParameters = layoutParamsArrow;
                arrow.SetBackgroundResource(Resource.Color.custom_color_4);
                containerLL.AddView(arrow);

                this.AddView(containerLL);
            }
            else
            {
                FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                this.LayoutParameters = layoutParams;

                // Inflated with a null root, so the root's layout_* attributes from the XML are
                // not applied.
                View layout = ctx.LayoutInflater.Inflate(Resource.Layout.quick_menu_get_card_expanded, null);
           
                var txtTitle = (TextView)layout.FindViewById(Resource.Id.txt_title);
                txtTitle.Text = AppResources.Strings.QM_TRACKING_TITLE;
                txtTitle.Typeface = FontCache.Instance.HelveticaBoldCn;
                var txtMessage = (TextView)layout.FindViewById(Resource.Id.txt_msg);
                txtMessage.Text = AppResources.Strings.QM_TRACKING_NO_FLIGHTS;
                txtMessage.SetTypeface(FontCache.Instance.HelveticaLight, TypefaceStyle.Italic);
                var txtDescription = (TextView)layout.FindViewById(Resource.Id.txt_description);
                txtDescription.Text = AppResources.Strings.QM_TRACKING_NO_FLIGHTS_FIND;
                txtDescription.Typeface = FontCache.Instance.HelveticaLight;
                var txtButton = (TextView)layout.FindViewById(Resource.Id.btn_submit);
                txtButton.Text = AppResources.Strings.QM_TRACKING_BTN;
                txtButton.Typeface = FontCache.Instance.HelveticaBoldCn;
                // The whole btn_track area takes the click, not only the button text.
                var mainLayout = (RelativeLayout)layout.FindViewById(Resource.Id.btn_track);
                mainLayout.Click += (sender, e) =>
                {
                    FlightListClick?.Invoke(this, null);
                };

                this.AddView(layout);
            }
        }

        /// <summary>
        /// Runs as async void from the adapter's FlightDelete event; args.ItemPos is the position
        /// parsed from the row's position text. The loading indicator covers the network call. The
        /// list changes only after the server confirms, so a failed delete leaves the row in place
        /// and shows a generic error alert.
        /// </summary>
        async void onDeleteFlight(object sender, QMFlightsListArgs args)
        {
            if (Flights != null)
            {
                QMFlight flightToDelete = Flights[args.ItemPos];
                // Loading block
                BaseActivity father = (BaseActivity)ctx;
                father.showLoading();
                var result = await DeleteFlight(flightToDelete);
                // Loading unblock
                father.hideLoading();
                if (result)
                {
                    // Example: with three flights and ItemPos 1, the middle flight is removed and
                    // the adapter redraws two rows whose position texts become 0 and 1.
                    Flights.RemoveAt(args.ItemPos);
                    adapterFlights.NotifyDataSetChanged();
                    if(Flights.Count == 0)
                    {
                        // Runs only when the last flight has just been removed.
                        quickMenuItem.Flights.Clear();
                    }
                    InvalidateView?.Invoke(this, null);
                }
                else
                {
                    myAlert = new MyAlert();
                    myAlert.Alert1B(ctx, Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_REQUEST, (res) =>
                    {

                    });
                }
            }
        }

        /// <summary>
        /// Turns both an error flag in the response and any thrown exception into false, so the
        /// caller only has to branch on success.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> DeleteFlight(QMFlight flight)
        {
            try
            {
                var response = await ControlMyFlights.SharedInstance.DeleteFlight(flight);
                if (response.Error)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Taps are ignored while the list is being dragged, so a touch that ends a scroll does not
        /// open a detail. Otherwise it fetches the detail by flight id and scheduled airport and
        /// shows the service's error message on failure. On success it passes the detail as JSON in
        /// the "Flight" extra to FlightDetailActivity.
        /// </summary>
        async void DetailFlightClick(object sender, QMFlightsListArgs args)
        {
            if(!listnr.isScrolling)
            {
                // Indexes quickMenuItem.Flights, the same list the adapter shows, so the position
                // matches the tapped row.
                _fd = quickMenuItem.Flights.ElementAt(args.ItemPos);

                BaseActivity father = (BaseActivity)ctx;
                father.showLoading();
                var response = await ControlFlight.SharedInstance.RetrieveFlightDetail(_fd.FlightId.ToString(), _fd.SchedAirport);
                father.hideLoading();
                if (response.Error)
                {
                    myAlert = new MyAlert();
                    myAlert.Alert1B(ctx, AppResources.Strings.ERR_GENERIC, AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, response.MessageError, (result) =>
                    {

                    });
                    return;
                }
                detail = response.Value;
                //here I'll open flight detail
                Intent intent = new Intent(Android.App.Application.Context, typeof(FlightDetailActivity));
                // FlightDetailActivity has to read the "Flight" extra and deserialize it into the
                // same detail type.
                intent.PutExtra("Flight", JsonConvert.SerializeObject(detail));
                ctx.StartActivity(intent);
            }
        }

        /// <summary>
        /// Converts a dimension string such as "10dp" to pixels using this view's display metrics.
        /// </summary>
        private int px(String dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Tracks whether the list is being dragged: TouchScroll sets the flag and Idle clears it.
    /// Fling changes nothing, so a fling that follows a drag keeps the flag true until the list
    /// stops.
    /// </summary>
    class MyTrackedListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {
        public bool isScrolling;
        /// <summary>
        /// Scroll position per frame is not needed; only changes of scroll state matter.
        /// </summary>
        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            
        }

        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
        {
            if(scrollState == ScrollState.Idle)
            {
                isScrolling = false;
            }
            if(scrollState == ScrollState.TouchScroll)
            {
                isScrolling = true;
            }
        }

    }

    /// <summary>
    /// Adapter over the shared flight list. It binds tracked-flight rows and turns raw row touches
    /// into swipe-to-reveal delete, delete taps and detail taps.
    /// </summary>
    public class QMFlightsAdapter : BaseAdapter<QMFlight>
    {
        private Activity context;
        private List<QMFlight> flights;
        /// <summary>
        /// Position of the row whose delete was last tapped; DeleteItem reads it.
        /// </summary>
        private int deletingItemPosition;

        public event EventHandler<QMFlightsListArgs> FlightDelete;
        public event EventHandler<QMFlightsListArgs> FlightDetail;

        /// <summary>
        /// RawX at touch down, compared with RawX at up or cancel to measure horizontal travel in
        /// screen pixels.
        /// </summary>
        private float startTouchX;
        /// <summary>
        /// True between a down event and the next up or cancel.
        /// </summary>
        private bool touchActive;
        private ViewGroup _parent;

        private View view;

        public QMFlightsAdapter(Activity _context, List<QMFlight> _flights)
        {
            context = _context;
            flights = _flights;
            view = null;
        }

        public override QMFlight this[int position]
        {
            get { return flights[position]; }
        }

        public override int Count
        {
            get { return flights.Count; }
        }

        /// <summary>
        /// Ids are positions, so a row's id changes when an earlier row is removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            view = convertView;
            _parent = parent;
            // Touch handlers are attached only to newly inflated rows, so a recycled convertView
            // keeps its single subscription instead of gaining another on each bind.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.quick_menu_tracked_item, parent, false);
                view.Touch += onTouch;
                view.FindViewById<LinearLayout>(Resource.Id.qm_containerLL).Touch += onTouch;

            }

            LinearLayout containerLL = view.FindViewById<LinearLayout>(Resource.Id.qm_containerLL);
            LinearLayout contDelete = view.FindViewById<LinearLayout>(Resource.Id.qm_deleteContainerLL);

            // Each bind slides the row back over the delete panel and hides that panel when the
            // 300 ms animation ends, so a recycled row does not stay swiped open.
            LinearLayout coverMenu = view.FindViewById<LinearLayout>(Resource.Id.mainLL);
            coverMenu.Animate().TranslationX(0).SetDuration(300).WithEndAction(new Java.Lang.Runnable(() => {
                contDelete.Visibility = ViewStates.Gone;
            }));
            TextView deleteTV = view.FindViewById<TextView>(Resource.Id.deleteTV);
            deleteTV.Text = AppResources.Strings.DELETE;

            QMFlight flight = null;
            flight = this[position];

            TextView posTV = view.FindViewById<TextView>(Resource.Id.posTV);
            // The position is stored as the row's text; onTouch parses it back to find which
            // flight a touch refers to, so this text must stay numeric.
            posTV.Text = position.ToString();

            ImageView typeIV = (ImageView) view.FindViewById(Resource.Id.item_icon);
            // FlightType "D" selects the departure icon; any other value, including an empty
            // string, selects the arrival icon. FlightType must not be null here.
            if (flight.FlightType.Equals("D"))
            {
                typeIV.SetImageResource(Resource.Drawable.qm_dep_icon);
            }
            else
            {
                typeIV.SetImageResource(Resource.Drawable.qm_arr_icon);
            }

            TextView airportTV = (TextView) view.FindViewById(Resource.Id.qm_title);
            airportTV.Text = flight.Airport + " - " + flight.Schedule.ApplyFormatter("yyyy-MM-dd HH:mm", "HH:mm");

            TextView statusTV = (TextView) view.FindViewById(Resource.Id.qm_status);
            // Invisible rather than Gone keeps the status slot's space, so rows line up whether or
            // not they have a status.
            if (string.IsNullOrEmpty(flight.Status))
            {
                statusTV.Visibility = ViewStates.Invisible;
            }
            else
            {
                string color = "#FFFFFF";
                if (!string.IsNullOrEmpty(flight.StatusCode))
                {
                    // The color value for the status code is written in hexadecimal after "#" for
                    // Color.ParseColor; without a code the badge stays white.
                    color = "#" + FlightStatusColors.Instance.GetColorFromStatusCode(flight.StatusCode).ToString("X");
                }
                statusTV.Text = flight.Status;
                statusTV.Typeface = FontCache.Instance.HelveticaBoldCn;
                statusTV.SetBackgroundColor(Color.ParseColor(color));
                statusTV.Visibility = ViewStates.Visible;
            }

            TextView flightCodeTV = (TextView) view.FindViewById(Resource.Id.qm_code);
            flightCodeTV.Text = flight.Code;
            
            TextView terminalTV = (TextView) view.FindViewById(Resource.Id.qm_terminal);
            // The terminal appears only for flights whose SchedAirport is "MXP"; for others it is
            // hidden but keeps its space.
            if (flight.SchedAirport.Equals("MXP"))
            {
                terminalTV.Text = flight.Terminal;
                terminalTV.Visibility = ViewStates.Visible;
            }
            else
            {
                terminalTV.Visibility = ViewStates.Invisible;
            }
            return view;
        }

        /// <summary>
        /// Removes the row whose delete was last tapped, if that position is still within the list;
        /// it does not notify the adapter.
        /// </summary>
        public void DeleteItem()
        {
            if (flights.Count > 0 && deletingItemPosition < flights.Count)
                flights.RemoveAt(deletingItemPosition);
        }

        /// <summary>
        /// Handles touches on the row root and on its qm_containerLL. Down records where the finger
        /// started, and Up or Cancel compares the end point. More than 50 pixels to the left
        /// reveals the delete panel, and more than 50 to the right hides it. A short Up counts as a
        /// tap: a delete if it landed on qm_containerLL, a detail request otherwise. Move is
        /// ignored, so the row does not follow the finger.
        /// </summary>
        private void onTouch(object sender, View.TouchEventArgs args)
        {
            View view = (View)sender;
            bool tappedOnButton = false;
            if (view.Id == Resource.Id.qm_containerLL)
            {
                // Climbing two parents gives the row root, which the lookups below then search.
                view = (View)view.Parent.Parent;
                tappedOnButton = true;
            }
            LinearLayout visualRowLL = view.FindViewById<LinearLayout>(Resource.Id.mainLL);

            switch (args.Event.Action & args.Event.ActionMasked)
            {
                case MotionEventActions.Down:
                    // The delete panel is sized to the row's current height before it can be
                    // shown, so it covers the whole row.
                    RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, view.Height);
                    view.FindViewById<LinearLayout>(Resource.Id.qm_deleteContainerLL).LayoutParameters = layoutParams;
                    touchActive = true;
                    startTouchX = args.Event.RawX;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    // Click detect
                    var deltaTouchX = startTouchX - args.Event.RawX;
                    LinearLayout deleteBtn = view.FindViewById<LinearLayout>(Resource.Id.qm_deleteContainerLL);
                    // Also requires the row root's own X to be above -1; the slide moves mainLL
                    // inside it, not the root.
                    if (touchActive && deltaTouchX > 50 && view.GetX() > -1)
                    {
                        deleteBtn.Visibility = ViewStates.Visible;
                        // Slides the visible row 120dp to the left to uncover the delete panel.
                        visualRowLL.Animate().TranslationX(-px("120dp")).SetDuration(300);
                    }
                    else if (deltaTouchX < -50)
                    {
                        visualRowLL.Animate().TranslationX(0).SetDuration(300).WithEndAction(new Java.Lang.Runnable(() => {
                            deleteBtn.Visibility = ViewStates.Gone;
                        }));

                    }else if(args.Event.ActionMasked != MotionEventActions.Up)
                    {
                        // Gesture taken over by the list: not a tap
                    }
                    else if(tappedOnButton)
                    {
                        TextView posTV = view.FindViewById<TextView>(Resource.Id.posTV);
                        // The position comes from the row's text, so the event reports the
                        // position set at the last bind.
                        int deletePosition = int.Parse(posTV.Text);
                        // Remembered for DeleteItem.
                        deletingItemPosition = deletePosition;
                        FlightDelete?.Invoke(this, new QMFlightsListArgs(deletePosition));
                    }
                    else
                    {
                        TextView posTV = view.FindViewById<TextView>(Resource.Id.posTV);
                        int deletePosition = int.Parse(posTV.Text);
                        FlightDetail?.Invoke(this, new QMFlightsListArgs(deletePosition));
                    }
                    // Every up or cancel ends the gesture, whichever branch ran.
                    touchActive = false;
                    break;
                case MotionEventActions.Move:
                    break;
            }
            // Asks for a layout pass and a redraw of the row after each event.
            visualRowLL.RequestLayout();
            visualRowLL.Invalidate();
        }

        /// <summary>
        /// Converts a dp string to pixels with the activity's display metrics, for the 120dp slide.
        /// </summary>
        private int px(String dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.context.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Event data holding a list position; the private setter fixes it at construction.
    /// </summary>
    public class QMFlightsListArgs : EventArgs
    {
        public QMFlightsListArgs(int position)
        {
            this.ItemPos = position;
        }

        public int ItemPos
        {
            get;
            private set;
        }
    }



    /// <summary>
    /// Live chat card on the shared get-card layout. It fills the title, description and button
    /// texts, and shows an unread count badge when ChatUpdateNum is positive. It raises
    /// LiveChatClick with null args when the btn_payment area is clicked.
    /// </summary>
    public class LiveChatLayout : LinearLayout
    {
        private QuickMenu quickMenuItem;
        private Activity ctx;

        public event EventHandler<EventArgs> LiveChatClick;

        public LiveChatLayout(Activity context, QuickMenu _qmItem) : base(context)
        {
            this.ctx = context;
            quickMenuItem = _qmItem;

            Initialize();
        }

        private void Initialize()
        {
            View rootView = ctx.LayoutInflater.Inflate(Resource.Layout.quick_menu_get_card, null);
            RelativeLayout methodLayoutLL = (RelativeLayout) rootView.FindViewById(Resource.Id.mainRL);

            TextView titleTV = (TextView) rootView.FindViewById(Resource.Id.txt_title);
            titleTV.Text = AppResources.Strings.QM_CHAT_TITLE;
            titleTV.Typeface = FontCache.Instance.HelveticaBoldCn;
            TextView descriptionTV = (TextView) rootView.FindViewById(Resource.Id.txt_description);
            descriptionTV.Text = AppResources.Strings.QM_CHAT;
            descriptionTV.Typeface = FontCache.Instance.HelveticaLight;

            TextView btn_TV = (TextView) rootView.FindViewById(Resource.Id.btn_submit);
            btn_TV.Text = AppResources.Strings.QM_CHAT_BTN;
            btn_TV.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView badgeTV = (TextView) rootView.FindViewById(Resource.Id.updateNumBadge);
            // With no item, or a count of zero, the badge keeps the visibility set in the layout.
            if (quickMenuItem != null)
            {
                if (quickMenuItem.ChatUpdateNum > 0)
                {
                    badgeTV.Visibility = ViewStates.Visible;
                    badgeTV.Text = quickMenuItem.ChatUpdateNum.ToString();
                    badgeTV.Typeface = FontCache.Instance.HelveticaBold;
                }
            }

            RelativeLayout mainLayout = (RelativeLayout) rootView.FindViewById(Resource.Id.btn_payment);
            mainLayout.Click += (sender, e) =>
            {
                LiveChatClick?.Invoke(this, null);
            };

            this.AddView(rootView);
        }

        private int px(String dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }

    }

    /// <summary>
    /// VMP card on the same get-card layout; its badge is always hidden, and a click on btn_payment
    /// raises VMPClick with null args.
    /// </summary>
    public class VMPLayout : LinearLayout
    {
        private QuickMenu quickMenuItem;
        private Activity ctx;

        public event EventHandler<EventArgs> VMPClick;

        public VMPLayout(Activity context, QuickMenu _qmItem) : base(context)
        {
            this.ctx = context;
            quickMenuItem = _qmItem;
            Initialize();
        }

        private void Initialize()
        {
            View rootView = ctx.LayoutInflater.Inflate(Resource.Layout.quick_menu_get_card, null);

            TextView titleTV = (TextView) rootView.FindViewById(Resource.Id.txt_title);
            titleTV.Text = AppResources.Strings.QM_VMP_TITLE;
            titleTV.Typeface = FontCache.Instance.HelveticaBoldCn;
            TextView descriptionTV = (TextView) rootView.FindViewById(Resource.Id.txt_description);
            descriptionTV.Text = AppResources.Strings.QM_VMP;
            descriptionTV.Typeface = FontCache.Instance.HelveticaLight;

            TextView btn_TV = (TextView) rootView.FindViewById(Resource.Id.btn_submit);
            btn_TV.Text = AppResources.Strings.QM_VMP_BTN;
            btn_TV.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView badgeTV = (TextView) rootView.FindViewById(Resource.Id.updateNumBadge);
            badgeTV.Visibility = ViewStates.Invisible;

            RelativeLayout mainLayout = (RelativeLayout) rootView.FindViewById(Resource.Id.btn_payment);
            mainLayout.Click += (sender, e) =>
            {
                VMPClick?.Invoke(this, null);
            };

            this.AddView(rootView);
        }
    }

    /// <summary>
    /// Store card with two buttons: btnContainerLeft raises ShopClick and btnContainerRight raises
    /// PurchaseClick, both with null args. Its badge shows PurchaseUpdateNum when that is positive.
    /// </summary>
    public class ShopLayout : LinearLayout
    {
        private QuickMenu quickMenuItme;
        private Activity ctx;

        public event EventHandler<EventArgs> ShopClick;
        public event EventHandler<EventArgs> PurchaseClick;

        public ShopLayout(Activity context, QuickMenu _qmItem) : base(context)
        {
            this.ctx = context;
            this.quickMenuItme = _qmItem;
            Initialize();
        }

        private void Initialize()
        {
            View rootView = ctx.LayoutInflater.Inflate(Resource.Layout.quick_menu_store_card, null);

            TextView titleTV = (TextView) rootView.FindViewById(Resource.Id.txt_title);
            titleTV.Typeface = FontCache.Instance.HelveticaBoldCn;
            titleTV.Text = AppResources.Strings.QM_SHOP_TITLE;

            TextView descriptionTV = (TextView) rootView.FindViewById(Resource.Id.txt_description);
            descriptionTV.Text = AppResources.Strings.QM_SHOP;
            descriptionTV.Typeface = FontCache.Instance.HelveticaLight;

            // btn_payment and btn_flights are only the button labels; the click handlers sit on
            // the containers further down.
            TextView btnShop_TV = (TextView) rootView.FindViewById(Resource.Id.btn_payment);
            btnShop_TV.Text = AppResources.Strings.QM_SHOP_BTN;
            btnShop_TV.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView btnPurchase_TV = (TextView) rootView.FindViewById(Resource.Id.btn_flights);
            btnPurchase_TV.Text = AppResources.Strings.QM_PURCHASES_BTN;
            btnPurchase_TV.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView badgeTV = (TextView) rootView.FindViewById(Resource.Id.updateNumBadge);
            if (quickMenuItme != null)
            {
                if (quickMenuItme.PurchaseUpdateNum > 0)
                {
                    badgeTV.Visibility = ViewStates.Visible;
                    badgeTV.Text = quickMenuItme.PurchaseUpdateNum.ToString();
                    badgeTV.Typeface = FontCache.Instance.HelveticaBold;
                }
            }

            RelativeLayout mainLayoutShop = (RelativeLayout) rootView.FindViewById(Resource.Id.btnContainerLeft);
            mainLayoutShop.Click += (sender, e) =>
            {
                ShopClick?.Invoke(this, null);
            };

            RelativeLayout mainLayoutPurchase = (RelativeLayout) rootView.FindViewById(Resource.Id.btnContainerRight);
            mainLayoutPurchase.Click += (sender, e) =>
            {
                PurchaseClick?.Invoke(this, null);
            };

            this.AddView(rootView);
        }
    }
}
