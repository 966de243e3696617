/*
 * Turns a home menu selection into an Intent for the screen it should open, loading any data that
 * screen needs first. OpenSection branches on the item's Code. Some codes build an Intent at once,
 * while others await a service call through a private helper and pass the result to the Intent as
 * a JSON extra made with Newtonsoft. When a loading helper fails, it shows a one-button alert
 * through showError and returns null, so OpenSection returns null and the caller has nothing to
 * start. Flight lists take a different route: they are handed over through the shared IntentArgs
 * instance instead of an extra.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Services;
using BrateFen.Services.FlightServices;
using BrateFen.Services.GenericPageService;
using BrateFen.Services.PRMService;
using BrateFen.Services.UtilsServices;
using BrateFen.Services.WeatherService;
using BrateFen.Utils;
using BrateFen.Utils.PRM;

namespace BrateFen.Droid
{
    public class MenuManager
    {
        /// <summary>
        /// Holds the single instance. SharedInstance creates it on first read and returns the same
        /// object after that.
        /// </summary>
        static MenuManager instance;

        /// <summary>
        /// The constructor is private, so SharedInstance is the only way to get a MenuManager.
        /// </summary>
        private MenuManager ()
        {
        }

        public static MenuManager SharedInstance {
            get {
                if (instance == null) {
                    instance = new MenuManager ();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns null when the selection opens nothing. That happens for an unknown code, a
        /// failed or empty data load, no internet for external links, or a login prompt. Error
        /// feedback is shown here, so callers only need to check for null before starting the
        /// activity.
        /// </summary>
        public async Task<Intent> OpenSection (HomeMenuItem selectedBtn, Context context)
        {
            Intent intent = null;

            // Code must be non-null because Equals is called on it. If Url is empty, EXT_URL and
            // GENERIC_PAGE items fall through to the switch, which has no case for them, so null
            // is returned.
            if (selectedBtn.Code.Equals ("EXT_URL") && !string.IsNullOrEmpty (selectedBtn.Url)) {
                // When offline, only a toast is shown and no Intent is built, so the web view
                // never opens with a page it cannot load.
                if (AndroidCommon.InternetConnected (context)) {
                    Bundle extra = new Bundle ();
                    extra.PutString ("UrlToLoad", selectedBtn.Url);
                    intent = new Intent (context, typeof (WebViewCustom));
                    intent.PutExtras (extra);
                } else
                    AndroidCommon.ShowNoInternetToast (context);
            } else if (selectedBtn.Code.Equals ("GENERIC_PAGE") && !string.IsNullOrEmpty (selectedBtn.Url)) {

                    // For GENERIC_PAGE the item's Url is used as the page key for the editorial
                    // service, not as a web address.
                    GenericPage data = await LoadEditorialContent (selectedBtn.Url, context);
                    if (data != null) {
                        intent = new Intent (context, typeof (WebDetailActivity));
                        intent.PutExtra (WebDetailActivity.EXTRA_WEBVIEW_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject (data));
                    }
            }
            else {
                switch (selectedBtn.Code) {
                    case "FLIGHTS_ARRIVALS":
                    // CreateFlightListIntent returns null on failure, so the null-conditional call
                    // skips the load type and null is returned.
                    intent = await CreateFlightListIntent(context);
                    intent?.PutExtra(FlightsListActivity.LOAD_TYPE_PARAM, FlightsListActivity.ARRIVALS);
                        break;
                    case "FLIGHTS_DEPARTURES":
                    intent = await CreateFlightListIntent(context);
                    intent?.PutExtra(FlightsListActivity.LOAD_TYPE_PARAM, FlightsListActivity.DEPARTURES);
                        break;
                case "WEATHER":
                    WeatherDetail wdata = await LoadWeatherData (context);

                    if (wdata != null) {
                        intent = new Intent (context, typeof (WeatherActivity));
                        intent.PutExtra (WeatherActivity.WEATHER_DETAILS, Newtonsoft.Json.JsonConvert.SerializeObject (wdata));
                    }
                    break;
                case "PARKINGS":
                    // This and the coach case call the service directly instead of using a helper,
                    // so the error check and alert are done inline.
                    Response<Parkings> pdata = await ControlParkings.SharedInstance.RetrieveParkings();

                    if (!pdata.Error) {
                        intent = new Intent (context, typeof (ParkingsActivity));
                        intent.PutExtra (ParkingsActivity.PARKINGS_DATA, Newtonsoft.Json.JsonConvert.SerializeObject (pdata.Value));
                    } else
                        showError (pdata.MessageError, context);
                    break;
                case "SHOPS_NZ":
                    // The menu code picks the category: "shop" here and "food" for SHOPS_RIBA. The
                    // same category is also sent as PAGE_CONTENT_TYPE so ShopsActivity knows which
                    // list it received.
                    var data0 = await CreateShopsIntent (context, "shop");
                    if (data0 != null) {
                        intent = new Intent (context, typeof (ShopsActivity));
                        intent.PutExtra (ShopsActivity.PAGE_CONTENT_TYPE, "shop");
                        intent.PutExtra (ShopsActivity.PAGE_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject (data0));
                    }

                    break;
                case "SHOPS_RIBA":
                    var data1 = await CreateShopsIntent (context, "food");
                    if (data1 != null) {
                        intent = new Intent (context, typeof (ShopsActivity));
                        intent.PutExtra (ShopsActivity.PAGE_CONTENT_TYPE, "food");
                        intent.PutExtra (ShopsActivity.PAGE_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject (data1));
                    }

                    break;
                case "MAP_MXP_T1":
                    // The map cases need no network call. They pass fixed coordinates as double
                    // extras, and each code has its own pair.
                    intent = new Intent (context, typeof (MapActivity));
                    intent.PutExtra ("LATITUDE", 45.6270640486229);
                    intent.PutExtra ("LONGITUDE", 8.71267318725586);

                    break;

                case "MAP_MXP_T2":
                    intent = new Intent (context, typeof (MapActivity));
                    intent.PutExtra ("LATITUDE", 45.6471018);
                    intent.PutExtra ("LONGITUDE", 8.7228896);

                    break;

                case "MAP_LIN":
                    intent = new Intent (context, typeof (MapActivity));
                    intent.PutExtra ("LATITUDE", 45.4611512);
                    intent.PutExtra ("LONGITUDE", 9.2795372);

                    break;

                case "TRANSPORT_CAR":
                case "TRANSPORT_TAXI":
                case "TRANSPORT_MALPENSA_EXPRESS":
                case "TRANSPORT_TRAIN":
                case "TRANSPORT_BUS_METRO":
                    // All five transport codes open the same activity, and the serviceType extra
                    // carrying the button code tells it which content to show.
                    intent = new Intent (context, typeof (TransportActivity));
                    intent.PutExtra ("serviceType", selectedBtn.Code);
                    break;

                case "TRANSPORT_PULLMAN":
                    // Coach data is loaded first and only its Pullman part is serialized. On error
                    // the alert is shown and no screen opens.
                    var resp = await PullmanControl.SharedInstance.RetrievePullman ();
                    if (!resp.Error) {
                        intent = new Intent (context, typeof (TransportActivity));
                        intent.PutExtra ("serviceType", selectedBtn.Code);
                        intent.PutExtra ("coachData", Newtonsoft.Json.JsonConvert.SerializeObject (resp.Value.Pullman));
                    } else
                        showError (resp.MessageError, context);
                    break;
                case "CONTACT_US":
                    intent = new Intent (context, typeof (ContactUsActivity));
                    break;

                case "MAP_LIN_IMG":
                case "MAP_MXP_T1_IMG":
                case "MAP_MXP_T2_IMG":
                    // The three image-map codes share one path. The code is also passed as
                    // PAGE_AIRPORT so MapsImgActivity knows which map set it holds.
                    var data = await CreateMapsImgIntent (selectedBtn.Code, context);
                    if (data != null) {
                        intent = new Intent (context, typeof (MapsImgActivity));
                        intent.PutExtra (MapsImgActivity.PAGE_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject (data));
                        intent.PutExtra (MapsImgActivity.PAGE_AIRPORT, selectedBtn.Code);
                    }

                    break;

                case "PRM_FAQ":
                    var faqRes = await ControlFaq.SharedInstance.GetFaqs ("PRM");
                    // A null response gives neither an alert nor an Intent, so the tap silently
                    // does nothing. A response with Error set shows its message instead.
                    if (faqRes != null) {
                        if (faqRes.Error)
                            showError (faqRes.MessageError, context);
                        else {
                            intent = new Intent (context, typeof (PrmFaqActivity));
                            intent.PutExtra (PrmFaqActivity.PRM_FAQ_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject (faqRes.Value));
                        }
                    }
                    break;

                case "PRM_LISTS":
                    var resLists = await PRMController.SharedInstance.RetrievePRMAtAirport();
                    if (resLists != null) {
                        if (resLists.Error)
                            showError (resLists.MessageError, context);
                        else {
                            intent = new Intent(context, typeof(PrmListsActivity));
                            intent.PutExtra(PrmListsActivity.PRM_LISTS_BUNDLE, Newtonsoft.Json.JsonConvert.SerializeObject(resLists.Value));
                        }
                    }
                    break;

                case "PRM_BOOKING":
                    // Booking needs a logged-in user. Without one, the method returns null after
                    // showing a two-button alert. If the user confirms, the callback starts
                    // LoginActivity itself, so the caller does not launch it.
                    if (!SharedUtils.User_IsLoggedIn()) {
                        MyAlert myAlert = new MyAlert();
                        myAlert.Alert2B(context, AppResources.Strings.LOGIN_TEXT,
                                                 AppResources.Strings.GENERALE_TEXT_OK,
                                                 AppResources.Strings.WARNING,
                                                 AppResources.Strings.LOGGED_SERVICE, res =>
                        {
                            // Only Result.Ok acts. Canceled and any other result dismiss the
                            // prompt without opening anything.
                            switch (res)
                            {
                                case Android.App.Result.Ok:
                                    intent = new Intent(context, typeof(LoginActivity));
                                    context.StartActivity(intent);
                                    break;
                                case Android.App.Result.Canceled:
                                    break;
                                default:
                                    break;
                            }
                        }); break;
                    }
                    else {
                        // A logged-in user opens the booking screen directly, with no data loaded
                        // here.
                        intent = new Intent (context, typeof (PrmBookingActivity));
                    }
                break;
                case "PRM_GATE":
                    // This case uses the fixed page key "PRM_GATE_INFOS" instead of the item's
                    // Url, then reuses the web detail screen that GENERIC_PAGE uses.
                    var info = await LoadEditorialContent("PRM_GATE_INFOS", context);
                    if (info != null)
                    {
                        intent = new Intent(context, typeof(WebDetailActivity));
                        intent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject(info));
                    }
                    break;
                }
            }

            return intent;
        }

        /// <summary>
        /// Builds the flight list Intent but leaves the load type to the caller. It asks for
        /// flights from 30 minutes ago to 23:59 today. At 14:10 that is 13:40–23:59. At 00:10 the
        /// window starts at 23:40 on the previous day.
        /// </summary>
        async Task<Intent> CreateFlightListIntent(Context ctx) {
            Intent intent = new Intent (ctx, typeof (FlightsListActivity));

            var result = await ControlFlight.SharedInstance.NewGetFlights(DateTime.Now.AddMinutes(-30), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 0));
            // Error is checked first so Value is not read on a failed call. An empty list counts
            // as failure and shows the service's message.
            if (result.Error || result.Value.Count <= 0) {
                showError(result.MessageError, ctx);
                return null;
            }

            // The flights go into the shared IntentArgs instance instead of an extra, so
            // FlightsListActivity must read them from there. Each load overwrites the previous
            // list.
            IntentArgs.Instance.Flights = result.Value;

            return intent;
        }

        async Task<WeatherDetail> LoadWeatherData(Context ctx) {
            var result = await ControlWeather.SharedInstance.RetrieveWeather();

            if (result.Error) {
                showError(result.MessageError, ctx);
                return null;
            }

            return result.Value;
        }

        /// <summary>
        /// Shared by GENERIC_PAGE and PRM_GATE. It returns the page, or null after showing the
        /// error.
        /// </summary>
        async Task<GenericPage> LoadEditorialContent(string uri, Context context)
        {
            var result = await ControlGenericPage.SharedInstance.RetrievePage(uri);

            if (result.Error)
            {
                showError(result.MessageError, context);
                return null;
            }
            else return result.Value;
        }

        /// <summary>
        /// Despite its name this returns the shop list, not an Intent. OpenSection builds the
        /// Intent, and an empty list is treated as a failure.
        /// </summary>
        async Task<System.Collections.Generic.IList<ShopsList>> CreateShopsIntent (Context context, string category) {
            var result = await ShopsControl.SharedInstance.RetrieveShopsList (category);
            if (result.Error || result.Value.ShopsList.Count <= 0) {
                showError (result.MessageError, context);
                return null;
            }

            return result.Value.ShopsList;
        }

        /// <summary>
        /// Converts an image-map menu code into an airport and terminal pair for the map service.
        /// For example, MAP_MXP_T2_IMG becomes airport "MXP" and terminal "T2". OpenSection only
        /// calls it with the three listed codes.
        /// </summary>
        async Task<MapsImgResponse> CreateMapsImgIntent (string airpCode, Context ctx) {
            string terminal = "";
            string airport = "";

            switch (airpCode) {
                case "MAP_LIN_IMG":
                    airport = "LIN";
                    terminal = "T0";
                    break;
                case "MAP_MXP_T1_IMG":
                    airport = "MXP";
                    terminal = "T1";
                    break;
                case "MAP_MXP_T2_IMG":
                    airport = "MXP";
                    terminal = "T2";
                    break;
                default:
                    break;
            }

            var result = await MapImgControl.SharedInstance.RetrieveMaps (airport, terminal);
            // A response whose maps collection is empty is reported like an error, so
            // MapsImgActivity never opens without a map.
            if (result.Error || result.Value.mapsImg.maps.Count <= 0) {
                showError (result.MessageError, ctx);
                return null;
            }

            return result.Value;
        }
        /// <summary>
        /// Shows a single-button alert with the given message. The callback does nothing, so
        /// dismissing the alert leaves the user on the current screen.
        /// </summary>
        void showError (string msg, Context context) {
            MyAlert a = new MyAlert ();
            a.Alert1B(context, AppResources.Strings.GENERALE_TEXT_OK, msg, "", res => { });
        }
    }
}
