/*
 * Hosts an indoor navigation map in a WebView driven by the LabsFollow LFActivity. OnCreate takes
 * floor, target, coordinates and CodSpec from the launching intent, or from LFManager's last
 * position when there is no intent. It writes target and CodSpec back to LFManager as shared state
 * and starts GetMap without awaiting it. GetMap builds the map HTML, then on the UI thread creates
 * the LFActivity, whose first-location callback fades out the loading overlay. Leaving goes
 * through a reviewer dialog that clears LFManager's target and CodSpec before the real back
 * navigation.
 */
using Android;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Webkit;
using Android.Content.PM;
using BrateFen.Droid.Classes.Utils.LabsFollow;
using BrateFen.Droid.Classes.Utils;
using Android.Views;
using BrateFen.Droid.Classes.Utils.LabsFollow.Debugger;
using static Android.Widget.RelativeLayout;
using LabsFollowXamarin;
using Android.Support.V4.Content;
using Com.Adobe.Mobile;
using Android.Content;
using System.Threading.Tasks;
using BrateFen.Utils;
using BrateFen.Droid.Classes.CustomComponents;
namespace BrateFen.Droid
{
    /// <summary>
    /// SingleTask keeps one instance in its task, so a repeated launch reuses it and OnCreate with
    /// its extras runs only for a new instance.
    /// </summary>
    [Activity(Label = "Indoor", ScreenOrientation = ScreenOrientation.Portrait,WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustNothing, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class IndoorNavigationActivity : BaseActivity,ILFDebugger
    {
        /// <summary>
        /// These are the extra names read in OnCreate: floor and CodSpec are strings, target is a
        /// long, and the two coordinates are doubles.
        /// </summary>
        public static readonly string KEY_FLOOR = "KEY_FLOOR";
        public static readonly string KEY_LATITUDE = "KEY_LATITUDE";
        public static readonly string KEY_LONGITUDE = "KEY_LONGITUDE";
        public static readonly string KEY_TARGET = "KEY_TARGET";
        public static readonly string KEY_CODSPEC = "KEY_CODSPEC";

        ScrollView DebugScrollView;
        TextView DebugTextView;
        /// <summary>
        /// While this is false, the debug panel stays hidden and this activity is never registered
        /// as the LFDebugger listener, so OnLoggerUpdated is not wired up.
        /// </summary>
        public static readonly bool IS_DEBUG_ENABLED = false;
        WebView webView;
        RelativeLayout loadingLayout;
        TextView loadingMessage;
        public bool IsInDoubtState = false;
        public bool IsDrifting = false;

        /// <summary>
        /// This is set only when GetMap's UI-thread callback runs, so the lifecycle methods must
        /// check it for null.
        /// </summary>
        LFActivity LabsFollowActivity;

        
        double Latitude;
        double Longitude;
        long Target;
        string CodSpec;
        string Floor;
        /// <summary>
        /// Holds the position at the start of the session, which the reviewer dialog compares with
        /// the current one on back. It is taken from LFManager.LastPosition in OnCreate, or from
        /// the first fix if that was null.
        /// </summary>
        LFLocation FirstLocation;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.activity_indoor_navigation, false, true,false,false,true);

            // Any exception from the activity-recognition check or request is swallowed, and setup
            // continues.
            try
            {
                if (ContextCompat.CheckSelfPermission(this, "android.permission.ACTIVITY_RECOGNITION") == Permission.Denied)
                {
                    RequestPermissions(new string[] { "android.permission.ACTIVITY_RECOGNITION" }, 232);
                }
            }catch(System.Exception)
            {
                
            }

            SetupWebView();

            DebugScrollView = FindViewById<ScrollView>(Resource.Id.debugLabel);
            DebugScrollView.Visibility = IS_DEBUG_ENABLED ? ViewStates.Visible : ViewStates.Gone;
            DebugTextView = FindViewById<TextView>(Resource.Id.debugText);

            loadingMessage = FindViewById<TextView>(Resource.Id.loading_message);
            loadingLayout = FindViewById<RelativeLayout>(Resource.Id.loading_layout);

            loadingMessage.Text = AppResources.Strings.INDOOR_BETA_LOADING_MESSAGE;
            loadingLayout.Visibility = ViewStates.Visible;
            loadingLayout.Alpha = 1;

            if (IS_DEBUG_ENABLED) LFDebugger.SetOnDebugChangeListener(this);

            if (Intent != null)
            {
                if (Intent.HasExtra(KEY_FLOOR))
                    Floor = Intent.GetStringExtra(KEY_FLOOR);

                if (Intent.HasExtra(KEY_CODSPEC))
                    CodSpec = Intent.GetStringExtra(KEY_CODSPEC);

                // Missing extras fall back to a built-in target and to -1 for both coordinates.
                Target = Intent.GetLongExtra(KEY_TARGET, 257000001185986L);
                Latitude = Intent.GetDoubleExtra(KEY_LATITUDE, -1d);
                Longitude = Intent.GetDoubleExtra(KEY_LONGITUDE, -1d);
            }
            else
            {
                // Without an intent, the session resumes from LFManager's last fix; without that
                // either, back handling runs and setup stops here.
                if(LFManager.LastPosition != null)
                {
                    Floor = LFManager.LastPosition.Map;
                    Target = LFManager.LastTarget;
                    Latitude = LFManager.LastPosition.Lat;
                    Longitude = LFManager.LastPosition.Lon;
                }
                else
                {
                    OnBackPressed();
                    return;
                }
            }

            LFManager.LastTarget = Target;
            // Snapshot taken here; OnFirstPositionFound fills FirstLocation only if this left it
            // null.
            FirstLocation = LFManager.LastPosition;
            // A null CodSpec is stored as an empty string in the shared state, while the local
            // field stays null and selects the non-CodSpec map path.
            LFManager.LastCodSpec = CodSpec ?? "";

            // When fine location is denied, the permissions screen is opened over this one while
            // this activity keeps initialising.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Denied)
                StartActivity(new Intent(this, typeof(IndoorPermissionsActivity)));
            new IndoorBetaDialog(this);

            // Not awaited, so OnCreate returns before the HTML arrives and before
            // LabsFollowActivity exists.
            GetMap();
        }


        protected override void OnStop()
        {
            base.OnStop();


        }

        protected override void OnDestroy() { 
            base.OnDestroy();

            LFLog.D("ACTIVITY", "ONDESTROY");

            // Scanning is paused before the LFActivity is destroyed; the field is still null if
            // GetMap never reached its UI-thread step.
            if (LabsFollowActivity != null)
            {
                LabsFollowActivity.PauseScan();
                LabsFollowActivity.Destroy();
            }

            if (webView != null) webView.Destroy();

        }

        protected override void OnResume ()
        {
            base.OnResume ();
            // On the first resume the LFActivity usually isn't created yet, so the scan resume is
            // skipped.
            if (LabsFollowActivity != null)
                LabsFollowActivity.ResumeScan ();
        }

        async Task GetMap()
        {
            // The third argument tells GetHTMLMap whether a CodSpec is present; the placeholders
            // are filled only in that case.
            var html = await NorvaLinMap.GetHTMLMap(this,false,CodSpec != null);
            if (CodSpec != null) { 
                // Placeholders prefer LFManager's current position over the intent values.
                // ToString follows the current culture's decimal separator, so a comma is turned
                // into a dot, for example 45,4642 becomes 45.4642.
                html = html.Replace("{lat}",(LFManager.LastPosition?.Lat ?? Latitude).ToString().Replace(",","."));
                html = html.Replace("{lon}",(LFManager.LastPosition?.Lon ?? Longitude).ToString().Replace(",","."));
                html = html.Replace("{target}",LFManager.LastPosition?.Map ?? Floor);
                html = html.Replace("{codspec}",CodSpec);
                html = html.Replace("{baseURL}", LFManager.GetBaseUrl());
            }
            RunOnUiThread(() => {
                LabsFollowActivity = new LFActivity(this, webView){
                    onFirstLocationReceived = OnFirstPositionFound
                };

                // Without a CodSpec the map starts on the numeric Target; with one, it starts on
                // the Floor string.
                if (CodSpec == null)
                    LabsFollowActivity.WebMap.StartWebMap(html, Target);
                else LabsFollowActivity.WebMap.StartWebMap(html, Floor);
            });
        }

        void OnFirstPositionFound()
        {
            // Keeps the OnCreate snapshot if there was one; otherwise the first fix becomes the
            // starting position.
            FirstLocation = FirstLocation ?? LFManager.LastPosition;
            // Fades the loading overlay to transparent over 1000 ms; its visibility is left
            // unchanged.
            loadingLayout.Animate().AlphaBy(1.0f).Alpha(0f).SetDuration(1000).Start();
        }
   

        void SetupWebView()
        {
            webView = FindViewById<WebView>(Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
        }

       


        /// <summary>
        /// ILFDebugger callback; the text update is posted to the UI thread so the logger can call
        /// it from any thread.
        /// </summary>
        public void OnLoggerUpdated(string log)
        {
            RunOnUiThread(() =>
            {
                DebugTextView.Text = log;
            });
        }

        public override void OnBackPressed()
        {
            // Back navigation is deferred to the reviewer, which gets the start and current
            // positions. Only when its interaction ends are LastTarget reset to -1 and LastCodSpec
            // cleared, and the base back runs.
            var reviewer = new IndoorReviewerDialog(this, FirstLocation, LFManager.LastPosition);
            reviewer.OnInteractionEnd = () =>
            {
                LFManager.LastTarget = -1;
                LFManager.LastCodSpec = "";

                base.OnBackPressed();
            };
            reviewer.ShowDialog();
        }
    }
}
