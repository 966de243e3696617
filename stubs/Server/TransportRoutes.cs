/*
 * Answers airport-access requests from transport.json and places.json. Coaches and taxis are
 * filtered by airport. Malpensa Express departures are generated from each line's first, last and
 * every timetable values. Directions and Geocoding replies take Google's shape but are computed
 * from the known places, not from map data.
 */
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of getting to the airports: coaches, taxis and the Malpensa Express timetable (data/transport.json), and
    // Google's Directions and Geocoding (data/places.json: the places known, and each mode's detour and speed).
    public static partial class ReplacementServer
    {
        static void MapTransportRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapGet("/pullman/{lang}/{airport}", Pullman);
            middleware.MapGet("/taxi/{lang}/{airport}", Taxi);
            middleware.MapGet("/malpensa-express/{lang}", MalpensaExpress);

            // Google's addresses keep their path.
            app.MapGet("/maps/api/directions/json", Directions);
            app.MapGet("/maps/api/geocode/json", Geocode);

            // The transport sites' pages the transport screens open: the live status pages (train, metro, webcam) and
            // "how to reach the airports" (two sites, each in English and Italian).
            app.MapGet("/e015/{page}.html", (string page, HttpRequest req, ServerData data) => TransportPage(page, req.Query["lang"], req.Query["airport"], data));
            foreach (var path in new[] { "/{lang}/how-to-reach", "/{lang}/come-raggiungerci", "/{lang}/our-airports/how-to-reach-the-airports", "/{lang}/i-nostri-aeroporti/come-raggiungerci" })
                app.MapGet(path, (string lang, ServerData data) => TransportPage("how-to-reach", lang, null, data));
        }

        // A plain HTML page from transport.json's "pages": the airport's variant, else the one for all ("*").
        static IResult TransportPage(string page, string lang, string airport, ServerData data)
        {
            lang = Lang(lang);
            var apt = Airport(airport);
            var entry = data.Read("transport.json")["pages"][page];
            var content = (apt == null ? null : entry?[apt]) ?? entry?["*"];
            if (content == null)
                return Results.Content("<html><body><h1>Page not found</h1></body></html>", "text/html; charset=utf-8", null, 404);
            var title = System.Net.WebUtility.HtmlEncode(Text(content["title"], lang));
            var body = System.Net.WebUtility.HtmlEncode(Text(content["body"], lang));
            return Results.Content($"<html lang=\"{lang}\"><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1><p>{body}</p></body></html>",
                "text/html; charset=utf-8");
        }

        // ---- coaches and taxis ----

        // GET /pullman/{lang}/{airport} -> PullmanResponse {pullman: [{id (departure point), companyTravel: [{name, site, travelTime, info}]}]}
        static IResult Pullman(string lang, string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var list = new JsonArray();
            foreach (var p in data.Read("transport.json")["pullman"].AsArray().Where(p => ServesAirport(p, apt)))
            {
                var companies = new JsonArray();
                foreach (var c in p["companyTravel"].AsArray())
                    companies.Add(new JsonObject
                    {
                        ["name"] = Text(c["name"], lang), ["site"] = Text(c["site"], lang),
                        ["travelTime"] = Text(c["travelTime"], lang), ["info"] = Text(c["info"], lang),
                    });
                list.Add(new JsonObject { ["id"] = Text(p["id"], lang), ["companyTravel"] = companies });
            }
            return Json(new JsonObject { ["pullman"] = list });
        }

        // GET /taxi/{lang}/{airport} -> TaxiResponse {taxi: [{id, name, phone, site, info}]}
        static IResult Taxi(string lang, string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var list = new JsonArray();
            foreach (var t in data.Read("transport.json")["taxi"].AsArray().Where(t => ServesAirport(t, apt)))
                list.Add(new JsonObject
                {
                    ["id"] = (string)t["id"], ["name"] = Text(t["name"], lang), ["phone"] = Text(t["phone"], lang),
                    ["site"] = Text(t["site"], lang), ["info"] = Text(t["info"], lang),
                });
            return Json(new JsonObject { ["taxi"] = list });
        }

        // ---- Malpensa Express ----

        // GET /malpensa-express/{lang}?from=&to=&date=yyyy-MM-ddTHH:mm&daily= -> MalpensaConnections {connections: [{startTime, endTime, duration}]}
        // Each line runs from its first stop every few minutes between "first" and "last", and back from its last stop
        // at the same times. The trains that leave `from` that day at the date's time or later: the next few, or all when daily.
        static IResult MalpensaExpress(string lang, HttpRequest req, ServerData data)
        {
            string from = req.Query["from"].ToString().Trim(), to = req.Query["to"].ToString().Trim();
            var timetable = data.Read("transport.json")["malpensaExpress"];
            var lines = timetable["lines"].AsArray()
                .Select(l => l["stops"].AsArray().Select(s => ((string)s[0], (int)s[1])).ToList()).ToList();
            var stations = lines.SelectMany(l => l.Select(s => s.Item1)).ToList();
            if (!stations.Contains(from) || !stations.Contains(to) || from == to)
                return Error("ERR_STATION", "Choose two different stations of the Malpensa Express");

            var date = RomeNow();
            var given = req.Query["date"].ToString();
            if (given != "" && !DateTime.TryParseExact(given, "yyyy-MM-dd'T'HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return Error("ERR_DATE", "The date is not yyyy-MM-ddTHH:mm: " + given);

            var trains = new List<(int start, int end)>();
            for (int i = 0; i < lines.Count; i++)
            {
                var stops = lines[i];
                int a = stops.FindIndex(s => s.Item1 == from), b = stops.FindIndex(s => s.Item1 == to);
                if (a < 0 || b < 0)
                    continue;
                var line = timetable["lines"][i];
                int total = stops[stops.Count - 1].Item2;
                Func<int, int> offset = k => a < b ? stops[k].Item2 : total - stops[k].Item2;
                int first = Minutes((string)line["first"]), last = Minutes((string)line["last"]), every = (int)line["every"];
                for (int run = first; run <= last; run += every)
                    trains.Add((run + offset(a), run + offset(b)));
            }
            if (trains.Count == 0)
                return Error("ERR_NO_CONNECTION", "No Malpensa Express train runs from " + from + " to " + to);

            var after = trains.Where(t => t.start >= date.Hour * 60 + date.Minute && t.start < 24 * 60).OrderBy(t => t.start);
            var chosen = req.Query["daily"] == "true" ? after.ToList() : after.Take((int)timetable["next"]).ToList();
            var connections = new JsonArray();
            foreach (var t in chosen)
                connections.Add(new JsonObject
                {
                    ["startTime"] = Clock(t.start), ["endTime"] = Clock(t.end), ["duration"] = (t.end - t.start) + " min",
                });
            return Json(new JsonObject { ["connections"] = connections });
        }

        static int Minutes(string hhmm) => int.Parse(hhmm.Substring(0, 2)) * 60 + int.Parse(hhmm.Substring(3, 2));

        static string Clock(int minutes) => string.Format("{0:00}:{1:00}", minutes / 60 % 24, minutes % 60);

        // ---- Google ----

        // GET /maps/api/directions/json?origin=&destination=&mode=&language= (each end "lat,lng" or an address) ->
        // GoogleRoutes {status, routes: [{summary, overview_polyline {points}, legs: [{distance, duration, start/end_address,
        // start/end_location, steps: [{html_instructions, travel_mode, distance, duration, start/end_location}]}]}]}.
        // The route passes by the known places lying along the straight line; each stretch is that line's length times the
        // mode's detour, at the mode's speed.
        static IResult Directions(HttpRequest req, ServerData data)
        {
            var places = data.Read("places.json");
            var lang = Lang(req.Query["language"]);
            var texts = places["texts"][lang];
            var modeName = string.IsNullOrEmpty(req.Query["mode"]) ? "driving" : req.Query["mode"].ToString().ToLowerInvariant();
            var mode = places["modes"][modeName];
            string originText = req.Query["origin"], destinationText = req.Query["destination"];
            if (mode == null || string.IsNullOrWhiteSpace(originText) || string.IsNullOrWhiteSpace(destinationText))
                return Json(new JsonObject { ["status"] = "INVALID_REQUEST", ["routes"] = new JsonArray() });

            var known = Places(places);
            var origin = Locate(originText, known);
            var destination = Locate(destinationText, known);
            if (origin == null || destination == null)
                return Json(new JsonObject { ["status"] = "NOT_FOUND", ["routes"] = new JsonArray() });

            // the places between the two ends, within 5 km of the line, in their order along it
            var (ox, oy) = Plane(origin.Value.lat, origin.Value.lng, origin.Value.lat);
            var (dx, dy) = Plane(destination.Value.lat, destination.Value.lng, origin.Value.lat);
            double length2 = (dx - ox) * (dx - ox) + (dy - oy) * (dy - oy);
            var along = new List<(double t, Place place)>();
            foreach (var p in known)
            {
                if (Km(p, origin.Value) < 3 || Km(p, destination.Value) < 3 || length2 == 0)
                    continue;
                var (px, py) = Plane(p.lat, p.lng, origin.Value.lat);
                double t = ((px - ox) * (dx - ox) + (py - oy) * (dy - oy)) / length2;
                double off = Math.Abs((px - ox) * (dy - oy) - (py - oy) * (dx - ox)) / Math.Sqrt(length2);
                if (t > 0 && t < 1 && off < 5)
                    along.Add((t, p));
            }
            var points = new List<Place> { origin.Value };
            points.AddRange(along.OrderBy(a => a.t).Select(a => a.place));
            points.Add(destination.Value);

            double detour = (double)mode["detour"], kmh = (double)mode["kmh"];
            var steps = new JsonArray();
            int metres = 0, seconds = 0;
            for (int i = 1; i < points.Count; i++)
            {
                int m = (int)Math.Round(Km(points[i - 1], points[i]) * detour * 1000);
                int s = (int)Math.Round(m / (kmh / 3.6));
                metres += m;
                seconds += s;
                var instruction = string.Format((string)texts[i == points.Count - 1 ? "arrive" : "head"], points[i].name);
                steps.Add(new JsonObject
                {
                    ["html_instructions"] = instruction, ["travel_mode"] = modeName.ToUpperInvariant(),
                    ["distance"] = DistanceOf(m), ["duration"] = DurationOf(s, texts),
                    ["start_location"] = LocationOf(points[i - 1]), ["end_location"] = LocationOf(points[i]),
                });
            }
            var leg = new JsonObject
            {
                ["distance"] = DistanceOf(metres), ["duration"] = DurationOf(seconds, texts),
                ["start_address"] = origin.Value.address, ["end_address"] = destination.Value.address,
                ["start_location"] = LocationOf(origin.Value), ["end_location"] = LocationOf(destination.Value),
                ["steps"] = steps,
            };
            var route = new JsonObject
            {
                ["summary"] = string.Join(" - ", points.Select(p => p.name)),
                ["overview_polyline"] = new JsonObject { ["points"] = Polyline(points) },
                ["legs"] = new JsonArray(leg),
            };
            return Json(new JsonObject { ["status"] = "OK", ["routes"] = new JsonArray(route) });
        }

        // GET /maps/api/geocode/json?address= (the known place it names)
        // or ?latlng=lat,lng (the nearest known place, the point's own coordinates) -> {status, results: [{formatted_address, geometry {location}}]}
        static IResult Geocode(HttpRequest req, ServerData data)
        {
            // Google's Geocoding API answers REQUEST_DENIED when the key is missing and can return
            // several results. This stub ignores any key and returns at most one result.
            var known = Places(data.Read("places.json"));
            string address = req.Query["address"], latlng = req.Query["latlng"];
            var results = new JsonArray();
            if (!string.IsNullOrWhiteSpace(latlng))
            {
                var point = Coordinates(latlng);
                if (point == null)
                    return Json(new JsonObject { ["status"] = "INVALID_REQUEST", ["results"] = results });
                var nearest = known.OrderBy(p => Km(p, point.Value)).First();
                results.Add(GeocodeResult(nearest.address, point.Value));
            }
            else if (!string.IsNullOrWhiteSpace(address))
            {
                var found = Locate(address, known);
                if (found != null)
                    results.Add(GeocodeResult(found.Value.address, found.Value));
            }
            else
                return Json(new JsonObject { ["status"] = "INVALID_REQUEST", ["results"] = results });
            return Json(new JsonObject { ["status"] = results.Count > 0 ? "OK" : "ZERO_RESULTS", ["results"] = results });
        }

        struct Place
        {
            public string name, address;
            public double lat, lng;
        }

        static List<Place> Places(JsonNode places) => places["places"].AsArray()
            .Select(p => new Place { name = (string)p["name"], address = (string)p["address"], lat = (double)p["lat"], lng = (double)p["lng"] })
            .ToList();

        static bool Holds(string whole, string part) => whole.IndexOf(part.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;

        // "lat,lng", else the first known place the text names (by its name, else by its address); a point takes the
        // name of a known place within 2 km.
        static Place? Locate(string text, List<Place> known)
        {
            var point = Coordinates(text);
            if (point == null)
                return known.Where(p => Holds(p.name, text) || Holds(text, p.name)).Concat(known.Where(p => Holds(p.address, text)))
                    .Cast<Place?>().FirstOrDefault();
            var p0 = point.Value;
            var near = known.OrderBy(p => Km(p, p0)).First();
            if (Km(near, p0) < 2)
            {
                p0.name = near.name;
                p0.address = near.address;
            }
            else
                p0.name = p0.address = text;
            return p0;
        }

        static Place? Coordinates(string text)
        {
            var parts = text.Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                return new Place { lat = lat, lng = lng };
            return null;
        }

        // great-circle distance
        static double Km(Place a, Place b)
        {
            double r = Math.PI / 180, dLat = (b.lat - a.lat) * r, dLng = (b.lng - a.lng) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(a.lat * r) * Math.Cos(b.lat * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        // km on a plane tangent at the given latitude
        static (double x, double y) Plane(double lat, double lng, double lat0) => (lng * 111.32 * Math.Cos(lat0 * Math.PI / 180), lat * 110.57);

        static JsonObject LocationOf(Place p) => new JsonObject { ["lat"] = p.lat, ["lng"] = p.lng };

        static JsonObject GeocodeResult(string address, Place at) =>
            new JsonObject { ["formatted_address"] = address, ["geometry"] = new JsonObject { ["location"] = LocationOf(at) } };

        static JsonObject DistanceOf(int metres) => new JsonObject
        {
            ["value"] = metres,
            ["text"] = metres < 1000 ? metres + " m" : (metres / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + " km",
        };

        static JsonObject DurationOf(int seconds, JsonNode texts)
        {
            int minutes = Math.Max(1, (int)Math.Round(seconds / 60.0)), hours = minutes / 60;
            minutes %= 60;
            var text = minutes + " " + (string)texts[minutes == 1 ? "min" : "mins"];
            if (hours > 0)
                text = hours + " " + (string)texts[hours == 1 ? "hour" : "hours"] + (minutes > 0 ? " " + text : "");
            return new JsonObject { ["value"] = seconds, ["text"] = text };
        }

        // Google's encoded polyline of the points
        static string Polyline(List<Place> points)
        {
            var sb = new StringBuilder();
            int lastLat = 0, lastLng = 0;
            foreach (var p in points)
            {
                int lat = (int)Math.Round(p.lat * 1e5), lng = (int)Math.Round(p.lng * 1e5);
                foreach (var delta in new[] { lat - lastLat, lng - lastLng })
                {
                    int v = delta < 0 ? ~(delta << 1) : delta << 1;
                    while (v >= 0x20)
                    {
                        sb.Append((char)((0x20 | (v & 0x1f)) + 63));
                        v >>= 5;
                    }
                    sb.Append((char)(v + 63));
                }
                lastLat = lat;
                lastLng = lng;
            }
            return sb.ToString();
        }
    }
}
