/*
 * Each handler resolves the user with VmpUser inside a lock on state.VmpLock, and VmpUser gets the
 * card from VmpCardOf. The first VmpCardOf call fills VmpCards from the data file's cards, with
 * day offsets counted from that day. A member with no stored card then gets a new one holding only
 * the welcome movement. The balance is not stored: VmpCard.Points sums the movements, so a reward
 * request appends a negative movement and a prize row, and a reward is affordable once that sum
 * reaches its cost. Joining sets the user's flag and card number, either a given VM plus eight
 * digits or cardPrefix with the lowest free counter padded to four digits. Leaving drops the
 * stored card and clears both, so a later join starts again from the welcome points.
 */
using System.Globalization;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of the ViaMilano loyalty card (VMP, WSVMP.cs): balance, joining, points movements, rewards catalogue and
    // request, the rewards obtained, leaving. Membership and card number are the user's (viaMilano, cardvmp); the card's
    // movements and prizes are kept per user in the server's state, seeded from data/vmp.json.
    public static partial class ReplacementServer
    {
        static void MapVmpRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapGet("/{lang}/{airport}/user-info/vmp/balance", VmpBalance);
            middleware.MapGet("/user-info/vmp/credit-movements/{lang}/{airport}", VmpMovements);
            middleware.MapPost("/user-info/vmp/registration-v2/{lang}/{airport}", VmpRegistration);
            middleware.MapGet("/{lang}/{airport}/user-info/vmp/benefits", VmpBenefits);
            middleware.MapPost("/{lang}/{airport}/user-info/vmp/benefit-request", VmpBenefitRequest);
            middleware.MapGet("/{lang}/{airport}/user-info/vmp/prizes", VmpPrizes);
            middleware.MapGet("/user-info/vmp/unsubscribe", VmpUnsubscribe);
        }

        // The user of a VMP call and the user's card (null: not a member), or the error to answer. Called under VmpLock.
        static (ServerUser user, VmpCard card, IResult error) VmpUser(ServerState state, ServerData data, string userId, bool member = true)
        {
            if (string.IsNullOrWhiteSpace(userId))
                return (null, null, Error("ERR_USER_MISSING", "userId is missing"));
            var user = state.UserById(userId);
            if (user == null)
                return (null, null, Error("ERR_USER_NOT_FOUND", "No user " + userId));
            var card = state.VmpCardOf(data, user);
            if (member && card == null)
                return (user, null, Error("ERR_VMP_NOT_MEMBER", "User " + userId + " has no ViaMilano card"));
            return (user, card, null);
        }

        // VMPBalanceResponse {userId, checkVMP, cardVMP, points, telepass, barcode}; a user without a card: checkVMP false.
        static JsonObject VmpBalanceOf(VmpCard card, ServerUser user, HttpRequest req) => new JsonObject
        {
            ["userId"] = user.UserId,
            ["checkVMP"] = card != null,
            ["cardVMP"] = card == null ? null : user.CardVmp,
            ["points"] = card?.Points ?? 0,
            ["telepass"] = user.Telepass,
            ["barcode"] = card == null ? null : ServerBase(req) + "/img/barcode/vmp-" + user.CardVmp + ".png",
        };

        // GET /{lang}/{airport}/user-info/vmp/balance?userId= -> VMPBalanceResponse
        static IResult VmpBalance(string userId, HttpRequest req, ServerData data, ServerState state)
        {
            lock (state.VmpLock)
            {
                var (user, card, error) = VmpUser(state, data, userId ?? state.UserIdOf(req), false);
                return error ?? Json(VmpBalanceOf(card, user, req));
            }
        }

        // GET /user-info/vmp/credit-movements/{lang}/{airport}/?userId=&movementNum=N (the last N) or &from=yyyy-MM-dd&to=yyyy-MM-dd
        // (both days in) -> {"VmpPurchases": {date, elements, movements: [{name, date, total, points}]}}, the newest first.
        static IResult VmpMovements(string lang, string userId, string movementNum, string from, string to, HttpRequest req, ServerData data, ServerState state)
        {
            lang = Lang(lang);
            DateTime fromDay = DateTime.MinValue, toDay = DateTime.MaxValue;
            if (from != null || to != null)
            {
                if (!DateTime.TryParseExact(from ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fromDay)
                    || !DateTime.TryParseExact(to ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out toDay))
                    return Error("ERR_VMP_RANGE", "from and to must both be days (yyyy-MM-dd)");
                if (fromDay > toDay)
                    return Error("ERR_VMP_RANGE", "from is after to");
            }
            var count = int.MaxValue;
            if (movementNum != null && (!int.TryParse(movementNum, out count) || count < 1))
                return Error("ERR_VMP_MOVEMENT_NUM", "movementNum must be a positive number");

            lock (state.VmpLock)
            {
                var (user, card, error) = VmpUser(state, data, userId ?? state.UserIdOf(req));
                if (error != null)
                    return error;
                var list = new JsonArray();
                var shown = card.Movements.AsEnumerable().Reverse().Where(m => m.Day >= fromDay && m.Day <= toDay);
                foreach (var m in shown.OrderByDescending(m => m.Day).Take(count))
                    list.Add(new JsonObject
                    {
                        ["name"] = Text(m.Name, lang),
                        ["date"] = m.Day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        ["total"] = m.Total,
                        ["points"] = m.Points,
                    });
                return Json(new JsonObject
                {
                    ["VmpPurchases"] = new JsonObject
                    {
                        ["date"] = RomeNow().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        ["elements"] = list.Count,
                        ["movements"] = list,
                    },
                });
            }
        }

        // POST /user-info/vmp/registration-v2/{lang}/{airport} VMPRegistrationRequest {userId, checkVMP, telepass, checkCardVMP,
        // cardVMP (VM and 8 digits), consentVMP, consent02} -> VMPBalanceResponse. Joining with a card takes its number, else the
        // server issues one; either way the card starts with the welcome points. Errors carry the codes the app maps (data/vmp.json "errors").
        static async Task<IResult> VmpRegistration(string lang, HttpRequest req, ServerData data, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var vmp = data.Read("vmp.json");
            var codes = vmp["errors"];
            if (!Flag(body, "checkVMP"))
                return Error("ERR_REQUEST", "checkVMP is not set: nothing to join");
            if (!Flag(body, "consentVMP"))
                return Error((string)codes["rulesNotAccepted"], "The rules of the ViaMilano Program are not accepted");
            var withCard = Flag(body, "checkCardVMP");
            var number = Str(body, "cardVMP")?.ToUpperInvariant();
            if (withCard && (number == null || number.Length != 10 || !number.StartsWith("VM", StringComparison.OrdinalIgnoreCase) || !number.Skip(2).All(char.IsDigit)))
                return Error((string)codes["cardNotValid"], "Not a ViaMilano card number: " + number);

            lock (state.VmpLock)
            {
                var (user, card, problem) = VmpUser(state, data, Str(body, "userId") ?? state.UserIdOf(req), false);
                if (problem != null)
                    return problem;
                if (card != null)
                    return Error((string)codes["alreadyMember"], "User " + user.UserId + " already has a ViaMilano card");
                if (withCard && state.CardUsed(number))
                    return Error((string)codes["cardInUse"], "The card " + number + " belongs to another user");
                if (!withCard)
                    number = NewVmpCard(state, data);
                user.ViaMilano = true;
                user.CardVmp = number;
                user.Telepass = Str(body, "telepass") ?? user.Telepass;
                return Json(VmpBalanceOf(state.VmpCardOf(data, user), user, req));
            }
        }

        // The next card number of data/vmp.json's cardPrefix that no user holds.
        static string NewVmpCard(ServerState state, ServerData data)
        {
            var prefix = (string)data.Read("vmp.json")["cardPrefix"];
            string number;
            var n = 1;
            while (state.CardUsed(number = prefix + n.ToString("0000", CultureInfo.InvariantCulture)))
                n++;
            return number;
        }

        static bool Flag(JsonNode body, string name) => string.Equals(Str(body, name), "true", StringComparison.OrdinalIgnoreCase);

        // GET /{lang}/{airport}/user-info/vmp/benefits?userId= -> VmpBenefitsResponse {VmpCatalogueItems: [{title, subtitle,
        // VmpCatalogueItemDescriptions: [{description}]}], VmpBenefits: [{name, userCanRequestBenefit, points, loyaltyBouquetCode,
        // loyaltyPolicyCode, remainingPoints}]}: a reward can be requested when the card's points reach it; remainingPoints are
        // the points still missing.
        static IResult VmpBenefits(string lang, string userId, HttpRequest req, ServerData data, ServerState state)
        {
            lang = Lang(lang);
            int points;
            lock (state.VmpLock)
            {
                var (user, card, error) = VmpUser(state, data, userId ?? state.UserIdOf(req));
                if (error != null)
                    return error;
                points = card.Points;
            }
            var vmp = data.Read("vmp.json");
            var catalogue = new JsonArray();
            foreach (var c in vmp["catalogue"].AsArray())
                catalogue.Add(new JsonObject
                {
                    ["title"] = Text(c["title"], lang),
                    ["subtitle"] = Text(c["subtitle"], lang),
                    ["VmpCatalogueItemDescriptions"] = new JsonArray(c["descriptions"].AsArray()
                        .Select(d => (JsonNode)new JsonObject { ["description"] = Text(d, lang) }).ToArray()),
                });
            var benefits = new JsonArray();
            foreach (var b in vmp["benefits"].AsArray())
                benefits.Add(new JsonObject
                {
                    ["name"] = Text(b["name"], lang),
                    ["userCanRequestBenefit"] = points >= (int)b["points"],
                    ["points"] = (int)b["points"],
                    ["loyaltyBouquetCode"] = (int)b["bouquet"],
                    ["loyaltyPolicyCode"] = (int)b["policy"],
                    ["remainingPoints"] = Math.Max(0, (int)b["points"] - points),
                });
            return Json(new JsonObject { ["VmpCatalogueItems"] = catalogue, ["VmpBenefits"] = benefits });
        }

        // POST /{lang}/{airport}/user-info/vmp/benefit-request VmpRequestBenefitsRequest {userId, accessChannelId, rewardBouquetId,
        // rewardPolicyId} -> {"status": "OK"}: the reward's points are taken from the card (a movement) and it joins the prizes.
        static async Task<IResult> VmpBenefitRequest(HttpRequest req, ServerData data, ServerState state)
        {
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;
            var benefit = VmpBenefit(data, Str(body, "rewardBouquetId"), Str(body, "rewardPolicyId"));
            if (benefit == null)
                return Error("ERR_VMP_BENEFIT", "Unknown reward " + Str(body, "rewardBouquetId") + "/" + Str(body, "rewardPolicyId"));
            lock (state.VmpLock)
            {
                var (user, card, problem) = VmpUser(state, data, Str(body, "userId") ?? state.UserIdOf(req));
                if (problem != null)
                    return problem;
                var cost = (int)benefit["points"];
                if (card.Points < cost)
                    return Error("ERR_VMP_POINTS", "The reward needs " + cost + " points, the card has " + card.Points);
                var today = RomeNow().Date;
                card.Movements.Add(new VmpMovement { Day = today, Name = benefit["name"].DeepClone(), Points = -cost });
                card.Prizes.Add(new VmpPrizeRow { Day = today, Benefit = benefit });
                return Json(new JsonObject { ["status"] = "OK" });
            }
        }

        static JsonNode VmpBenefit(ServerData data, string bouquet, string policy) =>
            data.Read("vmp.json")["benefits"].AsArray()
                .FirstOrDefault(b => ((int)b["bouquet"]).ToString(CultureInfo.InvariantCulture) == bouquet
                    && ((int)b["policy"]).ToString(CultureInfo.InvariantCulture) == policy);

        // GET /{lang}/{airport}/user-info/vmp/prizes?userId= -> VmpPrizesResponse {VmpAccesses {fastTrack, vipLounge, voucher}
        // (the prizes of each kind), VmpPrizes: [{code, date, description, points, isAGift, category}]}, the newest first.
        static IResult VmpPrizes(string lang, string userId, HttpRequest req, ServerData data, ServerState state)
        {
            lang = Lang(lang);
            lock (state.VmpLock)
            {
                var (user, card, error) = VmpUser(state, data, userId ?? state.UserIdOf(req));
                if (error != null)
                    return error;
                var list = new JsonArray();
                for (var i = card.Prizes.Count - 1; i >= 0; i--)
                {
                    var p = card.Prizes[i];
                    list.Add(new JsonObject
                    {
                        ["code"] = user.CardVmp.Substring(2) + "-" + (i + 1).ToString("000", CultureInfo.InvariantCulture),
                        ["date"] = p.Day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        ["description"] = Text(p.Benefit["name"], lang),
                        ["points"] = (int)p.Benefit["points"],
                        ["isAGift"] = p.Gift,
                        ["category"] = (string)p.Benefit["category"],
                    });
                }
                int kind(string category) => card.Prizes.Count(p => (string)p.Benefit["category"] == category);
                return Json(new JsonObject
                {
                    ["VmpAccesses"] = new JsonObject
                    {
                        ["fastTrack"] = kind("FAST_TRACK"),
                        ["vipLounge"] = kind("VIP_LOUNGE"),
                        ["voucher"] = kind("VOUCHER"),
                    },
                    ["VmpPrizes"] = list,
                });
            }
        }

        // GET /user-info/vmp/unsubscribe?userId= -> {"status": "OK"}: the user's card and points are gone; joining is offered again.
        static IResult VmpUnsubscribe(string userId, HttpRequest req, ServerData data, ServerState state)
        {
            lock (state.VmpLock)
            {
                var (user, card, error) = VmpUser(state, data, userId ?? state.UserIdOf(req));
                if (error != null)
                    return error;
                state.VmpCards.Remove(user.UserId);
                user.ViaMilano = false;
                user.CardVmp = null;
                return Json(new JsonObject { ["status"] = "OK" });
            }
        }
    }

    public partial class ServerState
    {
        // The cards' movements and prizes by user id; seeded from data/vmp.json at the first VMP call. Used under VmpLock.
        public readonly Dictionary<string, VmpCard> VmpCards = new Dictionary<string, VmpCard>();
        public readonly object VmpLock = new object();
        bool vmpSeeded;

        // The user's card, null when the user is not a member; a new member's card starts with the welcome points.
        public VmpCard VmpCardOf(ServerData data, ServerUser user)
        {
            var vmp = data.Read("vmp.json");
            var today = ReplacementServer.RomeNow().Date;
            if (!vmpSeeded)
            {
                vmpSeeded = true;
                foreach (var c in vmp["cards"].AsArray())
                    VmpCards[(string)c["userId"]] = SeededCard(vmp, c, today);
            }
            if (!user.ViaMilano || string.IsNullOrEmpty(user.CardVmp))
                return null;
            if (!VmpCards.TryGetValue(user.UserId, out var card))
            {
                VmpCards[user.UserId] = card = new VmpCard();
                card.Movements.Add(new VmpMovement { Day = today, Name = vmp["welcome"]["name"].DeepClone(), Points = (int)vmp["welcome"]["points"] });
            }
            return card;
        }

        static VmpCard SeededCard(JsonNode vmp, JsonNode c, DateTime today)
        {
            var card = new VmpCard();
            foreach (var m in c["movements"].AsArray())
                card.Movements.Add(new VmpMovement
                {
                    Day = today.AddDays((int)m["day"]),
                    Name = m["name"].DeepClone(),
                    Total = (double)m["total"],
                    Points = (int)m["points"],
                });
            foreach (var p in c["prizes"].AsArray())
                card.Prizes.Add(new VmpPrizeRow
                {
                    Day = today.AddDays((int)p["day"]),
                    Gift = (bool)p["gift"],
                    Benefit = vmp["benefits"].AsArray().First(b => (int)b["bouquet"] == (int)p["bouquet"] && (int)b["policy"] == (int)p["policy"]).DeepClone(),
                });
            return card;
        }
    }

    public class VmpCard
    {
        public readonly List<VmpMovement> Movements = new List<VmpMovement>();
        public readonly List<VmpPrizeRow> Prizes = new List<VmpPrizeRow>();

        // The balance: the sum of the movements' points.
        public int Points => Movements.Sum(m => m.Points);
    }

    public class VmpMovement
    {
        public DateTime Day;
        public JsonNode Name;
        public double Total;
        public int Points;
    }

    public class VmpPrizeRow
    {
        public DateTime Day;
        public JsonNode Benefit;
        public bool Gift;
    }
}
