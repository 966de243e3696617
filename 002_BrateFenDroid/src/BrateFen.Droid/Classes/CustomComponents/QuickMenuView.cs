/*
 * Implements a collapsible quick menu. It starts as a 50dp strip showing only a handle image; a
 * downward swipe or a tap on the handle fetches data, builds the section views and grows the strip
 * with a resize animation. An upward swipe, a tap, or a tap on the empty filler area shrinks it
 * back and removes the sections. The gesture listener's DownScroll and UpScroll subscriptions are
 * swapped at animation boundaries, so one swipe direction opens and the other closes. Section
 * events start other activities through ctx, handing bulky data over via the IntentArgs.Instance
 * singleton.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AppResources;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Services.FlightServices;
using BrateFen.Services.QuickMenuService;
using BrateFen.Utils;
using BrateFen.Utils.PRM;
using Newtonsoft.Json;
using Realms;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Facebook.Messenger;

namespace BrateFen.Droid.Classes.CustomComponents
{
    public class QuickMenuView : LinearLayout
    {

        private User currentUser = null;
        private ImageView openCloseItem;
        AccessibilityLayout qmTop;
        TrackingLayout qmSection1;
        LiveChatLayout qmSection2;
        VMPLayout qmSection3;
        ShopLayout qmSection4;
        View fillerSection;

        public bool QM_IsOpen { get; private set; }

        static string HEIGHT = "50dp";

        GestureDetector _gestureDetector;
        ResizeAnimation openAnimation, closeAnimation;
        MenuGestureListener listener;
        QuickMenu quickMenuItem;

        Activity ctx;
        MyAlert myAlert;
        BaseActivity father;

        Bitmap imageBlurred;
        bool loading = false;

        /// <summary>
        /// ctx is cast to BaseActivity, so the activity passed in must derive from it. If user is
        /// null, the user saved under the "UserObj" preference is used, or none.
        /// </summary>
        public QuickMenuView(Activity context, User user) : base(context)
        {
            ctx = context;
            myAlert = new MyAlert();
            father = (BaseActivity)ctx;
            if (user != null)
            {
                currentUser = user;
            }
            else
            {
                if (NewPreferences.PreferenceExists("UserObj"))
                {
                    currentUser = NewPreferences.GetPreference<User>("UserObj", null);
                }
            }

            LinearLayout.LayoutParams par = new LayoutParams(LayoutParams.MatchParent, px(HEIGHT));
            Orientation = Orientation.Vertical;
            LayoutParameters = par;
            SetBackgroundColor(Color.Transparent);

            LinearLayout.LayoutParams parV = new LayoutParams(px("135dp"), px(HEIGHT));
            parV.Gravity = GravityFlags.CenterHorizontal;

            openCloseItem = new ImageView(Context);
            openCloseItem.LayoutParameters = parV;
            openCloseItem.SetScaleType(ImageView.ScaleType.FitXy);
            openCloseItem.SetImageResource(Resource.Drawable.quickmenu_btn_transition);
            AddView(openCloseItem);

            enableGesture();
        }
        /// <summary>
        /// Returning true consumes every touch that reaches this view itself, so it doesn't fall
        /// through to views behind the menu.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
        private void enableGesture()
        {
            // Only DownScroll (open) and SingleTap are wired at first; UpScroll is hooked once the
            // menu has opened.
            listener = new MenuGestureListener(Context, "20dp");
            listener.DownScroll += DownScrollHandler;
            listener.SingleTap += Listener_OnSingleTapConfirmed;
            _gestureDetector = new GestureDetector(Context, listener);

            // Handle touches are ignored while loading is set, so a second gesture can't start
            // another fetch mid-load.
            openCloseItem.Touch += (object sender, View.TouchEventArgs e) => { if (!loading) { _gestureDetector.OnTouchEvent(e.Event); } };
        }

        // QM closing function.
        public void CloseMenuHandler(object sender, EventArgs e)
        {
            // Displaying phone dimensions
            DisplayMetrics displaymetrics = new DisplayMetrics();
            // Within this method the local Height shadows the view's Height property and holds the
            // screen height.
            Display.GetMetrics(displaymetrics);
            int Height = displaymetrics.HeightPixels;

            // The 50dp height and the screen height are passed in the reverse order of the open
            // animation.
            closeAnimation = new ResizeAnimation(this, px(HEIGHT), Height);
            closeAnimation.Interpolator = new AccelerateDecelerateInterpolator();
            closeAnimation.Duration = 200;

            // Re-arms DownScroll and drops UpScroll so the next downward swipe opens the menu
            // again. It also replaces the blurred background with transparency.
            closeAnimation.AnimationStart += (a, b) => {
                SetBackgroundColor(Color.Transparent);
                listener.DownScroll += DownScrollHandler;
                listener.UpScroll -= CloseMenuHandler;
            };
            closeAnimation.AnimationEnd += (a, b) => {
                // qmTop is removed only when cachedObj is set, matching the condition it was added
                // under when opening.
                if (cachedObj != null)
                    RemoveView(qmTop);
                RemoveView(qmSection1);
                RemoveView(qmSection2);
                RemoveView(qmSection3);
                RemoveView(qmSection4);
                RemoveView(fillerSection);

                TransitionDrawable crossFader = (TransitionDrawable) openCloseItem.Drawable;
                crossFader.CrossFadeEnabled = true;
                crossFader.ReverseTransition(300);

                // Frees the blurred bitmap's pixels; a fresh one is made on each opening.
                imageBlurred.Recycle();
            };
            StartAnimation(closeAnimation);

            // Set immediately, not when the animation ends, so a tap during the animation is
            // already treated as on a closed menu.
            QM_IsOpen = false;
        }
        /// <summary>
        /// Loads the quick menu and opens the panel. While loading, handle gestures are blocked and
        /// the activity's loading indicator shows. On error an alert is shown and the menu stays
        /// closed.
        /// </summary>
        private async void DownScrollHandler(object sender, EventArgs e)
        {
            loading = true;
            father.showLoading();
            // cachedObj decides whether the accessibility section (qmTop) is shown on this opening
            // and later removed.
            cachedObj = await PRMGateAppointmentManager.GetRecallRequest();
            var result = await QuickMenuController.SharedInstance.RetrieveQuickMenu();
            father.hideLoading();
            loading = false;

            if (result.Error)
            {
                myAlert.Alert1B(ctx, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, result.MessageError, r => { });
                return;
            }

            quickMenuItem = result.Value;

            // All sections are rebuilt from the fresh QuickMenu on each opening, and their events
            // are subscribed anew.
            qmTop = new AccessibilityLayout(ctx, quickMenuItem);
            qmSection1 = new TrackingLayout(ctx, quickMenuItem);
            qmSection2 = new LiveChatLayout(ctx, quickMenuItem);
            qmSection3 = new VMPLayout(ctx, quickMenuItem);
            qmSection4 = new ShopLayout(ctx, quickMenuItem);
            fillerSection = new View(ctx);
            LinearLayout.LayoutParams llfill = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            fillerSection.LayoutParameters = llfill;
            fillerSection.SetBackgroundColor(Color.Transparent);
            fillerSection.Click += FillerSection_Click;
            qmSection2.LiveChatClick += QmSection2_LiveChatClick;
            qmSection1.FlightListClick += QmSection1_FlightListClick;
            qmSection1.InvalidateView += QmSection1_InvalidateView;
            qmSection3.VMPClick += QmSection3_VMPClick;
            qmSection4.ShopClick += QmSection4_ShopClick;
            qmSection4.PurchaseClick += QmSection4_PurchaseClick;
            qmTop.PRMClick += QmTop_PRMClick;

            // Displaying phone dimensions
            DisplayMetrics metrics = new DisplayMetrics();
            Display.GetMetrics(metrics);

            // Uses the view's current height. For example, a 1920px screen and a 150px strip give
            // 1770.
            int targetHeight = (metrics.HeightPixels - Height);

            openAnimation = new ResizeAnimation(this, targetHeight, px(HEIGHT));
            openAnimation.Interpolator = new AccelerateDecelerateInterpolator();
            openAnimation.Duration = 200;

            // The handle is removed and re-added after the sections, so it sits below them and
            // above the filler.
            RemoveView(openCloseItem);

            // The blurred bitmap is made here, becomes the background when the open animation
            // ends, and is recycled when the menu closes.
            imageBlurred = AndroidCommon.blur(this);

            openAnimation.AnimationStart += (a, b) =>
            {
                if (cachedObj != null)
                    AddView(qmTop);
                AddView(qmSection1);
                AddView(qmSection2);
                AddView(qmSection3);
                AddView(qmSection4);

                AddView(openCloseItem);
                AddView(fillerSection);

                TransitionDrawable crossFader = (TransitionDrawable) openCloseItem.Drawable;
                crossFader.CrossFadeEnabled = true;
                crossFader.StartTransition(300);
            };
            openAnimation.AnimationEnd += (a, b) =>
            {
                Background = new Android.Graphics.Drawables.BitmapDrawable(ctx.Resources, imageBlurred); ;
                // Swaps the gesture wiring so a downward swipe no longer reopens, and an upward
                // swipe now closes.
                listener.DownScroll -= DownScrollHandler;
                listener.UpScroll += CloseMenuHandler;
            };
            StartAnimation(openAnimation);

            // Set before the animation finishes, just as the close path clears it early.
            QM_IsOpen = true;
        }
       
        /// <summary>
        /// Forwards a touch to the same gesture detector and reports it consumed.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            _gestureDetector.OnTouchEvent(e);
            return true;
        }
        /// <summary>
        /// A confirmed single tap toggles the menu, whichever state it is in.
        /// </summary>
        void Listener_OnSingleTapConfirmed(object sender, EventArgs e)
        {
            if (QM_IsOpen)
            {
                CloseMenuHandler(sender, e);
            }
            else {
                DownScrollHandler(sender, e);
            }
        }
        /// <summary>
        /// Replaces the tracking section with a new instance built from the same QuickMenu and
        /// re-subscribes both its events. It is inserted at index 0, the first child of the
        /// vertical list, ahead of any other child.
        /// </summary>
        void QmSection1_InvalidateView(object sender, EventArgs e)
        {
            RemoveView(qmSection1);
            qmSection1 = new TrackingLayout(ctx, quickMenuItem);
            qmSection1.FlightListClick += QmSection1_FlightListClick;
            qmSection1.InvalidateView += QmSection1_InvalidateView;
            AddView(qmSection1, 0);
        }

        /// <summary>
        /// The menu is closed whether or not flights were found. The flight list opens, set to
        /// departures, only when CreateFlightListIntent returned an intent.
        /// </summary>
        private async void QmSection1_FlightListClick(object sender, EventArgs e)
        {
            father.showLoading();
            var intent = await CreateFlightListIntent();
            father.hideLoading();
            CloseMenuHandler(sender, e);

            if (intent != null)
            {
                intent.PutExtra(FlightsListActivity.LOAD_TYPE_PARAM, FlightsListActivity.DEPARTURES);
                ctx.StartActivity(intent);
            }
        }

        /// <summary>
        /// Opens the chat in the Messenger app when installed, otherwise through a web link in the
        /// default viewer.
        /// </summary>
        void QmSection2_LiveChatClick(object sender, EventArgs e)
        {
            Intent intent;
            if (MessengerUtils.HasMessengerInstalled(ctx))
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("fb-messenger://user/100000000000001"));
            }
            else
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://m.me/airporthelpdesk?ref=SOURCE=MOBILE_APP_REFERRAL"));
            }
            ctx.StartActivity(intent);
        }

        /// <summary>
        /// A logged-out user gets the "FIDELITY_PRG" editorial page, serialized to JSON for
        /// WebDetailActivity. A logged-in user goes to the profile's "cardSection".
        /// </summary>
        private async void QmSection3_VMPClick(object sender, EventArgs e)
        {
            if (!SharedUtils.User_IsLoggedIn())
            {
                GenericPage data = await LoadEditorialContent("FIDELITY_PRG");
                if (data != null)
                {
                    var intent = new Intent(Context, typeof(WebDetailActivity));
                    intent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, JsonConvert.SerializeObject(data));
                    ctx.StartActivity(intent);
                }
                return;
            }
            else
            {
                Bundle extra = new Bundle();
                extra.PutString(ProfileActivity.SECTION, "cardSection");
                var i = new Intent(ctx, typeof(ProfileActivity));
                i.PutExtras(extra);
                ctx.StartActivity(i);
            }
        }

        /// <summary>
        /// Opens the parking e-shop link in WebViewCustom, passed under the "UrlToLoad" extra.
        /// </summary>
        private void QmSection4_ShopClick(object sender, EventArgs e)
        {
            Intent intent = null;
            Bundle extra = new Bundle();
            extra.PutString("UrlToLoad", SharedUtils.GetParkingEshopLink());
            intent = new Intent(ctx, typeof(WebViewCustom));
            intent.PutExtras(extra);
            ctx.StartActivity(intent);
        }
        /// <summary>
        /// Purchases need a logged-in user; otherwise an alert is shown and nothing opens.
        /// </summary>
        private void QmSection4_PurchaseClick(object sender, EventArgs e)
        {
            if (!SharedUtils.User_IsLoggedIn())
            {
                myAlert.Alert1B(ctx, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_TITLE, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_MSG, r => { });
                return;
            }
            Bundle extra = new Bundle();
            extra.PutString(ProfileActivity.SECTION, "purchaseSection");
            var i = new Intent(ctx, typeof(ProfileActivity));
            i.PutExtras(extra);
            ctx.StartActivity(i);
        }

        /// <summary>
        /// Returns null when the call fails or returns no flights. The flight list is passed
        /// through IntentArgs.Instance rather than as an intent extra.
        /// </summary>
        async Task<Intent> CreateFlightListIntent()
        {
            var intent = new Intent(ctx, typeof(FlightsListActivity));

            var result = await ControlFlight.SharedInstance.NewGetFlights();
            if (result.Error || result.Value.Count <= 0)
            {
                return null;
            }
            IntentArgs.Instance.Flights = result.Value;

            return intent;
        }

        /// <summary>
        /// On a failed request an alert with the not-logged-in strings is shown and null is
        /// returned.
        /// </summary>
        async Task<GenericPage> LoadEditorialContent(string uri)
        {
            Response<GenericPage> result = await Services.GenericPageService.ControlGenericPage.SharedInstance.RetrievePage(uri);
            if (result.Error)
            {
                myAlert.Alert1B(ctx, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_TITLE, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_MSG, r => { });
                return null;
            }
            else
            {
                return result.Value;
            }
        }
        private int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }

        /// <summary>
        /// Assigned on each opening by DownScrollHandler; when non-null the accessibility section
        /// is part of the menu.
        /// </summary>
        PRMRecallRequest cachedObj = null;
        /// <summary>
        /// Fetches the gate appointment response and recall request and stores both in
        /// IntentArgs.Instance. The recall request is stored only when the response is non-null,
        /// while the response is stored even when null. A failed prefixes request shows an alert
        /// and does not start PrmGateActivity. Otherwise the prefixes, when present, go as a JSON
        /// extra.
        /// </summary>
        async void QmTop_PRMClick(object sender, EventArgs e)
        {
            father.showLoading();
            var response = await PRMGateAppointmentManager.GetGateAppointmentResponse();
            var recall_request = await PRMGateAppointmentManager.GetRecallRequest();

            if (response != null) {
                IntentArgs.Instance.PRMRecallRequest = recall_request;
            }
            IntentArgs.Instance.PRMGateAppointmentResponse = response;

            Response<List<Models.Properties>> prefixesResp = await Services.PropertiesServices.ControlProperties.SharedInstance.GetPrefixes();
            father.hideLoading();
            Intent intent = new Intent(Context, typeof(PrmGateActivity));
            if (prefixesResp.Error)
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.PRM_GATE_ERROR_REQ, AppResources.Strings.WARNING, (obj) => { });
            }
            else
            {
                IList<Models.Properties> prefixes = prefixesResp.Value;

                if (prefixes != null)
                {
                    intent.PutExtra(PrmGateActivity.PRM_GATE_BUNDLE, JsonConvert.SerializeObject(prefixes));
                }
                ctx.StartActivity(intent);
            }
        }

        /// <summary>
        /// The filler covers the space below the sections, so a tap there closes an open menu.
        /// </summary>
        private void FillerSection_Click(object sender, EventArgs e)
        {
            if (QM_IsOpen)
            {
                CloseMenuHandler(null, null);
            }
        }

    }
}
