/*
 * Serves the home screen's HTTP routes from JSON files read through ServerData and from in-memory
 * ServerState: editorial pages, app ratings, the quick menu, flight lists and details, the day
 * schedule, and two indoor-positioning routes mapped at the root. Flights are not stored as
 * records but rebuilt on each request by laying a schedule.json entry on a day, taking that day's
 * delay from the entry's repeating delays pattern and deriving its status from the current Rome
 * time, so a flight id (yyMMdd times 1000, plus an airport and type base, plus the entry's index)
 * leads back to the same entry. Request bodies go through ReadBody and Str, which turn blank or
 * absent fields into null before each handler checks them and answers through Error or Json. The
 * positioning routes check the FensaRioAuth header against the venues' app keys, then turn each
 * beacon's RSSI into a distance and return a weighted centroid on the map whose beacons weigh
 * most.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes the home screen and its links call: editorial pages, rating the app, the quick menu, the flights
    // (lists, detail, day schedule) and the indoor-location (LabsFollow) server.
    public static partial class ReplacementServer
    {
        static void MapHomeLinkRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapGet("/page/{lang}/{airport}/{page}", Page);
            middleware.MapPost("/rate-app/{lang}/{airport}", RateApp);
            middleware.MapPost("/quick-menu/{lang}/{airport}", QuickMenu);
            middleware.MapGet("/flights/{lang}/{airport}", FlightsGet);
            middleware.MapPost("/flights/{lang}/{airport}", FlightsPost);
            middleware.MapGet("/flightDetails/{lang}/{airport}", FlightDetails);
            middleware.MapGet("/{lang}/{airport}/flights/scheduled", FlightsScheduled);

            // The indoor-location server: the app's address for it has no path, so its routes are at the root.
            app.MapGet("/locate/fences", Fences);
            app.MapPost("/locate/blescan", BleScan);
        }

        // ---- request values ----

        // The JSON object of a request's body; an empty body is an empty object.
        static async Task<(JsonObject body, IResult error)> ReadBody(HttpRequest req)
        {
            var text = await new StreamReader(req.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
                return (new JsonObject(), null);
            try
            {
                if (JsonNode.Parse(text) is JsonObject o)
                    return (o, null);
            }
            catch (JsonException)
            {
            }
            return (null, Error("ERR_REQUEST", "The body is not a JSON object"));
        }

        // A field's text, trimmed; null when missing or empty.
        static string Str(JsonNode node, string name)
        {
            var value = (node?[name] as JsonValue)?.ToString().Trim();
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static double? Number(JsonNode node, string name) =>
            double.TryParse(Str(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;

        static string Stamp(DateTime d) => d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);

        static string MilanAirportName(string airport) => airport == "MXP" ? "Milano Malpensa" : "Milano Linate";

        // ---- editorial pages ----

        // GET /page/{lang}/{airport}/{page} -> GenericPage {code, title, image, text (HTML), callToAction {title, color, flow {type, value}}}
        // from data/pages.json: the page's variant for the airport, in the language. Flow types: URL (an address),
        // GENERIC_PAGE (a sea://page/... link), APP (an in-app flow: SIGN_UP, VMP_SIGN_UP, GATE_APP).
        static IResult Page(string lang, string airport, string page, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);

            var entry = data.Read("pages.json").AsObject()
                .FirstOrDefault(p => string.Equals(p.Key, page?.Trim(), StringComparison.OrdinalIgnoreCase));
            var content = entry.Value?[apt];
            if (content == null)
                return Error("ERR_PAGE_NOT_FOUND", "Unknown page " + page + " at " + apt);

            JsonObject callToAction = null;
            if (content["callToAction"] is JsonObject c)
                callToAction = new JsonObject
                {
                    ["title"] = Text(c["title"], lang),
                    ["color"] = (string)c["color"],
                    ["flow"] = new JsonObject
                    {
                        ["type"] = (string)c["flow"]["type"],
                        ["value"] = Address((string)c["flow"]["value"], req, lang, apt),
                    },
                };
            return Json(new JsonObject
            {
                ["code"] = entry.Key,
                ["title"] = Text(content["title"], lang),
                ["image"] = Address((string)content["image"], req, lang, apt),
                ["text"] = Text(content["text"], lang),
                ["callToAction"] = callToAction,
            });
        }

        // ---- rate the app ----

        // POST /rate-app/{lang}/{airport} {response: Y|N, userId, email, message} -> {"status": "OK"}; the rating is kept.
        static async Task<IResult> RateApp(string lang, string airport, HttpRequest req, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;

            var response = Str(body, "response")?.ToUpperInvariant();
            if (response == null)
                return Error("ERR_RATE_RESPONSE_MISSING", "response is missing: Y or N");
            if (response != "Y" && response != "N")
                return Error("ERR_RATE_RESPONSE", "response must be Y or N, not " + Str(body, "response"));
            var email = Str(body, "email");
            if (email != null && !IsEmail(email))
                return Error("ERR_EMAIL_NOT_VALID", "Not an email address: " + email);
            var message = Str(body, "message");
            if (message != null && message.Length > 2000)
                return Error("ERR_RATE_MESSAGE", "The message is longer than 2000 characters");

            state.AddRating(new AppRating
            {
                UserId = Str(body, "userId") ?? state.UserIdOf(req),
                Email = email,
                Liked = response == "Y",
                Message = message,
                Lang = Lang(lang),
                Airport = apt,
                At = DateTime.UtcNow,
            });
            return Json(new JsonObject { ["status"] = "OK" });
        }

        static bool IsEmail(string s)
        {
            var at = s.IndexOf('@');
            return at > 0 && at == s.LastIndexOf('@') && s.IndexOf('.', at) > at + 1 && !s.EndsWith(".") && !s.Contains(' ');
        }

        // ---- quick menu ----

        // POST /quick-menu/{lang}/{airport} {userId} (or the token's user) -> QuickMenu {trackedFlights, chatMsgs, purchases}
        static async Task<IResult> QuickMenu(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            return Json(QuickMenuOf(data, state, req, Lang(lang), apt, Str(body, "userId") ?? state.UserIdOf(req)));
        }

        // The user's tracked flights (both airports, by time), unread chat messages and active purchases at the airport.
        // An unknown user (the app sends the device's push token when nobody is logged in) has none.
        static JsonObject QuickMenuOf(ServerData data, ServerState state, HttpRequest req, string lang, string airport, string userId)
        {
            var now = RomeNow();
            var schedule = data.Read("schedule.json");
            var airports = data.Read("airports.json");
            var user = userId == null ? null : data.Read("tracking.json").AsArray().FirstOrDefault(u => (string)u["userId"] == userId);

            var flights = new JsonArray();
            foreach (var f in TrackedFlights(state, schedule, userId, now).OrderBy(f => f.Sched))
                flights.Add(new JsonObject
                {
                    ["userId"] = userId,
                    ["trackingState"] = f.Completed(now) ? "COMPLETED" : "ACTIVE",
                    ["flightId"] = f.Id,
                    ["code"] = f.Code,
                    ["flightType"] = f.Type,
                    ["schedAirport"] = f.Airport,
                    ["terminal"] = f.Terminal,
                    ["airport"] = AirportName(airports, f.Other, lang),
                    ["schedule"] = Stamp(f.Sched),
                    ["status"] = Text(schedule["statuses"][f.StatusCode], lang),
                    ["statusCode"] = f.StatusCode,
                });

            var purchaser = userId == null ? null : FindPurchaser(data, userId, null);
            return new JsonObject
            {
                ["trackedFlights"] = flights,
                ["chatMsgs"] = user?["chatMsgs"] == null ? 0 : (int)user["chatMsgs"],
                ["purchases"] = purchaser == null ? 0 : UserPurchases(purchaser, airport, lang, req).active.Count,
            };
        }

        // ---- flights ----

        // A flight of the schedule (data/schedule.json) laid on a day. Times are the airports' local times;
        // Sched and Estimate are at the Milan airport (departure for D, arrival for A).
        class FlightRow
        {
            public int Id;
            public string Airport, Type, Code, AirlineCode, Other, Via, Terminal;
            public JsonNode Entry;
            public DateTime Day, Sched;
            public int Minutes, Delay;
            public bool Cancelled;
            public string StatusCode;

            public DateTime Estimate => Sched.AddMinutes(Delay);

            // Departed (D) or landed (A) at the Milan airport.
            public bool Happened(DateTime now) => !Cancelled && now >= Estimate;

            // The flight is over: landed at its destination, or cancelled.
            public bool Completed(DateTime now) =>
                Cancelled || now >= (Type == "D" ? Estimate.AddMinutes(Minutes) : Estimate.AddMinutes(15));
        }

        // Ids: yyMMdd of the day, then the flight's place in the schedule (MXP departures from 0, MXP arrivals from 250,
        // LIN departures from 500, LIN arrivals from 750): the same flight on the same day has the same id.
        static int FlightBase(string airport, string type) => (airport == "MXP" ? 0 : 500) + (type == "D" ? 0 : 250);

        static int FlightId(DateTime day, string airport, string type, int index) =>
            int.Parse(day.ToString("yyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) * 1000 + FlightBase(airport, type) + index;

        static List<FlightRow> FlightsOfDay(JsonNode schedule, string airport, DateTime day, DateTime now)
        {
            var list = new List<FlightRow>();
            if (schedule[airport] == null)
                return list;
            foreach (var type in new[] { "D", "A" })
            {
                var entries = schedule[airport][type == "D" ? "departures" : "arrivals"].AsArray();
                for (var i = 0; i < entries.Count; i++)
                    list.Add(Flight(entries[i], airport, type, day, i, now));
            }
            return list;
        }

        static FlightRow FlightById(JsonNode schedule, int id, DateTime now)
        {
            if (!DateTime.TryParseExact((id / 1000).ToString("000000", CultureInfo.InvariantCulture), "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                return null;
            var rest = id % 1000;
            var airport = rest < 500 ? "MXP" : "LIN";
            var type = rest % 500 < 250 ? "D" : "A";
            var entries = schedule[airport][type == "D" ? "departures" : "arrivals"].AsArray();
            var index = rest % 250;
            return index < entries.Count ? Flight(entries[index], airport, type, day, index, now) : null;
        }

        // The day's delay comes from the flight's "delays" pattern (minutes; -1: cancelled that day); the status from
        // the time now against the estimate.
        static FlightRow Flight(JsonNode e, string airport, string type, DateTime day, int index, DateTime now)
        {
            var delays = e["delays"].AsArray();
            var delay = (int)delays[(int)(day - new DateTime(2000, 1, 1)).TotalDays % delays.Count];
            var f = new FlightRow
            {
                Id = FlightId(day, airport, type, index),
                Airport = airport,
                Type = type,
                Code = (string)e["code"],
                AirlineCode = (string)e["airline"],
                Other = (string)e[type == "D" ? "to" : "from"],
                Via = (string)e["via"],
                Terminal = (string)e["terminal"],
                Entry = e,
                Day = day,
                Sched = day.Add(TimeSpan.Parse((string)e["time"], CultureInfo.InvariantCulture)),
                Minutes = (int)e["minutes"],
                Delay = Math.Max(0, delay),
                Cancelled = delay < 0,
            };

            var est = f.Estimate;
            var soon = est - now <= TimeSpan.FromHours(3);
            if (f.Cancelled)
                f.StatusCode = "CNL";
            else if (type == "D")
                f.StatusCode = now >= est ? "DEP"
                    : now >= est.AddMinutes(-15) ? "GCL"
                    : now >= est.AddMinutes(-25) ? "LCL"
                    : now >= est.AddMinutes(-45) ? "BRD"
                    : now >= est.AddMinutes(-75) ? "GTO"
                    : f.Delay > 0 ? "DEL" : soon ? "ONT" : "SCH";
            else
                f.StatusCode = now >= est.AddMinutes(15) ? "ARR"
                    : now >= est ? "LND"
                    : now >= est.AddMinutes(-20) ? "APP"
                    : now >= est.AddMinutes(-f.Minutes) ? "AIR"
                    : f.Delay > 0 ? "DEL" : soon ? "ONT" : "SCH";
            return f;
        }

        static string AirportName(JsonNode airports, string code, string lang)
        {
            if (code == null)
                return null;
            if (code == "MXP" || code == "LIN")
                return MilanAirportName(code);
            var a = airports.AsArray().FirstOrDefault(x => (string)x["code"] == code);
            return a == null ? code : Text(a["name"], lang);
        }

        static JsonNode AirportData(JsonNode airports, string code) =>
            airports.AsArray().FirstOrDefault(x => (string)x["code"] == code);

        static string AirportZone(JsonNode airports, string code) =>
            code == "MXP" || code == "LIN" ? "Europe/Rome" : (string)AirportData(airports, code)?["tz"] ?? "Europe/Rome";

        // A time at the airports (Europe/Rome) as the clock shows it in another zone.
        static DateTime AtZone(DateTime rome, string zone)
        {
            if (zone == "Europe/Rome")
                return rome;
            try
            {
                var utc = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(rome, DateTimeKind.Unspecified), TimeZoneInfo.FindSystemTimeZoneById("Europe/Rome"));
                return TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById(zone));
            }
            catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException || ex is ArgumentException)
            {
                return rome;
            }
        }

        // The flights' list item (Flight): the other airport's name, the time at the Milan airport, the status.
        static JsonObject FlightItem(FlightRow f, JsonNode schedule, JsonNode airports, string lang, HashSet<int> tracked) => new JsonObject
        {
            ["id"] = f.Id.ToString(CultureInfo.InvariantCulture),
            ["airport"] = AirportName(airports, f.Other, lang),
            ["via"] = AirportName(airports, f.Via, lang) ?? "",
            ["code"] = f.Code,
            ["codeStatus"] = f.StatusCode,
            ["schedule"] = Stamp(f.Sched),
            ["status"] = Text(schedule["statuses"][f.StatusCode], lang),
            ["terminal"] = f.Terminal,
            ["schedairport"] = f.Airport,
            ["type"] = f.Type,
            ["isTracked"] = tracked.Contains(f.Id),
        };

        // GET /flights/{lang}/{airport}?from=&to=[&code=][&handler=][&airline=][&userId=]
        static IResult FlightsGet(string lang, string airport, string from, string to, string code, string handler, string airline, string userId,
            HttpRequest req, ServerData data, ServerState state) =>
            FlightList(lang, airport, from, to, code, handler, airline, userId ?? state.UserIdOf(req), data, state);

        // POST /flights/{lang}/{airport} FlightsPostRequest {from, to, code, handler, airline, userId}
        static async Task<IResult> FlightsPost(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            return FlightList(lang, airport, Str(body, "from"), Str(body, "to"), Str(body, "code"), Str(body, "handler"), Str(body, "airline"),
                Str(body, "userId") ?? state.UserIdOf(req), data, state);
        }

        // -> {"flights": [{date: yyyy-MM-dd, arrivals: [Flight], departures: [Flight]}]}: one entry per day of the range
        // that has flights. A flight is in when its scheduled or estimated time is in the range (times "yyyy-MM-ddTHH:mm",
        // Europe/Rome; from defaults to now, to to the end of from's day), its code contains code (spaces and case aside),
        // the other airport or the stop is handler, and its airline's code is airline or its name contains it.
        static IResult FlightList(string lang, string airport, string from, string to, string code, string handler, string airline, string userId, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var now = RomeNow();

            DateTime start = now, end;
            if (from != null && !ParseTime(from, false, out start))
                return Error("ERR_DATE", "from is not a date yyyy-MM-ddTHH:mm: " + from);
            if (to == null)
                end = start.Date.AddDays(1).AddMinutes(-1);
            else if (!ParseTime(to, true, out end))
                return Error("ERR_DATE", "to is not a date yyyy-MM-ddTHH:mm: " + to);
            if (end < start)
                return Error("ERR_DATE", "to is before from");
            if ((end.Date - start.Date).TotalDays > 31)
                return Error("ERR_DATE", "The range is longer than 31 days");

            var schedule = data.Read("schedule.json");
            var airports = data.Read("airports.json");
            var airlines = data.Read("airlines.json").AsArray();
            var tracked = TrackedIds(state, userId);
            string plain(string s) => s?.Replace(" ", "").ToUpperInvariant();
            bool matches(FlightRow f)
            {
                if (code != null && !plain(f.Code).Contains(plain(code)))
                    return false;
                if (handler != null && !string.Equals(f.Other, handler, StringComparison.OrdinalIgnoreCase) && !string.Equals(f.Via, handler, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (airline != null && !string.Equals(f.AirlineCode, airline, StringComparison.OrdinalIgnoreCase))
                {
                    var name = (string)airlines.FirstOrDefault(a => (string)a["code"] == f.AirlineCode)?["name"];
                    if (name == null || name.IndexOf(airline, StringComparison.OrdinalIgnoreCase) < 0)
                        return false;
                }
                return true;
            }
            bool inRange(DateTime t) => t >= start && t <= end;

            var days = new JsonArray();
            for (var day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                var rows = FlightsOfDay(schedule, apt, day, now)
                    .Where(f => (inRange(f.Sched) || (!f.Cancelled && inRange(f.Estimate))) && matches(f))
                    .OrderBy(f => f.Sched).ThenBy(f => f.Code)
                    .ToList();
                if (rows.Count == 0)
                    continue;
                var arrivals = new JsonArray();
                var departures = new JsonArray();
                foreach (var f in rows)
                    (f.Type == "D" ? departures : arrivals).Add(FlightItem(f, schedule, airports, lang, tracked));
                days.Add(new JsonObject
                {
                    ["date"] = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    ["arrivals"] = arrivals,
                    ["departures"] = departures,
                });
            }
            return Json(new JsonObject { ["flights"] = days });
        }

        static bool ParseTime(string s, bool endOfDay, out DateTime time)
        {
            if (DateTime.TryParseExact(s, new[] { "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return true;
            if (DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                if (endOfDay)
                    time = time.AddDays(1).AddMinutes(-1);
                return true;
            }
            return false;
        }

        // GET /flightDetails/{lang}/{airport}?flightId=[&userId=] -> {"flightDetails": FlightDetail}
        static IResult FlightDetails(string lang, string airport, string flightId, string userId, HttpRequest req, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            if (string.IsNullOrWhiteSpace(flightId))
                return Error("ERR_FLIGHT_ID_MISSING", "flightId is missing");

            var now = RomeNow();
            var schedule = data.Read("schedule.json");
            var f = int.TryParse(flightId.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out var id) ? FlightById(schedule, id, now) : null;
            if (f == null || f.Airport != apt)
                return Error("ERR_FLIGHT_NOT_FOUND", "No flight " + flightId + " at " + apt);

            var airports = data.Read("airports.json");
            var e = f.Entry;
            var departs = f.Type == "D";
            var depCode = departs ? f.Airport : f.Other;
            var arrCode = departs ? f.Other : f.Airport;
            var depZone = AirportZone(airports, depCode);
            var arrZone = AirportZone(airports, arrCode);
            // Departure and arrival times, each in its airport's zone.
            var schedDep = departs ? f.Sched : AtZone(f.Sched.AddMinutes(-f.Minutes), depZone);
            var schedArr = departs ? AtZone(f.Sched.AddMinutes(f.Minutes), arrZone) : f.Sched;
            var estDep = departs ? f.Estimate : AtZone(f.Estimate.AddMinutes(-f.Minutes), depZone);
            var estArr = departs ? AtZone(f.Estimate.AddMinutes(f.Minutes), arrZone) : f.Estimate;
            var tookOff = !f.Cancelled && now >= (departs ? f.Estimate : f.Estimate.AddMinutes(-f.Minutes));
            var landed = !f.Cancelled && now >= (departs ? f.Estimate.AddMinutes(f.Minutes) : f.Estimate);

            // Traffic: L (long haul) over I (international) over D (domestic), from the other airport and the stop.
            var traffic = new[] { f.Other, f.Via }.Where(c => c != null)
                .Select(c => (string)AirportData(airports, c)?["traffic"] ?? "I")
                .OrderBy(t => "LID".IndexOf(t)).First();

            string timeToGate = null;
            var gate = departs ? (string)e["gate"] : null;
            var walk = gate == null ? null : schedule[f.Airport]["walk"]?[gate.Substring(0, 1)];
            if (walk != null)
                timeToGate = string.Format(CultureInfo.InvariantCulture, Text(schedule["timeToGate"], lang), gate, (int)walk);

            var weather = CurrentWeather(data, req, lang, f.Airport);
            var airlineName = (string)data.Read("airlines.json").AsArray().FirstOrDefault(a => (string)a["code"] == f.AirlineCode)?["name"] ?? f.AirlineCode;
            var hours = f.Minutes / 60;

            return Json(new JsonObject
            {
                ["flightDetails"] = new JsonObject
                {
                    ["id"] = f.Id.ToString(CultureInfo.InvariantCulture),
                    ["code"] = f.Code,
                    ["schedairport"] = f.Airport,
                    ["terminal"] = f.Terminal,
                    ["airlineCode"] = f.AirlineCode,
                    ["airline"] = airlineName,
                    ["aircraft"] = (string)e["aircraft"],
                    ["provenance"] = AirportName(airports, depCode, lang),
                    ["provenanceCode"] = depCode,
                    ["destination"] = AirportName(airports, arrCode, lang),
                    ["destinationCode"] = arrCode,
                    ["via"] = AirportName(airports, f.Via, lang),
                    ["viaCode"] = f.Via,
                    ["duration"] = hours > 0 ? $"{hours}h {f.Minutes % 60:00}m" : $"{f.Minutes}m",
                    ["type"] = f.Type,
                    ["trafficType"] = traffic,
                    ["checkin"] = departs ? (string)e["checkin"] : null,
                    ["checkintime"] = departs ? Stamp(f.Estimate.AddMinutes(traffic == "L" ? -60 : -40)) : null,
                    ["gate"] = gate,
                    ["claim"] = departs ? null : (string)e["claim"],
                    ["area"] = departs ? null : (string)e["area"],
                    ["timezone"] = depZone,
                    ["timezoneArrival"] = arrZone,
                    ["schedule"] = Stamp(schedDep),
                    ["scheduleArrival"] = Stamp(schedArr),
                    ["estimate"] = Stamp(estDep),
                    ["estimatedArrival"] = Stamp(estArr),
                    ["actual"] = tookOff ? Stamp(estDep) : null,
                    ["actualArrival"] = landed ? Stamp(estArr) : null,
                    ["statusCode"] = f.StatusCode,
                    ["status"] = Text(schedule["statuses"][f.StatusCode], lang),
                    ["traceable"] = !f.Cancelled && !f.Happened(now),
                    ["isTracked"] = TrackedIds(state, userId ?? state.UserIdOf(req)).Contains(f.Id),
                    ["weatherDetails"] = new JsonArray(new JsonObject
                    {
                        ["temp"] = (int)weather["temp"],
                        ["iataAirport"] = f.Airport,
                        ["description"] = (string)weather["description"],
                        ["icon"] = WeatherIcon(req, (string)weather["iconName"], "M"),
                    }),
                    ["image"] = ServerBase(req) + "/img/airlines/" + f.AirlineCode + ".png",
                    ["t2gInfo"] = timeToGate,
                },
            });
        }

        // GET /{lang}/{airport}/flights/scheduled?day=yyyy-MM-dd[&terminal=T1|T2|T0][&mv=D|A]
        // -> FlightsScheduled {date, arrivals, departures}: the whole day's schedule, by time.
        static IResult FlightsScheduled(string lang, string airport, string day, string terminal, string mv, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            if (!DateTime.TryParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return Error("ERR_DATE", "day is not a date yyyy-MM-dd: " + day);
            mv = string.IsNullOrWhiteSpace(mv) ? null : mv.Trim().ToUpperInvariant();
            if (mv != null && mv != "D" && mv != "A")
                return Error("ERR_MOVEMENT", "mv must be D or A");
            terminal = string.IsNullOrWhiteSpace(terminal) ? null : terminal.Trim().ToUpperInvariant();

            var schedule = data.Read("schedule.json");
            var airports = data.Read("airports.json");
            var arrivals = new JsonArray();
            var departures = new JsonArray();
            foreach (var f in FlightsOfDay(schedule, apt, date, RomeNow())
                         .Where(f => (mv == null || f.Type == mv) && (terminal == null || f.Terminal == terminal))
                         .OrderBy(f => f.Sched).ThenBy(f => f.Code))
            {
                var depCode = f.Type == "D" ? f.Airport : f.Other;
                var arrCode = f.Type == "D" ? f.Other : f.Airport;
                var route = f.Via == null ? new[] { depCode, arrCode } : new[] { depCode, f.Via, arrCode };
                (f.Type == "D" ? departures : arrivals).Add(new JsonObject
                {
                    ["id"] = f.Id,
                    ["code"] = f.Code,
                    ["schedairport"] = f.Airport,
                    ["terminal"] = f.Terminal,
                    ["compactRouting"] = string.Join("-", route),
                    ["provenance"] = depCode,
                    ["destination"] = arrCode,
                    ["via"] = f.Via,
                    ["provenanceLabel"] = AirportName(airports, depCode, lang),
                    ["destinationLabel"] = AirportName(airports, arrCode, lang),
                    ["viaLabel"] = AirportName(airports, f.Via, lang),
                    ["schedule"] = f.Sched.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    ["type"] = f.Type,
                });
            }
            return Json(new JsonObject
            {
                ["date"] = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                ["arrivals"] = arrivals,
                ["departures"] = departures,
            });
        }

        // ---- indoor location (LabsFollow) ----

        // The library sends "FensaRioAuth: {app key}:{client id}"; the app key must be one of data/venues.json.
        static IResult LabsFollowAuth(HttpRequest req, JsonNode venues)
        {
            var auth = req.Headers["FensaRioAuth"].ToString();
            var colon = auth.IndexOf(':');
            var key = colon < 0 ? auth : auth.Substring(0, colon);
            if (colon <= 0 || colon == auth.Length - 1 || !venues["appKeys"].AsArray().Any(k => (string)k == key))
                return Error("ERR_AUTH", "Missing or unknown FensaRioAuth", 401);
            return null;
        }

        // A ring of [lon, lat] points as the library's WKT parser reads it: POLYGON ((lon lat, ..., first point)).
        static string Wkt(JsonArray ring)
        {
            var points = ring.Select(p => ((double)p[0]).ToString(CultureInfo.InvariantCulture) + " " + ((double)p[1]).ToString(CultureInfo.InvariantCulture)).ToList();
            points.Add(points[0]);
            return "POLYGON ((" + string.Join(", ", points) + "))";
        }

        // GET /locate/fences/ -> {"fences": [{setid, airport, terminal, name, bounds (WKT), maps: [{mapid, floor, name, bounds}]}]}:
        // the venues (MXP T1, MXP T2, LIN) and their floors; a floor without its own bounds has the venue's.
        static IResult Fences(HttpRequest req, ServerData data)
        {
            var venues = data.Read("venues.json");
            var denied = LabsFollowAuth(req, venues);
            if (denied != null)
                return denied;

            var fences = new JsonArray();
            foreach (var v in venues["venues"].AsArray())
            {
                var bounds = Wkt(v["bounds"].AsArray());
                var maps = new JsonArray();
                foreach (var m in v["maps"].AsArray())
                    maps.Add(new JsonObject
                    {
                        ["mapid"] = (string)m["mapid"],
                        ["floor"] = (int)m["floor"],
                        ["name"] = (string)m["name"],
                        ["bounds"] = m["bounds"] is JsonArray own ? Wkt(own) : bounds,
                    });
                fences.Add(new JsonObject
                {
                    ["setid"] = (string)v["setid"],
                    ["airport"] = (string)v["airport"],
                    ["terminal"] = (string)v["terminal"],
                    ["name"] = (string)v["name"],
                    ["bounds"] = bounds,
                    ["maps"] = maps,
                });
            }
            return Json(new JsonObject { ["srid"] = 4326, ["fences"] = fences });
        }

        // POST /locate/blescan/ {scanned: [{device_id, device_mac, antenna_tx, antenna_rssi, ...}], sendtime, ...}
        // -> {success, position: {lonlat, venue, map, floor, tolerance}, pois: [{beacon, distance}], beacons}.
        // Each known beacon (data/beacons.json, by Eddystone id or MAC) is at a distance from its RSSI and its power at
        // one metre (log-distance, exponent 2); the floor is the map whose beacons weigh most (1/d²), the position their
        // weighted centroid, the tolerance their weighted mean distance. POIs: the beacons with a "poi" within range.
        static async Task<IResult> BleScan(HttpRequest req, ServerData data)
        {
            var venues = data.Read("venues.json");
            var denied = LabsFollowAuth(req, venues);
            if (denied != null)
                return denied;
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            if (body["scanned"] is not JsonArray scanned)
                return Error("ERR_SCAN", "scanned is missing");

            var beacons = data.Read("beacons.json").AsArray();
            var seen = new Dictionary<string, (JsonNode beacon, double distance)>();
            foreach (var s in scanned.OfType<JsonObject>())
            {
                var id = Str(s, "device_id");
                var mac = Str(s, "device_mac");
                var b = beacons.FirstOrDefault(x =>
                    (id != null && string.Equals((string)x["id"], id, StringComparison.OrdinalIgnoreCase)) ||
                    (mac != null && string.Equals((string)x["mac"], mac, StringComparison.OrdinalIgnoreCase)));
                var rssi = Number(s, "antenna_rssi");
                if (b == null || rssi == null || rssi <= -255 || rssi >= 0)
                    continue;
                // The power at one metre the scan reports; -1 (unknown) or no value: the beacon's own.
                var tx = Number(s, "antenna_tx");
                if (tx == null || tx > -20)
                    tx = (double)b["tx"];
                var distance = Math.Max(0.1, Math.Pow(10, (tx.Value - rssi.Value) / 20.0));
                var key = (string)b["id"];
                if (!seen.TryGetValue(key, out var before) || distance < before.distance)
                    seen[key] = (b, distance);
            }

            if (seen.Count == 0)
                return Json(new JsonObject { ["success"] = false, ["position"] = null, ["pois"] = new JsonArray(), ["beacons"] = 0 });

            double weight(double d) => 1 / (d * d);
            var floor = seen.Values.GroupBy(x => (string)x.beacon["map"])
                .OrderByDescending(g => g.Sum(x => weight(x.distance)))
                .First().ToList();
            var total = floor.Sum(x => weight(x.distance));
            var lon = floor.Sum(x => weight(x.distance) * (double)x.beacon["lonlat"][0]) / total;
            var lat = floor.Sum(x => weight(x.distance) * (double)x.beacon["lonlat"][1]) / total;
            var tolerance = floor.Sum(x => weight(x.distance) * x.distance) / total;
            var venueId = (string)floor[0].beacon["venue"];
            var mapId = (string)floor[0].beacon["map"];
            var venue = venues["venues"].AsArray().First(v => (string)v["setid"] == venueId);
            var map = venue["maps"].AsArray().First(m => (string)m["mapid"] == mapId);

            var pois = new JsonArray();
            foreach (var x in seen.Values.Where(x => x.beacon["poi"] != null && x.distance <= (double)x.beacon["range"]).OrderBy(x => x.distance))
                pois.Add(new JsonObject { ["beacon"] = (string)x.beacon["poi"], ["distance"] = Math.Round(x.distance, 1) });

            return Json(new JsonObject
            {
                ["success"] = true,
                ["position"] = new JsonObject
                {
                    ["lonlat"] = new JsonArray(Math.Round(lon, 7), Math.Round(lat, 7)),
                    ["venue"] = venueId,
                    ["map"] = mapId,
                    ["floor"] = (int)map["floor"],
                    ["tolerance"] = Math.Round(tolerance, 1),
                },
                ["pois"] = pois,
                ["beacons"] = seen.Count,
            });
        }
    }

    // A rating of the app, as sent by its rate dialog.
    public class AppRating
    {
        public string UserId;
        public string Email;
        public bool Liked;
        public string Message;
        public string Lang;
        public string Airport;
        public DateTime At;
    }

    public partial class ServerState
    {
        // Every rating, in the order received, and the last one of each user (by user id).
        public readonly ConcurrentQueue<AppRating> Ratings = new ConcurrentQueue<AppRating>();
        public readonly ConcurrentDictionary<string, AppRating> RatingByUser = new ConcurrentDictionary<string, AppRating>();

        public void AddRating(AppRating rating)
        {
            Ratings.Enqueue(rating);
            if (!string.IsNullOrEmpty(rating.UserId))
                RatingByUser[rating.UserId] = rating;
        }
    }
}
