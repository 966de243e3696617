/*
 * Drives indoor navigation, the airport Wi-Fi login and beacon reports on a DeviceSession, against
 * the shared AppServer. Locate sends the same GPS fix twice, around a wait, so the locator has
 * finished its beacon scan and follows the GPS. OpenTerminal1Departure brings up a fixed flight's
 * detail, which the gate guide tests then use. Checks read the screen text that phone.Run returns
 * and the records the server keeps in State. Each record count is taken before the action, so only
 * the records the action adds are inspected.
 */
using System.Linq;
using Xunit;

namespace BrateFen.Tests
{
    // Indoor navigation, the airport Wi-Fi and the welcome beacons, used on the Device as a person would.
    [Collection("app")]
    public class IndoorJobsTests
    {
        /// <summary>
        /// Beacons with this UUID are reported to the server with the workflow of their major and
        /// minor in the configuration.
        /// </summary>
        const string WelcomeUuid = "7a6e0d13-2f1b-4c8e-9d2a-5e4a11f0c0de";
        /// <summary>
        /// Beacons with this UUID place the user on the indoor map, with a floor id.
        /// </summary>
        const string IndoorUuid = "5e4a11f0-0000-0000-0000-11a0b0c0de01";

        readonly AppServer server;

        public IndoorJobsTests(AppServer server)
        {
            this.server = server;
        }

        // The user is located: the locator scans for beacons first (one cycle), then follows the GPS.
        static void Locate(DeviceSession phone, string latitude, string longitude)
        {
            // The first fix arrives while the locator is still scanning for beacons; the wait lets
            // the scan cycle end, and the second fix is the one the locator then follows.
            phone.Run("location " + latitude + " " + longitude);
            phone.Run("wait 16");
            phone.Run("location " + latitude + " " + longitude);
        }

        // Tomorrow's VY6335 (not gone yet whatever the hour), from Terminal 1, gate A19.
        static string OpenTerminal1Departure(DeviceSession phone)
        {
            // Tomorrow's list is used so the flight is never shown as departed, whatever time the
            // test runs.
            phone.OpenTomorrowsFlights("Departures");
            return phone.Run("tap VY6335");
        }

        [Fact]
        public void InTerminal1TheFlightsGateGuideFollowsTheUserAndTakesFeedback()
        {
            using (var phone = new DeviceSession(server))
            {
                // A fix at Malpensa, so the flight's detail offers the gate guide; the test below
                // uses a point away from the airports and gets no guide.
                Locate(phone, "45.6270", "8.7110");
                var detail = OpenTerminal1Departure(phone);
                Assert.Contains("#gateValue \"A19\"", detail);
                phone.Run("tap Guide me to the gate");
                // The guide asks for confirmation first; OK opens the indoor map.
                var map = phone.Run("tap OK");
                Assert.StartsWith("== IndoorNavigationActivity ==", map);
                // The start is the GPS fix as the app writes its numbers (45.6270 becomes 45.627),
                // with an empty floor id because GPS gives no floor.
                Assert.Contains("script \"setPosition(45.627,8.711,'')\"", map);
                // a beacon of the second floor's gates A (stubs/Server/data/beacons.json)
                phone.Run("beacon " + IndoorUuid + " 258 1");
                // After a scan cycle, the beacon's own position and floor id replace the GPS one.
                Assert.Contains("script \"setPosition(45.6288,8.708,'mxp_t1_2')\"", phone.Run("wait 16"));

                // Counted before leaving, so Skip(before).Single() below finds exactly the one
                // feedback this test sends.
                int before = server.State.IndoorFeedbacks.Count;
                phone.Run("back");
                // The fifth star gives the rating 5 checked below.
                phone.Run("tap fifth_star_indoor_feedback");
                phone.Run("type comment_edit_text Found the gate");
                Assert.StartsWith("== FlightDetailActivity ==", phone.Run("tap Send"));
                var feedback = server.State.IndoorFeedbacks.Skip(before).Single();
                // Start is the GPS fix and End the beacon's position, each written as
                // "latitude;longitude".
                Assert.Equal((5, "Found the gate", "45.627;8.711", "45.6288;8.708"), (feedback.Rating, feedback.Message, feedback.Start, feedback.End));
                // the gate's indoor-map id, the navigation's target
                Assert.Matches("^[1-9][0-9]{5,}$", feedback.Target);
            }
        }

        [Fact]
        public void OutsideTheAirportsNoGuideToTheGate()
        {
            using (var phone = new DeviceSession(server))
            {
                // A point away from both airports: the gate is still shown, but there is no guide
                // to it.
                Locate(phone, "45.4642", "9.1900");
                var detail = OpenTerminal1Departure(phone);
                Assert.Contains("#gateValue \"A19\"", detail);
                Assert.DoesNotContain("Guide me to the gate", detail);
            }
        }

        [Fact]
        public void JoiningTheAirportNetworkLogsInToThePortalAndNotifies()
        {
            using (var phone = new DeviceSession(server))
            {
                // The login comes first, so the app has a user whose Wi-Fi account the portal
                // login can use.
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                phone.Run("wifi ViaMilano.WiFi");
                // the notification's alarm keeps the current second (WiFiWISPService.GetDateTimeMS): up to a minute later
                var joined = phone.WaitFor(AppResources.Strings.WIFI_MESSAGE_SUCCESS_LOGGED, 70);
                Assert.Contains("\"" + AppResources.Strings.WIFI_MESSAGE_SUCCESS_LOGGED + "\"", joined);
                // Joining the airport's network opened a portal session under the username of the
                // Wi-Fi account kept under "1001".
                Assert.True(server.State.PortalSessions.ContainsKey(server.State.WifiAccounts["1001"].Username));
            }
        }

        [Fact]
        public void AnUnknownNetworkIsNotLoggedIn()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("giulia.bianchi@example.com", "Linate2026");
                // A network that is not the airport's.
                phone.Run("wifi CafeNet");
                // the notification's alarm keeps the current second (WiFiWISPService.GetDateTimeMS): up to a minute later
                var joined = phone.WaitFor(AppResources.Strings.WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI, 70);
                Assert.Contains("\"" + AppResources.Strings.WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI + "\"", joined);
                // No Wi-Fi account is created for "1002", the user id this login gets in the token
                // test of PushJobsTests.
                Assert.False(server.State.WifiAccounts.ContainsKey("1002"));
            }
        }

        [Fact]
        public void AConfiguredBeaconIsReportedWithItsOwnMajorAndMinor()
        {
            using (var phone = new DeviceSession(server))
            {
                int before = server.State.BeaconReports.Count;
                // The command takes the UUID, then the major, then the minor; the report also
                // carries the workflow name the configuration gives this beacon.
                phone.Run("beacon " + WelcomeUuid + " 1 2");
                var report = server.State.BeaconReports.Skip(before).Single();
                Assert.Equal((1, 2, "SHOPPING_T1"), (report.Major, report.Minor, report.Workflow));
            }
        }

        [Fact]
        public void ABeaconNotInTheConfigurationIsNotReported()
        {
            using (var phone = new DeviceSession(server))
            {
                int before = server.State.BeaconReports.Count;
                // A configured UUID with a minor the configuration lacks, then a UUID that differs
                // from WelcomeUuid in its first characters: neither may produce a report.
                phone.Run("beacon " + WelcomeUuid + " 1 9");
                phone.Run("beacon 0b6e0d13-2f1b-4c8e-9d2a-5e4a11f0c0de 1 1");
                Assert.Equal(before, server.State.BeaconReports.Count);
            }
        }
    }
}
