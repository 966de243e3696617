using System.Globalization;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of following flights: tracking (subscribe, suspend), the profile's "My flights" and the gates' targets of the
    // indoor map. What is tracked is kept in ServerState, seeded from data/tracking.json.
    public static partial class ReplacementServer
    {
        // An owner follows at most this many flights that are not over yet (error 4000).
        const int MaxTrackedFlights = 10;

        static void MapFlightRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapPost("/tracking/subscribe/{lang}/{airport}", TrackingSubscribe);
            middleware.MapPost("/tracking/suspend/{lang}/{airport}", TrackingSuspend);
            middleware.MapPost("/tracking/suspend-v2/{lang}/{airport}", TrackingSuspendV2);
            middleware.MapGet("/user-info/my-flights/{lang}/{airport}", MyFlights);
            middleware.MapPost("/user-info/my-flights/delete/{lang}/{airport}", DeleteMyFlight);

            // The airports' own site: the gates and their targets in the indoor map.
            app.MapGet("/service/afm/api/v1/{airport}/gate/list", GateList);

            SeedTracking(app.Services.GetRequiredService<ServerData>(), app.Services.GetRequiredService<ServerState>());
        }

        // data/tracking.json: each user's flights (airport, type, code and the day from today) tracked from the start.
        static void SeedTracking(ServerData data, ServerState state)
        {
            var now = RomeNow();
            var schedule = data.Read("schedule.json");
            foreach (var user in data.Read("tracking.json").AsArray())
                foreach (var t in user["flights"].AsArray())
                {
                    var f = FlightsOfDay(schedule, (string)t["airport"], now.Date.AddDays((int)t["day"]), now)
                        .FirstOrDefault(r => r.Type == (string)t["type"] && r.Code == (string)t["code"]);
                    if (f != null)
                        state.AddTracking(Tracking((string)user["userId"], f, new List<TrackingRecipient>()));
                }
        }

        static FlightTracking Tracking(string owner, FlightRow f, List<TrackingRecipient> recipients) => new FlightTracking
        {
            Owner = owner,
            FlightId = f.Id,
            Airport = f.Airport,
            Type = f.Type,
            Code = f.Code,
            Recipients = recipients,
            Since = DateTime.UtcNow,
        };

        // An owner's tracked flights on their days, as the schedule has them now.
        static List<FlightRow> TrackedFlights(ServerState state, JsonNode schedule, string owner, DateTime now) =>
            state.TrackedBy(owner).Select(t => FlightById(schedule, t.FlightId, now)).Where(f => f != null).ToList();

        static HashSet<int> TrackedIds(ServerState state, string owner) =>
            new HashSet<int>(state.TrackedBy(owner).Select(t => t.FlightId));

        // ---- tracking ----

        // A TrackingRequest {flightId, userId, recipients: [{type: gcm|push|mail, receiver}]}: its flight, its recipients and
        // its owner: the userId (a user's id, or the phone's push token when nobody is logged in), else the token's user,
        // else the first push recipient.
        static async Task<(FlightRow flight, string owner, List<TrackingRecipient> recipients, IResult error)> ReadTracking(
            string airport, HttpRequest req, ServerData data, ServerState state)
        {
            if (Airport(airport) == null)
                return (null, null, null, UnknownAirport(airport));
            var (body, error) = await ReadBody(req);
            if (error != null)
                return (null, null, null, error);

            var flightId = Str(body, "flightId");
            if (flightId == null)
                return (null, null, null, Error("ERR_FLIGHT_ID_MISSING", "flightId is missing"));
            var f = int.TryParse(flightId, NumberStyles.None, CultureInfo.InvariantCulture, out var id) ? FlightById(data.Read("schedule.json"), id, RomeNow()) : null;
            if (f == null)
                return (null, null, null, Error("ERR_FLIGHT_NOT_FOUND", "No flight " + flightId));

            var recipients = (body["recipients"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                .Where(r => Str(r, "type") != null && Str(r, "receiver") != null)
                .Select(r => new TrackingRecipient { Type = Str(r, "type").ToLowerInvariant(), Receiver = Str(r, "receiver") })
                .ToList();
            var owner = Str(body, "userId") ?? state.UserIdOf(req)
                ?? recipients.FirstOrDefault(r => r.Type == "gcm" || r.Type == "push")?.Receiver;
            if (owner == null)
                return (null, null, null, Error("ERR_USER_MISSING", "Neither userId nor a push recipient"));
            return (f, owner, recipients, null);
        }

        static JsonObject TrackingResult(FlightRow f, string what) => new JsonObject
        {
            ["result"] = new JsonObject { ["status"] = "OK", ["message"] = f.Code + " " + Stamp(f.Sched) + ": " + what },
        };

        // POST /tracking/subscribe/{lang}/{airport} TrackingRequest -> TrackingResponse {result: {status, message}}.
        // Errors: 4005 the owner already tracks the flight, 4000 the owner tracks too many; a flight gone or cancelled can't be tracked.
        static async Task<IResult> TrackingSubscribe(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var (f, owner, recipients, error) = await ReadTracking(airport, req, data, state);
            if (error != null)
                return error;
            var now = RomeNow();
            if (f.Cancelled || f.Happened(now))
                return Error("ERR_FLIGHT_NOT_TRACEABLE", "Flight " + f.Code + " can no longer be tracked");
            if (TrackedFlights(state, data.Read("schedule.json"), owner, now).Count(x => !x.Completed(now)) >= MaxTrackedFlights)
                return Error("4000", "At most " + MaxTrackedFlights + " flights are tracked");
            if (!state.AddTracking(Tracking(owner, f, recipients)))
                return Error("4005", "Flight " + f.Code + " is already tracked");
            return Json(TrackingResult(f, "tracking active"));
        }

        // POST /tracking/suspend/{lang}/{airport} TrackingRequest -> TrackingResponse {result: {status, message}}.
        static Task<IResult> TrackingSuspend(string lang, string airport, HttpRequest req, ServerData data, ServerState state) =>
            Suspend(airport, req, data, state, f => Json(TrackingResult(f, "tracking suspended")));

        // POST /tracking/suspend-v2/{lang}/{airport} TrackingRequest -> GenericResponse {status}.
        static Task<IResult> TrackingSuspendV2(string lang, string airport, HttpRequest req, ServerData data, ServerState state) =>
            Suspend(airport, req, data, state, f => Json(new JsonObject { ["status"] = "OK" }));

        static async Task<IResult> Suspend(string airport, HttpRequest req, ServerData data, ServerState state, Func<FlightRow, IResult> answer)
        {
            var (f, owner, _, error) = await ReadTracking(airport, req, data, state);
            if (error != null)
                return error;
            if (!state.RemoveTracking(owner, f.Id))
                return Error("ERR_FLIGHT_NOT_TRACKED", "Flight " + f.Code + " is not tracked");
            return answer(f);
        }

        // ---- my flights ----

        // GET /user-info/my-flights/{lang}/{airport}?userId= -> {"myflights": {active: [MyFlight], history: [MyFlight]}}:
        // the owner's tracked flights at both airports; active (by time) until the flight is over, then history (latest first).
        static IResult MyFlights(string lang, string airport, string userId, HttpRequest req, ServerData data, ServerState state)
        {
            if (Airport(airport) == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var owner = string.IsNullOrWhiteSpace(userId) ? state.UserIdOf(req) : userId.Trim();
            if (owner == null)
                return Error("ERR_USER_MISSING", "userId is missing");

            var now = RomeNow();
            var schedule = data.Read("schedule.json");
            var airports = data.Read("airports.json");
            var trackings = state.TrackedBy(owner).ToDictionary(t => t.FlightId);
            var flights = TrackedFlights(state, schedule, owner, now);
            JsonArray list(IEnumerable<FlightRow> rows) => new JsonArray(rows.Select(f => (JsonNode)new JsonObject
            {
                ["flightId"] = f.Id,
                ["trackingId"] = trackings[f.Id].Id,
                ["code"] = f.Code,
                ["schedairport"] = f.Airport,
                ["airport"] = AirportName(airports, f.Other, lang),
                ["terminal"] = f.Terminal,
                ["schedule"] = Stamp(f.Sched),
                ["trackingState"] = f.Completed(now) ? "COMPLETED" : "ACTIVE",
                ["flightType"] = f.Type,
                ["userId"] = owner,
                ["pdfUrl"] = null,
            }).ToArray());

            return Json(new JsonObject
            {
                ["myflights"] = new JsonObject
                {
                    ["active"] = list(flights.Where(f => !f.Completed(now)).OrderBy(f => f.Sched)),
                    ["history"] = list(flights.Where(f => f.Completed(now)).OrderByDescending(f => f.Sched)),
                },
            });
        }

        // POST /user-info/my-flights/delete/{lang}/{airport} DeleteMyFlightRequest {flightId, userId, trackingState}
        // -> {"result": {"status": "OK"}}: the flight leaves the owner's flights (an active one is no longer tracked).
        static async Task<IResult> DeleteMyFlight(string lang, string airport, HttpRequest req, ServerState state)
        {
            if (Airport(airport) == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var owner = Str(body, "userId") ?? state.UserIdOf(req);
            if (owner == null)
                return Error("ERR_USER_MISSING", "userId is missing");
            var flightId = Str(body, "flightId");
            if (!int.TryParse(flightId, NumberStyles.None, CultureInfo.InvariantCulture, out var id) || !state.RemoveTracking(owner, id))
                return Error("ERR_FLIGHT_NOT_TRACKED", "Flight " + flightId + " is not among the user's flights");
            return Json(new JsonObject { ["result"] = new JsonObject { ["status"] = "OK" } });
        }

        // ---- gates ----

        // GET /service/afm/api/v1/{airport}/gate/list -> GateNorvaLinResponse {"gates": [{gateId, neoId}]}: the gates of the
        // airport and their targets in the indoor map (data/gates.json, beside the venues and beacons).
        static IResult GateList(string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var gates = new JsonArray();
            foreach (var g in data.Read("gates.json")[apt].AsArray())
                gates.Add(new JsonObject { ["gateId"] = (string)g["gateId"], ["neoId"] = (long)g["neoId"] });
            return Json(new JsonObject { ["gates"] = gates });
        }
    }

    // A recipient of a tracked flight's news: a push token (gcm, push) or a mail address (mail).
    public class TrackingRecipient
    {
        public string Type;
        public string Receiver;
    }

    // A flight followed by its owner: a user (by id) or, when nobody is logged in, a phone (by its push token).
    public class FlightTracking
    {
        public int Id;
        public string Owner;
        public int FlightId;
        public string Airport, Type, Code;
        public List<TrackingRecipient> Recipients;
        public DateTime Since;
    }

    public partial class ServerState
    {
        readonly List<FlightTracking> trackings = new List<FlightTracking>();
        int lastTrackingId;

        // Every tracking, in the order made.
        public List<FlightTracking> Trackings
        {
            get { lock (trackings) return trackings.ToList(); }
        }

        // The trackings of an owner (a user id or a push token); none for no owner.
        public List<FlightTracking> TrackedBy(string owner)
        {
            lock (trackings)
                return trackings.Where(t => owner != null && t.Owner == owner).ToList();
        }

        // Adds the tracking, with its id, unless its owner already tracks the flight.
        public bool AddTracking(FlightTracking tracking)
        {
            lock (trackings)
            {
                if (trackings.Any(t => t.Owner == tracking.Owner && t.FlightId == tracking.FlightId))
                    return false;
                tracking.Id = ++lastTrackingId;
                trackings.Add(tracking);
                return true;
            }
        }

        public bool RemoveTracking(string owner, int flightId)
        {
            lock (trackings)
                return trackings.RemoveAll(t => t.Owner == owner && t.FlightId == flightId) > 0;
        }
    }
}
