/*
 * Calls the app's controllers directly, through their SharedInstance, against the shared
 * AppServer, and checks each result's Error flag and Value. The constructor calls FreshDevice, so
 * each test starts from a fresh device. The offline tests stop the server and start it again in
 * finally. One of them expects a default menu; the other expects the airlines it loaded before the
 * stop.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using BrateFen.Services.HomeServices;
using BrateFen.Services.PropertiesServices;
using Xunit;

namespace BrateFen.Tests
{
    // The start's service calls, through the app's own controllers, against the replacement server.
    [Collection("app")]
    public class ServiceLayerTests
    {
        readonly AppServer server;

        public ServiceLayerTests(AppServer server)
        {
            this.server = server;
            // xUnit makes a new instance for each test, so this runs before every test.
            server.FreshDevice();
        }

        static IEnumerable<string> Codes(IEnumerable<HomeMenuItem> items)
        {
            // Flattens the menu tree depth first, each item before its sub-items, and treats a
            // null SubMenuItems as empty: A with children B and C gives A, B, C.
            return items.SelectMany(i => new[] { i.Code }.Concat(Codes(i.SubMenuItems ?? new List<HomeMenuItem>())));
        }

        [Fact]
        public async Task EachAirportHasItsOwnMenu()
        {
            var mxp = await ControlHome.SharedInstance.GetMenu("MXP");
            var lin = await ControlHome.SharedInstance.GetMenu("LIN");

            Assert.False(mxp.Error);
            Assert.False(lin.Error);
            // Flights is the first item of Malpensa's menu.
            Assert.Equal("Flights", mxp.Value[0].Title);
            Assert.Contains("TRANSPORT_MALPENSA_EXPRESS", Codes(mxp.Value));
            Assert.DoesNotContain("TRANSPORT_MALPENSA_EXPRESS", Codes(lin.Value));
            Assert.Contains("MAP_LIN", Codes(lin.Value));
        }

        [Fact]
        public async Task CountriesComeWithItalyFirst()
        {
            var countries = await ControlProperties.SharedInstance.GetCountries();

            Assert.False(countries.Error);
            // Italy heads the list; the check on the count shows the rest of the countries came
            // too.
            Assert.Equal("IT", countries.Value[0].Code);
            Assert.True(countries.Value.Count > 10);
        }

        [Fact]
        public async Task AirportsAndAirlinesDependOnTheAirport()
        {
            var mxp = await ControlAirports.SharedInstance.getAirports("MXP");
            var lin = await ControlAirports.SharedInstance.getAirports("LIN");
            Assert.False(mxp.Error);
            Assert.NotEmpty(mxp.Value);
            // NotEqual compares the codes as ordered sequences, so the same codes in a different
            // order would also pass.
            Assert.NotEqual(mxp.Value.Select(a => a.code), lin.Value.Select(a => a.code));

            var mxpAirlines = await ControlFlight.SharedInstance.LoadAirlines("MXP");
            var linAirlines = await ControlFlight.SharedInstance.LoadAirlines("LIN");
            Assert.False(mxpAirlines.Error);
            Assert.NotEmpty(mxpAirlines.Value);
            Assert.NotEqual(mxpAirlines.Value.Select(a => a.Code), linAirlines.Value.Select(a => a.Code));
        }

        [Fact]
        public async Task ServerOutOfReachGivesTheDefaultMenuAndAnError()
        {
            server.Stop();
            try
            {
                var menu = await ControlHome.SharedInstance.GetMenu("MXP");
                Assert.True(menu.Error);
                // Even with Error set, Value holds the built-in default menu, compared code by
                // code in order.
                Assert.Equal(ControlHome.SharedInstance.defaultMenu().Select(i => i.Code), menu.Value.Select(i => i.Code));

                var airports = await ControlAirports.SharedInstance.getAirports("LIN");
                Assert.True(airports.Error);
                // The failure carries the app's generic error text in MessageError.
                Assert.Equal(AppResources.Strings.ERR_GENERIC, airports.MessageError);
            }
            finally
            {
                server.Start();
            }
        }

        [Fact]
        public async Task ServerOutOfReachFallsBackOnWhatWasLoaded()
        {
            // Loaded while the server is reachable, so there is something to fall back on once it
            // is stopped.
            var loaded = await ControlFlight.SharedInstance.LoadAirlines("LIN");
            Assert.False(loaded.Error);
            server.Stop();
            try
            {
                // the airlines are kept for three days: offline, the app still has them
                var offline = await ControlFlight.SharedInstance.LoadAirlines("LIN");
                Assert.False(offline.Error);
                // The same airline codes come back, in the same order, without a server.
                Assert.Equal(loaded.Value.Select(a => a.Code), offline.Value.Select(a => a.Code));
            }
            finally
            {
                server.Start();
            }
        }
    }
}
