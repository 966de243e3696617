/*
 * Drives the loyalty card and the quick menu through DeviceSession as a person would, checking the
 * printed screens and the server's State. Joining, checking the statement, requesting a reward and
 * leaving all run in one test, since each step needs the one before it. Today renders Rome's date
 * in the format the app prints, so expected statement and reward lines carry the right day. The
 * refusal tests check that membership, dialogs and rewards stay unchanged, and the last two tests
 * compare the quick menu of a logged-in user with a guest's.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace BrateFen.Tests
{
    // The ViaMilano card and the quick menu, used on the Device as a person would, against the replacement server.
    [Collection("app")]
    public class CardJobsTests
    {
        readonly AppServer server;

        public CardJobsTests(AppServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Rome time, not UTC: at 23:30 UTC in winter Rome is at 00:30, so Today is already the
        /// next date.
        /// </summary>
        static string Today => TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Rome").ToString("yyyy-MM-dd");

        [Fact]
        public void JoinTheCardSeeItsPointsMovementsAndRewardsRequestOneAndLeave()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("giulia.bianchi@example.com", "Linate2026");
                phone.Run("tap Giulia");
                // User 1002 is not yet a member, so the card screen offers Join.
                Assert.Contains("Button #btnAccetto \"Join\"", phone.Run("tap ViaMilano card"));
                phone.Run("tap checkBox");
                // Answers No, so no existing card number is typed; the refused test below answers
                // Yes and types one.
                phone.Run("tap editViaMilano_No");
                phone.Run("tap check_box_rules_vmp");
                phone.Run("tap btnAccetto");
                // Joining gives 150 points.
                Assert.Contains("#point_txt \"150\"", phone.Run("tap ViaMilano card"));
                Assert.StartsWith("== FullScreenCardActivity ==", phone.Run("tap myVmpCardPic"));
                phone.Run("back");

                // The welcome bonus appears in the statement dated today.
                Assert.Contains("Welcome to ViaMilano | Total | 0 | Points | 150 | Date | " + Today, phone.Run("tap POINTS STATEMENT"));
                phone.Run("tap tv_spinner_account_balance_from1");
                // A range in January 2026 lies before any of the user's movements, so the search
                // finds none.
                phone.Run("date 2026-01-01");
                phone.Run("dialog OK");
                phone.Run("tap tv_spinner_account_balance_to1");
                phone.Run("date 2026-01-31");
                phone.Run("dialog OK");
                Assert.Contains("#tv_vmp_account_balance_notfound1 \"No transactions found for this period.\"", phone.Run("tap Search"));
                phone.Run("back");

                var catalogue = phone.Run("tap REWARDS CATALOGUE");
                Assert.Contains("[0] Fast Track, one passage | REQUEST", catalogue);
                // The request asks for confirmation; the first OK sends it and the second closes
                // the result.
                phone.Run("tap REQUEST");
                Assert.Contains("Your request has been sent.", phone.Run("dialog OK"));
                phone.Run("dialog OK");
                phone.Run("back");
                // "\\n" is a backslash and an n, as the screen prints a line break inside a row;
                // the reward costs the whole 150 points.
                Assert.Contains("Fast Track, one passage\\n" + Today + "  150 pt", phone.Run("tap MY REWARDS"));
                phone.Run("back");

                // Leaving asks twice; the second OK brings back the home.
                phone.Run("tap LEAVE THE PROGRAMME");
                phone.Run("dialog OK");
                Assert.StartsWith("== HomeActivity ==", phone.Run("dialog OK"));
                phone.Run("tap Giulia");
                Assert.Contains("Button #btnAccetto \"Join\"", phone.Run("tap ViaMilano card"));
                // Leaving also clears membership on the server, not only on the screen.
                Assert.False(server.State.UserById("1002").ViaMilano);
            }
        }

        [Fact]
        public void JoiningWithoutAcceptingTheRulesIsRefused()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("giulia.bianchi@example.com", "Linate2026");
                phone.Run("tap Giulia");
                phone.Run("tap ViaMilano card");
                // The first checkbox is ticked but check_box_rules_vmp is not, which is what gets
                // the join refused.
                phone.Run("tap checkBox");
                phone.Run("tap editViaMilano_Yes");
                phone.Run("type editViaMilano VM55550001");
                var refused = phone.Run("tap btnAccetto");
                Assert.Contains("#dlg_message \"Please accept the programme rules to continue.\"", refused);
                Assert.False(server.State.UserById("1002").ViaMilano);
            }
        }

        [Fact]
        public void ARewardThePointsDoNotReachCannotBeRequested()
        {
            using (var phone = new DeviceSession(server))
            {
                // This user holds 60 points, fewer than the 150 the first reward costs.
                phone.LogIn("sara.conti@example.com", "Terminal2026");
                phone.Run("tap Sara");
                Assert.Contains("#point_txt \"60\"", phone.Run("tap ViaMilano card"));
                var catalogue = phone.Run("tap REWARDS CATALOGUE");
                Assert.Contains("[0] Fast Track, one passage | REQUEST", catalogue);
                var still = phone.Run("tap REQUEST");
                // Tapping REQUEST opens no dialog at all.
                Assert.DoesNotContain("-- dialog --", still);
                phone.Run("back");
                // No reward dated today was added.
                Assert.DoesNotContain("Fast Track, one passage\\n" + Today, phone.Run("tap MY REWARDS"));
            }
        }

        [Fact]
        public void TheQuickMenuOpensFromTheBurgerASwipeDeletesAFlightAndEachCardLeadsToItsScreen()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                phone.Run("tap ≡");
                var menu = phone.Run("tap @0");
                Assert.Contains("#txt_title \"ViaMilano Program\"", menu);
                // Group 1 captures the row number in "[n]" of the row holding EK205.
                var row = Regex.Match(menu, @"\[(\d+)\] [^\n]*\| EK205 \|").Groups[1].Value;
                // The handle of the first ListView on the screen is taken from "ListView @n"; with
                // "@3" and row 2 the command is "swipe @3 2 left".
                phone.Run("swipe " + Regex.Match(menu, @"ListView (@\d+)").Groups[1].Value + " " + row + " left");
                var left = phone.Run("tap Delete");
                Assert.DoesNotContain("| EK205 |", left);
                Assert.Contains("| AZ7040 |", left);
                // The tracking is also gone from the server, while AZ7040 stays listed.
                Assert.DoesNotContain(server.State.Trackings, t => t.Owner == "1001" && t.Code == "EK205");

                Assert.StartsWith("== FlightDetailActivity ==", phone.Run("tap AZ7040"));
                phone.Run("back");
                Assert.Contains("outside Intent", phone.Run("tap Start chat"));
                var card = phone.Run("tap Discover ViaMilano");
                // For a logged-in user the card leads to the profile with its points; a guest gets
                // a web page instead.
                Assert.StartsWith("== ProfileActivity ==", card);
                Assert.Contains("#point_txt \"", card);
                phone.Run("back");
                Assert.Contains("ListView #purchasesListView", phone.Run("tap My purchases"));
                phone.Run("back");
                // The shop opens a web page with what=PARK and a token in its address.
                Assert.Contains("/index.shtml?&what=PARK&token=", phone.Run("tap Go to the shop"));
            }
        }

        [Fact]
        public void AGuestsQuickMenuShowsTheProgrammesPageAndAsksToLogInForPurchases()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap ≡");
                // A guest tracks nothing, so the flight card shows the empty message.
                Assert.Contains("#txt_msg \"You are not tracking any flights.\"", phone.Run("tap @0"));
                var page = phone.Run("tap Discover ViaMilano");
                Assert.StartsWith("== WebDetailActivity ==", page);
                Assert.Contains("Collect points with every purchase", page);
                phone.Run("back");
                // Purchases need a logged-in user, so a guest gets a dialog.
                Assert.Contains("#dlg_message \"You need to log in to use this service.\"", phone.Run("tap My purchases"));
            }
        }
    }
}
