/*
 * Drives the assistance screens through DeviceSession commands against the AppServer fixture
 * shared by the "app" collection, and checks both the printed screen and what the server keeps in
 * State. Each test opens its own phone in a using block, so the Device process is told to quit
 * when the test ends. OpenBooking must run before FillBooking, because the spinners FillBooking
 * picks only exist on the booking form it reaches. Queries on State filter by user id and other
 * fields, since State is shared with the collection's other tests. The refusal tests check that
 * nothing new reached State.
 */
using System.Globalization;
using System.Linq;
using BrateFen.Server;
using Xunit;

namespace BrateFen.Tests
{
    // Assistance: PRM booking, gate appointment and call-back, PRM information, contact us; on the Device.
    [Collection("app")]
    public class AssistanceJobsTests
    {
        /// <summary>
        /// The collection's one server; its State is read after the device steps to see what a
        /// request stored.
        /// </summary>
        readonly AppServer server;

        /// <summary>
        /// xUnit hands in the "app" collection fixture through this constructor.
        /// </summary>
        public AssistanceJobsTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void AssistancePointsLoungesOnTheMapAndFaq()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap ASSISTANCE");
                phone.Run("tap Reduced mobility");
                // Run answers with the screen after the command; its first line names the
                // activity, as "== PrmListsActivity ==".
                var points = phone.Run("tap Assistance points");
                Assert.StartsWith("== PrmListsActivity ==", points);
                Assert.Contains("[0] T1 Departures, door 2 | Call point with intercom, kerbside reserved parking", points);
                Assert.Contains("[1] Sala Amica T2 | Check-in hall, row 10", phone.Run("tap Assistance lounge"));
                // Taps row 1 of the lounge list, the "[1]" row checked above; the map opens aimed
                // at that lounge's coordinates.
                var map = phone.Run("tap prmListSa 1");
                Assert.StartsWith("== MapActivity ==", map);
                Assert.Contains("target=lat/lng: (45.6503,8.7279)", map);

