/*
 * Exercises flight search, lists, detail and tracking through DeviceSession and checks the printed
 * screens and the server's State. Search types into the home bar, OpenTomorrows reaches a flight
 * through DeviceSession.OpenTomorrowsFlights, and Rows keeps the list's rows. Tomorrow is used so
 * the flight has not left whatever the hour of the run. Tracking tests read server.State.Trackings
 * and take the time before tracking, so they only look at entries made in that test.
 */
using System;
using System.Linq;
using Xunit;

namespace BrateFen.Tests
{
    // Flights: search, list, detail, tracking and my flights, used on the Device as a person would.
    [Collection("app")]
    public class FlightJobsTests
    {
        readonly AppServer server;

        public FlightJobsTests(AppServer server)
        {
            this.server = server;
        }

        // The home's search bar: the person taps it and types.
        static string Search(DeviceSession phone, string text)
        {
            // Tapping the bar opens the search; typing then shows the matches it offers.
            phone.Run("tap SEARCH FLIGHT");
            return phone.Run("type SEARCH " + text);
        }

        // Tomorrow's flight (not gone yet whatever the hour) from the home's flights menu: its detail.
        static string OpenTomorrows(DeviceSession phone, string list, string code)
        {
            // Reaches tomorrow's list before the code is tapped, so the tapped flight is
            // tomorrow's.
            phone.OpenTomorrowsFlights(list);
            return phone.Run("tap " + code);
        }

        static string[] Rows(string screen)
        {
            // List rows print as "[n] ..."; splitting on '\n' may leave a '\r' at the end of a
            // line, which the StartsWith test ignores.
            return screen.Split('\n').Where(l => l.TrimStart().StartsWith("[")).ToArray();
        }

        [Fact]
        public void TheHomeSearchFindsACitysAirportsAndAFlightCode()
        {
            using (var phone = new DeviceSession(server))
            {
                // A partial city name is enough to offer both London airports.
                var offered = Search(phone, "lond");
                Assert.Contains("AirportListItem \"LONDON HEATHROW\"", offered);
                Assert.Contains("AirportListItem \"LONDON GATWICK\"", offered);
                var heathrow = phone.Run("tap LONDON HEATHROW");
                Assert.StartsWith("== FlightsListActivity ==", heathrow);
                // Assert.All passes on an empty list, so it is first checked that there are rows.
                Assert.NotEmpty(Rows(heathrow));
                Assert.All(Rows(heathrow), r => Assert.Contains("London Heathrow |", r));

                phone.Run("back");
                Search(phone, "QR128");
                // "enter" submits the typed code; the list has exactly one row, that flight.
                var flight = phone.Run("enter QR128");
                Assert.StartsWith("== FlightsListActivity ==", flight);
                Assert.Contains("| QR128 |", Rows(flight).Single());
            }
        }

        [Fact]
        public void TheListShowsCodesPagesTheDaysAndSearchesByAirport()
        {
            using (var phone = new DeviceSession(server))
            {
                var tomorrow = phone.OpenTomorrowsFlights("Departures");
                // The day number is followed by a space, so for the 1st the check does not also
                // match a header starting "12 ".
                Assert.Contains("#textViewData \"" + DeviceSession.Tomorrow().Day + " ", tomorrow);
                Assert.Contains("Doha | 19:00 | QR128 |", tomorrow);

                phone.Run("tap Advanced search");
                phone.Run("type cityAuto LONDON HEATHROW - LHR");
                // The date is chosen as its entry in the spinner, in two-digit day, month and
                // year.
                phone.Run("pick dateSpinner " + DeviceSession.Tomorrow().ToString("dd/MM/yy"));
                var found = phone.Run("tap submitBtn");
                Assert.Contains("London Heathrow | 11:20 | BA583 |", Rows(found).Single());
                // Refreshing keeps the same search, still with only BA583.
                var again = phone.Run("refresh swipeRefreshLayout");
                Assert.Contains("London Heathrow | 11:20 | BA583 |", Rows(again).Single());
            }
        }

        [Fact]
        public void TheDetailShowsTheFlightAndTheTrackingDialogLinksToTransport()
        {
            using (var phone = new DeviceSession(server))
            {
                var detail = OpenTomorrows(phone, "Arrivals", "W64212");
                Assert.StartsWith("== FlightDetailActivity ==", detail);
                Assert.Contains("#flightDetailFlightCode \"W64212\"", detail);
                Assert.Contains("#leftIataCode \"BRI\"", detail);
                // Refreshing stays on the same flight.
                Assert.Contains("#flightDetailFlightCode \"W64212\"", phone.Run("refresh refresher"));

                var dialog = phone.Run("tap Track this flight");
                Assert.Contains("#title \"Flight tracking\"", dialog);
                // The tracking dialog's main button leads to the transport screen.
                var transport = phone.Run("tap mainButton");
                Assert.StartsWith("== TransportActivity ==", transport);
                Assert.Contains("Malpensa Express", transport);
            }
        }

