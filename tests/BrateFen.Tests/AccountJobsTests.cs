using Xunit;

namespace BrateFen.Tests
{
    // The user's account (J22-J25), used on the Device as a person would, against the replacement server.
    [Collection("app")]
    public class AccountJobsTests
    {
        readonly AppServer server;

        public AccountJobsTests(AppServer server)
        {
            this.server = server;
        }

        static string LogIn(DeviceSession phone, string email, string password)
        {
            phone.Run("tap Log in");
            phone.Run("type login_email " + email);
            phone.Run("type login_password " + password);
            return phone.Run("tap login_button");
        }

        [Fact]
        public void LogInWithEmailAndPassword()
        {
            using (var phone = new DeviceSession(server))
            {
                var home = LogIn(phone, "mario.rossi@example.com", "Malpensa2026");
                Assert.StartsWith("== HomeActivity ==", home);
                Assert.Contains("TextView \"Mario\"", home);
                Assert.Contains("1001", server.State.UserIdByToken.Values);
            }
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            using (var phone = new DeviceSession(server))
            {
                var refused = LogIn(phone, "mario.rossi@example.com", "Linate2026");
                Assert.StartsWith("== LoginActivity ==", refused);
                Assert.Contains("#dlg_message \"Wrong password\"", refused);
            }
        }
    }
}