                // Two backs leave the map and the list, so the next tap finds the FAQ entry.
                phone.Run("back");
                phone.Run("back");
                Assert.StartsWith("== PrmFaqActivity ==", phone.Run("tap FAQ"));
                Assert.Contains("[1.0] At least 48 hours before your flight", phone.Run("tap prmFaqListView 1"));
            }
        }

        // A phone logged in as a user of data/users.json.
        DeviceSession LoggedIn(string email, string password)
        {
            // With no folder given, the session makes a new temporary data folder, so each phone
            // starts with nothing stored; the caller owns the session and must dispose it.
            var phone = new DeviceSession(server);
            phone.LogIn(email, password);
            return phone;
        }

        // The booking form with the airport (1 Linate, 2 Malpensa T1), the day after tomorrow and its n-th flight chosen.
        static string FillBooking(DeviceSession phone, int airport, int flight)
        {
            // The spinner entry is chosen by position, as the numbering in the comment above gives
            // it.
            phone.Run("pick prmScalo " + airport);
            phone.Run("tap prmData");
            // The date is taken in Rome time, so it matches the server's day: at 23:30 UTC on a
            // winter evening Rome is already past midnight, so two days ahead counts from Rome's
            // new day.
            phone.Run("date " + ReplacementServer.RomeNow().AddDays(2).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // Confirms the date dialog before the flight spinner is picked.
            phone.Run("dialog OK");
            // The screen after the pick is returned, so callers can check which flight code the
            // form now shows.
            return phone.Run("pick prmVoloNum " + flight);
        }

        static void OpenBooking(DeviceSession phone)
        {
            phone.Run("tap ASSISTANCE");
            phone.Run("tap Reduced mobility");
            phone.Run("tap Book assistance");
            // Passing the notice lands on the booking form that FillBooking fills.
            phone.Run("tap I have read this");
        }

        [Fact]
        public void BookingForOneselfAndForSomeoneElse()
        {
            using (var phone = LoggedIn("mario.rossi@example.com", "Malpensa2026"))
            {
                OpenBooking(phone);
                // Airport 2 with flight 2 puts FR4611 on the form.
                Assert.Contains("#prmVoloNum = \"FR4611\"", FillBooking(phone, 2, 2));
                // Assistance entry 3 is stored on the server as "WCHS", as checked below.
                phone.Run("pick prmAssist 3");
                phone.Run("tap privacyCB");
                Assert.Contains("Your assistance request has been sent.", phone.Run("tap prmBookBtn"));
                // Single fails the test unless exactly one booking of user 1001 has ForSomeoneElse
                // false.
                var own = server.State.PrmBookingByFile.Values.Single(b => b.UserId == "1001" && !b.ForSomeoneElse);
                Assert.Equal("FR4611", own.FlightCode);
                Assert.Equal("WCHS", own.Assistance);

                phone.Run("tap OK");
                // The right tab books for someone else, so a first name and a surname are typed
                // before the form is filled.
                phone.Run("tap prmRightTab");
                phone.Run("type namePax Anna");
                phone.Run("type surnamePax Verdi");
                FillBooking(phone, 1, 1);
                Assert.Contains("Your assistance request has been sent.", phone.Run("tap prmBookBtn"));
                var other = server.State.PrmBookingByFile.Values.Single(b => b.UserId == "1001" && b.ForSomeoneElse);
                // Three fields are joined so one assert checks them; airport 1 is stored as "LIN".
                Assert.Equal("Anna Verdi LIN", other.Name + " " + other.Surname + " " + other.Airport);
            }
        }

        [Fact]
        public void GateAppointmentThenCallBack()
        {
            using (var phone = LoggedIn("giulia.bianchi@example.com", "Linate2026"))
            {
                OpenBooking(phone);
                // A booking is made first, because the gate appointment needs its file code.
                FillBooking(phone, 1, 3);
                phone.Run("tap privacyCB");
                phone.Run("tap prmBookBtn");
                phone.Run("tap OK");
                phone.Run("back");
                // FileId is the key that PrmBookingByFile is indexed by below.
                var code = server.State.PrmBookingByFile.Values.Single(b => b.UserId == "1002").FileId;

                phone.Run("tap Gate assistance");
                Assert.StartsWith("== PrmGateActivity ==", phone.Run("tap Book a gate appointment"));
                phone.Run("pick prm_gate_prefix_spinner Italy (+39)");
                phone.Run("type prm_gate_number_insert_field 3471234567");
                // The code is typed in lower case, yet the booking is still found under its own
                // key, so the match ignores case.
                phone.Run("type prm_gate_code_insert_field " + code.ToLowerInvariant());
                phone.Run("tap prm_gate_consensi_checkbox");
                var sent = phone.Run("tap prm_gate_button");
                Assert.Contains("#prm_gate_second_step_title \"Thank you!\"", sent);
                // The phone is stored as the prefix followed by the number, with no space: "+39"
                // and "3471234567" give "+393471234567".
                Assert.Equal("+393471234567", server.State.PrmBookingByFile[code].GatePhone);

                // No number is typed for the call-back; RecallPhone takes the number already given
                // for the gate.
                Assert.Contains("Our assistance staff will call you back as soon as possible.", phone.Run("tap Call me back"));
                Assert.Equal("+393471234567", server.State.PrmBookingByFile[code].RecallPhone);
                // After OK, the call-back choice is no longer offered.
                Assert.DoesNotContain("Call me back", phone.Run("tap OK"));

                phone.Run("back");
                phone.Run("back");
                phone.Run("tap ≡");
                Assert.Contains("#quickMenu_accessibility_title \"Assistance\"", phone.Run("tap @0"));
                // The quick menu's assistance card knows the recall already asked for and says so.
                Assert.Contains("You have already asked to be called back.", phone.Run("tap Find out more"));
            }
        }

        [Fact]
        public void ContactUsFaqTwitterCallMailCallBackAndChat()
        {
            using (var phone = LoggedIn("mario.rossi@example.com", "Malpensa2026"))
            {
                phone.Run("tap ASSISTANCE");
                var faq = phone.Run("tap Contact us");
                Assert.StartsWith("== ContactUsActivity ==", faq);
                Assert.Contains("[1] Where do I find lost property?", faq);
                Assert.Contains("#twitterProfile \"@ExampleHub\"", phone.Run("tap Twitter"));

                phone.Run("tap contact_tab_phone");
                // "outside Intent" marks what leaves the app: here an Android CALL intent to the
                // hub's number.
                Assert.Contains("outside Intent { act=android.intent.action.CALL dat=tel:+3900000000 }", phone.Run("tap callNowRight"));
                phone.Run("tap callBackLeft");
                phone.Run("pick prefixSpinner Italy (+39)");
                phone.Run("type telEdit 3351234567");
                phone.Run("pick spinnerHour 14:00 - 16:00");
                Assert.Contains("We will call you back soon.", phone.Run("tap sendCallLater"));
                // The recall is kept per user id, holding the full number and the chosen time
                // slot.
                Assert.Equal("+393351234567 14:00 - 16:00", server.State.RecallByUser["1001"].Phone + " " + server.State.RecallByUser["1001"].Hours);
                phone.Run("tap OK");

                phone.Run("tap contact_tab_mail");
                // The chat also leaves the app, as an intent to a messenger URI.
                Assert.Contains("dat=fb-messenger://user/", phone.Run("tap chatBttn"));
                phone.Run("tap sendMail");
                WriteMail(phone, "Where can I charge my phone at gate A?");
                Assert.Contains("\"Message sent\"", phone.Run("tap sendServiceMail"));
                // Last is taken because each sent mail is added to the end of ContactMails.
                var mail = server.State.ContactMails.Last();
                // The labels chosen in WriteMail are stored as codes: Information, Arrivals and
                // Cleanliness become INFO, ARRIVI and PULIZIA.
                Assert.Equal("1001 INFO ARRIVI PULIZIA", mail.UserId + " " + mail.Type + " " + mail.AreaCode + " " + mail.SubjectCode);
            }
        }

        static void WriteMail(DeviceSession phone, string text)
        {
            // Type, area and subject are picked by their visible labels; the text is passed in, so
            // one test can send the same mail twice.
            phone.Run("pick spinner1 Information");
            phone.Run("pick areaSpin Arrivals");
            phone.Run("pick subSpin Cleanliness");
            phone.Run("type bodyEmail " + text);
        }

        [Fact]
        public void BookingForSomeoneElseWithoutAFirstNameIsRefused()
        {
            using (var phone = LoggedIn("mario.rossi@example.com", "Malpensa2026"))
            {
                OpenBooking(phone);
                phone.Run("tap prmRightTab");
                // Only the surname is typed; the missing first name is what gets the request
                // refused.
                phone.Run("type surnamePax Verdi");
                FillBooking(phone, 2, 5);
                phone.Run("tap privacyCB");
                Assert.Contains("Please fill in all the required fields.", phone.Run("tap prmBookBtn"));
                // No booking was stored for that surname at MXP, which is where airport 2 leads.
                Assert.DoesNotContain(server.State.PrmBookingByFile.Values, b => b.Surname == "Verdi" && b.Airport == "MXP");
            }
        }

        [Fact]
        public void ACallBackToSomethingThatIsNotAPhoneNumberIsRefused()
        {
            using (var phone = LoggedIn("giulia.bianchi@example.com", "Linate2026"))
            {
                phone.Run("tap ASSISTANCE");
                phone.Run("tap Contact us");
                phone.Run("tap contact_tab_phone");
                phone.Run("tap callBackLeft");
                phone.Run("pick prefixSpinner Italy (+39)");
                // The number holds letters and a space, so the request is refused and no recall is
                // kept for user 1002.
                phone.Run("type telEdit 02 ring me");
                phone.Run("pick spinnerHour 09:00 - 11:00");
                Assert.Contains("Your request could not be completed.", phone.Run("tap sendCallLater"));
                Assert.False(server.State.RecallByUser.ContainsKey("1002"));
            }
        }

        [Fact]
        public void TheSameMailTwiceIsRefused()
        {
            using (var phone = LoggedIn("giulia.bianchi@example.com", "Linate2026"))
            {
                phone.Run("tap ASSISTANCE");
                phone.Run("tap Contact us");
                phone.Run("tap contact_tab_mail");
                phone.Run("tap sendMail");
                WriteMail(phone, "The lift at P2 is out of order");
                phone.Run("tap sendServiceMail");
                phone.Run("tap OK");
                // The same type, area, subject and text are sent again after the first mail went
                // through.
                WriteMail(phone, "The lift at P2 is out of order");
                Assert.Contains("You have already sent this message.", phone.Run("tap sendServiceMail"));
                // Single proves that only the first copy was stored.
                Assert.Single(server.State.ContactMails, m => m.Text == "The lift at P2 is out of order");
            }
        }
    }
}
