/*
 * Shows a detail page for either a generic editorial page or a shop, rebuilt from JSON passed in
 * the launching intent. OnCreate picks the mode by which extra is present, copies shop data into
 * the shared GenericPage model for title, text and image, and in shop mode also fills the
 * terminal, floor, access and opening-hours views and wires the map and go-to-shop buttons.
 * OnResume, OnPositionReceived and OnPause share lfManager: for T1 shops the go-to-shop button
 * appears at once when LFManager reports the user in the airport, or else after the first position
 * update. Back navigation restarts the splash screen when this activity is alone in its task.
 */
namespace BrateFen.Droid
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Net;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using BrateFen.Droid.Classes.CustomComponents;
    using BrateFen.Droid.Classes.Utils;
    using BrateFen.Models;
    using BrateFen.Services;
    using BrateFen.Utils;
    using FFImageLoading;
    using FFImageLoading.Views;
    using LabsFollowXamarin.events;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditorialPageActivity : BaseActivity, ILFManagerPositionListener
    {
        /// <summary>
        /// Intent extra keys; the caller puts a JSON-serialized GenericPage under PAGE_CONTENT or
        /// ShopsDetails under PAGE_CONTENT_SHOPS, and PAGE_CONTENT wins if both are present.
        /// </summary>
        public static string PAGE_CONTENT = "pageContent";
        public static string PAGE_CONTENT_SHOPS = "pageContentShops";

        /// <summary>
        /// Set only in OnResume when tracking is needed, so it stays null otherwise and OnPause
        /// must check it.
        /// </summary>
        private LFManager lfManager;
        private Boolean ShouldOpenIndoor = false;

        /// <summary>
        /// Model that drives the title, text and image in both modes; in shop mode it is built from
        /// shopDetails.
        /// </summary>
        private GenericPage details;
        /// <summary>
        /// Non-null only in shop mode; OnCreate, OnResume and both button handlers branch on or
        /// read it.
        /// </summary>
        private ShopsDetails shopDetails;

        private TextView DetailLocation;
        private TextView DetailFloorName;

        private TextView TitleWhereSection;
        private TextView TitleOpeningHoursSection;
        private TextView TitleDescriptionSection;

        private TextView GoToMapText;
        private TextView GoToShopText;

        private RelativeLayout DetailOpeningLayout;
        private LinearLayout DetailOpeningFullLayout;

        private RelativeLayout mapButton;
        private RelativeLayout goToShopButton;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.PageMapEditorial, false, true, false, false, true, false);

            DetailLocation = FindViewById<TextView>(Resource.Id.DetailLocation);
            mapButton = FindViewById<RelativeLayout>(Resource.Id.PageWebView);
            goToShopButton = FindViewById<RelativeLayout>(Resource.Id.GoToShopButton);
            DetailFloorName = FindViewById<TextView>(Resource.Id.DetailFloorName);
            DetailOpeningLayout = FindViewById<RelativeLayout>(Resource.Id.DetailOpeningLayout);
            DetailOpeningFullLayout = FindViewById<LinearLayout>(Resource.Id.DetailOpeningFullLayout);

            TitleDescriptionSection = FindViewById<TextView>(Resource.Id.TitleDescriptionSection);
            TitleDescriptionSection.Typeface = FontCache.Instance.HelveticaMdCn;
            TitleDescriptionSection.Text = AppResources.Strings.DESCRIPTION.ToUpper();

            TitleWhereSection = FindViewById<TextView>(Resource.Id.TitleWhereSection);
            TitleOpeningHoursSection = FindViewById<TextView>(Resource.Id.TitleOpeningHoursSection);

            GoToMapText = FindViewById<TextView>(Resource.Id.GoToMapText);
            GoToMapText.Text = AppResources.Strings.SHOW_MAP;
            GoToMapText.Typeface = FontCache.Instance.HelveticaMdCn;
            GoToShopText = FindViewById<TextView>(Resource.Id.GoToShopText);
            GoToShopText.Text = AppResources.Strings.SHOP_GO_TO;
            GoToShopText.Typeface = FontCache.Instance.HelveticaMdCn;

            TitleWhereSection.Text = AppResources.Strings.WHERE.ToUpper();
            TitleOpeningHoursSection.Text = AppResources.Strings.SHOP_OPENING_HOURS;

            TitleOpeningHoursSection.Typeface = FontCache.Instance.HelveticaMdCn;
            TitleWhereSection.Typeface = FontCache.Instance.HelveticaMdCn;

            DetailFloorName.Text = AppResources.Strings.SHOP_FLOOR;

            // The full opening-hours block starts collapsed in shop mode, and this handler toggles
            // it.
            DetailOpeningLayout.Click += Expand;

            if (Intent.HasExtra(PAGE_CONTENT))
            {
                string pageContent = Intent.GetStringExtra(PAGE_CONTENT);

                // A JSON literal null deserializes to null, which the check below and the later
                // details check handle.
                details = JsonConvert.DeserializeObject<GenericPage>(pageContent);

                if (details != null && !String.IsNullOrEmpty(details.Title))
                    TrackPage(AnalyticsCodes.GENERIC_PAGE + details.Title.ToUpper());
            }
            else if (Intent.HasExtra(PAGE_CONTENT_SHOPS))
            {
                string pageContentToShop = Intent.GetStringExtra(PAGE_CONTENT_SHOPS);
                shopDetails = JsonConvert.DeserializeObject<ShopsDetails>(pageContentToShop);

                // Copying the shop fields into a GenericPage lets the image-loading code below use
                // details in both modes.
                details = new GenericPage();

                // Only the first image is used; a shop with no images yields null, which later
                // hides the image layout.
                string image_url = shopDetails.Images.Count > 0 ? ImageUrls.imageUrlFoodAndShop(shopDetails.Images[0].Image, true) : null;

                details.Image = image_url;
                details.Text = shopDetails.Longdescr;
                details.Title = shopDetails.Shortdescr;
                details.Code = shopDetails.Id.ToString();

                // Unlike the generic page, the shop name is tracked without upper-casing.
                if (!String.IsNullOrEmpty(shopDetails.Shortdescr))
                    TrackPage(AnalyticsCodes.GENERIC_PAGE + shopDetails.Shortdescr);
            }
            else
            {
                // With neither extra there is nothing to show, so the screen leaves before any
                // content is filled in; the return stops the rest of OnCreate from running on null
                // data.
                OnBackPressed();
                return;
            }

            var layout_html = FindViewById<RelativeLayout>(Resource.Id.PageHTMLContainer);

            if (shopDetails == null)
            {
                if (details == null)
                {
                    OnBackPressed();
                    return;
                }

                FindViewById<TextView>(Resource.Id.bigtitle).Text = details.Title;
                // Text is rendered as HTML; a null body becomes an empty string so FromHtml always
                // gets input.
                FindViewById<TextView>(Resource.Id.DetailText).TextFormatted = Android.Text.Html.FromHtml(details.Text ?? "");

                if (!String.IsNullOrEmpty(details.Image))
                    LoadImage(FindViewById<ImageViewAsync>(Resource.Id.PageImage), details.Image);
                else
                    FindViewById<RelativeLayout>(Resource.Id.PageImageLayout).Visibility = ViewStates.Gone;

                // Generic pages have no location, floor, hours or map, so those sections are
                // hidden.
                TitleWhereSection.Visibility = ViewStates.Gone;
                DetailFloorName.Visibility = ViewStates.Gone;
                TitleOpeningHoursSection.Visibility = ViewStates.Gone;
                DetailOpeningLayout.Visibility = ViewStates.Gone;
                mapButton.Visibility = ViewStates.Gone;

                this.topBar = new TopBar(this, null, null, true, false, true);
                this.topBar.Back += this.onTopBarBack;

                layout_html.AddView(this.topBar, 0);
            }
            else
            {
                // Access type codes "0" to "3" select a localized permit label; any other code
                // leaves the text unchanged.
                if (shopDetails.Access != null && shopDetails.Access.Type != null)
                {
                    switch (shopDetails.Access.Type)
                    {
                        case "0":
                            DetailLocation.Text = AppResources.Strings.SHOP_DETAIL_PERMITS_FREE;
                            break;
                        case "1":
                            DetailLocation.Text = AppResources.Strings.SHOP_DETAIL_PERMITS_ARRIVALS;
                            break;
                        case "2":
                            DetailLocation.Text = AppResources.Strings.SHOP_DETAIL_PERMITS_DEPARTURES;
                            break;
                        case "3":
                            DetailLocation.Text = AppResources.Strings.SHOP_DETAIL_PERMITS_TRANSIT;
                            break;
                    }
                }

                if (shopDetails.OpeningDays != null)
                {
                    FindViewById<LinearLayout>(Resource.Id.DetailOpeningFullLayout).Visibility = ViewStates.Visible;
                    FindViewById<TextView>(Resource.Id.TitleOpeningHoursSection).Visibility = ViewStates.Visible;
                    var detailOpening = FindViewById<TextView>(Resource.Id.DetailOpeningMainText);
                    var detailClosing = FindViewById<TextView>(Resource.Id.DetailOpeningSmallText);
                    var detailDaysTimes = FindViewById<TextView>(Resource.Id.DetailOpeningFullText);

                    String days = "";

                    // Each entry adds one "days | open - close" line followed by a blank line, so
                    // the full list reads as separated paragraphs.
                    foreach (OpeningDay day in shopDetails.OpeningDays)
                    {
                        days += string.Format("{0} | {1} - {2}\n\n", day.Days, day.Open, day.Close);
                        // The raw "24:00" is already written into the list text above; it is
                        // swapped to "23:59" only for the time comparison, because DateTime
                        // parsing rejects hour 24.
                        day.Close = day.Close == "24:00" ? "23:59" : day.Close;

                        // A time-only string converts to today at that time, so the check is
                        // whether now lies strictly between opening and closing. For example, open
                        // "08:00", close "22:00" and now 21:30 gives the opened label plus
                        // "22:00". Each pass overwrites both labels, so after the loop they show
                        // the result for the final entry.
                        if (DateTime.Now > Convert.ToDateTime(day.Open) && DateTime.Now < Convert.ToDateTime(day.Close))
                        {
                            detailOpening.Text = AppResources.Strings.SHOP_OPENED + " - ";
                            detailClosing.Text = AppResources.Strings.SHOP_FUTURE_CLOSING + day.Close;
                        }
                        else
                        {
                            detailOpening.Text = AppResources.Strings.SHOP_CLOSED;
                            detailClosing.Text = "";
                        }
                    }

                    // Strips the trailing two newlines left by the last entry; an empty list
                    // leaves the string empty.
                    if (days.Length > 2)
                        days = days.Substring(0, days.Length - 2);

                    detailDaysTimes.Text = days;
                }
                else
                {
                    FindViewById<LinearLayout>(Resource.Id.DetailOpeningFullLayout).Visibility = ViewStates.Gone;
                    FindViewById<TextView>(Resource.Id.TitleOpeningHoursSection).Visibility = ViewStates.Gone;
                }

                var terminalName = FindViewById<TextView>(Resource.Id.DetailTerminalName);
                var terminalValue = FindViewById<TextView>(Resource.Id.DetailTerminalValue);

                terminalName.Text = AppResources.Strings.SHOP_TERMINAL;
                terminalValue.Text = shopDetails.Terminal;

                var floorName = FindViewById<TextView>(Resource.Id.DetailFloorName);
                var floorValue = FindViewById<TextView>(Resource.Id.DetailFloorValue);

                // Only the last character of the floor string is shown, so "L2" displays as "2".
                floorValue.Text = shopDetails.Floor[shopDetails.Floor.Length - 1].ToString();

                var permitsName = FindViewById<TextView>(Resource.Id.DetailLocationName);
                var permitsValue = FindViewById<TextView>(Resource.Id.DetailLocation);

                permitsName.Text = AppResources.Strings.SHOP_LOCATION;
                permitsValue.Text = shopDetails.Access != null ? shopDetails.Access.Descr : "N/A";

                var HeaderLayout = FindViewById<TextView>(Resource.Id.PageMapHeader);
                var HeaderText = FindViewById<TextView>(Resource.Id.PageMapHeaderText);

                var SubSectionTextView = FindViewById<TextView>(Resource.Id.TitleDescriptionSection);

                var SubSectionValue = FindViewById<TextView>(Resource.Id.DetailText);
                SubSectionValue.Text = shopDetails.Longdescr;

                var bigTitle = FindViewById<TextView>(Resource.Id.bigtitle);
                bigTitle.Text = shopDetails.Shortdescr;

                var image = FindViewById<ImageViewAsync>(Resource.Id.PageImage);
                var mapNewIcon = FindViewById<ImageViewAsync>(Resource.Id.MapNewIcon);

                // The extension test ignores case, so "photo.JPG" loads while ".jpeg", ".gif" or
                // an extensionless URL hides the image layout.
                if (!String.IsNullOrEmpty(details.Image) &&
                    (
                        details.Image.EndsWith("jpg", true, CultureInfo.InvariantCulture) ||
                        details.Image.EndsWith("png", true, CultureInfo.InvariantCulture))
                    )
                {
                    LoadImage(image, details.Image);
                }
                else
                {
                    FindViewById<RelativeLayout>(Resource.Id.PageImageLayout).Visibility = ViewStates.Gone;
                }

                mapButton.Click += MapNewIcon_Click;
                this.goToShopButton.Click += this.GoToShopClickEvent;

                this.topBar = new TopBar(this, null, null, true, false, true);
                this.topBar.Back += this.onTopBarBack;

                layout_html.AddView(this.topBar, 0);

                // Overrides the Visible set above so the hours list starts collapsed until Expand
                // is tapped.
                DetailOpeningFullLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Flips the full hours block between visible and gone and sets the arrow to point down
        /// when collapsing and up when expanding.
        /// </summary>
        private void Expand(object sender, EventArgs e)
        {
            var isVisible = DetailOpeningFullLayout.Visibility == ViewStates.Visible;
            DetailOpeningFullLayout.Visibility = isVisible ? ViewStates.Gone : ViewStates.Visible;

            ImageView ArrowExpand = FindViewById<ImageView>(Resource.Id.ArrowExpand);
            ArrowExpand.SetImageResource(isVisible ? Resource.Drawable.iconArrayDown : Resource.Drawable.iconArrowUp);
        }

        /// <summary>
        /// Unregisters from position updates so a paused screen stops receiving them; lfManager is
        /// null when OnResume never started tracking.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            if (lfManager != null)
                lfManager.RemovePositionListener(this);
        }

        /// <summary>
        /// Passes the last known position (latitude, longitude, map as floor) and the shop id as
        /// target to the indoor navigation screen.
        /// </summary>
        private void GoToShopClickEvent(object sender, EventArgs e)
        {
            var data = new Bundle();
            data.PutDouble(IndoorNavigationActivity.KEY_LATITUDE, LFManager.LastPosition.Lat);
            data.PutDouble(IndoorNavigationActivity.KEY_LONGITUDE, LFManager.LastPosition.Lon);
            data.PutString(IndoorNavigationActivity.KEY_FLOOR, LFManager.LastPosition.Map);

            data.PutLong(IndoorNavigationActivity.KEY_TARGET, shopDetails.Id);

            var intent = new Intent(this, typeof(IndoorNavigationActivity));
            intent.PutExtras(data);
            StartActivity(intent);
        }

        /// <summary>
        /// Opens a web map for the shop in an external viewer, building the URL from the shop
        /// language and id.
        /// </summary>
        private void MapNewIcon_Click(object sender, EventArgs e)
        {
            try
            {
                string urlForAction = "https://www.airport-one.example/webmaps/neoMap.jsp?lang={0}&target={1}";
                var url = string.Format(urlForAction, shopDetails.Lang, shopDetails.Id);

                // When the preferred airport code matches this value, the same query goes to a
                // different host.
                if (SharedUtils.getPreferredAirport().Equals("MXP")) {
                    url = string.Format("https://www.airport-two.example/webmaps/neoMap.jsp?lang={0}&target={1}", shopDetails.Lang, shopDetails.Id);   
                }

                Intent intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(url));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        protected override void onTopBarBack(object sender, EventArgs args)
        {
            OnBackPressed();
        }

        public void LoadImage(ImageViewAsync image, String url)
        {
            try
            {
                // Loads asynchronously with a six-hour cache duration and a fade-in; a thrown
                // exception leaves the image view unchanged.
                ImageService.Instance.LoadUrl(url, new TimeSpan(6, 0, 0)).FadeAnimation(true).Into(image);
            }
            catch (Exception)
            {
                return;
            }
        }

        public override void OnBackPressed()
        {
            ActivityManager am = (ActivityManager)this.GetSystemService(Activity.ActivityService);

            // Only the first returned task is examined, which is treated as the current one.
            IList<ActivityManager.RunningTaskInfo> tasks = am.GetRunningTasks(10);

            // When this activity is the only one in the task, the splash screen is started with
            // NewTask and ClearTop instead of finishing into an empty task; otherwise normal back
            // handling applies.
            if (tasks[0].NumActivities == 1 &&
                tasks[0].TopActivity.ClassName.Equals(this.Class.Name))
            {

                Intent intent = new Intent(this, typeof(SplashScreenActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);

            }
            else
            {
                base.OnBackPressed();
            }

        }

        protected override void OnResume()
        {
            base.OnResume();

            // Positioning matters only for shops in terminal "T1"; generic pages and other
            // terminals return here, leaving the button as laid out.
            if (shopDetails == null || shopDetails.Terminal != "T1")
                return;

            // Inside the airport the button shows at once; outside it stays hidden until a
            // position update arrives.
            this.goToShopButton.Visibility = LFManager.IsInAirport() ? ViewStates.Visible : ViewStates.Gone;

            if (!LFManager.IsInAirport())
            {
                // Registers for updates and starts tracking only if the manager is not already
                // tracking, so repeated resumes do not start it twice.
                lfManager = LFManager.Instance(this);
                lfManager.AddPositionListener(this);

                if (!LFManager.IsStarted)
                    lfManager.StartTracking();
            }
        }

        /// <summary>
        /// The first position update is enough: tracking is stopped and the go-to-shop button is
        /// revealed.
        /// </summary>
        public void OnPositionReceived(PositionUpdate location)
        {
            if (LFManager.IsStarted)
                lfManager.StopTracking();

            this.goToShopButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Location events are ignored; only position updates affect this screen.
        /// </summary>
        public void OnLocationEvent(LocationEvent locationEvent)
        {

        }
    }
}
