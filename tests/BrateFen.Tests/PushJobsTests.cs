/*
 * Covers push handling on a DeviceSession and, with no screen at all, the app's controllers called
 * directly against the shared AppServer. The constructor calls FreshDevice, and since xUnit builds
 * one instance of the class per test, every test starts from a fresh device. The token tests read
 * the push token from the device's data folder and look it up in the server's State. TodaysAZ7041
 * builds the id the server gives today's AZ7041, so a flight push can name it.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Server;
using BrateFen.Services;
using BrateFen.Services.GPSService;
using Xunit;

namespace BrateFen.Tests
{
    // Pushes on the Device, and the service calls without a screen through the app's controllers.
    [Collection("app")]
    public class PushJobsTests
    {
        readonly AppServer server;

        public PushJobsTests(AppServer server)
        {
            this.server = server;
            // Runs before each test of this class, because xUnit constructs the class anew for
            // each test.
            server.FreshDevice();
        }

        // Today's flight AZ7041 from Malpensa (the second departure of data/schedule.json).
        static string TodaysAZ7041()
        {
            // The id is the date in Rome time as yyMMdd followed by "001": nine characters in all.
            // Rome time keeps the date in step with the server's schedule, even when the machine's
            // local date is different.
            return ReplacementServer.RomeNow().ToString("yyMMdd", CultureInfo.InvariantCulture) + "001";
        }

        [Fact]
        public void TheTokenReachesTheServerAndAFlightPushOpensTheFlight()
        {
            using (var phone = new DeviceSession(server))
            {
                // The server keeps the device's Firebase instance-id token with the "VALVOFEN-"
                // prefix, so the prefix is added before the lookup.
                var token = "VALVOFEN-" + File.ReadAllText(Path.Combine(phone.DataFolder, "firebase", "iid_token")).Trim();
                Assert.True(server.State.PushTokens.ContainsKey(token));
                // The token was sent at the start, before any login, so it has no user yet.
                Assert.Null(server.State.PushTokens[token].UserId);

                // A push carrying a flightId gets the fixed title shown below, with the alert as
                // its body.
                var pushed = phone.Run("push {\"aps\":{\"alert\":\"AZ7041 is boarding at gate B12\",\"flightId\":\"" + TodaysAZ7041() + "\"}}");
                Assert.Contains("notification 0 \"Tracking Flight Notification\" \"AZ7041 is boarding at gate B12\"", pushed);
                var detail = phone.Run("notification 0");
                Assert.StartsWith("== FlightDetailActivity ==", detail);
                Assert.Contains("#flightDetailFlightCode \"AZ7041\"", detail);
                Assert.Contains("#rightAirport \"Rome Fiumicino\"", detail);
            }
        }

        [Fact]
        public void APushThatIsNotJsonShowsNothing()
        {
            using (var phone = new DeviceSession(server))
            {
                // A body that is not JSON: no notification is shown, and the home stays.
                var after = phone.Run("push AZ7041 is boarding");
                Assert.StartsWith("== HomeActivity ==", after);
                Assert.DoesNotContain("notification 0", after);
            }
        }

        [Fact]
        public void ATokenNotDeliveredAtTheFirstStartIsSentAgainAtTheLogIn()
        {
            DeviceSession phone;
            // The server is down only while the session starts, so the start cannot deliver the
            // token; finally starts the server again even if the constructor throws.
            server.Stop();
            try
            {
                phone = new DeviceSession(server);
            }
            finally
            {
                server.Start();
            }
            // The session was created outside a using block, so this one disposes it.
            using (phone)
            {
                Assert.StartsWith("== HomeActivity ==", phone.Screen);
                var token = "VALVOFEN-" + File.ReadAllText(Path.Combine(phone.DataFolder, "firebase", "iid_token")).Trim();
                Assert.False(server.State.PushTokens.ContainsKey(token));

                phone.LogIn("giulia.bianchi@example.com", "Linate2026");
                // The login sends the token again, now tied to the user id "1002".
                Assert.Equal("1002", server.State.PushTokens[token].UserId);
            }
        }

        [Fact]
        public async Task TheCallsWithoutAScreenReachTheServer()
        {
            // Each controller is reached through its SharedInstance, with no Activity; the
            // server's State shows what arrived.
            Assert.True(await AppLogsController.SharedInstance.SaveLog(new AppLog { userId = "U1", platform = "android", lang = "en", msg = "map opened" }));
            Assert.Equal("map opened", server.State.AppLogs.Last().Message);

            Assert.True(await GPSControl.SharedInstance.SendGPSRequest(new Recipient { Type = "gcm", Receiver = "VALVOFEN-t1" }, "LIN"));
            var presence = server.State.GpsPresences.Last();
            Assert.Equal("LIN", presence.Airport);
            // Each recipient is recorded as a pair of type and receiver; Single also checks that
            // only one was sent.
            Assert.Equal(("gcm", "VALVOFEN-t1"), presence.Recipients.Single());

            var time = await ControlTime.SharedInstance.RetrieveTime();
            Assert.False(time.Error);
            // The time comes back as HH:mm.
            Assert.Matches("^\\d\\d:\\d\\d$", time.Value.Time);

            var types = await ControlAppProperties.SharedInstance.GetMailTypes();
            var areas = await ControlAppProperties.SharedInstance.GetMailAreas();
            Assert.Equal(new[] { "Information", "Complaint", "Suggestion" }, types.Value.Select(p => p.Label));
            // An area's label is what the user sees, and its Value is the code that is sent.
            Assert.Equal("PARCHEGGI", areas.Value.Single(p => p.Label == "Car parks").Value);
        }
    }
}
