/*
 * Answers the app's requests for terminal floor plans, car parks and airport shops from maps.json,
 * parkings.json and shops.json, read through ServerData on each request. The handlers that take an
 * airport first pass it through Airport and answer UnknownAirport when that gives null, and every
 * handler passes the language through Lang. Each then reshapes the stored entries into the
 * response, taking localized text through Text and building image addresses from ServerBase of the
 * request so they point back at this server. ShopsList and ShopDetails share ShopLogo, so a shop's
 * logo address is the same in the list and in its details.
 */
using System.Globalization;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of the places at the airport: the terminal plans, the car parks, and the shops and restaurants of the
    // airports' sites (the AFM service).
    public static partial class ReplacementServer
    {
        static void MapPlacesRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapGet("/map/{lang}/{airport}/{terminal}", TerminalMaps);
            middleware.MapGet("/parkings/{lang}/{airport}", Parkings);

            // The airports' sites: the app's address for them has no path, so these routes are at the root.
            app.MapGet("/service/afm/api/v1/{lang}/{airport}/{category}/list", ShopsList);
            app.MapGet("/service/afm/api/v1/{lang}/{id}", ShopDetails);
        }

        // GET /map/{lang}/{airport}/{terminal} -> MapsImgResponse {mapsImg: {airport, terminal, lang, maps: [{label, map}]}}
        // from data/maps.json: the terminal's floors, bottom up, each with its plan's address (a PNG under /img/maps/).
        static IResult TerminalMaps(string lang, string airport, string terminal, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            terminal = terminal?.Trim().ToUpperInvariant();
            if (data.Read("maps.json")[apt]?[terminal ?? ""] is not JsonArray floors)
                return Error("ERR_MAP_NOT_FOUND", "No plans of terminal " + terminal + " at " + apt);

            var maps = new JsonArray();
            foreach (var f in floors)
                maps.Add(new JsonObject
                {
                    ["label"] = Text(f["label"], lang),
                    ["map"] = ServerBase(req) + "/img/maps/" + (string)f["image"] + ".png",
                });
            return Json(new JsonObject
            {
                ["mapsImg"] = new JsonObject { ["airport"] = apt, ["terminal"] = terminal, ["lang"] = lang, ["maps"] = maps },
            });
        }

        // GET /parkings/{lang}/{airport} -> Parkings {parkings: [{name, iconUrl, type, places, distance}]} from data/parkings.json,
        // nearest to the terminal first; a car park away from the terminals tells its shuttle.
        static IResult Parkings(string lang, string airport, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);

            var p = data.Read("parkings.json");
            var list = new JsonArray();
            foreach (var park in p[apt].AsArray().OrderBy(x => (int)x["metres"]))
            {
                var shuttle = park["shuttle"];
                var distance = string.Format(CultureInfo.InvariantCulture, Text(shuttle == null ? p["distance"] : p["walk"], lang),
                    (int)park["metres"], (string)park["to"], shuttle == null ? 0 : (int)shuttle);
                list.Add(new JsonObject
                {
                    ["name"] = (string)park["name"],
                    ["iconUrl"] = ServerBase(req) + "/img/parkings/" + (string)park["id"] + ".png",
                    ["type"] = Text(p["types"][(string)park["type"]], lang),
                    ["places"] = (int)park["places"],
                    ["distance"] = distance,
                });
            }
            return Json(new JsonObject { ["parkings"] = list });
        }

        // GET /service/afm/api/v1/{lang}/{airport}/{category}/list[?type=n][&name=text][&vmp=True]
        // -> ShopsListResponse {terminals: [{terminal, terminal_desc, items: [{id, name, floor, floordescr, logo}]}]}:
        // every terminal of the airport in order (T1 then T2 at Malpensa), even one with no match; items by name.
        static IResult ShopsList(string lang, string airport, string category, string type, string name, string vmp, HttpRequest req, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            category = category?.Trim().ToLowerInvariant();
            if (category != "shop" && category != "food")
                return Error("ERR_CATEGORY", "category must be shop or food, not " + category);
            int? kind = null;
            if (!string.IsNullOrWhiteSpace(type))
            {
                if (!int.TryParse(type, NumberStyles.Integer, CultureInfo.InvariantCulture, out var k))
                    return Error("ERR_TYPE", "type is not a number: " + type);
                kind = k;
            }
            name = string.IsNullOrWhiteSpace(name) ? null : name.Trim();
            var vmpOnly = string.Equals(vmp?.Trim(), "true", StringComparison.OrdinalIgnoreCase);

            var s = data.Read("shops.json");
            var atAirport = s["shops"].AsArray().Where(x => (string)x["airport"] == apt).ToList();
            var terminals = new JsonArray();
            foreach (var terminal in atAirport.Select(x => (string)x["terminal"]).Distinct().OrderBy(t => t, StringComparer.Ordinal))
            {
                var items = new JsonArray();
                foreach (var shop in atAirport
                             .Where(x => (string)x["terminal"] == terminal && (string)x["category"] == category)
                             .Where(x => kind == null || (int)x["type"] == kind)
                             .Where(x => name == null || ((string)x["name"]).Contains(name, StringComparison.OrdinalIgnoreCase))
                             .Where(x => !vmpOnly || (bool)x["vmp"])
                             .OrderBy(x => (string)x["name"], StringComparer.InvariantCultureIgnoreCase))
                    items.Add(new JsonObject
                    {
                        ["id"] = (long)shop["id"],
                        ["name"] = (string)shop["name"],
                        ["floor"] = (string)shop["floor"],
                        ["floordescr"] = Text(s["floors"][(string)shop["floor"]], lang),
                        ["logo"] = ShopLogo(req, shop),
                    });
                terminals.Add(new JsonObject
                {
                    ["terminal"] = terminal,
                    ["terminal_desc"] = Text(s["terminals"][terminal], lang),
                    ["items"] = items,
                });
            }
            return Json(new JsonObject { ["terminals"] = terminals });
        }

        static string ShopLogo(HttpRequest req, JsonNode shop) => ServerBase(req) + "/img/shops/logos/" + (long)shop["id"] + ".png";

        // GET /service/afm/api/v1/{lang}/{id} -> ShopsDetailsResponse {shopDetails: {id, lang, airport, terminal, floor, VMP,
        // shortdescr, longdescr, logo, access {type, descr}, openingDays [{days, open, close}], images [{image}], ...}}.
        static IResult ShopDetails(string lang, string id, HttpRequest req, ServerData data)
        {
            lang = Lang(lang);
            var s = data.Read("shops.json");
            var shop = long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                ? s["shops"].AsArray().FirstOrDefault(x => (long)x["id"] == number)
                : null;
            if (shop == null)
                return Error("ERR_SHOP_NOT_FOUND", "Unknown shop: " + id);

            var days = new JsonArray();
            foreach (var h in shop["hours"].AsArray())
                days.Add(new JsonObject { ["days"] = Text(s["days"][(string)h[0]], lang), ["open"] = (string)h[1], ["close"] = (string)h[2] });
            var access = (string)shop["access"];
            var terminal = (string)shop["terminal"];
            var floor = (string)shop["floor"];

            return Json(new JsonObject
            {
                ["shopDetails"] = new JsonObject
                {
                    ["id"] = number,
                    ["lang"] = lang,
                    ["airport"] = (string)shop["airport"],
                    ["terminal"] = terminal,
                    ["terminal_desc"] = Text(s["terminals"][terminal], lang),
                    ["floor"] = floor,
                    ["floordescr"] = Text(s["floors"][floor], lang),
                    ["VMP"] = (bool)shop["vmp"],
                    ["shortdescr"] = (string)shop["name"],
                    ["longdescr"] = Text(shop["text"], lang),
                    ["logo"] = ShopLogo(req, shop),
                    ["access"] = new JsonObject { ["type"] = access, ["descr"] = Text(s["access"][access], lang) },
                    ["openingDays"] = days,
                    ["images"] = new JsonArray(new JsonObject { ["image"] = ServerBase(req) + "/img/shops/" + number + ".png" }),
                },
            });
        }
    }
}
