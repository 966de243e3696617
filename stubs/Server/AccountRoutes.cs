using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of the user's account: log in (e-mail and password), log out.
    // The app's bodies are its Tuples, serialized as {"Item1": ..., "Item2": ...}.
    public static partial class ReplacementServer
    {
        // Error codes the app maps (WebService.cs, Error).
        const string ErrUserMissing = "1001", ErrPasswordMissing = "1002", ErrUserNotFound = "1003", ErrWrongPassword = "1006";

        static void MapAccountRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            app.Services.GetRequiredService<ServerState>().SeedUsers(app.Services.GetRequiredService<ServerData>());

            middleware.MapPost("/login", Login);
            middleware.MapPost("/logout", Logout);
        }

        // POST /login {Item1: e-mail, Item2: password, Item3: show profile} -> {token, token_eshop, user}
        static async Task<IResult> Login(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var email = Str(body, "Item1");
            var password = (body["Item2"] as JsonValue)?.ToString();
            if (email == null)
                return Error(ErrUserMissing, "The e-mail is missing");
            if (string.IsNullOrEmpty(password))
                return Error(ErrPasswordMissing, "The password is missing");

            var user = state.UserByEmail(email);
            if (user == null)
                return Error(ErrUserNotFound, "No user with e-mail " + email);
            if (user.Password != password)
                return Error(ErrWrongPassword, "Wrong password");
            return LoggedIn(state, user);
        }

        // The answer of every log-in route: a new session for the user.
        static IResult LoggedIn(ServerState state, ServerUser user)
        {
            var token = state.NewSession(user);
            return Json(new JsonObject
            {
                ["token"] = token,
                ["token_eshop"] = "eshop-" + token,
                ["user"] = user.ToJson(),
            });
        }

        // POST /logout {Item1: user id} -> {"result": {"status": "OK"}}; the user's sessions end.
        static async Task<IResult> Logout(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var userId = Str(body, "Item1") ?? state.UserIdOf(req);
            if (userId == null)
                return Error(ErrUserMissing, "The user id is missing");
            if (state.UserById(userId) == null)
                return Error(ErrUserNotFound, "No user " + userId);
            state.EndSessions(userId);
            return Json(new JsonObject { ["result"] = new JsonObject { ["status"] = "OK" } });
        }
    }

    // A user of the airports' middleware: the fields of the app's User (Models/User.cs) and the password.
    public class ServerUser
    {
        public string UserId, Email, Password, FirstName, LastName, Gender, Country, ZipCode, Phone, FacebookId, UserType;
        public bool Privacy1, Privacy2, Privacy3, Privacy5, ViaMilano;
        public string Telepass, CardVmp;

        public static ServerUser FromJson(JsonNode u) => new ServerUser
        {
            UserId = (string)u["userId"],
            Email = (string)u["email"],
            Password = (string)u["password"],
            FirstName = (string)u["firstname"],
            LastName = (string)u["lastname"],
            Gender = (string)u["gender"],
            Country = (string)u["country"],
            ZipCode = (string)u["zipcode"],
            Phone = (string)u["phone"],
            FacebookId = (string)u["facebookId"],
            UserType = (string)u["user-type"] ?? "STANDARD",
            Privacy1 = (bool?)u["consenso1"] ?? false,
            Privacy2 = (bool?)u["consenso2"] ?? false,
            Privacy3 = (bool?)u["consenso3"] ?? false,
            Privacy5 = (bool?)u["consenso5"] ?? false,
            ViaMilano = (bool?)u["viaMilano"] ?? false,
            Telepass = (string)u["telepass"],
            CardVmp = (string)u["cardvmp"],
        };

        // The user as the app reads it (no password).
        public JsonObject ToJson() => new JsonObject
        {
            ["userId"] = UserId,
            ["email"] = Email,
            ["firstname"] = FirstName,
            ["lastname"] = LastName,
            ["gender"] = Gender,
            ["country"] = Country,
            ["zipcode"] = ZipCode,
            ["phone"] = Phone,
            ["facebookId"] = FacebookId,
            ["user-type"] = UserType,
            ["consenso1"] = Privacy1,
            ["consenso2"] = Privacy2,
            ["consenso3"] = Privacy3,
            ["consenso5"] = Privacy5,
            ["viaMilano"] = ViaMilano,
            ["telepass"] = Telepass,
            ["cardvmp"] = CardVmp,
            ["checkCardVMP"] = !string.IsNullOrEmpty(CardVmp),
        };
    }

    public partial class ServerState
    {
        // Users by id, seeded from data/users.json when the server starts; registration adds to them.
        public readonly ConcurrentDictionary<string, ServerUser> Users = new ConcurrentDictionary<string, ServerUser>();

        public void SeedUsers(ServerData data)
        {
            if (!File.Exists(data.Path("users.json")))
                return;
            foreach (var u in data.Read("users.json").AsArray())
            {
                var user = ServerUser.FromJson(u);
                Users[user.UserId] = user;
            }
        }

        public ServerUser UserById(string userId) =>
            userId != null && Users.TryGetValue(userId, out var user) ? user : null;

        // The user of a request: the one logged in with its "token" header, else null.
        public ServerUser UserOf(HttpRequest req) => UserById(UserIdOf(req));

        public ServerUser UserByEmail(string email) =>
            Users.Values.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        public string NewSession(ServerUser user)
        {
            var token = Guid.NewGuid().ToString("N");
            UserIdByToken[token] = user.UserId;
            return token;
        }

        public void EndSessions(string userId)
        {
            foreach (var pair in UserIdByToken.Where(p => p.Value == userId).ToList())
                UserIdByToken.TryRemove(pair.Key, out _);
        }
    }
}
