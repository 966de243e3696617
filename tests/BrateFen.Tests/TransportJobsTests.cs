/*
 * Drives the ways to reach the airports from the launcher: the trip planner for a flight, the
 * train search, coaches, taxis and the route by car. Each test opens its own DeviceSession against
 * the shared AppServer, sets the phone's position with "location" where a route needs one, and
 * checks the screen text that phone.Run returns. LeaveAt pulls the time to leave out of the
 * planner's step 3 for one mode, so the planner test can compare modes. The last two tests cover a
 * search with no stations chosen and a route with no position.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace BrateFen.Tests
{
    // Getting to the airports: the trip planner, the transport services and the route by car, used on the Device
    // from the launcher as a person would, against the replacement server.
    [Collection("app")]
    public class TransportJobsTests
    {
        readonly AppServer server;

        public TransportJobsTests(AppServer server)
        {
            this.server = server;
        }

        // The time to leave that the trip planner's step 3 gives by the mode.
        static string LeaveAt(string step3, string mode)
        {
            // The mode is put into the pattern as written, so it must hold no regex characters;
            // the group captures "hh:mm on dd/MM" without the mode.
            var leave = Regex.Match(step3, "#textView3 \"" + mode + ": leave at (\\d\\d:\\d\\d on \\d\\d/\\d\\d)\"");
            // The screen text is passed as the message, so a failed match shows what step 3 said.
            Assert.True(leave.Success, step3);
            return leave.Groups[1].Value;
        }

        [Fact]
        public void TripPlannerByCarGivesTheTimeToLeaveAndItsAlarm()
        {
            using (var phone = new DeviceSession(server))
            {
                // The position is set before the planner, so step 2 starts its route from this
                // point.
                phone.Run("location 45.4642 9.19");
                // tomorrow's flight from Terminal 1: not gone yet whatever the hour
                phone.OpenTomorrowsFlights("Departures");
                phone.Run("tap AZ7041");
                phone.Run("tap planFlyerButton");
                phone.Run("tap Online");
                phone.Run("tap No, hand luggage only");
                // Save moves the planner on to step 2, which draws a marker at the phone and a
                // route to the airport's point.
                var step2 = phone.Run("tap save");
                Assert.Contains("#step_title \"Step 2: your journey\"", step2);
                Assert.Contains("marker at 45.4642,9.19", step2);
                // The route's number of points may vary, so only a range is checked.
                Assert.Matches("polyline of [3-9] points from 45.4642,9.19 to 45.62706,8.71267", step2);
                // each mode's time to leave comes from its own route: the car's, public transport's, the car's again after Back
                var byCar = LeaveAt(phone.Run("tap save2"), "Car");
                phone.Run("tap backButton");
                phone.Run("tap Public transport");
                // Public transport gets a time of its own, different from the car's.
                Assert.NotEqual(byCar, LeaveAt(phone.Run("tap save2"), "Public transport"));
                phone.Run("tap backButton");
                // Back and Car again give the first time, so public transport's route has not
                // replaced the car's.
                Assert.Equal(byCar, LeaveAt(phone.Run("tap save2"), "Car"));
                phone.Run("tap backButton");
                // Adds Como as a place, then picks it as the origin; the route is drawn again from
                // there.
                phone.Run("tap post_btn_add");
                phone.Run("type txtPosition Como");
                phone.Run("tap buttonSubmitInput");
                var fromComo = phone.Run("pick positions_origin Como");
                Assert.Contains("marker at 45.8124,9.0824", fromComo);
                Assert.Contains("polyline of 3 points from 45.8124,9.0824 to 45.62706,8.71267", fromComo);
                // The route's first marker opens its list of steps, each with a distance.
                Assert.Contains("[0] Head towards Gallarate | 36.7 km", phone.Run("tap @0"));
                phone.Run("tap popup_close");
                var step3 = phone.Run("tap save2");
                Assert.Matches("#textView3 \"Car: leave at \\d\\d:\\d\\d on \\d\\d/\\d\\d\"", step3);
                // The final steps set an alarm for the flight; the short wait lets it fire as
                // notification 0.
                phone.Run("tap button");
                phone.Run("tap okBttn");
                var alarm = phone.Run("wait 1");
                // The \\\\n in the pattern matches a backslash followed by n, which is how the
                // screen text writes a line break.
                Assert.Matches("notification 0 \"Flight \\w+\" \"Your flight \\w+\\\\nFrom Milano Malpensa to ", alarm);
                Assert.Contains("#PERSONALFLYER_FINALSTEP_LABEL \"All set!\"", phone.Run("tap homeButton"));
                // The home button of the saved dialog returns to the home.
                Assert.StartsWith("== HomeActivity ==", phone.Run("tap PERSONALFLYER_SALVATO_MODAL_BUTTON_HOME"));
            }
        }

        [Fact]
        public void MalpensaExpressSearchListsTheTrainsThenTheRestOfTheDay()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                phone.Run("tap Malpensa Express");
                phone.Run("pick dep Milano Nord Cadorna");
                phone.Run("pick dest Malpensa Aeroporto T2");
                phone.Run("tap hour");
                // The hour dialog is set to 06:00, so the first train listed is the 06:27.
                phone.Run("time 06:00");
                phone.Run("dialog OK");
                var found = phone.Run("tap Search");
                Assert.Contains("#resultsLabel \"Available trains\"", found);
                // The first page shows six trains, indices 0 to 5; the 09:27 only appears after
                // asking for more.
                Assert.Contains("[0] 06:27 | 07:14 | 47 min", found);
                Assert.Contains("[5] 08:57 | 09:44 | 47 min", found);
                Assert.DoesNotContain("[6] 09:27", found);
                var more = phone.Run("tap Show more trains");
                Assert.Contains("[6] 09:27 | 10:14 | 47 min", more);
                // The rest of the day goes as far as the 23:27, which arrives after midnight.
                Assert.Contains("23:27 | 00:14 | 47 min", more);
            }
        }

        [Fact]
        public void CoachesListTheCompaniesOfTheChosenDeparturePoint()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                var coaches = phone.Run("tap Coaches");
                // The departure points of the spinner, joined by " | ".
                Assert.Contains("Milano Centrale | Milano Cadorna | Linate", coaches);
                var companies = phone.Run("pick stationsPullman_spinner Milano Centrale");
                // Picking a point lists its companies, each with its travel time and, where given,
                // its stop.
                Assert.Contains("[0] MALPENSA SHUTTLE | 50 min | Piazza Luigi di Savoia", companies);
                Assert.Contains("[1] TERRAVISION | 50 min", companies);
                // The directions button opens the page on reaching the airports in the app's
                // browser.
                Assert.Contains("/en/our-airports/how-to-reach-the-airports title \"How to reach the Milan airports\"", phone.Run("tap directionsPullmanButton"));
            }
        }

        [Fact]
        public void TaxisListTheAirportsServices()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                phone.Run("tap Car, taxi and train");
                var taxis = phone.Run("tap Taxi");
                Assert.Contains("[0] Fixed fare Malpensa - Milan | +39 02 4000", taxis);
                Assert.Contains("[2] Radio taxi Malpensa | +39 0331 1234", taxis);
            }
        }

        [Fact]
        public void RouteByCarDrawsTheRouteFromThePhonesPosition()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                phone.Run("tap Car, taxi and train");
                phone.Run("tap By car");
                // The position is set after By car is chosen but before MAPS, which reads it.
                phone.Run("location 45.4642 9.19");
                var map = phone.Run("tap MAPS");
                Assert.StartsWith("== RouteByCar ==", map);
                Assert.Contains("marker at 45.4642,9.19", map);
                Assert.Matches("polyline of [3-9] points from 45.4642,9.19 to 45.62706,8.71267", map);
                var steps = phone.Run("tap @0");
                // The trip time changes with the route, so it is matched by pattern.
                Assert.Matches("#dirTripTime \"\\d+ mins\"", steps);
                Assert.Contains("[0] Head towards Rho Fiera | 13.4 km", steps);
                Assert.Contains("Arrive at Malpensa Airport", steps);
            }
        }

        [Fact]
        public void MalpensaExpressSearchWithNoStationsAsksForThem()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                phone.Run("tap Malpensa Express");
                var asked = phone.Run("tap Search");
                // With neither station chosen, both missing-station messages are joined into one
                // dialog, and no search is made.
                Assert.Contains("#dlg_message \"Select departure station Select arrival station\"", asked);
                Assert.DoesNotContain("#resultsLabel", asked);
            }
        }

        [Fact]
        public void RouteByCarWithNoPositionSaysSo()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap GETTING HERE");
                phone.Run("tap Car, taxi and train");
                phone.Run("tap By car");
                phone.Run("tap MAPS");
                // With no position set, the short wait lets the search for one give up; the user
                // is back on TransportActivity with a toast.
                var told = phone.Run("wait 11");
                Assert.StartsWith("== TransportActivity ==", told);
                Assert.Contains("toast \"Unable to find your position. Please turn on location services.\"", told);
            }
        }
    }
}
