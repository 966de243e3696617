/*
 * Shows the details of one flight and lets the user turn notification tracking on or off and fill
 * in a personal trip planner for it. OnCreate takes the flight from a JSON intent extra, or else
 * from the service's last stored detail. SetupView then binds times, airports, weather, terminal,
 * check-in or claim, and gate, and ends by calling AdditionalTab to draw the planner summary
 * panel. Pull-to-refresh fetches the flight again and runs SetupView once more. The per-flight
 * PersonalFlyerInfos is saved under the key "pf_" + FlightId and shared by tracking toggles,
 * planner steps and view setup. An indoor-position listener reveals the guide-to-gate button once
 * the device is in the airport and the gate resolves to a positive id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using AppResources;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.FlightDetailService;
using BrateFen.Services.FlightServices;
using BrateFen.Services.GateNorvaLinService;
using BrateFen.Services.UtilsServices;
using BrateFen.Utils;
using FFImageLoading;
using FFImageLoading.Views;
using LabsFollowXamarin.events;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Position = Plugin.Geolocator.Abstractions.Position;

namespace BrateFen.Droid
{
    /// <summary>
    /// Locked to portrait, with HomeActivity as the up-navigation parent. It implements
    /// ILFManagerPositionListener so LFManager can call OnPositionReceived once a position arrives.
    /// </summary>
    [Activity(Label = "FlightDetailActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ParentActivity = typeof(HomeActivity))]
    public class FlightDetailActivity : BaseActivity, ILFManagerPositionListener
    {
        /// <summary>
        /// Intent extra key whose value is a FlightDetail serialized to JSON; OnCreate deserializes
        /// it with JsonConvert.
        /// </summary>
        public const string FLIGHTDETAIL_EXTRA = "Flight";
        public const string FLIGHT_ID = "flightId";
        /// <summary>
        /// Placeholder written into a label or underline that does not apply to this flight, for
        /// example the terminal label outside "MXP".
        /// </summary>
        public const string EMPTY_STRING_PLACE = "--------------";
        /// <summary>
        /// Placeholder written into a value field when the flight has no data for it, such as a
        /// null CheckIn, Claim or Gate.
        /// </summary>
        public const string EMPTY_VAL_PLACE = "--";
        /// <summary>
        /// JSON of the pullman data, filled asynchronously by GetBusTable. It stays null on error,
        /// or if the planner is opened before the call finishes; in that case step 2 gets no
        /// arguments.
        /// </summary>
        private string coachResponse;
        /// <summary>
        /// Indoor target id of the flight's gate. It keeps 0 until ShowGuideButtonAsync resolves
        /// it, and the guide button is shown only when it is above 0.
        /// </summary>
        private long NorvaLinId = 0;
        /// <summary>
        /// Flight being shown. It can be null when there is no intent extra and no stored flight;
        /// SetupView then binds nothing flight-specific.
        /// </summary>
        public FlightDetail SelectedFlight;
        private RelativeLayout mainContainer;
        /// <summary>
        /// Client for the subscribe and suspend calls used by StartTrack and SuspendTrack.
        /// </summary>
        private ControlFlightTrack cft;
        private ControlFlight cf;
        private AndroidCommon util;
        private SwipeRefreshLayout refresher;
        private LinearLayout trackLayout;
        private RelativeLayout trackOutLayout;
        private RelativeLayout guideToGate;
        private TextView guideToGateTextView;
        private ImageView trackImg;
        private LinearLayout trackButtons;
        /// <summary>
        /// Dialog shown after a successful subscribe. Its main button leads either to the planner
        /// or to the transport screen.
        /// </summary>
        private TrackingStep1 trackAlert;
        /// <summary>
        /// The four planner fragments are created fresh in StartPersonalPlanner and swapped by the
        /// step handlers. They are null until the planner is first opened.
        /// </summary>
        private PersonalFlyerFragment personal1;
        private PersonalFlyerFragment2 personal2;
        private PersonalFlyerFragment3 personal3;
        private PersonalFlyerFragmentFinal personalFinal;
        private TextView trackText;
        private TextView txtTrackOutAirport;
        /// <summary>
        /// Saved per-flight planner and tracking state. It may be null after OnCreate or after
        /// tracking stops; SetupView reloads it with a default object, so it is non-null after each
        /// SetupView with a flight.
        /// </summary>
        public PersonalFlyerInfos personal_infos;
        public int step2_timeValue = -1;
        public string step2_mxpExp_hour = "";
        /// <summary>
        /// Result of SharedUtils.ShouldOpenTripPlanner. It is set before SetupView because
        /// AdditionalTab and StartTrack read it to decide whether the planner entry points appear.
        /// </summary>
        private bool showTracking = false;
        /// <summary>
        /// Last device position from GetLocationAsync or OnPositionChange. It stays null until a
        /// fix is received.
        /// </summary>
        public Position geolocalization = null;
        /// <summary>
        /// Fixed coordinates chosen in OnCreate from SelectedAirport.
        /// </summary>
        public LatLng thisAirportLocation = null;
        /// <summary>
        /// Notification targets. The list is reused and cleared at the start of each StartTrack and
        /// SuspendTrack, so entries from an earlier toggle never carry over.
        /// </summary>
        private List<Recipient> recipients = new List<Recipient>();
        /// <summary>
        /// Computed in SetupView from the saved preference. It decides whether the tracking label
        /// reads stop or start.
        /// </summary>
        private bool isTrackingActive = false;
        /// <summary>
        /// Assigned only when LoadGuideButton finds the device outside the airport. This is why
        /// OnPause and OnDestroy check it for null before removing the listener.
        /// </summary>
        private LFManager lfManager;

        /// <summary>
        /// These four delay fields are written only by SetupView's departure branch and read by
        /// AdditionalTab to build the planner time text.
        /// </summary>
        private bool delayed = false;
        private string delayText = "";
        private int minutesDelay = 0;
        private string departureDelay = "";
        private RelativeLayout progressBarView;
        private FlightDetailService FDService;

        /// <summary>
        /// Runs as async void. FDService is awaited before the layout is set, because
        /// GetLastFlightDetail below needs the service instance.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            cft = new ControlFlightTrack();
            cf = ControlFlight.SharedInstance;
            util = new AndroidCommon();
            FDService = await FlightDetailService.SharedInstance();

            SetView(Resource.Layout.flight_detail, false, true, false, false, false, false);
            TrackPage(AnalyticsCodes.FLIGHT_DETAILS.ToString());

            // The progress overlay stays visible while the flight is resolved and is hidden again
            // once SelectedFlight is known.
            progressBarView = FindViewById<RelativeLayout>(Resource.Id.progressBarView);
            progressRing = FindViewById<View>(Resource.Id.progress_ring);
            progressBarView.Visibility = ViewStates.Visible;

            guideToGateTextView = FindViewById<TextView>(Resource.Id.guideToGateTextView);
            guideToGateTextView.Text = AppResources.Strings.FLIGHT_GO_TO_GATE;

            mainContainer = FindViewById<RelativeLayout>(Resource.Id.main_container);
            refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);

            // The flight passed in the intent wins. Without the extra, the service's last stored
            // flight detail is used, and that may be null.
            if (Intent.HasExtra(FLIGHTDETAIL_EXTRA))
            {
                SelectedFlight = JsonConvert.DeserializeObject<FlightDetail>(Intent.GetStringExtra(FLIGHTDETAIL_EXTRA));
            }
            else
            {
                SelectedFlight = FDService.GetLastFlightDetail();
            }

            // A preliminary load with no default, so personal_infos stays null when nothing is
            // saved for this flight. SetupView reloads it with a default object.
            if (SelectedFlight != null)
                personal_infos = NewPreferences.GetPreference<PersonalFlyerInfos>("pf_" + SelectedFlight.FlightId);

            progressBarView.Visibility = ViewStates.Gone;

            // Either resolves the gate guide now, when already in the airport, or registers for
            // indoor position updates that do it later.
            LoadGuideButton();

            // Must run before SetupView, because SetupView ends in AdditionalTab, which reads
            // showTracking.
            showTracking = SharedUtils.ShouldOpenTripPlanner(SelectedFlight);
            trackOutLayout = FindViewById<RelativeLayout>(Resource.Id.trackOutLayout);
            // A tap on the tracking row toggles tracking through ListenTouchTracking.
            trackOutLayout.Click += ListenTouchTracking;
            trackImg = FindViewById<ImageView>(Resource.Id.imageNotFlying);

            // "LIN" gets the first fixed coordinate pair. Any other SelectedAirport value gets the
            // second.
            if (SelectedAirport.Equals("LIN"))
            {
                thisAirportLocation = new LatLng(45.4611512, 9.2795372);
            }
            else
            {
                thisAirportLocation = new LatLng(45.6270640486229, 8.71267318725586);
            }

            SetupView();

            refresher.SetColorSchemeColors(Color.Red, Color.Black, Color.CadetBlue);
            // Pull-to-refresh. It fades the overlay in to 0.4 alpha and fetches the flight again
            // by id. On error it shows an alert and keeps the old flight. On success it replaces
            // SelectedFlight and runs SetupView again. Finally it fades the overlay out. If
            // SelectedFlight is null, only the overlay animation runs.
            refresher.Refresh += async (a, b) =>
            {
                var layHid = FindViewById<RelativeLayout>(Resource.Id.progressBarView);
                layHid.Visibility = ViewStates.Visible;
                // Clickable makes the overlay absorb taps on the content beneath it while the
                // reload is running.
                layHid.Clickable = true;

                layHid.Animate().Alpha(0.4f).SetDuration(200);

                if (SelectedFlight != null)
                {
                    var resp = await cf.RetrieveFlightDetail(SelectedFlight.FlightId);
                    if (resp.Error)
                    {
                        refresher.Refreshing = false;
                        ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, resp.MessageError, (Result res) =>
                        {
                        });
                    }
                    else
                    {
                        SelectedFlight = resp.Value;
                        refresher.Refreshing = false;
                        SetupView();
                    }
                }

                // The fade-out end action hides the overlay and stops it swallowing taps only
                // after the 200 ms animation completes.
                layHid.Animate()
                .Alpha(0.0f)
                .SetDuration(200)
                .WithEndAction(new Java.Lang.Runnable(() =>
                    {
                        layHid.Clickable = false;
                        layHid.Visibility = ViewStates.Gone;
                    }));

                // The refreshing flag is cleared on every path, including a null flight, so the
                // spinner never stays stuck.
                refresher.Refreshing = false;
            };
            // Started without awaiting, so coachResponse fills in the background while the screen
            // is in use.
            GetBusTable();
        }

        /// <summary>
        /// Fetches the pullman data and keeps it as a JSON string for planner step 2. On error the
        /// field keeps its previous value.
        /// </summary>
        private async void GetBusTable()
        {
            Response<PullmanResponse> resp = await PullmanControl.SharedInstance.RetrievePullman();
            if (!resp.Error)
                coachResponse = JsonConvert.SerializeObject(resp.Value.Pullman);
        }

        /// <summary>
        /// Looks up every view again on each call and binds SelectedFlight to them. It is re-run
        /// after each refresh, which is why click handlers are detached before being attached.
        /// </summary>
        public async void SetupView()
        {
            TextView dataTop = FindViewById<TextView>(Resource.Id.flightDetailDate);
            TextView numeroVolo = FindViewById<TextView>(Resource.Id.flightDetailFlightCode);
            ImageViewAsync compagnia = FindViewById<ImageViewAsync>(Resource.Id.flightDetailCompanyLogo);
            TextView from = FindViewById<TextView>(Resource.Id.titleFromFD);
            TextView to = FindViewById<TextView>(Resource.Id.titleToFD);
            TextView leftAirport = FindViewById<TextView>(Resource.Id.leftAirport);
            TextView rightAirport = FindViewById<TextView>(Resource.Id.rightAirport);
            TextView tipoAereo = FindViewById<TextView>(Resource.Id.flightDetailPlaneType);
            TextView leftIataCode = FindViewById<TextView>(Resource.Id.leftIataCode);
            TextView rightIataCode = FindViewById<TextView>(Resource.Id.rightIataCode);
            TextView viaAirport = FindViewById<TextView>(Resource.Id.viaAiportName);
            TextView leftHour = FindViewById<TextView>(Resource.Id.leftHour);
            TextView percorrenza = FindViewById<TextView>(Resource.Id.duration);
            TextView rightHour = FindViewById<TextView>(Resource.Id.rightHour);
            TextView gmtLeft = FindViewById<TextView>(Resource.Id.leftGmt);
            TextView gmtRight = FindViewById<TextView>(Resource.Id.rightGmt);
            TextView statoVolo = FindViewById<TextView>(Resource.Id.flightDetailFlightStatus);

            ImageViewAsync meteoLeft = FindViewById<ImageViewAsync>(Resource.Id.leftWeatherImage);
            View meteoDivLeft = FindViewById<View>(Resource.Id.divLeftMeteo);
            TextView tempLeft = FindViewById<TextView>(Resource.Id.leftTemperature);

            ImageViewAsync meteoRight = FindViewById<ImageViewAsync>(Resource.Id.rightWeatherImage);
            View meteoDivRight = FindViewById<View>(Resource.Id.divRightMeteo);
            TextView tempRight = FindViewById<TextView>(Resource.Id.rightTemperature);

            TextView infoLine = FindViewById<TextView>(Resource.Id.infoLine);

            TextView termLbl = FindViewById<TextView>(Resource.Id.termLabel);
            TextView termVal = FindViewById<TextView>(Resource.Id.termValue);
            termVal.Typeface = FontCache.Instance.HelveticaBold;
            TextView termUnder = FindViewById<TextView>(Resource.Id.termUnderline);

            TextView claimLbl = FindViewById<TextView>(Resource.Id.claimLabel);
            TextView claimVal = FindViewById<TextView>(Resource.Id.claimValue);
            claimVal.Typeface = FontCache.Instance.HelveticaBold;
            TextView claimUnder = FindViewById<TextView>(Resource.Id.claimUnderline);

            TextView gateLbl = FindViewById<TextView>(Resource.Id.gateLabel);
            TextView gateVal = FindViewById<TextView>(Resource.Id.gateValue);
            TextView goToGate = FindViewById<TextView>(Resource.Id.guideToGateTextView);
            goToGate.Typeface = FontCache.Instance.HelveticaBoldCn;
            gateVal.Typeface = FontCache.Instance.HelveticaBold;
            TextView gateUnder = FindViewById<TextView>(Resource.Id.gateUnderline);

            txtTrackOutAirport = FindViewById<TextView>(Resource.Id.trackOutAiportText);

            guideToGate = FindViewById<RelativeLayout>(Resource.Id.guideToGateLayout);
            trackText = FindViewById<TextView>(Resource.Id.trackInFlightText);
            // Removing the handler before adding it keeps one subscription even though SetupView
            // runs again on every refresh.
            guideToGate.Click -= listenTouchGuideToGate;
            guideToGate.Click += listenTouchGuideToGate;

            if (SelectedFlight != null)
            {
                numeroVolo.Text = SelectedFlight.FlightCode;
                numeroVolo.Typeface = FontCache.Instance.HelveticaMd;

                // Type "D" is a departure, whose header date comes from Schedule. Any other type
                // uses ScheduleArrival. The converter keeps only the day part, for example
                // dropping the "HH:mm" of "yyyy-MM-dd HH:mm" to give "dd/MM/yyyy".
                if (SelectedFlight.Type.ToUpper().Equals("D"))
                {
                    dataTop.Text = SharedUtils.ApplyFormatter(SelectedFlight.Schedule, "yyyy-MM-dd HH:mm", "dd/MM/yyyy");
                }
                else
                {
                    dataTop.Text = SharedUtils.ApplyFormatter(SelectedFlight.ScheduleArrival, "yyyy-MM-dd HH:mm", "dd/MM/yyyy");
                }
                dataTop.Typeface = FontCache.Instance.HelveticaMd;

                // The airline logo is loaded only when a URL is present, with a one-hour cache
                // duration.
                if (SelectedFlight.AirlineImageUrl != null)
                    ImageService.Instance.LoadUrl(SelectedFlight.AirlineImageUrl, TimeSpan.FromHours(1))
                        .FadeAnimation(true)
                        .Into(compagnia);

                from.Text = Strings.FROM;
                from.Typeface = FontCache.Instance.HelveticaBoldCn;

                to.Text = Strings.TO;
                to.Typeface = FontCache.Instance.HelveticaBoldCn;

                leftAirport.Text = SelectedFlight.Provenance;
                leftAirport.Typeface = FontCache.Instance.HelveticaBoldCn;

                rightAirport.Text = SelectedFlight.Destination;
                rightAirport.Typeface = FontCache.Instance.HelveticaBoldCn;

                tipoAereo.Text = SelectedFlight.Aircraft;
                tipoAereo.Typeface = FontCache.Instance.HelveticaBoldCn;

                leftIataCode.Text = SelectedFlight.ProvenanceCode;
                leftIataCode.Typeface = FontCache.Instance.HelveticaBold;

                rightIataCode.Text = SelectedFlight.DestinationCode;
                rightIataCode.Typeface = FontCache.Instance.HelveticaBold;

                // The via line is made visible only for a non-empty Via. Otherwise its visibility
                // is left as it was.
                if (!String.IsNullOrEmpty(SelectedFlight.Via))
                {
                    viaAirport.Visibility = ViewStates.Visible;
                    viaAirport.Text = string.Format( Strings.VIA, SelectedFlight.Via);
                    viaAirport.Typeface = FontCache.Instance.HelveticaBold;
                }

                percorrenza.Text = SelectedFlight.Duration;
                percorrenza.Typeface = FontCache.Instance.HelveticaMd;

                // Left and right hours are the scheduled departure and arrival times, reduced to
                // "HH:mm".
                leftHour.Text = SharedUtils.ApplyFormatter(SelectedFlight.Schedule, "yyyy-MM-dd HH:mm", "HH:mm");
                leftHour.Typeface = FontCache.Instance.HelveticaMdCn;

                rightHour.Text = SharedUtils.ApplyFormatter(SelectedFlight.ScheduleArrival, "yyyy-MM-dd HH:mm", "HH:mm");
                rightHour.Typeface = FontCache.Instance.HelveticaMdCn;

                statoVolo.Text = SelectedFlight.Status;
                String statusCode = SelectedFlight.Status;
                // The color is derived from StatusCode, while the text and the empty check use
                // Status. Each of the three matched color values selects a rounded background
                // drawable. Any other value leaves the current background unchanged.
                int mappedColor = FlightStatusColors.Instance.GetColorFromStatusCode(SelectedFlight.StatusCode);

                if (!String.IsNullOrEmpty(statusCode))
                {
                    switch (mappedColor)
                    {
                        case 0x27B548:
                            statoVolo.Background = ContextCompat.GetDrawable(this, Resource.Drawable.blue_rounded);
                            break;
                        case 0xFF5A00:
                            statoVolo.Background = ContextCompat.GetDrawable(this, Resource.Drawable.orange_rounded);
                            break;
                        case 0xDB0000:
                            statoVolo.Background = ContextCompat.GetDrawable(this, Resource.Drawable.light_blue_rounded);
                            break;
                    }
                }

                tempLeft.Typeface = FontCache.Instance.HelveticaMdCn;
                tempRight.Typeface = FontCache.Instance.HelveticaMdCn;

                // With no weather entries at all, both weather blocks are hidden.
                if (SelectedFlight.WeatherDetails.Count > 0)
                {
                    // If either IATA code is empty, neither side is touched, and any visibility
                    // set by an earlier call stays as it was.
                    if (!String.IsNullOrEmpty(SelectedFlight.ProvenanceCode)
                        && !String.IsNullOrEmpty(SelectedFlight.DestinationCode))
                    {
                        // Entries are matched by exact invariant-culture comparison of IataAirport
                        // with the origin and destination codes. A side with no match hides its
                        // weather block.
                        var leftItem = SelectedFlight.WeatherDetails.Find(obj => obj.IataAirport.Equals(SelectedFlight.ProvenanceCode, StringComparison.InvariantCulture));
                        var rightItem = SelectedFlight.WeatherDetails.Find(obj => obj.IataAirport.Equals(SelectedFlight.DestinationCode, StringComparison.InvariantCulture));

                        if (leftItem != null)
                        {
                            tempLeft.Text = leftItem.Temperature + "°";
                            ImageService.Instance.LoadUrl(leftItem.ImageUrl, TimeSpan.FromHours(1))
                                    .FadeAnimation(true)
                                    .Into(meteoLeft);
                        }
                        else
                        {
                            meteoDivLeft.Visibility = ViewStates.Invisible;
                        }

                        if (rightItem != null)
                        {
                            tempRight.Text = rightItem.Temperature + "°";
                            ImageService.Instance.LoadUrl(rightItem.ImageUrl, TimeSpan.FromHours(1))
                                    .FadeAnimation(true)
                                    .Into(meteoRight);
                        }
                        else
                        {
                            meteoDivRight.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                else
                {
                    meteoDivLeft.Visibility = ViewStates.Invisible;
                    meteoDivRight.Visibility = ViewStates.Invisible;
                }
                // The terminal is shown only when SchedaAirport is exactly "MXP". Any other
                // airport gets placeholders in both label and value.
                if (SelectedFlight.SchedaAirport.Equals("MXP"))
                {
                    termLbl.Text = AppResources.Strings.FLIGHTDETAIL_TERMINAL;
                    termVal.Text = SelectedFlight.Terminal;
                }
                else
                {
                    termLbl.Text = EMPTY_STRING_PLACE;
                    termVal.Text = EMPTY_VAL_PLACE;
                }

                termUnder.Text = EMPTY_STRING_PLACE;
                // The info line starts hidden on each pass and is shown again only when a
                // departure is late or an arrival time differs from schedule.
                infoLine.Visibility = ViewStates.Gone;

                // For departures, Actual is preferred over Estimate, and only a time later than
                // schedule counts as a delay. For example, Schedule 14:05 with Actual 14:35 gives
                // a 30-minute span: minutesDelay 30, departureDelay "14:35", and the info line
                // reads the estimated-departure label followed by "14:35".
                if (SelectedFlight.Type.ToUpper().Equals("D"))
                {
                    String delayLabelText = AppResources.Strings.FLIGHTDETAIL_DEP_ESTIMATED;
                    var ScheduledTime = SharedUtils.StringToDate(SelectedFlight.Schedule, "yyyy-MM-dd HH:mm");
                    if (SelectedFlight.Actual != null)
                    {
                        var ActualTime = SharedUtils.StringToDate(SelectedFlight.Actual, "yyyy-MM-dd HH:mm");

                        if (ActualTime.CompareTo(ScheduledTime) > 0)
                        {
                            delayed = true;

                            try
                            {
                                TimeSpan span = ActualTime.Subtract(ScheduledTime);
                                // TotalMinutes is rounded to the nearest whole minute. A
                                // 29.6-minute span becomes 30.
                                minutesDelay = (int)Math.Round(span.TotalMinutes);
                                departureDelay = ActualTime.ToString("HH:mm");
                            }
                            catch (Exception)
                            {
                                minutesDelay = 0;
                            }

                            delayText = delayLabelText + " " + ActualTime.ToString("HH:mm");

                            infoLine.Text = delayText;
                            infoLine.Visibility = ViewStates.Visible;
                        }
                    }
                    else if (SelectedFlight.Estimate != null)
                    {
                        var EstimateTime = SharedUtils.StringToDate(SelectedFlight.Estimate, "yyyy-MM-dd HH:mm");

                        if (EstimateTime.CompareTo(ScheduledTime) > 0)
                        {
                            delayed = true;

                            try
                            {
                                TimeSpan span = EstimateTime.Subtract(ScheduledTime);
                                minutesDelay = (int)Math.Round(span.TotalMinutes);
                                departureDelay = EstimateTime.ToString("HH:mm");
                            }
                            catch (Exception)
                            {
                                minutesDelay = 0;
                            }

                            delayText = delayLabelText + " " + EstimateTime.ToString("HH:mm");

                            infoLine.Text = delayText;
                            infoLine.Visibility = ViewStates.Visible;
                        }
                    }
                    // Departures show the check-in desk, or "--" when there is none. The "until"
                    // text is built but its view is hidden.
                    claimLbl.Text = AppResources.Strings.FLIGHTDETAIL_CHECKIN;
                    claimVal.Text = (SelectedFlight.CheckIn != null ? SelectedFlight.CheckIn : EMPTY_VAL_PLACE);

                    if (SelectedFlight.CheckInTime != null)
                    {
                        claimUnder.Text = AppResources.Strings.FLIGHTDETAIL_CHECKIN_UNTIL + SharedUtils.ApplyFormatter(SelectedFlight.CheckInTime, "yyyy-MM-dd HH:mm", "HH:mm");
                    }
                    else
                    {
                        claimUnder.Text = EMPTY_STRING_PLACE;
                    }
                    claimUnder.Visibility = ViewStates.Invisible;
                }
                else
                {
                    // Non-departures show the baggage claim belt instead, or "--" when none is
                    // known.
                    claimLbl.Text = AppResources.Strings.FLIGHTDETAIL_BAGGAGE_CLAIM;
                    claimVal.Text = (SelectedFlight.Claim != null ? SelectedFlight.Claim : EMPTY_VAL_PLACE);
                    claimUnder.Text = EMPTY_STRING_PLACE;
                }

                // For arrivals, ActualArrival is preferred over EstimatedArrival. Any difference
                // from schedule, earlier or later, shows the estimated-arrival line.
                if (SelectedFlight.Type.ToUpper().Equals("A"))
                {
                    var ScheduledArrivalTime = SharedUtils.StringToDate(SelectedFlight.ScheduleArrival, "yyyy-MM-dd HH:mm");
                    if (SelectedFlight.ActualArrival != null)
                    {
                        var ActuaArrivallTime = SharedUtils.StringToDate(SelectedFlight.ActualArrival, "yyyy-MM-dd HH:mm");

                        if (ActuaArrivallTime.CompareTo(ScheduledArrivalTime) != 0)
                        {
                            infoLine.Text = AppResources.Strings.FLIGHTDETAIL_ARR_ESTIMATED + " " + ActuaArrivallTime.ToString("HH:mm");
                            infoLine.Visibility = ViewStates.Visible;
                        }
                    }
                    else if (SelectedFlight.EstimatedArrival != null)
                    {
                        var EstimatedArrivalTime = SharedUtils.StringToDate(SelectedFlight.EstimatedArrival, "yyyy-MM-dd HH:mm");

                        if (EstimatedArrivalTime.CompareTo(ScheduledArrivalTime) != 0)
                        {
                            infoLine.Text = AppResources.Strings.FLIGHTDETAIL_ARR_ESTIMATED + " " + EstimatedArrivalTime.ToString("HH:mm");
                            infoLine.Visibility = ViewStates.Visible;
                        }
                    }
                }

                // This comparison is case-sensitive, so only an exact "A" takes the area branch.
                // Every other Type shows the gate, or "--" when Gate is null.
                if (string.Equals(SelectedFlight.Type, "A", StringComparison.InvariantCulture))
                {
                    if (!string.IsNullOrEmpty(SelectedFlight.Area))
                    {
                        gateLbl.Text = AppResources.Strings.FLIGHTDETAIL_AREA;
                        gateVal.Text = SelectedFlight.Area ?? EMPTY_VAL_PLACE;
                    }
                    else
                    {
                        gateLbl.Text = EMPTY_STRING_PLACE;
                        gateVal.Text = EMPTY_VAL_PLACE;
                    }
                }
                else
                {
                    gateLbl.Text = AppResources.Strings.FLIGHTDETAIL_GATE;
                    gateVal.Text = SelectedFlight.Gate ?? EMPTY_VAL_PLACE;
                }

                gateUnder.Text = EMPTY_STRING_PLACE;

                // Reloaded with a default object, so personal_infos is non-null from here on for
                // this flight.
                personal_infos = NewPreferences.GetPreference<PersonalFlyerInfos>("pf_" + SelectedFlight.FlightId, new PersonalFlyerInfos());
                // Tracking counts as active only if three conditions hold: the saved flag is set,
                // the saved flight id matches this flight, and the saved userId is null or equals
                // the logged user's id. A userId saved under another account therefore shows the
                // start label.
                isTrackingActive = personal_infos.isTrackingActive && personal_infos.ReferredFlightId == SelectedFlight.FlightId && (personal_infos.userId == null || (LoggedUser != null && personal_infos.userId.Equals(LoggedUser.UserID)));

                txtTrackOutAirport.Typeface = FontCache.Instance.HelveticaBoldCn;
                if (isTrackingActive)
                {
                    txtTrackOutAirport.Text = Strings.FLIGHTDETAIL_STOPTRACKING_LABEL_TEXT;
                }
                else
                {
                    txtTrackOutAirport.Text = Strings.FLIGHTDETAIL_STARTTRACKING_LABEL_TEXT;
                }

                // Flights not marked Traceable hide the tracking row entirely.
                if(!SelectedFlight.Traceable)
                {
                    trackOutLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    trackOutLayout.Visibility = ViewStates.Visible;
                }

                // Runs last, after personal_infos has been refreshed, so the planner panel
                // reflects the saved state.
                AdditionalTab();
            }
        }

        /// <summary>
        /// When already in the airport, it resolves the gate id at once. Otherwise it registers
        /// this activity for indoor positions and starts tracking if it is not running;
        /// OnPositionReceived then stops tracking and retries. It is called from OnCreate and
        /// OnResume, which restores the listener that OnPause removed.
        /// </summary>
        private void LoadGuideButton()
        {
            if (LFManager.IsInAirport())
            {
                ShowGuideButtonAsync();
            }
            else
            {
                lfManager = LFManager.Instance(this);
                lfManager.AddPositionListener(this);
                if(!LFManager.IsStarted) lfManager.StartTracking();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            LoadGuideButton();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removing the listener while paused stops OnPositionReceived from touching the views
            // of a paused activity.
            if (lfManager != null) lfManager.RemovePositionListener(this);
        }

        /// <summary>
        /// Handles the fine-location request made in StartPersonalPlanner. The request code is not
        /// checked; only the first grant result decides whether the location is fetched.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {

			if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)//permesso di utilizzare gps
			{
                GetLocationAsync();
			}
			else
			{
				Console.WriteLine("Unable to get location");
			}
		}

        /// <summary>
        /// Builds the planner summary panel from personal_infos. Shop tiles are hidden on every
        /// call and revealed again only when a transport is chosen. The method runs again after
        /// planner step 3 is saved, so it has to reset anything it may have shown before.
        /// </summary>
        private void AdditionalTab()
        {
            RelativeLayout flyerLayout = FindViewById<RelativeLayout>(Resource.Id.flyerTabLayout);
            ImageView flyerImage = FindViewById<ImageView>(Resource.Id.planTabFlyerImage);
            TextView flyerText = FindViewById<TextView>(Resource.Id.planTabFlyerText);
            Button flyerButton = FindViewById<Button>(Resource.Id.flyerButtonNavigate);

            RelativeLayout timelayout = FindViewById<RelativeLayout>(Resource.Id.planTabFlyerTimeLayout);
            TextView dateTxtView = FindViewById<TextView>(Resource.Id.flyerTimeValue);
            ImageView clockImage = FindViewById<ImageView>(Resource.Id.clockImage);

            RelativeLayout checkinLayout = FindViewById<RelativeLayout>(Resource.Id.onlineCheckinLayout);
            TextView checkinTxtView = FindViewById<TextView>(Resource.Id.onlineCheckinText);
            
            LinearLayout additionalButtonsLayout = FindViewById<LinearLayout>(Resource.Id.additionalButtonsLayout);

            TextView subscriptionLabelText = FindViewById<TextView>(Resource.Id.subscriptionLabel);
            Button planFlyerBut = FindViewById<Button>(Resource.Id.planFlyerButton);

            RelativeLayout vipLoungeLayout = FindViewById<RelativeLayout>(Resource.Id.vipLoungeLayout);
            TextView viploungeTxt = FindViewById<TextView>(Resource.Id.viploungeTxt);

            RelativeLayout fasttrackLayout = FindViewById<RelativeLayout>(Resource.Id.fasttrackLayout);
            TextView fasttrackTxt = FindViewById<TextView>(Resource.Id.fasttrackTxt);

            RelativeLayout parcheggioLayout = FindViewById<RelativeLayout>(Resource.Id.parcheggioLayout);
            TextView parcheggioTxt = FindViewById<TextView>(Resource.Id.parcheggioTxt);

            RelativeLayout avvolgiBagagliLayout = FindViewById<RelativeLayout>(Resource.Id.avvolgiBagagliLayout);
            TextView avvolgiBagagliTxt = FindViewById<TextView>(Resource.Id.avvolgiBagagliTxt);

            ImageView planeClockImage = FindViewById<ImageView>(Resource.Id.planeClockImage);
            ImageView bagageClockImage = FindViewById<ImageView>(Resource.Id.bagageClockImage);

            // Wrapping the drawable through DrawableCompat lets the light-gray tint apply through
            // the support library on all API levels.
            Drawable planeClockDrawable = DrawableCompat.Wrap(planeClockImage.Drawable);
            DrawableCompat.SetTint(planeClockDrawable, Color.LightGray);
            planeClockImage.SetImageDrawable(planeClockDrawable);

            Drawable bagageClockDrawable = DrawableCompat.Wrap(bagageClockImage.Drawable);
            DrawableCompat.SetTint(bagageClockDrawable, Color.LightGray);
            bagageClockImage.SetImageDrawable(bagageClockDrawable);

            RelativeLayout timeDestLayout = FindViewById<RelativeLayout>(Resource.Id.planTabViaggioTimeLayout);
            TextView timeDestTxtView = FindViewById<TextView>(Resource.Id.viaggioTimeValue);

            RelativeLayout carparkLayout = FindViewById<RelativeLayout>(Resource.Id.planTabCarparkLayout);
            TextView carparkTxtView = FindViewById<TextView>(Resource.Id.carparkValue);

            // rendo carpark invisibile di default
            carparkLayout.Visibility = ViewStates.Gone;

            vipLoungeLayout.Visibility = ViewStates.Gone;
            fasttrackLayout.Visibility = ViewStates.Gone;
            parcheggioLayout.Visibility = ViewStates.Gone;
            avvolgiBagagliLayout.Visibility = ViewStates.Gone;
            
            subscriptionLabelText.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_DESCRIPTION_LOGGEDIN_LABEL;
            planFlyerBut.Text = AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_PF_BTN;
            planFlyerBut.Click -= StartPersonalPlanner;
            planFlyerBut.Click += StartPersonalPlanner;

            // With no saved planner data, every planner section is hidden. The shop tiles were
            // already hidden above.
            if (personal_infos != null)
            {
                // The time row appears for tracked departures. The extra buttons also need
                // showTracking.
                if (personal_infos.isTrackingActive && SelectedFlight.Type.ToUpper().Equals("D"))
                {
                    if (showTracking)
                    {
                        additionalButtonsLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        additionalButtonsLayout.Visibility = ViewStates.Gone;
                    }

                    timelayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    timelayout.Visibility = ViewStates.Gone;
                    additionalButtonsLayout.Visibility = ViewStates.Gone;
                }

                // A late departure shows delay minutes and new time, for example 30 and "14:35".
                // Otherwise the scheduled time is shown after the estimated-departure label.
                if (delayed)
                {
                    string dynText = string.Format(AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_DELAY, minutesDelay, departureDelay);
                    dateTxtView.Text = dynText;
                }
                else
                {
                    string dynText = string.Format(AppResources.Strings.FLIGHTDETAIL_DEP_ESTIMATED+" {0}", SharedUtils.ApplyFormatter(SelectedFlight.Schedule, "yyyy-MM-dd HH:mm", "HH:mm"));
                    dateTxtView.Text = dynText;
                }

                string naviString = AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_NAVI;
                // The navigation tile appears only for transport "CAR", and its button opens
                // NavigateToAirport.
                if (personal_infos.SelectedTransport != null && personal_infos.SelectedTransport.Equals("CAR"))
                {
                    flyerImage.SetColorFilter(Color.White);

                    string dynText = string.Format(naviString, AppResources.Strings.PERSONALFLYER_CAR_LABEL);
                    
                    flyerText.Text = dynText;
                    flyerText.Typeface = FontCache.Instance.HelveticaBoldCn;
                    flyerButton.Text = AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_NAVI_BTN;
                    flyerButton.Typeface = FontCache.Instance.HelveticaBold;
                    flyerLayout.Visibility = ViewStates.Visible;
                    flyerButton.Click -= NavigateToAirport;
                    flyerButton.Click += NavigateToAirport;
                }
                else
                {
                    flyerLayout.Visibility = ViewStates.Gone;
                }

                checkinTxtView.Typeface = FontCache.Instance.HelveticaBoldCn;
                
                // The check-in line covers three of the four combinations: online with no bag,
                // airport with no bag, and online with bag. Airport check-in with a bag, or either
                // value unset, matches no text. The unset case hides the row; the airport-with-bag
                // case leaves its visibility as it was.
                if (personal_infos.OnlineCheckIn.HasValue && personal_infos.CheckedBaggage.HasValue)
                {
                    if (personal_infos.OnlineCheckIn.Value && !personal_infos.CheckedBaggage.Value)
                    {
                        checkinTxtView.Text = AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_CHECKIN + " " + AppResources.Strings.PERSONALFLYER_RECAP_NO_BAGGAGE_LABEL;
                        checkinLayout.Visibility = ViewStates.Visible;
                    }
                    else if (!personal_infos.OnlineCheckIn.Value && !personal_infos.CheckedBaggage.Value)
                    {
                        checkinTxtView.Text = AppResources.Strings.PERSONALFLYER_RECAP_NO_BAGGAGE_LABEL + " " + AppResources.Strings.PERSONALFLYER_RECAP_CHECKIN_AIRPORT_LABEL;
                        checkinLayout.Visibility = ViewStates.Visible;
                    }
                    else if (personal_infos.OnlineCheckIn.Value && personal_infos.CheckedBaggage.Value)
                    {
                        checkinTxtView.Text = AppResources.Strings.FLIGHTDETAIL_PERSONAL_TAB_CHECKIN + " " + AppResources.Strings.PERSONALFLYER_RECAP_BAGGAGE_LABEL;
                        checkinLayout.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    checkinLayout.Visibility = ViewStates.Gone;
                }

                if (personal_infos.EstimatedDepartureTime.HasValue)
                {
                    timeDestLayout.Visibility = ViewStates.Visible;
                    // The nullable time is turned into a string and parsed back, so the result
                    // depends on the current culture's date format for both steps.
                    var londiDateTime = DateTime.Parse(personal_infos.EstimatedDepartureTime.ToString());
                    string dynText = AppResources.Strings.PERSONALFLYER_CAR_LABEL;

                    // "MXP_EXP" uses the train text with the selected train departure. Other
                    // transports map to a label, and unknown values keep the car label set as
                    // default above.
                    if (personal_infos.SelectedTransport.Equals("MXP_EXP"))
                    {
                        string text = string.Format(AppResources.Strings.FLIGHT_PLANNER_MXPEXP, personal_infos.SelectedTrainDeparture, londiDateTime.ToString("HH:mm"), londiDateTime.ToString("dd/MM/yyyy"));
                        timeDestTxtView.Text = text;
                    }
                    else
                    {
                        switch (personal_infos.SelectedTransport)
                        {
                            case "CAR":
                                dynText = AppResources.Strings.PERSONALFLYER_CAR_LABEL;
                                break;
                            case "PULLMAN":
                                dynText = AppResources.Strings.PERSONALFLYER_BUS_LABEL;
                                break;
                            case "TAXY":
                                dynText = AppResources.Strings.PERSONALFLYER_TAXI_LABEL;
                                break;
                            case "TRANSPORT":
                                dynText = AppResources.Strings.PERSONALFLYER_PUB_TRANSPORT_LABEL;
                                break;
                            default:
                                break;
                        }
                        string text = string.Format(AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_LABEL_TEXT, dynText, londiDateTime.ToString("HH:mm"), londiDateTime.ToString("dd/MM/yyyy"));
                        timeDestTxtView.Text = text;
                    }
                }
                else
                {
                    timeDestLayout.Visibility = ViewStates.Gone;
                }

                fasttrackTxt.Text = AppResources.Strings.PERSONALFLYER_FASTTRACK_LABEL_TEXT;
                viploungeTxt.Text = AppResources.Strings.PERSONALFLYER_VIPLOUNGE_LABEL_TEXT;
                parcheggioTxt.Text = AppResources.Strings.PERSONALFLYER_PARCHEGGIO_LABEL_TEXT;
                avvolgiBagagliTxt.Text = AppResources.Strings.PERSONALFLYER_AVVOLGIBAGAGLI_LABEL_TEXT;

                // Shop tiles appear once any transport is chosen. Parking appears only for "CAR",
                // and the other three for every transport. Detaching each handler first keeps a
                // single subscription across repeated calls.
                if (personal_infos.SelectedTransport != null)
                {
                    if (personal_infos.SelectedTransport == "CAR")
                    {
                        parcheggioLayout.Visibility = ViewStates.Visible;
                        parcheggioLayout.Click -= ShopTileClick;
                        parcheggioLayout.Click += ShopTileClick;
                    }
                    else
                    {
                        parcheggioLayout.Visibility = ViewStates.Gone;
                    }

                    vipLoungeLayout.Click -= ShopTileClick;
                    vipLoungeLayout.Click += ShopTileClick;
                    fasttrackLayout.Click -= ShopTileClick;
                    fasttrackLayout.Click += ShopTileClick;
                    avvolgiBagagliLayout.Click -= ShopTileClick;
                    avvolgiBagagliLayout.Click += ShopTileClick;
                    vipLoungeLayout.Visibility = ViewStates.Visible;
                    fasttrackLayout.Visibility = ViewStates.Visible;
                    avvolgiBagagliLayout.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                additionalButtonsLayout.Visibility = ViewStates.Gone;
                timeDestLayout.Visibility = ViewStates.Gone;
                timelayout.Visibility = ViewStates.Gone;
                flyerLayout.Visibility = ViewStates.Gone;
                checkinLayout.Visibility = ViewStates.Gone;
            }
        }
        
        /// <summary>
        /// Asks the geolocator for one fix, with a desired accuracy of 200 and a 10-second timeout,
        /// and stores any non-null result in geolocalization. If geolocation is disabled, it shows
        /// a toast. Exceptions, including a timeout, are only logged.
        /// </summary>
        private async void GetLocationAsync()
        {
            try
            {
                IGeolocator locator = CrossGeolocator.Current;

                if(locator.IsGeolocationEnabled)
				{
					locator.DesiredAccuracy = 200;

					var position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(10000));

					if (null != position)
						geolocalization = position;
				}
				else
				{
					Toast.MakeText(this, "Location is turned off! ", ToastLength.Long).Show();
				}
            }
            catch (Exception ex)
            {
                Console.WriteLine("errore " +ex?.ToString());
            }
           
        }

        /// <summary>
        /// Stores the reported position and stops listening, so at most one update is kept per
        /// listening session.
        /// </summary>
        private void OnPositionChange(object sender, PositionEventArgs e)
        {
            //Handler for your updated gps location
            geolocalization = e.Position;
			CrossGeolocator.Current.StopListeningAsync();
        }

        /// <summary>
        /// Subscribes this flight to notifications. The push token and, when logged in, the account
        /// email become recipients. With none, it shows an error and returns false. After a
        /// successful subscribe it shows TrackingStep1: for departures its button opens the planner
        /// when showTracking is set and the transport screen otherwise, while arrivals always get
        /// the transport screen. It returns true only after the dialog is shown; any exception
        /// gives false.
        /// </summary>
        async Task<bool> StartTrack()
        {
            try
            {
                recipients.Clear();
                // AGGIUNGI GCM PUSH TOKEN nella lista recipients
                var deviceToken = NewPreferences.GetPreference<string>("PushDeviceToken", "");
                if (!string.IsNullOrEmpty(deviceToken))
                {
                    var pushRecipient = new Recipient
                    {
                        Type = "gcm",
                        Receiver = deviceToken
                    };

                    recipients.Add(pushRecipient);
                }

                //AGGIUNGI Email ADDRESS nella lista recipients e userId
                var isLoggedIn = SharedUtils.IsLoggedIn();
                if (isLoggedIn)
                {

                    // AGGIUNGI MAIL Address
                    var mailRecipient = new Recipient
                    {
                        Type = "mail",
                        Receiver = LoggedUser.Email
                    };

                    recipients.Add(mailRecipient);
                }

                //se ho almeno un recipient chiamo il servizio di subscribe
                if (recipients.Count > 0)
                {
                    // The user id is sent only for logged-in users. Anonymous subscriptions pass
                    // null.
                    string userId = isLoggedIn ? LoggedUser.UserID : null;

                    // The id is kept on the current personal_infos object. SetupView later
                    // compares it with the logged user.
                    if (isLoggedIn && personal_infos != null)
                    {
                        //SALVO IN LOCALE L'ID UTENTE PER EVENTUALE TIMER
                        personal_infos.userId = LoggedUser.UserID;
                    }

                    showLoading();
                    
                    var resp = await cft.TrackingSubcribe(SelectedFlight.FlightId, userId, recipients);
                    
                    hideLoading();

                    if (resp.Error)
                    {
                        Log.Error("FLIGHTDETAIL", "GENERIC RESP ERROR: " + resp.MessageError);
                        ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, resp.MessageError, (Result res) =>
                        {
                        });
                        return false;
                    }
                }
                else
                {
                    Log.Error("FLIGHTDETAIL", "RECIPIENTS COUNT <= 0");
                    ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.TRACKING_SUBSCRIBE_GENERIC_ERROR, (Result res) =>
                    {
                    });
                    return false;
                }

                // The dialog is shown only after a successful subscribe, so a failed call never
                // opens the next step.
                var transaction = FragmentManager.BeginTransaction();
                if (SelectedFlight.Type.ToUpper().Equals("D"))
                {
                    //mostra fragment
                    trackAlert = new TrackingStep1(showTracking);
                    if (showTracking)
                    {
                        trackAlert.ClickMainButton += StartPersonalPlanner;
                    }
                    else
                    {
						trackAlert.ClickMainButton += GoToTransportSection;
					}					
				}
                else
                {
                    trackAlert = new TrackingStep1(false);
					trackAlert.ClickMainButton += GoToTransportSection;
				}
                trackAlert.Show(transaction, "TrackingStep1");
                
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Mirrors StartTrack with the same recipient rules but calls the suspend service and shows
        /// no dialog. It returns true only when recipients exist and the call reports no error.
        /// </summary>
        async Task<bool> SuspendTrack()
        {
            try
            {
                recipients.Clear();
                // AGGIUNGI GCM PUSH TOKEN nella lista recipients
                var deviceToken = NewPreferences.GetPreference<string>("PushDeviceToken", "");
                if (!string.IsNullOrEmpty(deviceToken))
                {
                    var pushRecipient = new Recipient
                    {
                        Type = "gcm",
                        Receiver = deviceToken
                    };

                    recipients.Add(pushRecipient);
                }

                //AGGIUNGI Email ADDRESS nella lista recipients e userId
                var isLoggedIn = SharedUtils.IsLoggedIn();
                if (isLoggedIn)
                {


                    // AGGIUNGI MAIL Address
                    var mailRecipient = new Recipient
                    {
                        Type = "mail",
                        Receiver = LoggedUser.Email
                    };

                    recipients.Add(mailRecipient);
                }

                //se ho almeno un recipient chiamo il servizio di subscribe
                if (recipients.Count > 0)
                {
                    string userId = isLoggedIn ? LoggedUser.UserID : null;

                    if (isLoggedIn)
                    {
                        //SALVO IN LOCALE L'ID UTENTE PER EVENTUALE TIMER
                        personal_infos.userId = LoggedUser.UserID;
                    }

                    showLoading();
                    
                    var resp = await cft.TrackingSuspend(SelectedFlight.FlightId, userId, recipients);

                    hideLoading();

                    if (resp.Error)
                    {
                        ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, resp.MessageError, (Result res) =>
                        {
                        });
                        return false;
                    }
                }
                else
                {
                    ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.TRACKING_SUSPEND_GENERIC_ERROR, (Result res) =>
                    {
                    });
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens TransportActivity with the generic service type.
        /// </summary>
        void GoToTransportSection(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(TransportActivity));
            intent.PutExtra("serviceType", "serviceGeneric");

            // - fire the intent with startActivity
            this.StartActivity(intent);
        }

        /// <summary>
        /// Wires the step events to the fragments created in StartPersonalPlanner, so it must run
        /// after they exist. Each call targets new instances, so handlers are never doubled.
        /// </summary>
        private void SetUpListener()
        {
            personal1.PersonalFlyerClick1 += PersonalFlyerClick1Handle;
            personal2.PersonalFlyerBack2 += Step2Back;
            personal2.PersonalFlyerSave2 += Step2Save;
            personal3.PersonalFlyerBack3 += Step3Back;
            personal3.PersonalFlyerSave3 += Step3Save;
        }

        /// <summary>
        /// Decodes the byte array into a bitmap and sets it on the given view, which is returned
        /// unchanged as the same instance.
        /// </summary>
        public Android.Widget.ImageView AttachByteToImageView(ImageView targetView, byte[] img)
        {
            Bitmap bitmap = BitmapFactory.DecodeByteArray(img, 0, img.Length);

            DisplayMetrics metrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metrics);
            targetView.SetImageBitmap(bitmap);

            return targetView;
        }

        /// <summary>
        /// Back is ignored while the progress ring is visible. Otherwise it first closes an open
        /// top bar widget, and only then leaves the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (progressRing.Visibility == ViewStates.Gone)
            {
                if (topBar.isOpen)
                {
                    topBar.closeWidget();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (lfManager != null) lfManager.RemovePositionListener(this);
        }

        /// <summary>
        /// Only the label changes here. AdditionalTab is not re-run.
        /// </summary>
        private void MoveToTracked()
        {
            txtTrackOutAirport.Text = Strings.FLIGHTDETAIL_STOPTRACKING_LABEL_TEXT;
        }

        private void MoveToUntracked()
        {
            txtTrackOutAirport.Text = Strings.FLIGHTDETAIL_STARTTRACKING_LABEL_TEXT;
        }

        /// <summary>
        /// Planner flow: step 1 goes to 2, step 2 save goes to 3, and step 3 save goes to the final
        /// step. Back moves 3 to 2 and 2 to 1. Preferences are saved only on forward moves, keyed
        /// by ReferredFlightId.
        /// </summary>
        private void PersonalFlyerClick1Handle(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            
            NewPreferences.SetPreference("pf_" + personal_infos.ReferredFlightId, personal_infos);

            transaction
                .SetTransition(FragmentTransit.None)
                .Remove(personal1)
                .Add(personal2, "PlannerStep2")
                .Show(personal2)
                .Commit();
        }

        /// <summary>
        /// Goes back to step 1 without saving anything the user changed on step 2.
        /// </summary>
        private void Step2Back(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            
            transaction
                .SetTransition(FragmentTransit.None)
                .Remove(personal2)
                .Add(personal1, "PlannerStep1")
                .Show(personal1)
                .Commit();
        }

        /// <summary>
        /// Saves the step 2 choices before step 3 is shown, so they persist even if the user leaves
        /// mid-flow.
        /// </summary>
        private void Step2Save(object sender, EventArgs e)
        {
            NewPreferences.SetPreference("pf_" + personal_infos.ReferredFlightId, personal_infos);

            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            
            transaction
                .SetTransition(FragmentTransit.None)
                .Remove(personal2)
                .Add(personal3, "PlannerStep3")
                .Show(personal3)
                .Commit();
        }

        /// <summary>
        /// Saves the planner, then rebuilds the summary panel so it shows the new choices before
        /// the final step appears.
        /// </summary>
        private void Step3Save(object sender, EventArgs e)
        {
            NewPreferences.SetPreference("pf_" + personal_infos.ReferredFlightId, personal_infos);

            AdditionalTab();

            FragmentTransaction transaction = FragmentManager.BeginTransaction();

            transaction
                .SetTransition(FragmentTransit.None)
                .Remove(personal3)
                .Add(personalFinal, "PlannerStepFinal")
                .Show(personalFinal)
                .Commit();
        }

        /// <summary>
        /// Returns to step 2 without saving step 3's changes.
        /// </summary>
        private void Step3Back(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();

            transaction
                .SetTransition(FragmentTransit.None)
                .Remove(personal3)
                .Add(personal2, "PlannerStep2")
                .Show(personal2)
                .Commit();
        }

        /// <summary>
        /// Reloads the saved planner state, or creates a new one tied to this flight; the new one
        /// is not saved until step 1 completes. It then fetches the location, or asks for
        /// permission when it is missing. It builds new fragments, passes coach data to step 2 when
        /// available, and shows step 1 as a dialog.
        /// </summary>
        async void StartPersonalPlanner(object sender, EventArgs e)
        {
            personal_infos = NewPreferences.GetPreference<PersonalFlyerInfos>("pf_" + SelectedFlight.FlightId);
            if (personal_infos == null)
            {
                personal_infos = new PersonalFlyerInfos();
                personal_infos.ReferredFlightId = SelectedFlight.FlightId;
            }
            // The actual departure time is parsed from SelectedFlight.Actual with the same
            // "yyyy-MM-dd HH:mm" layout used throughout.
            personal_infos.ActualFlightTime = SharedUtils.StringToDate(SelectedFlight.Actual, "yyyy-MM-dd HH:mm");

            bool esito = new PermissionManager(this).CheckPermission(Android.Manifest.Permission.AccessFineLocation);


            if (esito)//permesso di utilizzare gps già attivo
            {
                GetLocationAsync();
            }
            else
            {
                // Request code 124 leads to OnRequestPermissionsResult, which fetches the location
                // once permission is granted.
                RequestPermissions(new string[] { Android.Manifest.Permission.AccessFineLocation }, 124);
            }
            personal1 = new PersonalFlyerFragment();
            personal2 = new PersonalFlyerFragment2();

            if (!string.IsNullOrEmpty(coachResponse)) {
                Bundle bundleArgs = new Bundle();
			    bundleArgs.PutString("coachSerializedData", coachResponse);
			    personal2.Arguments = bundleArgs;
			}
           
            personal3 = new PersonalFlyerFragment3();
            personalFinal = new PersonalFlyerFragmentFinal();
            SetUpListener();

            FragmentTransaction transaction = FragmentManager.BeginTransaction();

            personal1.Show(transaction, "PlannerStep1");
        }

        /// <summary>
        /// Toggles tracking based on the saved flag. Stopping suspends the subscription, then
        /// deletes the preference and the stored flight. Starting subscribes, stores the flight,
        /// and saves a fresh state with the flag set. If the service call fails, neither
        /// preferences nor label change.
        /// </summary>
        private async void ListenTouchTracking(object sender, EventArgs e)
        {
            //stopping tracking

			if (this.personal_infos != null && this.personal_infos.isTrackingActive)
			{
				bool result = await SuspendTrack();

				if (result)
				{
                    NewPreferences.DeletePreference("pf_" + SelectedFlight.FlightId);
                    // Reading back after the delete makes the field reflect what is now stored for
                    // this flight.
                    personal_infos = NewPreferences.GetPreference<PersonalFlyerInfos>("pf_" + SelectedFlight.FlightId);
                    await FDService.DeleteStoredFlight(SelectedFlight);
       

                    MoveToUntracked();
				}
			}
			else
			{
				//startingTracking
				bool result = await StartTrack();

				if (result)
				{
                    // A fresh object replaces any earlier one, so planner choices saved before
                    // this start are overwritten by the save below.
                    personal_infos = new PersonalFlyerInfos();
                    personal_infos.ReferredFlightId = SelectedFlight.FlightId;

                    await FDService.StoreFlight(SelectedFlight);

                    personal_infos.isTrackingActive = true;

                    NewPreferences.SetPreference("pf_" + personal_infos.ReferredFlightId, personal_infos);
                    

                    MoveToTracked();
				}
            }
		}
        /// <summary>
        /// Builds a maps directions request from the saved start and arrival coordinates. Invariant
        /// culture keeps a dot as decimal separator, so 45.5 is never written as "45,5" under a
        /// comma-decimal culture.
        /// </summary>
        private void NavigateToAirport(object a, EventArgs b)
        {
            string urlString = string.Format(
                CultureInfo.InvariantCulture,
                "https://maps.google.com/maps?saddr={0},{1}&daddr={2},{3}",
                personal_infos.StartPositionLatitude,
                personal_infos.StartPositionLongitude,
                personal_infos.ArrivalPositionLatitude,
                personal_infos.ArrivalPositionLongitude
            );

            var intentMaps = new Intent(Intent.ActionView, Android.Net.Uri.Parse(urlString));

            this.StartActivity(intentMaps);
        }

        /// <summary>
        /// Maps the tapped tile to a shop code: parking gives "PARK", VIP lounge "VL", fast track
        /// "FT", and any other sender "SB".
        /// </summary>
        private void ShopTileClick(object sender, EventArgs e)
        {
            int id = ((View)sender).Id;
            openShopView(id == Resource.Id.parcheggioLayout ? "PARK" : id == Resource.Id.vipLoungeLayout ? "VL" : id == Resource.Id.fasttrackLayout ? "FT" : "SB");
        }

        /// <summary>
        /// Formats the shop address with the header language and the tile code, then opens it in
        /// WebViewCustom through the "UrlToLoad" extra. Failures are only logged.
        /// </summary>
        private void openShopView(string type)
        {
            try
            {
                string shopUrl = @"https://www.airport-shop.example/{0}/index.shtml?&what={1}";
                string urlToLoad = String.Format(shopUrl, SharedUtils.GetHeaderInfo().Language, type);
                Bundle bundle = new Bundle();
                bundle.PutString("UrlToLoad", urlToLoad);
                Intent intent = new Intent(this, typeof(WebViewCustom));
                intent.PutExtras(bundle);
                this.StartActivity(intent);

            }
            catch (Exception e)
            {

                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Runs only for a flight with a gate in terminal exactly "T1"; otherwise it returns and
        /// leaves the button as it was. It looks up the gate id for the preferred airport, then
        /// shows the button only if the device is in the airport and the id is positive.
        /// </summary>
        private async Task ShowGuideButtonAsync()
        {
            if (SelectedFlight == null || SelectedFlight.Gate == null || SelectedFlight.Terminal != "T1") return;

            NorvaLinId = await GateNorvaLinControl.Shared.GetNorvaLinId(SharedUtils.getPreferredAirport(), SelectedFlight.Gate);

            // RunOnUiThread keeps the visibility change on the UI thread whichever thread the
            // lookup resumes on.
            RunOnUiThread(() =>
            {
                guideToGate.Visibility = LFManager.IsInAirport() && NorvaLinId > 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        /// <summary>
        /// Opens indoor navigation toward the resolved gate id, starting from LFManager's last
        /// latitude and longitude and passing its Map value under KEY_FLOOR.
        /// </summary>
        private void listenTouchGuideToGate(object sender, EventArgs e)
        {
            var intentMaps = new Intent(this, typeof(IndoorNavigationActivity));
            intentMaps.PutExtra(IndoorNavigationActivity.KEY_TARGET, NorvaLinId);
            intentMaps.PutExtra(IndoorNavigationActivity.KEY_LATITUDE, LFManager.LastPosition.Lat);
            intentMaps.PutExtra(IndoorNavigationActivity.KEY_LONGITUDE, LFManager.LastPosition.Lon);
            intentMaps.PutExtra(IndoorNavigationActivity.KEY_FLOOR, LFManager.LastPosition.Map);
            this.StartActivity(intentMaps);
        }

        /// <summary>
        /// The first indoor position stops tracking, if it is running, and retries the guide button
        /// check with the new position.
        /// </summary>
        public void OnPositionReceived(PositionUpdate location)
        {
            if(LFManager.IsStarted) lfManager.StopTracking();
            ShowGuideButtonAsync();
        }

        /// <summary>
        /// Location events are ignored; only position updates drive the guide button.
        /// </summary>
        public void OnLocationEvent(LocationEvent locationEvent)
        {
        
        }
    }
}