        [Fact]
        public void ATrackedFlightIsKeptAndTheHomeShowsIt()
        {
            using (var phone = new DeviceSession(server))
            {
                OpenTomorrows(phone, "Departures", "QR128");
                // Taken before tracking, so Since >= since only matches the tracking this test
                // makes.
                var since = DateTime.UtcNow;
                Assert.Contains("#title \"Flight tracking\"", phone.Run("tap Track this flight"));
                Assert.Contains("#trackOutAiportText \"Stop tracking this flight\"", phone.Run("tap closeButton"));
                // The new tracking has a "gcm" recipient whose receiver is the tracking's owner.
                Assert.Contains(server.State.Trackings, t => t.Code == "QR128" && t.Since >= since && t.Recipients.Any(r => r.Type == "gcm" && r.Receiver == t.Owner));
                // tracked again after stopping: the phone is sent once
                phone.Run("tap Stop tracking this flight");
                since = DateTime.UtcNow;
                phone.Run("tap Track this flight");
                phone.Run("tap closeButton");
                // Both Single calls count: one tracking since the second time, and one recipient
                // on it.
                Assert.Single(server.State.Trackings.Single(t => t.Code == "QR128" && t.Since >= since).Recipients);

                phone.Run("back");
                var home = phone.Run("back");
                Assert.StartsWith("== HomeActivity ==", home);
                // the banner follows the stored flight, read from the phone's cache
                home = phone.WaitFor("#tv_home_flight_next", 5);
                Assert.Contains("#tv_home_flight_next \"Your next flight\"", home);
            }
        }

        [Fact]
        public void MyFlightsShowsATrackedFlightAndDeletesIt()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                phone.Run("tap Mario");
                Assert.Contains("| AZ7040 |", phone.Run("tap My flights"));
                phone.Run("back");

                OpenTomorrows(phone, "Arrivals", "W64212");
                phone.Run("tap Track this flight");
                phone.Run("tap closeButton");
                phone.Run("back");
                phone.Run("back");
                phone.Run("tap Mario");
                var mine = phone.Run("tap My flights");
                // The row's position in the list is used as the swipe index below.
                var row = Array.FindIndex(Rows(mine), r => r.Contains("| BARI | W64212 |"));
                Assert.True(row >= 0);
                Assert.Contains("| AZ7040 |", mine);

                // A left swipe shows that row's delete button.
                phone.Run("swipe iF_Flights " + row + " left");
                var left = phone.Run("tap iFI_deleteFlightContainer");
                Assert.DoesNotContain("W64212", left);
                Assert.Contains("| AZ7040 |", left);
                // Deleting also ends the tracking of user 1001 on the server.
                Assert.DoesNotContain(server.State.TrackedBy("1001"), t => t.Code == "W64212");
            }
        }

        [Fact]
        public void ACodeThatMatchesNoFlightFindsNone()
        {
            using (var phone = new DeviceSession(server))
            {
                Search(phone, "XX999");
                var none = phone.Run("enter XX999");
                Assert.StartsWith("== FlightsListActivity ==", none);
                Assert.Contains("#emptyListText \"No results found.\"", none);
                // No row is listed, only the empty message.
                Assert.Empty(Rows(none));
            }
        }

        [Fact]
        public void AnAdvancedSearchWithNoResultShowsNoResultsFound()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap FLIGHTS");
                phone.Run("tap Departures");
                phone.Run("tap Advanced search");
                phone.Run("type cityAuto LONDON HEATHROW - LHR");
                // A LHR search for flight AZ1 matches nothing; the screen must show the empty
                // message, not the app stopping.
                phone.Run("type flightNumberEd AZ1");
                var none = phone.Run("tap submitBtn");
                Assert.StartsWith("== FlightsListActivity ==", none);
                Assert.DoesNotContain("the app stopped", none);
                Assert.Contains("#emptyListText \"No results found.\"", none);
                Assert.Empty(Rows(none));
            }
        }

        [Fact]
        public void AFlightPushForAnUnknownFlightBringsTheHomeWithTheError()
        {
            using (var phone = new DeviceSession(server))
            {
                // A push naming a flight id the server does not have; opening it lands on the home
                // with an error dialog.
                phone.Run("push {\"aps\":{\"alert\":\"Gate changed\",\"flightId\":\"991299001\"}}");
                var home = phone.Run("notification 0");
                Assert.StartsWith("== HomeActivity ==", home);
                Assert.Contains("#dlg_message \"Unable to load the flight details. Please try again later.\"", home);
            }
        }

        [Fact]
        public void TrackingAFlightAlreadyTrackedIsRefused()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                phone.Run("tap Mario");
                phone.Run("tap My flights");
                // AZ7040 is already in this user's flights, so tracking it again is refused.
                Assert.Contains("#flightDetailFlightCode \"AZ7040\"", phone.Run("tap AZ7040"));
                var refused = phone.Run("tap Track this flight");
                Assert.Contains("You are already tracking this flight.", refused);
            }
        }
    }
}
