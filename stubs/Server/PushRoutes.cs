using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes the app calls without a screen: the push token, the app log and the GPS presence at an airport.
    public static partial class ReplacementServer
    {
        static void MapPushRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapPost("/insert-token", InsertToken);
            middleware.MapPost("/save-log", SaveLog);
            middleware.MapPost("/gps/{lang}", Gps);
        }

        // POST /insert-token, InsertTokenRequest {userId, deviceToken} -> GenericResponse. The token is kept with its user
        // (none for a guest); sent again after a log-in, it takes the user's id.
        static async Task<IResult> InsertToken(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var token = Str(body, "deviceToken");
            if (token == null)
                return Error("ERR_TOKEN", "deviceToken is required");

            state.PushTokens[token] = new PushToken
            {
                Token = token,
                UserId = Str(body, "userId") ?? state.UserIdOf(req),
                Platform = req.Headers["platform"].ToString(),
                At = DateTime.UtcNow,
            };
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /save-log, AppLogsReq {json: AppLog {userId, platform, lang, msg} as text} -> GenericResponse
        static async Task<IResult> SaveLog(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            JsonNode log = null;
            try
            {
                log = JsonNode.Parse(Str(body, "json") ?? "");
            }
            catch (JsonException)
            {
            }
            if (!(log is JsonObject) || Str(log, "msg") == null)
                return Error("ERR_LOG", "json must be an app log with a msg");

            state.AppLogs.Enqueue(new AppLogEntry
            {
                UserId = Str(log, "userId"),
                Platform = Str(log, "platform"),
                Lang = Str(log, "lang"),
                Message = Str(log, "msg"),
                At = DateTime.UtcNow,
            });
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /gps/{lang}, GPSRequest {userId, airport, recipients: [{type, receiver}]} -> GenericResponse: the user is at
        // the airport; the recipients (gcm: a push token, mail: an address) are kept to be told.
        static async Task<IResult> Gps(string lang, HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var apt = Airport(Str(body, "airport") ?? req.Headers["airport"].ToString());
            if (apt == null)
                return UnknownAirport(Str(body, "airport"));
            var recipients = (body["recipients"] as JsonArray)?
                .Select(r => (type: Str(r, "type"), receiver: Str(r, "receiver"))).ToList();
            if (recipients == null || recipients.Count == 0 || recipients.Any(r => r.type == null || r.receiver == null))
                return Error("ERR_RECIPIENTS", "recipients must list at least one {type, receiver}");

            state.GpsPresences.Enqueue(new GpsPresence
            {
                UserId = Str(body, "userId") ?? state.UserIdOf(req),
                Airport = apt,
                Lang = Lang(lang),
                Recipients = recipients,
                At = DateTime.UtcNow,
            });
            return Json(new JsonObject { ["status"] = "OK" });
        }
    }

    public class PushToken
    {
        public string Token, UserId, Platform;
        public DateTime At;
    }

    public class AppLogEntry
    {
        public string UserId, Platform, Lang, Message;
        public DateTime At;
    }

    public class GpsPresence
    {
        public string UserId, Airport, Lang;
        public List<(string type, string receiver)> Recipients;
        public DateTime At;
    }

    public partial class ServerState
    {
        // Each phone's push token with its user (null for a guest).
        public readonly ConcurrentDictionary<string, PushToken> PushTokens = new ConcurrentDictionary<string, PushToken>();

        public readonly ConcurrentQueue<AppLogEntry> AppLogs = new ConcurrentQueue<AppLogEntry>();

        public readonly ConcurrentQueue<GpsPresence> GpsPresences = new ConcurrentQueue<GpsPresence>();
    }
}
