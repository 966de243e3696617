using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Indoor navigation's feedback (the indoor-review server), the airport Wi-Fi (welcome page, registration of the app's
    // user, the WISPr captive portal with its login over https) and the welcome beacons (configuration and report).
    public static partial class ReplacementServer
    {
        static void MapIndoorRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            app.MapPost("/indoornavigation/v1/feedback", IndoorFeedback);

            app.MapGet("/olswifi/wifi/welcomePage", WifiWelcomePage);
            middleware.MapPost("/wifi-registration", WifiRegistration);
            // The portal intercepts the first page a client asks for: the app asks for the portal's own address, at the root.
            app.MapGet("/", WisprRedirect);
            StartPortalLogin(app);

            middleware.MapGet("/beacons/configuration/{lang}", BeaconsConfiguration);
            middleware.MapPost("/beacons/{lang}", BeaconReport);
        }

        // ---- indoor navigation feedback ----

        // POST /indoornavigation/v1/feedback/ form value1 = {DeviceData {deviceName, deviceOs, deviceVersion}, startPosition "lat;lon",
        // endPosition, target, uuid, rating (1-5), message, data} -> {status}.
        static async Task<IResult> IndoorFeedback(HttpRequest req, ServerState state)
        {
            if (!req.HasFormContentType)
                return Error("ERR_FEEDBACK", "a form with value1 is expected");
            var form = await req.ReadFormAsync();
            JsonObject body;
            try
            {
                body = JsonNode.Parse(form["value1"].ToString()) as JsonObject;
            }
            catch (System.Text.Json.JsonException)
            {
                body = null;
            }
            if (body == null)
                return Error("ERR_FEEDBACK", "value1 is not a JSON object");
            if (!int.TryParse(Str(body, "rating"), out var rating) || rating < 1 || rating > 5)
                return Error("ERR_FEEDBACK_RATING", "rating is 1 to 5");
            if (Str(body, "uuid") == null)
                return Error("ERR_FEEDBACK_UUID", "uuid is missing");

            state.IndoorFeedbacks.Enqueue(new IndoorFeedback
            {
                Uuid = Str(body, "uuid"),
                Rating = rating,
                Message = Str(body, "message"),
                Target = Str(body, "target"),
                Start = Str(body, "startPosition"),
                End = Str(body, "endPosition"),
                Device = Str(body["DeviceData"], "deviceName"),
                At = DateTime.UtcNow,
            });
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // ---- airport Wi-Fi ----

        // GET /olswifi/wifi/welcomePage[?lang=it]: the page of the airport network (data/wifi.json), reachable only on it.
        static IResult WifiWelcomePage(HttpRequest req, ServerData data)
        {
            var wifi = data.Read("wifi.json");
            var lang = Lang(req.Query["lang"]);
            var html = "<html><head><title>" + WebUtility.HtmlEncode((string)wifi["ssid"]) + "</title></head><body><p>"
                + WebUtility.HtmlEncode(Text(wifi["welcome"], lang)) + "</p></body></html>";
            return Results.Content(html, "text/html; charset=utf-8");
        }

        // POST /ols-middleware/wifi-registration {UserID, UserIsLogged} -> WiFiUser {id, domain, username, password, logout_url,
        // ip, GW_Id, GW_Address}: the user's portal account, made at the first registration, the same after.
        static async Task<IResult> WifiRegistration(HttpRequest req, ServerData data, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var userId = Str(body, "UserID");
            if (userId == null)
                return Error("ERR_WIFI_USER", "UserID is missing");
            var wifi = data.Read("wifi.json");
            var account = state.WifiAccounts.GetOrAdd(userId, id => new WifiAccount
            {
                Id = state.WifiAccounts.Count + 1,
                Username = "bf" + Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(id))).Substring(0, 12).ToLowerInvariant(),
                Password = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(),
            });
            return Json(new JsonObject
            {
                ["id"] = account.Id,
                ["domain"] = (string)wifi["domain"],
                ["username"] = account.Username,
                ["password"] = account.Password,
                ["logout_url"] = state.PortalLogin + "/wispr/logoff?user=" + Uri.EscapeDataString(account.Username),
                ["ip"] = req.HttpContext.Connection.RemoteIpAddress?.ToString(),
                ["GW_Id"] = (string)wifi["gateway"],
                ["GW_Address"] = state.PortalLogin,
            });
        }

        // A WISPr 1.0 message in the HTML comment a portal puts it in.
        static string Wispr(string element, JsonObject fields) =>
            "<html><!--\n<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<WISPAccessGatewayParam xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n<" + element + ">\n"
            + string.Concat(fields.Select(f => "<" + f.Key + ">" + WebUtility.HtmlEncode(f.Value?.ToString()) + "</" + f.Key + ">\n"))
            + "</" + element + ">\n</WISPAccessGatewayParam>\n--></html>";

        static IResult WisprAnswer(string element, JsonObject fields, int status = 200, string location = null) =>
            new WisprReply(Wispr(element, fields), status, location);

        class WisprReply : IResult
        {
            readonly string body;
            readonly int status;
            readonly string location;

            public WisprReply(string body, int status, string location)
            {
                this.body = body;
                this.status = status;
                this.location = location;
            }

            public Task ExecuteAsync(HttpContext ctx)
            {
                ctx.Response.StatusCode = status;
                if (location != null)
                    ctx.Response.Headers["Location"] = location;
                ctx.Response.ContentType = "text/html; charset=utf-8";
                return ctx.Response.WriteAsync(body);
            }
        }

        // GET / (the portal's address): a client not logged in is redirected to the welcome page, with the WISPr Redirect
        // (MessageType 100, ResponseCode 0) naming the https login and abort addresses.
        static IResult WisprRedirect(HttpRequest req, ServerData data, ServerState state)
        {
            var wifi = data.Read("wifi.json");
            return WisprAnswer("Redirect", new JsonObject
            {
                ["AccessProcedure"] = "1.0",
                ["AccessLocation"] = (string)wifi["accessLocation"],
                ["LocationName"] = (string)wifi["locationName"],
                ["LoginURL"] = state.PortalLogin + "/wispr/login",
                ["AbortLoginURL"] = state.PortalLogin + "/wispr/abort",
                ["MessageType"] = 100,
                ["ResponseCode"] = 0,
            }, 302, ServerBase(req) + "/olswifi/wifi/welcomePage");
        }

        // The portal's login, over https on a port of its own, with a certificate issued by the replacement's portal CA
        // (data/portal-ca.pem), which the Device trusts as a phone trusts the portal's. It runs while the server runs.
        static void StartPortalLogin(WebApplication app)
        {
            var data = app.Services.GetRequiredService<ServerData>();
            var state = app.Services.GetRequiredService<ServerState>();
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0, l => l.UseHttps(PortalCertificate(data))));
            var portal = builder.Build();
            portal.MapPost("/wispr/login", (HttpRequest req) => PortalLogin(req, data, state));
            portal.MapGet("/wispr/abort", () => WisprAnswer("AbortLoginReply", new JsonObject { ["MessageType"] = 150, ["ResponseCode"] = 151 }));
            portal.MapGet("/wispr/logoff", (HttpRequest req) => PortalLogoff(req, state));

            app.Lifetime.ApplicationStarted.Register(() =>
            {
                portal.StartAsync().GetAwaiter().GetResult();
                state.PortalLogin = portal.Urls.First().Replace("[::1]", "127.0.0.1").TrimEnd('/');
            });
            app.Lifetime.ApplicationStopping.Register(() =>
            {
                portal.StopAsync().GetAwaiter().GetResult();
                ((IDisposable)portal).Dispose();
            });
        }

        // The portal's certificate for 127.0.0.1 and localhost, issued now by the portal CA.
        static X509Certificate2 PortalCertificate(ServerData data)
        {
            var pem = Path.Combine(data.Folder, "portal-ca.pem");
            using (var ca = X509Certificate2.CreateFromPemFile(pem, pem))
            using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                var now = DateTimeOffset.UtcNow;
                using (var issued = request.Create(ca, new[] { now.AddDays(-1), new DateTimeOffset(ca.NotBefore) }.Max(), now.AddDays(30), RandomNumberGenerator.GetBytes(8)))
                using (var withKey = issued.CopyWithPrivateKey(key))
                    return X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pfx), null);
            }
        }

        // POST https://.../wispr/login form UserName={domain}/{username}&Password=... -> WISPr AuthenticationReply:
        // 120/50 and the logoff address for an account of wifi-registration with its password, else 120/100 (rejected).
        static async Task<IResult> PortalLogin(HttpRequest req, ServerData data, ServerState state)
        {
            var form = req.HasFormContentType ? await req.ReadFormAsync() : null;
            var name = form?["UserName"].ToString() ?? "";
            var password = form?["Password"].ToString() ?? "";
            var domain = (string)data.Read("wifi.json")["domain"];
            var account = name.StartsWith(domain + "/", StringComparison.Ordinal)
                ? state.WifiAccounts.Values.FirstOrDefault(a => a.Username == name.Substring(domain.Length + 1))
                : null;
            if (account == null || account.Password != password)
                return WisprAnswer("AuthenticationReply", new JsonObject { ["MessageType"] = 120, ["ResponseCode"] = 100, ["ReplyMessage"] = "Invalid user name or password" });

            state.PortalSessions[account.Username] = DateTime.UtcNow.AddMinutes((int)data.Read("wifi.json")["sessionMinutes"]);
            return WisprAnswer("AuthenticationReply", new JsonObject
            {
                ["MessageType"] = 120,
                ["ResponseCode"] = 50,
                ["ReplyMessage"] = "Authentication succeeded",
                ["LogoffURL"] = state.PortalLogin + "/wispr/logoff?user=" + Uri.EscapeDataString(account.Username),
            });
        }

        // GET https://.../wispr/logoff?user=... -> LogoffReply 130/150; the session ends.
        static IResult PortalLogoff(HttpRequest req, ServerState state)
        {
            state.PortalSessions.TryRemove(req.Query["user"].ToString(), out _);
            return WisprAnswer("LogoffReply", new JsonObject { ["MessageType"] = 130, ["ResponseCode"] = 150 });
        }

        // ---- welcome beacons ----

        // GET /ols-middleware/beacons/configuration/{lang} -> iBeaconResponse {beacon: [{id, uuid, major, minor, distance, airport, workflow}]}
        // from data/ibeacons.json.
        static IResult BeaconsConfiguration(string lang, ServerData data)
        {
            var beacons = new JsonArray();
            foreach (var b in data.Read("ibeacons.json").AsArray())
                beacons.Add(b.DeepClone());
            return Json(new JsonObject { ["beacon"] = beacons });
        }

        // POST /ols-middleware/beacons/{lang} BeaconRequest {userId, uuid, major, minor, airport, workflow, recipients [{type, receiver}]}
        // -> {status}: a configured beacon (uuid, major and minor) met by the device of the recipient.
        static async Task<IResult> BeaconReport(string lang, HttpRequest req, ServerData data, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var uuid = Str(body, "uuid");
            var major = Number(body, "major");
            var minor = Number(body, "minor");
            var beacon = data.Read("ibeacons.json").AsArray().FirstOrDefault(b =>
                string.Equals((string)b["uuid"], uuid, StringComparison.OrdinalIgnoreCase) && (double)b["major"] == major && (double)b["minor"] == minor);
            if (beacon == null)
                return Error("ERR_BEACON_UNKNOWN", "No beacon " + uuid + " " + major + " " + minor + " in the configuration", 404);
            var receiver = body["recipients"] is JsonArray r ? r.Select(x => Str(x, "receiver")).FirstOrDefault(x => x != null) : null;
            if (receiver == null)
                return Error("ERR_BEACON_RECIPIENT", "recipients is missing");

            state.BeaconReports.Enqueue(new BeaconReport
            {
                Uuid = (string)beacon["uuid"],
                Major = (int)beacon["major"],
                Minor = (int)beacon["minor"],
                Workflow = (string)beacon["workflow"],
                UserId = Str(body, "userId"),
                Receiver = receiver,
                Lang = Lang(lang),
                At = DateTime.UtcNow,
            });
            return Json(new JsonObject { ["status"] = "OK" });
        }
    }

    public class IndoorFeedback
    {
        public string Uuid;
        public int Rating;
        public string Message;
        public string Target;
        public string Start;
        public string End;
        public string Device;
        public DateTime At;
    }

    public class WifiAccount
    {
        public int Id;
        public string Username;
        public string Password;
    }

    public class BeaconReport
    {
        public string Uuid;
        public int Major;
        public int Minor;
        public string Workflow;
        public string UserId;
        public string Receiver;
        public string Lang;
        public DateTime At;
    }

    public partial class ServerState
    {
        public readonly ConcurrentQueue<IndoorFeedback> IndoorFeedbacks = new ConcurrentQueue<IndoorFeedback>();

        // The portal accounts by the app's user id (or device id), and the open portal sessions by account (their end).
        public readonly ConcurrentDictionary<string, WifiAccount> WifiAccounts = new ConcurrentDictionary<string, WifiAccount>();
        public readonly ConcurrentDictionary<string, DateTime> PortalSessions = new ConcurrentDictionary<string, DateTime>();

        // The portal's https address (scheme, host, port), once it listens.
        public string PortalLogin;

        public readonly ConcurrentQueue<BeaconReport> BeaconReports = new ConcurrentQueue<BeaconReport>();
    }
}
