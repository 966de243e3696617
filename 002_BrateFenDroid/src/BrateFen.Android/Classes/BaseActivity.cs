/*
 * Base class for the app's screens. It wraps each subclass layout in a shared frame that can hold
 * a top bar and a loading overlay, sends page-tracking calls, and opens the quick launcher from
 * the top bar. Subclasses must call base.OnCreate before SetView: OnCreate loads the airport and
 * user that the top bar is built with. SetView stores the display flags, and the overridden
 * SetContentView reads them to decide whether to build the frame. Loading calls, back handling and
 * resume refreshes all act on the views that frame creates.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.CustomComponents;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.MyFlightsService;
using BrateFen.Services.QuickMenuService;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    [Activity(Label = "BaseActivity")]
    public abstract class BaseActivity : Activity
    {
        /// <summary>
        /// Stays null unless SetView built the frame, so showLoading and hideLoading do nothing and
        /// back presses pass straight through.
        /// </summary>
        protected View progressRing;
        protected RelativeLayout rootRelative;
        protected LinearLayout rootLinear;
        protected RelativeLayout relativeInLinear;
        protected TopBar topBar;
        protected BottomHomeBtn homeBtn;
        /// <summary>
        /// Last code given to TrackPage; OnResume sends it again each time the screen returns.
        /// </summary>
        protected string nameTrackPage;

        public string SelectedAirport { get; private set; }

        public User LoggedUser { get; private set; }

        private const int LOADING_LAYER_ANIM_DURATION = 100;

        /// <summary>
        /// Cleared in OnCreate and set only by SetView; SetContentView wraps the layout only when
        /// it is true.
        /// </summary>
        private bool _setViewCalled;
        private bool _showHomeButton;
        private bool _showTopBarWithAirports;
        private bool _showTopBarWithBack;
        private bool _showTopBarWithSettings;
        private bool _hideTopBarUser;
        private bool _showQuickMenu;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _setViewCalled = false;
            // Falls back to "MXP" when no airport preference is stored.
            SelectedAirport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
            LoggedUser = NewPreferences.GetPreference<User>("UserObj", null);
        }

        /// <summary>
        /// The flags must be stored before SetContentView runs, because that method reads them to
        /// decide which parts of the frame to build.
        /// </summary>
        protected void SetView(int layoutResID, bool showTopBarWithAirports = false, bool showTopBarWithBack = false, bool showTopBarWithSettings = false, bool showHomeButton = false, bool hideTopBarUser = false, bool showQuickMenu = false) {
            _showHomeButton = false;
            _showTopBarWithBack = showTopBarWithBack;
            _showTopBarWithAirports = showTopBarWithAirports;
            _showTopBarWithSettings = showTopBarWithSettings;
            _hideTopBarUser = hideTopBarUser;
            _showQuickMenu = showQuickMenu;
            _setViewCalled = true;
            SetContentView(layoutResID);
        }
        protected override void OnResume()
        {
            base.OnResume();
            // topBar is null when none of the top-bar flags were set.
            if(topBar != null) topBar.Refresh();
            Com.Adobe.Mobile.Config.CollectLifecycleData(this);
            // RenameTrackPage ignores null or empty names, so nothing is sent before the first
            // TrackPage call.
            RenameTrackPage(nameTrackPage);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Com.Adobe.Mobile.Config.PauseCollectingLifecycleData();
        }

        public void TrackPage(string code)
        {
            GAService.GetGASInstance().Track_App_Page(code);
            nameTrackPage = code;
            AdobeTrackingManager.TrackState(code);
        }

        public void RenameTrackPage(string code)
        {
            if (code == null || code.Length == 0)
            {
                return;
            }
            GAService.GetGASInstance().Track_Name_App_Page(code, this);
        }

        /// <summary>
        /// Declared with new, so it hides Activity.SetContentView. A call made through an
        /// Activity-typed reference still reaches the base version and skips the wrapping.
        /// </summary>
        public new void SetContentView(int layoutResID) {
            if (_setViewCalled)
            {
                rootRelative = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.idb_internal_cage_layout_rl, null);
                rootLinear = rootRelative.FindViewById<LinearLayout>(Resource.Id.idb_internal_cage_layout_Linear);
                relativeInLinear = rootRelative.FindViewById<RelativeLayout>(Resource.Id.idb_internal_cage_layout_RL);
                progressRing = rootRelative.FindViewById(Resource.Id.progress_ring_root);


                // Setting hideTopBarUser alone still creates a top bar. Index 0 places the bar
                // above the content container in the linear root.
                if (_showTopBarWithAirports || _showTopBarWithBack || _showTopBarWithSettings || _hideTopBarUser) // set topbar
                {
                    topBar = new TopBar(this, LoggedUser, SelectedAirport, _showTopBarWithBack, _showTopBarWithSettings, _hideTopBarUser);
                    topBar.Back += onTopBarBack;
                    topBar.SelectedAirport += onSelectedAirport;
                    topBar.OpenQuickLauncher += OnBurgherClickAsync;
                    rootLinear.AddView(topBar, 0);
                }

                LayoutInflater inflater = LayoutInflater.From(this);
                // rootRelative is passed only to resolve layout params; attachToRoot is false, so
                // the view is added to relativeInLinear instead.
                View feedView = inflater.Inflate(layoutResID, rootRelative, false);
                relativeInLinear.AddView(feedView);
                base.SetContentView(rootRelative);
            }
            else
            {
                base.SetContentView(layoutResID);
            }
        }

        /// <summary>
        /// Async void handler. It shows the overlay and counts flights: active tracked flights when
        /// a user is logged in, quick-menu flights otherwise. On an error result it logs and keeps
        /// the count at 0. It then hides the overlay and opens QuickLauncherActivity with the count
        /// under "countVoli".
        /// </summary>
        private async void OnBurgherClickAsync(object sender, EventArgs e)
        {
            showLoading();
            var ContoVoliTracciati = 0;
            if(SharedUtils.User_IsLoggedIn())
            {
                var res = await ControlMyFlights.SharedInstance.RetrieveFlights(SharedUtils.GetLoggedUser(), false);
                if(res.Error)
                {
                    Console.WriteLine(res.CodeError + " " + res.MessageError);
                } else
                {
                    ContoVoliTracciati = res.Value.Active.Count;
                }
            } else 
            {
                var res = await QuickMenuController.SharedInstance.RetrieveQuickMenu();
                if (res.Error)
                {
                    Console.WriteLine(res.CodeError + " " + res.MessageError);
                }
                else
                {
                    // Either level can be null even when the call succeeds; the count then stays
                    // 0.
                    if(res.Value != null && res.Value.Flights != null)
                    {
                        ContoVoliTracciati = res.Value.Flights.Count;    
                    }
                }
            }
            hideLoading();
            var intent = new Intent(this, typeof(QuickLauncherActivity));
            var extra = new Bundle();
            extra.PutInt("countVoli", ContoVoliTracciati);
            intent.PutExtras(extra);
            StartActivity(intent);
        }

        protected virtual void onLoading(object sender, EventArgs e)
        {
            showLoading();
        }

        protected virtual void onLoaded(object sender, EventArgs e)
        {
            hideLoading();
        }

        public void showLoading()
        {
            if (progressRing != null)
            {
                // Raises the overlay above the content so it covers the page, then fades it to
                // alpha 0.6 over 100 ms.
                progressRing.BringToFront();
                AndroidCommon.animateView(progressRing, ViewStates.Visible, 0.6f, LOADING_LAYER_ANIM_DURATION);
            }
        }

        public void hideLoading()
        {
            if (progressRing != null)
            {
                // Fades to alpha 0 and sets Gone. OnBackPressed checks for Gone before letting
                // back through.
                AndroidCommon.animateView(progressRing, ViewStates.Gone, 0.0f, LOADING_LAYER_ANIM_DURATION);
            }
        }

        protected void onHomeClicked(object sender, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(HomeActivity));
            // NewTask together with ClearTask clears the existing task, so HomeActivity becomes
            // the only screen on the back stack.
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.ClearTask);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Subclasses can override this to change what the top bar's back button does; the default
        /// acts like the system back key.
        /// </summary>
        protected virtual void onTopBarBack(object sender, EventArgs args)
        {
            OnBackPressed();
        }

        private void onSelectedAirport(object sender, TobBarEventArgs args)
        {

            var airportName = "";

            // Only "LIN" picks the Linate string; every other code, including "MXP", gets the
            // Malpensa text.
            if (args.Airport.Equals("LIN"))
            {
                airportName = string.Format(AppResources.Strings.SELECTED_AIRPORT_CHANGED, AppResources.Strings.INTRO_LINATE_AIRPORT);
            }
            else
            {
                airportName = string.Format(AppResources.Strings.SELECTED_AIRPORT_CHANGED, AppResources.Strings.INTRO_MALPENSA_AIRPORT);
            }

            ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.HOMEPAGE_SELECTED_AIRPORT_TITLE, airportName, delegate (Result obj) {
                // Recreate runs OnCreate again, which re-reads the airport preference and rebuilds
                // the frame and top bar.
                Recreate();
            });
        }

        public override void OnBackPressed()
        {
            if(progressRing != null)
            {
                // Back is swallowed while the loading overlay is showing, i.e. whenever its
                // visibility is not Gone.
                if (progressRing.Visibility == ViewStates.Gone)
                {
                    base.OnBackPressed();
                }    
            } else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Converts a dimension string to a pixel size using this activity's display metrics.
        /// </summary>
        protected int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }

        public void ShowAlert(string btn1, string title, string msg, Action<Result> callback)
        {
            // Builds a one-button dialog and passes the callback on to MyAlert.Alert1B.
            MyAlert CalendarDialog = new MyAlert();
            CalendarDialog.Alert1B(this, btn1, title, msg, callback);
        }

        protected BaseActivity()
        {

        }
    }
}
