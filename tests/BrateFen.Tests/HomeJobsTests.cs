/*
 * Drives the app on a DeviceSession, against the shared AppServer, through its start and home
 * screen, as a person would. Each test opens its own session in a using block, so the session is
 * disposed even when an assertion fails. The first screen is read from phone.Screen and each later
 * one from the text that phone.Run returns. Some tests also read the device's data folder or the
 * State the server records. A test that stops the server starts it again in a finally block, so
 * the next test of the collection finds it running.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace BrateFen.Tests
{
    // The start and the home screen, used on the Device as a person would, against the replacement server.
    [Collection("app")]
    public class HomeJobsTests
    {
        /// <summary>
        /// Injected by xUnit for the "app" collection; every test class of the collection gets the
        /// same instance, so a stop or a change to its State is seen by the tests that follow.
        /// </summary>
        readonly AppServer server;

        public HomeJobsTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void StartPreloadsThenOpensTheHome()
        {
            using (var phone = new DeviceSession(server))
            {
                // The constructor returns with the splash already done: the first screen is the
                // home, not the splash.
                Assert.StartsWith("== HomeActivity ==", phone.Screen);
                // the splash fetched both airports' menus and airport lists, not only the one shown
                var cache = File.ReadAllText(Path.Combine(phone.DataFolder, "blobs.json"));
                // Linate is checked because the home opens on Malpensa; these keys prove the other
                // airport was loaded too. The menu key puts the language last and the airport list
                // key puts it in the middle.
                Assert.Contains("SavedMenu_LIN_en", cache);
                Assert.Contains("AIRPORTS_en_LIN", cache);
            }
        }

        [Fact]
        public void HomeShowsTheServersWeatherMenuPromosAndAlert()
        {
            using (var phone = new DeviceSession(server))
            {
                var home = phone.Screen;
                // The clock and the temperature change from run to run, so they are matched by
                // pattern; "-?" also admits temperatures below zero.
                Assert.Matches("#clock_time \"\\d\\d:\\d\\d\"", home);
                Assert.Matches("#weather_temp \"-?\\d+°\"", home);
                Assert.Contains("#message_text \"TERMINAL 1: CHECK-IN ISLAND 12 HAS MOVED TO ISLAND 14\"", home);
                Assert.Contains("HomeIcon \"SHOPS & FOOD\"", home);
                // Counts the rendered lines that carry a HomeIcon label, so the home must show
                // exactly eight icons, no more and no fewer.
                Assert.Equal(8, home.Split('\n').Count(l => l.Contains("HomeIcon \"")));
                // A promo title from the server; the promo link test taps this same entry.
                Assert.Contains("\"Luggage wrapping\"", home);
            }
        }

        [Fact]
        public void AnIconOpensItsSubMenuAndAnItemItsSection()
        {
            using (var phone = new DeviceSession(server))
            {
                // Icons are tapped by their label as it is shown, in capitals; Run returns the
                // screen that the tap leaves.
                var menu = phone.Run("tap FLIGHTS");
                Assert.Contains("\"Departures\"", menu);
                Assert.Contains("\"Arrivals\"", menu);
                Assert.StartsWith("== FlightsListActivity ==", phone.Run("tap Departures"));
            }
        }

        [Fact]
        public void TheTopBarSwitchesToLinateAndBack()
        {
            using (var phone = new DeviceSession(server))
            {
                // Tapping the airport's name in the top bar opens the choice; choosing Linate only
                // asks for confirmation, and nothing changes until OK.
                phone.Run("tap Milan Malpensa");
                var asked = phone.Run("tap Milan Linate");
                Assert.Contains("Your airport is now Milan Linate.", asked);
                var linate = phone.Run("tap OK");
                Assert.Contains("#clock_airport \"LINATE TIME\"", linate);
                Assert.Contains("METRO M4", linate);
                // After the switch, MAPS lists Linate's plan; back then returns to the home, which
                // is recognised by its menu glyph.
                Assert.Contains("\"Linate terminal\"", phone.Run("tap MAPS"));
                Assert.Contains("TextView \"≡\"", phone.Run("back"));
            }
        }

        [Fact]
        public void APromoLinkOpensItsPageInTheAppsBrowser()
        {
            using (var phone = new DeviceSession(server))
            {
                var page = phone.Run("tap Luggage wrapping");
                Assert.StartsWith("== WebViewCustom ==", page);
                // The page is served by the replacement server under the airport in use (MXP) and
                // the language, so the expected URL starts from server.Url.
                Assert.Contains("url " + server.Url + "/sites/MXP/en/luggage-wrapping title \"Luggage wrapping\"", page);
            }
        }

        [Fact]
        public void TheFifthStartAsksForARatingAndSendsIt()
        {
            // A new GUID folder is shared by all five sessions, so the app's count of starts
            // survives between them, while no start made by other tests adds to it.
            var folder = Path.Combine(Path.GetTempPath(), "bratefen-tests", System.Guid.NewGuid().ToString("N"));
            // Starts one to four must not show the rating prompt; only the fifth does.
            for (int start = 1; start <= 4; start++)
            {
                using (var phone = new DeviceSession(server, folder))
                    Assert.DoesNotContain("#rate_txt", phone.Screen);
            }
            using (var phone = new DeviceSession(server, folder))
            {
                Assert.Contains("#rate_txt \"Do you like our app?\"", phone.Screen);
                // The count is taken before the tap, so the check below asks for exactly one new
                // rating, whatever other tests have sent.
                int before = server.State.Ratings.Count;
                var store = phone.Run("tap Yes");
                // Yes leaves the app for its store page, which shows up as an outside Intent
                // carrying the app's package id.
                Assert.Contains("outside Intent", store);
                Assert.Contains("com.melvibex.malpensa", store);
                Assert.Equal(before + 1, server.State.Ratings.Count);
                Assert.True(server.State.Ratings.Last().Liked);
            }
        }

        [Fact]
        public void WithTheServerOutOfReachTheHomeShowsItsDefaultMenu()
        {
            // With the server stopped, the start's requests fail; finally starts the server again
            // even if an assertion throws.
            server.Stop();
            try
            {
                using (var phone = new DeviceSession(server))
                {
                    Assert.StartsWith("== HomeActivity ==", phone.Screen);
                    // Offline, the home uses the app's built-in menu, whose labels come from the
                    // app's strings, upper-cased as the home shows them.
                    Assert.Contains("HomeIcon \"" + AppResources.Strings.MENU_FLIGHTS.ToUpperInvariant() + "\"", phone.Screen);
                    Assert.Contains("HomeIcon \"" + AppResources.Strings.MENU_ESHOP.ToUpperInvariant() + "\"", phone.Screen);
                }
            }
            finally
            {
                server.Start();
            }
        }
    }
}
