/*
 * Walks from the launcher to what the airport offers: terminal plans, car parks, shops, weather
 * and editorial pages, and also a push for a page that does not exist. Each test opens its own
 * DeviceSession against the shared AppServer and checks the screen text that phone.Run returns.
 * The expected labels, counts and ids come from the replacement server's data, so changing that
 * data changes these tests. Lists are rendered as "[index] field | field", so a check on an index
 * also checks the order.
 */
using Xunit;

namespace BrateFen.Tests
{
    // At the airport: terminal plans, car parks, shops, pages and weather, used on the Device from the launcher.
    [Collection("app")]
    public class PlacesJobsTests
    {
        readonly AppServer server;

        public PlacesJobsTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void TerminalPlansShowEachFloorWithItsPicture()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap MAPS");
                phone.Run("tap Terminal plans");
                var plans = phone.Run("tap Terminal 2 plan");
                Assert.StartsWith("== MapsImgActivity ==", plans);
                // The carriage returns are stripped so the two-line fragment matches whatever the
                // line endings are; each caption must be followed directly by its picture and that
                // picture's size.
                Assert.Contains("TextView \"Ground floor: check-in, arrivals and train station\"\n        ImageViewAsync image 900x560", plans.Replace("\r", ""));
                Assert.Contains("TextView \"First floor: security checks and gates\"\n        ImageViewAsync image 900x560", plans.Replace("\r", ""));
            }
        }

        [Fact]
        public void ParkingsListsTheAirportsCarParksNearestFirst()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap PARKING");
                var parks = phone.Run("tap Car parks and rates");
                Assert.StartsWith("== ParkingsActivity ==", parks);
                // Nearest first means P2 is at index 0; P5, reached by shuttle, comes later at
                // index 3.
                Assert.Contains("[0] P2 Short stay Terminal 1 | Open-air | 650 | 80 m from Terminal 1", parks);
                Assert.Contains("[3] P5 Holiday parking | Open-air | 3200 | shuttle to Terminal 1, every 15 min", parks);
            }
        }

        [Fact]
        public void ShopsListByTerminalThenAShopsPageWithHoursAndMap()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap SHOPS & FOOD");
                var t1 = phone.Run("tap Shops");
                // The shop list opens on Terminal 1; the T2 tab switches to Terminal 2's shops.
                Assert.Contains("[1] Duty Free Milano | P1 | 10101", t1);
                var t2 = phone.Run("tap T2");
                Assert.Contains("ListView #list (2 items)", t2);
                Assert.Contains("[1] Relay | P0 | 10202", t2);
                // Taps the row at index 1, which is Relay in the T2 list above.
                var shop = phone.Run("tap list 1");
                Assert.StartsWith("== EditorialPageActivity ==", shop);
                Assert.Contains("#bigtitle \"Relay\"", shop);
                Assert.Contains("#DetailTerminalValue \"T2\"", shop);
                Assert.Contains("#DetailLocation \"Public area, open to everyone\"", shop);
                var hours = phone.Run("tap DetailOpeningLayout");
                // The full hours put a blank line between groups of days; the rendered text writes
                // each line break as \n.
                Assert.Contains("#DetailOpeningFullText \"Monday to Friday | 04:30 - 22:00\\n\\nSaturday and Sunday | 05:00 - 21:00\"", hours);
                // Show on map opens the indoor map page aimed at the shop's id, the same number as
                // the last field of its row.
                Assert.Contains("neoMap.jsp?lang=en&target=10202", phone.Run("tap Show on map"));
            }
        }

        [Fact]
        public void WeatherShowsEachAirportsForecast()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap AT THE AIRPORT");
                var mxp = phone.Run("tap Weather");
                Assert.StartsWith("== WeatherActivity ==", mxp);
                Assert.Contains("#weather_info_location \"MALPENSA, FERNO (VA)\"", mxp);
                Assert.Matches("#weather_temperature \"-?\\d+ °C\"", mxp);
                phone.Run("back");
                // Switches the airport the same way as the top bar test of HomeJobsTests: pick the
                // airport, then confirm with OK.
                phone.Run("tap Milan Malpensa");
                phone.Run("tap Milan Linate");
                phone.Run("tap OK");
                phone.Run("tap AT THE AIRPORT");
                var lin = phone.Run("tap Weather");
                Assert.Contains("#weather_info_location \"LINATE, MILAN\"", lin);
                // Humidity is matched by pattern because the forecast changes from run to run.
                Assert.Matches("#weather_hum_value \"\\d+%\"", lin);
            }
        }

        [Fact]
        public void ParkingsOfflineTellTheRequestFailed()
        {
            using (var phone = new DeviceSession(server))
            {
                // The phone goes offline, so the car park request fails: the list screen never
                // opens, and the app's request-error string is shown.
                phone.Run("offline");
                phone.Run("tap PARKING");
                var failed = phone.Run("tap Car parks and rates");
                Assert.DoesNotContain("== ParkingsActivity ==", failed);
                Assert.Contains("\"" + AppResources.Strings.ERR_REQUEST + "\"", failed);
            }
        }

        [Fact]
        public void APagePromoShowsItsPageWhoseCallToActionOpensTheSite()
        {
            using (var phone = new DeviceSession(server))
            {
                var page = phone.Run("tap VIP lounges");
                Assert.StartsWith("== WebDetailActivity ==", page);
                Assert.Contains("#webDetailTitle \"VIP lounges at Malpensa\"", page);
                Assert.Contains("Sala Montale and Sala Pergolesi", page);
                // The page's call to action opens the site in the app's browser, not outside the
                // app.
                var site = phone.Run("tap Buy lounge access");
                Assert.StartsWith("== WebViewCustom ==", site);
                Assert.Contains("url " + server.Url + "/sites/MXP/en/eshop title \"ViaMilano eShop\"", site);
                Assert.Contains("Log in with your ViaMilano account", site);
                // A link to the login page is taken over by the app's own LoginActivity; back
                // returns to the browser.
                Assert.StartsWith("== LoginActivity ==", phone.Run("link https://secure.airport-operator.example/idp/login-app"));
                phone.Run("back");
                var shop = phone.Run("link " + server.Url + "/en/index.shtml?&what=VL");
                // Any other link leaves the app as a VIEW intent carrying the link unchanged.
                Assert.Contains("outside Intent { act=android.intent.action.VIEW dat=" + server.Url + "/en/index.shtml?&what=VL }", shop);
            }
        }

        [Fact]
        public void APushForAPageTheServerLacksLeavesTheHome()
        {
            using (var phone = new DeviceSession(server))
            {
                // The push points at a page the server does not have; the notification is still
                // shown with the push's title and body.
                var pushed = phone.Run("push {\"url\":\"sea://page/en/NO_SUCH_PAGE\",\"aps\":{\"category\":\"promo\",\"alert\":{\"title\":\"Gone\",\"body\":\"A page removed\"}}}");
                Assert.Contains("notification 0 \"Gone\" \"A page removed\"", pushed);
                var after = phone.Run("notification 0");
                // Opening the notification leaves the user on the home, and the notification is
                // gone.
                Assert.StartsWith("== HomeActivity ==", after);
                Assert.DoesNotContain("notification 0", after);
            }
        }
    }
}
