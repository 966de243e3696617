/*
 * Maps the start and home routes on the middleware group, plus site pages and images at the root,
 * and answers each by reading a JSON file through ServerData at request time and reshaping it for
 * the requested language and airport. Most airport routes first pass the airport through Airport
 * and answer the unknown-airport error when it is neither MXP nor LIN, then choose en or it with
 * Lang; Menu, Carousel and RetrieveProperties fall back to the "airport" and "lang" headers when
 * the query lacks them. Texts go through Text and links through Address, so {server}, {lang} and
 * {airport} in the data point back at this server. The home clock, the hourly weather and the
 * purchase dates all come from RomeNow, so purchases stored as day offsets and times move along
 * with today. Home reads a POST body only for its userId, falling back to the session token,
 * before building the quick menu.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of the app's start (splash) and home screen.
    public static partial class ReplacementServer
    {
        static void MapStartRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapGet("/retrieve-properties", RetrieveProperties);
            middleware.MapGet("/{lang}/retrieve-consents", RetrieveConsents);
            middleware.MapGet("/menu", Menu);
            middleware.MapGet("/home/{lang}/{airport}", Home);
            middleware.MapPost("/home/{lang}/{airport}", Home);
            middleware.MapGet("/carousel", Carousel);
            middleware.MapGet("/airports/{lang}/{airport}", Airports);
            middleware.MapGet("/airlines/{lang}/{airport}", Airlines);
            middleware.MapGet("/weather/{lang}/{airport}", Weather);
            middleware.MapGet("/time/{lang}/{airport}", Time);
            middleware.MapGet("/v4/{lang}/{airport}/user-info/my-purchases", MyPurchases);

            // The airports' sites: pages linked from the menu, the carousel, the alerts and the consents.
            app.MapGet("/sites/{airport}/{lang}/{page}", SitePage);
            // Images: weather icons, home backgrounds, barcodes.
            app.MapGet("/img/{**path}", Image);
        }

        // GET /retrieve-properties?section=IDP&name=idp.nazione&lang=en -> {"properties": [{label, value, pos}]}
        static IResult RetrieveProperties(string section, string name, string lang, HttpRequest req, ServerData data)
        {
            lang = Lang(lang ?? req.Headers["lang"].ToString());
            var set = string.IsNullOrEmpty(name) ? null : data.Read("properties.json")[name];
            if (set == null)
                return Error("ERR_PROPERTY", "Unknown property: " + name);
            if (!string.IsNullOrEmpty(section) && !string.Equals(section, (string)set["section"], StringComparison.OrdinalIgnoreCase))
                return Error("ERR_PROPERTY", "Property " + name + " is not in section " + section);

            var items = set["items"].AsArray()
                .Select(i => new { top = i["top"] != null && (bool)i["top"], label = Text(i["label"], lang), value = (string)i["value"] })
                .ToList();
            if (set["sorted"] != null && (bool)set["sorted"])
                items = items.OrderBy(i => i.top ? 0 : 1).ThenBy(i => i.label, StringComparer.InvariantCultureIgnoreCase).ToList();

            var list = new JsonArray();
            foreach (var i in items)
                list.Add(new JsonObject { ["label"] = i.label, ["value"] = i.value, ["pos"] = list.Count + 1 });
            return Json(new JsonObject { ["properties"] = list });
        }

        // GET /{lang}/retrieve-consents?name=idp.consensi[.vmp] -> {"consents": [{id, label, value, extUrl, lang}]}
        static IResult RetrieveConsents(string lang, string name, HttpRequest req, ServerData data)
        {
            lang = Lang(lang);
            var set = string.IsNullOrEmpty(name) ? null : data.Read("consents.json")[name] as JsonArray;
            if (set == null)
                return Error("ERR_CONSENTS", "Unknown consents: " + name);
            var airport = Airport(req.Headers["airport"].ToString()) ?? "MXP";

            var list = new JsonArray();
            foreach (var c in set)
                list.Add(new JsonObject
                {
                    ["id"] = (int)c["id"],
                    ["label"] = (string)c["label"],
                    ["value"] = Text(c["value"], lang),
                    ["extUrl"] = Address((string)c["extUrl"], req, lang, airport),
                    ["lang"] = lang,
                });
            return Json(new JsonObject { ["consents"] = list });
        }

        // GET /menu?airport=MXP&lang=en -> {"firstMenuItems": [{label, code, icon, url, subMenuItems}]}
        static IResult Menu(string airport, string lang, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport ?? req.Headers["airport"].ToString());
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang ?? req.Headers["lang"].ToString());
            return Json(new JsonObject
            {
                ["airport"] = apt,
                ["lang"] = lang,
                ["firstMenuItems"] = MenuItems(data.Read("menu.json").AsArray(), apt, lang, req),
            });
        }

        static JsonArray MenuItems(JsonArray items, string airport, string lang, HttpRequest req)
        {
            var list = new JsonArray();
            foreach (var item in items.Where(i => ServesAirport(i, airport)))
            {
                var o = new JsonObject
                {
                    ["label"] = Text(item["label"], lang),
                    ["code"] = (string)item["code"],
                    ["icon"] = (string)item["icon"],
                    ["url"] = Address((string)item["url"] ?? "", req, lang, airport),
                };
                if (item["subMenuItems"] is JsonArray sub)
                    o["subMenuItems"] = MenuItems(sub, airport, lang, req);
                list.Add(o);
            }
            return list;
        }

        // GET or POST (body {"userId"}) /home/{lang}/{airport} -> Home: time, images, alert, shortcuts, promo, weather, quick menu.
        static async Task<IResult> Home(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);

            string userId = null;
            var body = HttpMethods.IsPost(req.Method) ? await new StreamReader(req.Body).ReadToEndAsync() : "";
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    userId = JsonNode.Parse(body)?["userId"]?.ToString();
                }
                catch (JsonException)
                {
                    return Error("ERR_REQUEST", "The body is not JSON");
                }
            }
            if (string.IsNullOrEmpty(userId))
                userId = state.UserIdOf(req);

            var home = data.Read("home.json")[apt];
            JsonObject alert(JsonNode a) => new JsonObject
            {
                ["id"] = a == null ? "" : (string)a["id"],
                ["msg"] = a == null ? "" : Text(a["msg"], lang),
                ["url"] = a == null ? "" : Address((string)a["url"], req, lang, apt),
            };
            var shortcuts = new JsonArray();
            foreach (var s in home["shortcuts"].AsArray())
                shortcuts.Add(alert(s));

            var weather = CurrentWeather(data, req, lang, apt);
            var images = ServerBase(req) + "/img/home/" + apt.ToLowerInvariant() + "/";

            return Json(new JsonObject
            {
                ["airport"] = apt,
                ["lang"] = lang,
                ["time"] = RomeNow().ToString("HH:mm", CultureInfo.InvariantCulture),
                ["homeImgs"] = new JsonObject { ["s"] = images + "s.png", ["m"] = images + "m.png", ["l"] = images + "l.png" },
                ["homeShortcuts"] = shortcuts,
                ["homeAlert"] = alert(home["alert"]),
                ["homePromo"] = alert(home["promo"]),
                ["homeWeather"] = new JsonObject
                {
                    ["temp"] = (int)weather["temp"],
                    ["iataAirport"] = apt,
                    ["description"] = (string)weather["description"],
                    ["icon"] = WeatherIcon(req, (string)weather["iconName"], "M"),
                },
                ["quickMenu"] = QuickMenuOf(data, state, req, lang, apt, userId),
            });
        }

        // GET /carousel?airport=MXP&lang=en -> {"items": [{producttype, labelup, labeldown, discountlabel, url}]}
        static IResult Carousel(string airport, string lang, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport ?? req.Headers["airport"].ToString());
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang ?? req.Headers["lang"].ToString());

            var items = new JsonArray();
            foreach (var p in data.Read("carousel.json").AsArray().Where(p => ServesAirport(p, apt)))
                items.Add(new JsonObject
                {
                    ["producttype"] = (string)p["producttype"],
                    ["labelup"] = Text(p["labelup"], lang),
                    ["labeldown"] = Text(p["labeldown"], lang),
                    ["discountlabel"] = Text(p["discountlabel"], lang),
                    ["url"] = Address((string)p["url"], req, lang, apt),
                });
            return Json(new JsonObject { ["items"] = items });
        }

        // GET /airports/{lang}/{airport} -> {"airports": [{code, name}]}: the airports with flights from this one.
        static IResult Airports(string lang, string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);

            var list = new JsonArray();
            foreach (var a in data.Read("airports.json").AsArray()
                         .Where(a => ServesAirport(a, apt, "from"))
                         .Select(a => new { code = (string)a["code"], name = Text(a["name"], lang) })
                         .OrderBy(a => a.name, StringComparer.InvariantCultureIgnoreCase))
                list.Add(new JsonObject { ["code"] = a.code, ["name"] = a.name });
            return Json(new JsonObject { ["airports"] = list });
        }

        // GET /airlines/{lang}/{airport} -> {"airlines": [{code, name}]}: the airlines flying at this airport.
        static IResult Airlines(string lang, string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);

            var list = new JsonArray();
            foreach (var a in data.Read("airlines.json").AsArray()
                         .Where(a => ServesAirport(a, apt))
                         .OrderBy(a => (string)a["name"], StringComparer.InvariantCultureIgnoreCase))
                list.Add(new JsonObject { ["code"] = (string)a["code"], ["name"] = (string)a["name"] });
            return Json(new JsonObject { ["airlines"] = list });
        }

        // GET /weather/{lang}/{airport} -> the weather detail of now at the airport.
        static IResult Weather(string lang, string airport, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var w = CurrentWeather(data, req, Lang(lang), apt);
            w["icon"] = WeatherIcon(req, (string)w["iconName"], "L");
            w.Remove("iconName");
            return Json(w);
        }

        // The weather of the hour: the day's condition from the airport's pattern, the temperature from the
        // month's mean with a daily swing (warmest at 15:00, coldest at 03:00).
        static JsonObject CurrentWeather(ServerData data, HttpRequest req, string lang, string airport)
        {
            var w = data.Read("weather.json");
            var a = w["airports"][airport];
            var now = RomeNow();
            var pattern = a["pattern"].AsArray();
            var c = w["conditions"][(int)pattern[now.DayOfYear % pattern.Count]];
            var clear = (int)c["rain"] == 0 && (int)c["humidity"] < 60;
            var temp = (int)Math.Round((int)a["monthlyTemp"][now.Month - 1] + (clear ? 4 : 2) * Math.Cos((now.Hour - 15) * Math.PI / 12));
            var wind = (int)c["wind"];
            var humidity = (int)c["humidity"];
            var daylight = now.Hour >= 7 && now.Hour < 19;

            return new JsonObject
            {
                ["iataAirport"] = airport,
                ["location"] = Text(a["location"], lang),
                ["description"] = Text(c["text"], lang),
                ["iconName"] = (string)c["icon"],
                ["img"] = (string)c["img"],
                ["temp"] = temp,
                ["tPerc"] = temp < 15 ? temp - wind / 8 : temp + (humidity > 70 ? 2 : 0),
                ["wind"] = wind,
                ["uv"] = daylight ? (int)c["uv"] : 0,
                ["humidity"] = humidity,
                ["pressure"] = (int)c["pressure"],
                ["rain"] = (int)c["rain"],
                // Snow line, in metres.
                ["snow"] = Math.Max(0, (temp * 150 + 300) / 100 * 100),
            };
        }

        static string WeatherIcon(HttpRequest req, string icon, string size) => ServerBase(req) + "/img/weather/" + size + "/" + icon + ".png";

        // GET /time/{lang}/{airport} -> {time, airport, lang}: the time now at the airport (Europe/Rome), HH:mm.
        static IResult Time(string lang, string airport)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            return Json(new JsonObject
            {
                ["time"] = RomeNow().ToString("HH:mm", CultureInfo.InvariantCulture),
                ["airport"] = apt,
                ["lang"] = Lang(lang),
            });
        }

        // GET /v4/{lang}/{airport}/user-info/my-purchases?userId=&email= -> {"purchases": {"active": [...], "history": [...]}}
        static IResult MyPurchases(string lang, string airport, string userId, string email, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            if (string.IsNullOrEmpty(userId) && string.IsNullOrEmpty(email))
                return Error("ERR_USER_MISSING", "userId or email is missing");

            var user = FindPurchaser(data, userId, email);
            var (active, history) = user == null ? (new JsonArray(), new JsonArray()) : UserPurchases(user, apt, Lang(lang), req);
            return Json(new JsonObject { ["purchases"] = new JsonObject { ["active"] = active, ["history"] = history } });
        }

        static JsonNode FindPurchaser(ServerData data, string userId, string email) =>
            data.Read("purchases.json").AsArray().FirstOrDefault(u =>
                (!string.IsNullOrEmpty(userId) && (string)u["userId"] == userId) ||
                (!string.IsNullOrEmpty(email) && string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase)));

        // A user's purchases at an airport, dated from today: active until their end, then history.
        static (JsonArray active, JsonArray history) UserPurchases(JsonNode user, string airport, string lang, HttpRequest req)
        {
            var now = RomeNow();
            DateTime at(JsonNode dayAndTime) =>
                now.Date.AddDays((int)dayAndTime[0]).Add(TimeSpan.Parse((string)dayAndTime[1], CultureInfo.InvariantCulture));
            string date(DateTime d) => d.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);

            var active = new List<(DateTime start, JsonObject p)>();
            var history = new List<(DateTime start, JsonObject p)>();
            foreach (var p in user["purchases"].AsArray().Where(p => (string)p["airport"] == airport))
            {
                var start = at(p["start"]);
                var end = at(p["end"]);
                var o = new JsonObject
                {
                    ["order_id"] = (int)p["order_id"],
                    ["order_date"] = now.Date.AddDays((int)p["orderDay"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    ["product_type"] = (string)p["product_type"],
                    ["description"] = Text(p["description"], lang),
                    ["short_description"] = Text(p["short_description"], lang),
                    ["checkin_date"] = date(start),
                    ["checkout_date"] = date(end),
                    ["expiration_date"] = date(end),
                    ["qty"] = (int)p["qty"],
                    ["pin"] = (string)p["pin"],
                    ["barcodeUrl"] = ServerBase(req) + "/img/barcode/" + (int)p["order_id"] + ".png",
                    ["terminal"] = (string)p["terminal"],
                    ["code"] = (string)p["code"],
                    ["eticketDesc"] = Text(p["eticketDesc"], lang),
                };
                (end > now ? active : history).Add((start, o));
            }
            var a = new JsonArray();
            foreach (var x in active.OrderBy(x => x.start))
                a.Add(x.p);
            var h = new JsonArray();
            foreach (var x in history.OrderByDescending(x => x.start))
                h.Add(x.p);
            return (a, h);
        }

        // GET /sites/{airport}/{lang}/{page} -> a plain HTML page of the airport's site, with its links (log-in, e-shop).
        static IResult SitePage(string airport, string lang, string page, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            lang = Lang(lang);
            var entry = apt == null ? null : data.Read("sites.json")[page];
            var content = entry?[apt] ?? entry?["*"];
            if (content == null)
                return Results.Content("<html><body><h1>Page not found</h1></body></html>", "text/html; charset=utf-8", null, 404);

            var title = WebUtility.HtmlEncode(Text(content["title"], lang));
            var body = WebUtility.HtmlEncode(Text(content["body"], lang));
            var name = MilanAirportName(apt);
            var links = content["links"] is JsonArray list
                ? "<ul>" + string.Concat(list.Select(l => "<li><a href=\"" + WebUtility.HtmlEncode(Address((string)l["url"], req, lang, apt)) + "\">" +
                                                          WebUtility.HtmlEncode(Text(l["text"], lang)) + "</a></li>")) + "</ul>"
                : "";
            return Results.Content(
                $"<html lang=\"{lang}\"><head><meta charset=\"utf-8\"><title>{title}</title></head>" +
                $"<body><header>{name}</header><h1>{title}</h1><p>{body}</p>{links}</body></html>",
                "text/html; charset=utf-8");
        }

        // GET /img/{path}: the file under data/img, or the placeholder picture for any other .png.
        static IResult Image(string path, ServerData data)
        {
            var root = Path.GetFullPath(data.Path("img"));
            var file = Path.GetFullPath(Path.Combine(root, path ?? ""));
            if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                return Results.NotFound();
            if (!File.Exists(file))
                file = Path.Combine(root, "pixel.png");
            return Results.Bytes(File.ReadAllBytes(file), "image/png");
        }
    }
}
