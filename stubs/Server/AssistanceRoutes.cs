/*
 * Answers the assistance routes of ReplacementServer from memory and from JSON files read through
 * ServerData: PRM bookings, gate appointments and call-backs, the assistance points and lounges,
 * the FAQ, the mail properties and the contact requests. Each handler checks the airport in the
 * path, reads the body, checks its fields against those files (the day's schedule,
 * properties.json, prm.json, faq.json, app-properties.json), and answers JSON or an error code.
 * Requests share their state through ServerState. AddPrmBooking gives a booking its code, the
 * airport followed by a five-digit count. The gate appointment and the recall find the booking by
 * that code, so it must be booked first, and a recall is accepted only after a gate appointment
 * has set GatePhone. Repeated bookings, gate call-backs, mails and waiting contact call-backs are
 * refused with the "already sent" codes.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json.Nodes;

namespace BrateFen.Server
{
    // Routes of assistance: bookings, gate appointments and call-backs for passengers with reduced mobility (PRM),
    // the assistance points and lounges, the FAQ, the mail types and areas, and the contact requests (mail, call-back).
    public static partial class ReplacementServer
    {
        // The PRM service's codes, as PRMController maps them: 90xx a field missing or wrong, 9110 already sent,
        // 9201 an unknown booking code, 9202 a flight that doesn't leave from there.
        const string PrmFieldMissing = "9001", PrmPhoneNotValid = "9002", PrmAlreadySent = "9110", PrmUnknownFile = "9201", PrmUnknownFlight = "9202";

        // The contact service's "already sent" codes (ControlContactUs).
        const string RecallAlreadySent = "8001", MailAlreadySent = "8002";

        static void MapAssistanceRoutes(WebApplication app, RouteGroupBuilder middleware)
        {
            middleware.MapPost("/{lang}/{airport}/prm/booking", PrmBooking);
            middleware.MapPost("/{lang}/{airport}/prm/gate-appointment", PrmGateAppointment);
            middleware.MapPost("/{lang}/{airport}/prm/recall", PrmRecall);
            middleware.MapGet("/{lang}/{airport}/prm/at-airport", PrmAtAirport);
            middleware.MapGet("/{lang}/{airport}/faq/{category}", Faq);
            middleware.MapGet("/retrieve-app-properties/{lang}", RetrieveAppProperties);
            middleware.MapPost("/contact/mail/{lang}/{airport}", ContactMail);
            middleware.MapPost("/contact/recall/{lang}/{airport}", ContactRecall);
        }

        // A phone number: "+", a prefix of data/properties.json (idp.intprefix), then 6 to 12 digits.
        static bool IsPhone(string s, ServerData data)
        {
            s = s?.Replace(" ", "");
            if (string.IsNullOrEmpty(s))
                return false;
            var prefix = data.Read("properties.json")["idp.intprefix"]["items"].AsArray()
                .Select(i => (string)i["value"]).FirstOrDefault(p => s.StartsWith(p, StringComparison.Ordinal));
            var number = prefix == null ? "" : s.Substring(prefix.Length);
            return number.Length >= 6 && number.Length <= 12 && number.All(char.IsDigit);
        }

        // ---- PRM ----

        // POST /{lang}/{airport}/prm/booking, PRMBookingRequest -> GenericResponse {status}. The flight must be a departure
        // of the day's schedule from that airport and terminal; for someone else (3PARTY) the passenger's name is needed.
        // The booking code (fileId) goes to the user as the confirmation mail (kept in the state).
        static async Task<IResult> PrmBooking(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            if (Airport(airport) == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;

            var userId = Str(body, "userId") ?? state.UserIdOf(req);
            var type = Str(body, "requestType")?.ToUpperInvariant();
            var apt = Airport(Str(body, "airport"));
            var terminal = Str(body, "terminal")?.ToUpperInvariant();
            var name = Str(body, "prmName");
            var surname = Str(body, "prmSurname");
            if (userId == null || apt == null || terminal == null || (type != "ME" && type != "3PARTY")
                || (type == "3PARTY" && (name == null || surname == null)) || Number(body, "flightId") == null)
                return Error(PrmFieldMissing, "userId, airport, terminal, requestType (ME or 3PARTY), flightId and, for 3PARTY, prmName and prmSurname are required");

            var flight = FlightById(data.Read("schedule.json"), (int)Number(body, "flightId"), RomeNow());
            if (flight == null || flight.Type != "D" || flight.Airport != apt || flight.Terminal != terminal
                || !string.Equals(flight.Code, Str(body, "flightNumber"), StringComparison.OrdinalIgnoreCase))
                return Error(PrmUnknownFlight, "No departure " + Str(body, "flightNumber") + " (" + Str(body, "flightId") + ") from " + apt + " " + terminal);

            var booking = new PrmBooking
            {
                UserId = userId,
                ForSomeoneElse = type == "3PARTY",
                Name = name,
                Surname = surname,
                FlightId = flight.Id,
                FlightCode = flight.Code,
                Departure = flight.Sched,
                Airport = apt,
                Terminal = terminal,
                Assistance = Str(body, "assistanceType"),
                Transport = Str(body, "transportType"),
                Wheelchair = (bool?)body["withWheelchair"] ?? false,
                Companion = (bool?)body["withCompanion"] ?? false,
                Baggage = (bool?)body["withBaggage"] ?? false,
                Dog = (bool?)body["withDog"] ?? false,
            };
            if (!state.AddPrmBooking(booking))
                return Error(PrmAlreadySent, "This passenger is already booked on " + flight.Code);
            Console.WriteLine("PRM booking " + booking.FileId + " confirmed to user " + userId + ": " + flight.Code + " " + Stamp(flight.Sched));
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /{lang}/{airport}/prm/gate-appointment, PRMGateAppointmentRequest -> PRMGateAppointmentResponse {fileId, schedule}:
        // the meeting at the gate, one hour before the booked flight. Asked again, the same appointment.
        static async Task<IResult> PrmGateAppointment(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var (booking, phone, error) = await PrmFileRequest(airport, req, data, state);
            if (error != null)
                return error;
            var appointment = booking.Departure.AddHours(-1);
            booking.GatePhone = phone;
            return Json(new JsonObject { ["fileId"] = booking.FileId, ["schedule"] = Stamp(appointment) });
        }

        // POST /{lang}/{airport}/prm/recall, PRMRecallRequest -> GenericResponse: the staff calls the passenger back,
        // once per gate appointment.
        static async Task<IResult> PrmRecall(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var (booking, phone, error) = await PrmFileRequest(airport, req, data, state);
            if (error != null)
                return error;
            if (booking.GatePhone == null)
                return Error(PrmUnknownFile, "No gate appointment for " + booking.FileId);
            lock (booking)
            {
                if (booking.RecallPhone != null)
                    return Error(PrmAlreadySent, "A call-back is already asked for " + booking.FileId);
                booking.RecallPhone = phone;
            }
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // The booking a gate request names (fileId) and its phone number (mobilePhone).
        static async Task<(PrmBooking booking, string phone, IResult error)> PrmFileRequest(string airport, HttpRequest req, ServerData data, ServerState state)
        {
            if (Airport(airport) == null)
                return (null, null, UnknownAirport(airport));
            var (body, error) = await ReadBody(req);
            if (error != null)
                return (null, null, error);
            var fileId = Str(body, "fileId")?.ToUpperInvariant();
            var phone = Str(body, "mobilePhone")?.Replace(" ", "");
            if (fileId == null || phone == null)
                return (null, null, Error(PrmFieldMissing, "fileId and mobilePhone are required"));
            if (!IsPhone(phone, data))
                return (null, null, Error(PrmPhoneNotValid, "Not a phone number: " + phone));
            if (!state.PrmBookingByFile.TryGetValue(fileId, out var booking))
                return (null, null, Error(PrmUnknownFile, "Unknown booking code " + fileId));
            return (booking, phone, null);
        }

        // GET /{lang}/{airport}/prm/at-airport -> PRMAtAirport {PRMAccessPoint, PRMSalaAmica}: [{title, description, lat, lon}]
        static IResult PrmAtAirport(string lang, string airport, ServerData data)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var places = data.Read("prm.json")[apt];
            JsonArray list(string name) => new JsonArray(places[name].AsArray().Select(p => (JsonNode)new JsonObject
            {
                ["title"] = Text(p["title"], lang),
                ["description"] = Text(p["description"], lang),
                ["lat"] = (double)p["lat"],
                ["lon"] = (double)p["lon"],
            }).ToArray());
            return Json(new JsonObject { ["PRMAccessPoint"] = list("accessPoints"), ["PRMSalaAmica"] = list("lounges") });
        }

        // ---- FAQ and mail properties ----

        // GET /{lang}/{airport}/faq/{category} (general, PRM) -> FaqResponse {faqs: [{question, answer}]}
        static IResult Faq(string lang, string airport, string category, ServerData data)
        {
            if (Airport(airport) == null)
                return UnknownAirport(airport);
            lang = Lang(lang);
            var faqs = data.Read("faq.json").AsObject()
                .FirstOrDefault(c => string.Equals(c.Key, category?.Trim(), StringComparison.OrdinalIgnoreCase)).Value as JsonArray;
            if (faqs == null)
                return Error("ERR_FAQ_CATEGORY", "Unknown FAQ category: " + category);
            return Json(new JsonObject
            {
                ["faqs"] = new JsonArray(faqs.Select(f => (JsonNode)new JsonObject
                {
                    ["question"] = Text(f["question"], lang),
                    ["answer"] = Text(f["answer"], lang),
                }).ToArray()),
            });
        }

        // GET /retrieve-app-properties/{lang}?name=mail.type|mail.area -> {"properties": [{label, value}]}
        static IResult RetrieveAppProperties(string lang, string name, ServerData data)
        {
            lang = Lang(lang);
            var set = string.IsNullOrEmpty(name) ? null : data.Read("app-properties.json")[name.Trim()] as JsonArray;
            if (set == null)
                return Error("ERR_PROPERTY", "Unknown app property: " + name);
            return Json(new JsonObject
            {
                ["properties"] = new JsonArray(set.Select(p => (JsonNode)new JsonObject
                {
                    ["label"] = Text(p["label"], lang),
                    ["value"] = (string)p["value"],
                }).ToArray()),
            });
        }

        // ---- contact us ----

        // POST /contact/mail/{lang}/{airport}, MailRequest -> GenericResponse. The type, area and subject are values of the
        // mail properties and of reclami.oggetto; the same message twice from a user is refused (8002).
        static async Task<IResult> ContactMail(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;

            var userId = Str(body, "userId") ?? state.UserIdOf(req);
            if (userId == null)
                return Error("ERR_USER", "userId is required");
            var props = data.Read("app-properties.json");
            bool known(JsonNode set, string field) => set.AsArray().Any(p => (string)p["value"] == Str(body, field));
            if (!known(props["mail.type"], "type") || !known(props["mail.area"], "areaCode")
                || !known(data.Read("properties.json")["reclami.oggetto"]["items"], "subjectCode"))
                return Error("ERR_MAIL_FIELDS", "type, areaCode and subjectCode must be values of mail.type, mail.area and reclami.oggetto");
            var text = Str(body, "text");
            if (text == null)
                return Error("ERR_MAIL_TEXT", "The message is empty");

            var mail = new ContactMail
            {
                UserId = userId,
                Airport = apt,
                Type = Str(body, "type"),
                AreaCode = Str(body, "areaCode"),
                SubjectCode = Str(body, "subjectCode"),
                Subject = Str(body, "subject"),
                Text = text,
                At = DateTime.UtcNow,
            };
            if (!state.AddContactMail(mail))
                return Error(MailAlreadySent, "This message was already sent");
            return Json(new JsonObject { ["status"] = "OK" });
        }

        // POST /contact/recall/{lang}/{airport}, RecallRequest {userId, mail, phoneNumber, hours} -> GenericResponse:
        // one call-back waiting per user (8001 while it waits).
        static async Task<IResult> ContactRecall(string lang, string airport, HttpRequest req, ServerData data, ServerState state)
        {
            var apt = Airport(airport);
            if (apt == null)
                return UnknownAirport(airport);
            var (body, error) = await ReadBody(req);
            if (error != null)
                return error;

            var userId = Str(body, "userId") ?? state.UserIdOf(req);
            var phone = Str(body, "phoneNumber")?.Replace(" ", "");
            var hours = Str(body, "hours");
            if (userId == null || hours == null)
                return Error("ERR_RECALL_FIELDS", "userId and hours are required");
            if (!IsPhone(phone, data))
                return Error("ERR_PHONE_NOT_VALID", "Not a phone number: " + phone);

            var recall = new ContactRecall { UserId = userId, Mail = Str(body, "mail"), Phone = phone, Hours = hours, Airport = apt, At = DateTime.UtcNow };
            if (!state.RecallByUser.TryAdd(userId, recall))
                return Error(RecallAlreadySent, "A call-back is already waiting for this user");
            return Json(new JsonObject { ["status"] = "OK" });
        }
    }

    public class PrmBooking
    {
        public string FileId, UserId, Name, Surname, FlightCode, Airport, Terminal, Assistance, Transport;
        public bool ForSomeoneElse, Wheelchair, Companion, Baggage, Dog;
        public int FlightId;
        public DateTime Departure;

        // Set by the gate appointment and by the call-back request.
        public string GatePhone, RecallPhone;
    }

    public class ContactMail
    {
        public string UserId, Airport, Type, AreaCode, SubjectCode, Subject, Text;
        public DateTime At;
    }

    public class ContactRecall
    {
        public string UserId, Mail, Phone, Hours, Airport;
        public DateTime At;
    }

    public partial class ServerState
    {
        // PRM bookings by booking code (airport, then a number).
        public readonly ConcurrentDictionary<string, PrmBooking> PrmBookingByFile = new ConcurrentDictionary<string, PrmBooking>();

        public readonly ConcurrentQueue<ContactMail> ContactMails = new ConcurrentQueue<ContactMail>();

        // The call-back waiting for each user.
        public readonly ConcurrentDictionary<string, ContactRecall> RecallByUser = new ConcurrentDictionary<string, ContactRecall>();

        // False when the same passenger is already booked on the flight by this user.
        public bool AddPrmBooking(PrmBooking b)
        {
            lock (PrmBookingByFile)
            {
                if (PrmBookingByFile.Values.Any(o => o.UserId == b.UserId && o.FlightId == b.FlightId && o.ForSomeoneElse == b.ForSomeoneElse
                        && string.Equals(o.Name + " " + o.Surname, b.Name + " " + b.Surname, StringComparison.OrdinalIgnoreCase)))
                    return false;
                b.FileId = b.Airport + (PrmBookingByFile.Count + 1).ToString("00000", CultureInfo.InvariantCulture);
                PrmBookingByFile[b.FileId] = b;
                return true;
            }
        }

        // False when the user already sent the same message.
        public bool AddContactMail(ContactMail m)
        {
            lock (ContactMails)
            {
                if (ContactMails.Any(o => o.UserId == m.UserId && o.Type == m.Type && o.AreaCode == m.AreaCode && o.SubjectCode == m.SubjectCode && o.Text == m.Text))
                    return false;
                ContactMails.Enqueue(m);
                return true;
            }
        }
    }
}
