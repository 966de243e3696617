using Xunit;

namespace BrateFen.Tests
{
    // Assistance (J27-J30): PRM booking, gate appointment and call-back, PRM information, contact us; on the Device.
    [Collection("app")]
    public class AssistanceJobsTests
    {
        readonly AppServer server;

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
                var points = phone.Run("tap Assistance points");
                Assert.StartsWith("== PrmListsActivity ==", points);
                Assert.Contains("[0] T1 Departures, door 2 | Call point with intercom, kerbside reserved parking", points);
                Assert.Contains("[1] Sala Amica T2 | Check-in hall, row 10", phone.Run("tap Assistance lounge"));
                var map = phone.Run("tap prmListSa 1");
                Assert.StartsWith("== MapActivity ==", map);
                Assert.Contains("target=lat/lng: (45.6503,8.7279)", map);

                phone.Run("back");
                phone.Run("back");
                Assert.StartsWith("== PrmFaqActivity ==", phone.Run("tap FAQ"));
                Assert.Contains("[1.0] At least 48 hours before your flight", phone.Run("tap prmFaqListView 1"));
            }
        }

        [Fact]
        public void ContactUsFaqTwitterCallAndChat()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("tap ASSISTANCE");
                var faq = phone.Run("tap Contact us");
                Assert.StartsWith("== ContactUsActivity ==", faq);
                Assert.Contains("[1] Where do I find lost property?", faq);
                Assert.Contains("#twitterProfile \"@ExampleHub\"", phone.Run("tap Twitter"));
                phone.Run("tap contact_tab_phone");
                Assert.Contains("outside Intent { act=android.intent.action.CALL dat=tel:+3900000000 }", phone.Run("tap callNowRight"));
                phone.Run("tap contact_tab_mail");
                Assert.Contains("dat=fb-messenger://user/", phone.Run("tap chatBttn"));
            }
        }
    }
}
