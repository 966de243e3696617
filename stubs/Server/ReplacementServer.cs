using System.Collections.Concurrent;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Builds the replacement server: the data folder, the per-user state and every route.
    public static partial class ReplacementServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        // The exact Content-Type the app's WebService accepts for JSON (no space).
        public const string JsonContentType = "application/json;charset=UTF-8";

        // The middleware routes live under this path, as the app's production address does.
        const string Middleware = "/ols-middleware";

        public static WebApplication Create(string[] args, string dataFolder = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args ?? new string[0],
                ApplicationName = typeof(ReplacementServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory,
            });
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrl);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            builder.Services.AddSingleton(new ServerData(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data")));
            builder.Services.AddSingleton(new ServerState());

            var app = builder.Build();

            // "/ols-middleware//menu" and "/ols-middleware/menu" are the same route.
            app.Use((ctx, next) =>
            {
                var path = ctx.Request.Path.Value ?? "";
                while (path.Contains("//"))
                    path = path.Replace("//", "/");
                ctx.Request.Path = path;
                return next();
            });
            app.UseRouting();

            var middleware = app.MapGroup(Middleware);
            MapStartRoutes(app, middleware);
            MapHomeLinkRoutes(app, middleware);
            MapFlightRoutes(app, middleware);
            MapPlacesRoutes(app, middleware);
            MapAccountRoutes(app, middleware);
            MapTransportRoutes(app, middleware);
            MapVmpRoutes(app, middleware);
            MapAssistanceRoutes(app, middleware);
            MapPushRoutes(app, middleware);
            MapIndoorRoutes(app, middleware);
            return app;
        }

        // ---- answers ----

        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static IResult Json(JsonNode body, int status = 200) => new JsonAnswer(body.ToJsonString(JsonOut), status);

        // The error the app's parseJsonResponse recognises: a top-level "error" with code and message.
        public static IResult Error(string code, string message, int status = 400) =>
            Json(new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }, status);

        class JsonAnswer : IResult
        {
            readonly string body;
            readonly int status;

            public JsonAnswer(string body, int status)
            {
                this.body = body;
                this.status = status;
            }

            public Task ExecuteAsync(HttpContext ctx)
            {
                ctx.Response.StatusCode = status;
                ctx.Response.Headers["Content-Type"] = JsonContentType;
                return ctx.Response.WriteAsync(body, Encoding.UTF8);
            }
        }

        // ---- request values ----

        // en and it are served; any other language falls back to English.
        public static string Lang(string lang) =>
            string.Equals(lang?.Trim(), "it", StringComparison.OrdinalIgnoreCase) ? "it" : "en";

        // MXP or LIN, else null.
        public static string Airport(string airport)
        {
            var a = airport?.Trim().ToUpperInvariant();
            return a == "MXP" || a == "LIN" ? a : null;
        }

        public static IResult UnknownAirport(string airport) => Error("ERR_AIRPORT", "Unknown airport: " + airport);

        public static string ServerBase(HttpRequest req) => req.Scheme + "://" + req.Host.Value;

        // A data text: either a plain string or {"en": ..., "it": ...}.
        public static string Text(JsonNode node, string lang)
        {
            if (node == null)
                return null;
            if (node is JsonObject o)
                return (string)(o[lang] ?? o["en"]);
            return node.ToString();
        }

        // A data address: {server}, {lang} and {airport} are filled from the request.
        public static string Address(string url, HttpRequest req, string lang, string airport) =>
            url?.Replace("{server}", ServerBase(req)).Replace("{lang}", lang).Replace("{airport}", airport);

        // True when a data entry has no "airports" list or lists this airport.
        public static bool ServesAirport(JsonNode entry, string airport, string field = "airports") =>
            entry[field] is not JsonArray list || list.Any(a => (string)a == airport);

        // The current time at the airports.
        public static DateTime RomeNow()
        {
            var utc = DateTime.UtcNow;
            try
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById("Europe/Rome"));
            }
            catch (TimeZoneNotFoundException)
            {
                // EU rule: summer time from the last Sunday of March to the last Sunday of October, 01:00 UTC.
                DateTime lastSunday(int month)
                {
                    var d = new DateTime(utc.Year, month, DateTime.DaysInMonth(utc.Year, month), 1, 0, 0, DateTimeKind.Utc);
                    return d.AddDays(-(int)d.DayOfWeek);
                }
                var summer = utc >= lastSunday(3) && utc < lastSunday(10);
                return utc.AddHours(summer ? 2 : 1);
            }
        }
    }

    // The JSON files of the data folder, read at each request (a test may lay its own folder).
    public class ServerData
    {
        public string Folder { get; }

        public ServerData(string folder)
        {
            Folder = folder;
        }

        public JsonNode Read(string name) => JsonNode.Parse(File.ReadAllText(System.IO.Path.Combine(Folder, name)));

        public string Path(string name) => System.IO.Path.Combine(Folder, name);
    }

    // Per-user state, kept in memory while the server runs.
    public partial class ServerState
    {
        // Session token (the "token" header) -> user id; filled by the login routes.
        public readonly ConcurrentDictionary<string, string> UserIdByToken = new ConcurrentDictionary<string, string>();

        public string UserIdOf(HttpRequest req)
        {
            var token = req.Headers["token"].ToString();
            return token != "" && UserIdByToken.TryGetValue(token, out var id) ? id : null;
        }
    }
}
