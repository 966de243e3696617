using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of the user's account: log in (e-mail and password, Facebook, fingerprint), log out, registration (its steps
    // and the final call), the profile's update, the password's change, and the Facebook picture.
    // The app's bodies are its Tuples, serialized as {"Item1": ..., "Item2": ...}.
    public static partial class ReplacementServer
    {
        // Error codes the app maps (WebService.cs, Error).
        const string ErrUserMissing = "1001", ErrPasswordMissing = "1002", ErrUserNotFound = "1003", ErrWrongPassword = "1006",
            ErrFirstName = "1007", ErrLastName = "1008", ErrEmailMissing = "1012", ErrEmailNotValid = "1013", ErrEmailsDiffer = "1016",
            ErrTelepass = "1018", ErrCard = "1019", ErrRegistered = "1020", ErrPasswordsDiffer = "1021", ErrFacebookIdMissing = "1023",
            ErrUserNotFoundFb = "1025", ErrTouchNotLinked = "1026", ErrPrivacy = "1027", ErrVmpRules = "1028",
            ErrNewPwdMissing = "1037", ErrConfirmPwdMissing = "1038", ErrSamePassword = "1039";

        static void MapAccountRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            app.Services.GetRequiredService<ServerState>().SeedUsers(app.Services.GetRequiredService<ServerData>());

            middleware.MapPost("/login", Login);
            middleware.MapPost("/logout", Logout);
            middleware.MapPost("/facebook-login", FacebookLogin);
            middleware.MapPost("/login-with-touch", LoginWithTouch);
            middleware.MapPost("/touch-id/register", RegisterTouchId);
            middleware.MapPost("/{lang}/{airport}/user-registration-v3", Registration);
            middleware.MapPost("/user-info/update-profile", UpdateProfile);
            middleware.MapPost("/user/check-modify-pwd/{lang}", CheckModifyPwd);
            middleware.MapPost("/user/modify-pwd/{lang}", ModifyPwd);
            // Facebook's Graph API: the user's picture.
            app.MapGet("/v2.12/{facebookId}/picture", FacebookPicture);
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

        // POST /facebook-login {Item1: e-mail, Item2: Facebook id, Item3: show profile} -> {token, token_eshop, user};
        // a Facebook id no user has -> 1025 (the app goes on to the registration).
        static async Task<IResult> FacebookLogin(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var facebookId = Str(body, "Item2");
            if (facebookId == null)
                return Error(ErrFacebookIdMissing, "The Facebook id is missing");
            var user = state.Users.Values.FirstOrDefault(u => u.FacebookId == facebookId);
            if (user == null)
                return Error(ErrUserNotFoundFb, "No user for the Facebook account of " + Str(body, "Item1"));
            return LoggedIn(state, user);
        }

        // POST /touch-id/register {userId, deviceToken, active} -> {"status": "OK"}: the device may log the user in by fingerprint.
        static async Task<IResult> RegisterTouchId(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var user = state.UserById(Str(body, "userId"));
            if (user == null)
                return Error(ErrUserNotFound, "No user " + Str(body, "userId"));
            var device = Str(body, "deviceToken");
            if (device == null)
                return Error("ERR_DEVICE_TOKEN", "The device token is missing");
            if (Str(body, "active") == "true")
                user.TouchDevices[device] = true;
            else
                user.TouchDevices.TryRemove(device, out _);
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /login-with-touch {userId, deviceToken, showProfile} -> {token, token_eshop, user} when the device is linked.
        static async Task<IResult> LoginWithTouch(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var user = state.UserById(Str(body, "userId"));
            if (user == null)
                return Error(ErrUserNotFound, "No user " + Str(body, "userId"));
            var device = Str(body, "deviceToken");
            if (device == null || !user.TouchDevices.ContainsKey(device))
                return Error(ErrTouchNotLinked, "Fingerprint log-in is not enabled on this device");
            return LoggedIn(state, user);
        }

        // POST /{lang}/{airport}/user-registration-v3: step 1 {Item1: 1, Item2-6: first and last name, gender, country,
        // ZIP code, Item7-8: e-mail twice, Item9-10: password twice, Item11: "app"}, step 2 {Item1: 2, Item2: ViaMilano,
        // Item3: Telepass, Item4: has a card, Item5: card number, Item6: "app"}, and the final call {Item1-9 as step 1's
        // Item2-10, Item10-13 as step 2's Item2-5, Item14-17: consents 1, 2, 3, 5, Item18: Facebook id, Item19: "app"}
        // which adds the user. Each -> {"status": "OK"}.
        static async Task<IResult> Registration(string lang, string airport, HttpRequest req, ServerState state, ServerData data)
        {
            if (Airport(airport) == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var ok = Json(new JsonObject { ["status"] = "OK" });
            var step = body["Item1"] as JsonValue;
            if (step != null && step.TryGetValue<int>(out var n))
            {
                if (n == 1)
                    return CheckAccount(state, body, 2, false) ?? ok;
                if (n == 2)
                    return CheckCard(state, body, 2) ?? ok;
                return Error("ERR_STEP", "Unknown registration step " + n);
            }

            var problem = CheckAccount(state, body, 1, true) ?? CheckCard(state, body, 10);
            if (problem != null)
                return problem;
            var viaMilano = Str(body, "Item10") == "true";
            if (Str(body, "Item14") != "true")
                return Error(ErrPrivacy, "The privacy consent is required");
            if (viaMilano && Str(body, "Item17") != "true")
                return Error(ErrVmpRules, "Joining ViaMilano requires accepting its rules");

            var user = state.AddUser(new ServerUser
            {
                FirstName = Str(body, "Item1"),
                LastName = Str(body, "Item2"),
                Gender = Str(body, "Item3"),
                Country = Str(body, "Item4"),
                ZipCode = Str(body, "Item5"),
                Email = Str(body, "Item6"),
                Password = (string)body["Item8"],
                ViaMilano = viaMilano,
                Telepass = Str(body, "Item11"),
                CardVmp = viaMilano ? Str(body, "Item13") : null,
                Privacy1 = true,
                Privacy2 = Str(body, "Item15") == "true",
                Privacy3 = Str(body, "Item16") == "true",
                Privacy5 = Str(body, "Item17") == "true",
                FacebookId = Str(body, "Item18"),
                PasswordChosen = Str(body, "Item18") == null,
                UserType = "STANDARD",
            });
            if (viaMilano && user.CardVmp == null)
                user.CardVmp = NewVmpCard(state, data);
            return ok;
        }

        // The account's fields from Item{first}: first and last name, gender, country, ZIP code, e-mail twice, password twice.
        static IResult CheckAccount(ServerState state, JsonObject body, int first, bool final)
        {
            string item(int i) => Str(body, "Item" + (first + i));
            string password(int i) => (body["Item" + (first + i)] as JsonValue)?.ToString();
            if (item(0) == null)
                return Error(ErrFirstName, "The first name is missing");
            if (item(1) == null)
                return Error(ErrLastName, "The last name is missing");
            if (item(5) == null)
                return Error(ErrEmailMissing, "The e-mail is missing");
            if (!IsEmail(item(5)))
                return Error(ErrEmailNotValid, "Not an e-mail address: " + item(5));
            if (!string.Equals(item(5), item(6), StringComparison.OrdinalIgnoreCase))
                return Error(ErrEmailsDiffer, "The e-mails differ");
            if (state.UserByEmail(item(5)) != null)
                return Error(ErrRegistered, "A user with e-mail " + item(5) + " is already registered");
            if (final && string.IsNullOrEmpty(password(7)))
                return Error(ErrPasswordMissing, "The password is missing");
            if (password(7) != password(8))
                return Error(ErrPasswordsDiffer, "The passwords differ");
            return null;
        }

        // The card's fields from Item{first}: ViaMilano, Telepass, has a card, card number.
        static IResult CheckCard(ServerState state, JsonObject body, int first)
        {
            var telepass = Str(body, "Item" + (first + 1));
            if (telepass != null && !telepass.All(char.IsLetterOrDigit))
                return Error(ErrTelepass, "Not a Telepass number: " + telepass);
            var card = Str(body, "Item" + (first + 3));
            if (Str(body, "Item" + (first + 2)) == "true" && card == null)
                return Error(ErrCard, "The card number is missing");
            if (card != null && state.CardUsed(card))
                return Error(ErrCard, "The card " + card + " belongs to another user");
            return null;
        }

        // POST /user-info/update-profile {Item1: user id, Item2-7: first and last name, gender, country, ZIP code, e-mail}
        // -> {"status": "OK"}
        static async Task<IResult> UpdateProfile(HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var user = state.UserById(Str(body, "Item1"));
            if (user == null)
                return Error(ErrUserNotFound, "No user " + Str(body, "Item1"));
            if (Str(body, "Item2") == null)
                return Error(ErrFirstName, "The first name is missing");
            if (Str(body, "Item3") == null)
                return Error(ErrLastName, "The last name is missing");
            var email = Str(body, "Item7");
            if (email != null && !IsEmail(email))
                return Error(ErrEmailNotValid, "Not an e-mail address: " + email);
            if (email != null && state.UserByEmail(email) is ServerUser other && other != user)
                return Error(ErrRegistered, "A user with e-mail " + email + " is already registered");

            user.FirstName = Str(body, "Item2");
            user.LastName = Str(body, "Item3");
            user.Gender = Str(body, "Item4") ?? user.Gender;
            user.Country = Str(body, "Item5");
            user.ZipCode = Str(body, "Item6");
            user.Email = email ?? user.Email;
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /user/check-modify-pwd/{lang} {userId} -> {"status": "OK"} when the user has a password of their own
        // (not one made up for a Facebook registration), else "KO".
        static async Task<IResult> CheckModifyPwd(string lang, HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var user = state.UserById(Str(body, "userId"));
            if (user == null)
                return Error(ErrUserNotFound, "No user " + Str(body, "userId"));
            return Json(new JsonObject { ["status"] = user.PasswordChosen ? "OK" : "KO" });
        }

        // POST /user/modify-pwd/{lang} {userId, currentPwd, newPwd, confirmNewPwd} -> {token, token_eshop}: a new session,
        // the others end.
        static async Task<IResult> ModifyPwd(string lang, HttpRequest req, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var user = state.UserById(Str(body, "userId"));
            if (user == null)
                return Error(ErrUserNotFound, "No user " + Str(body, "userId"));
            string field(string name) => (body[name] as JsonValue)?.ToString();
            var current = field("currentPwd");
            var next = field("newPwd");
            if (string.IsNullOrEmpty(current))
                return Error(ErrPasswordMissing, "The current password is missing");
            if (string.IsNullOrEmpty(next))
                return Error(ErrNewPwdMissing, "The new password is missing");
            if (string.IsNullOrEmpty(field("confirmNewPwd")))
                return Error(ErrConfirmPwdMissing, "The new password's confirmation is missing");
            if (current != user.Password)
                return Error(ErrWrongPassword, "Wrong password");
            if (next != field("confirmNewPwd"))
                return Error(ErrPasswordsDiffer, "The new passwords differ");
            if (next == current)
                return Error(ErrSamePassword, "The new password is the current one");

            user.Password = next;
            user.PasswordChosen = true;
            state.EndSessions(user.UserId);
            var token = state.NewSession(user);
            return Json(new JsonObject { ["token"] = token, ["token_eshop"] = "eshop-" + token });
        }

        // GET /v2.12/{facebookId}/picture: the account's picture under data/img/facebook, else the placeholder.
        static IResult FacebookPicture(string facebookId, ServerData data) => Image("facebook/" + facebookId + ".png", data);
    }

    // A user of the airports' middleware: the fields of the app's User (Models/User.cs) and the password.
    public class ServerUser
    {
        public string UserId, Email, Password, FirstName, LastName, Gender, Country, ZipCode, Phone, FacebookId, UserType;
        public bool Privacy1, Privacy2, Privacy3, Privacy5, ViaMilano;
        public string Telepass, CardVmp;

        // False for a password made up by the app at a Facebook registration; the devices linked for fingerprint log-in.
        public bool PasswordChosen = true;
        public readonly ConcurrentDictionary<string, bool> TouchDevices = new ConcurrentDictionary<string, bool>();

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

        // A new user, with the next id.
        public ServerUser AddUser(ServerUser user)
        {
            lock (Users)
            {
                user.UserId = ((Users.Keys.Select(k => int.TryParse(k, out var n) ? n : 0).DefaultIfEmpty(1000).Max()) + 1).ToString();
                Users[user.UserId] = user;
            }
            return user;
        }

        public ServerUser UserById(string userId) =>
            userId != null && Users.TryGetValue(userId, out var user) ? user : null;

        public bool CardUsed(string card) =>
            Users.Values.Any(u => string.Equals(u.CardVmp, card, StringComparison.OrdinalIgnoreCase));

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
