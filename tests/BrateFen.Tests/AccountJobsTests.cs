/*
 * Drives the app on a simulated device through DeviceSession and checks the account flows: log-in,
 * fingerprint, sign-up, profile editing and purchases. Each test sends text commands (tap, type,
 * finger, account, image, back) and asserts on the text dump of the screen that each command
 * returns. Some tests also read the shared AppServer's State to confirm what the server recorded.
 * Every test opens its own DeviceSession in a using block, so the device is disposed at the end
 * while the server stays the same one.
 */
using System;
using System.IO;
using BrateFen.Server;
using Xunit;

namespace BrateFen.Tests
{
    // The user's account, used on the Device as a person would, against the replacement server.
    [Collection("app")]
    public class AccountJobsTests
    {
        /// <summary>
        /// Tapping finds a control by its visible text, so this must match the privacy checkbox
        /// label exactly, character for character.
        /// </summary>
        const string Privacy = "I have read the privacy notice and agree to the processing of my personal data to use the services of the app.";

        /// <summary>
        /// xUnit's "app" collection hands this fixture in, so every test here talks to the same
        /// server instance and sees users that earlier tests added.
        /// </summary>
        readonly AppServer server;

        public AccountJobsTests(AppServer server)
        {
            this.server = server;
        }

        // Anna Verdi's first step of the sign-up from the home, with the e-mail confirmed as given; the screen after "next".
        static string SignUpFirstStep(DeviceSession phone, string confirmEmail)
        {
            phone.Run("tap Log in");
            phone.Run("tap Sign up");
            phone.Run("type reg_firstname Anna");
            phone.Run("type reg_lastname Verdi");
            phone.Run("type email anna.verdi@example.com");
            // The caller picks the confirmation so one helper serves both cases: a matching
            // address moves to "Sign up 2/4", and a different one stays on 1/4 with an error
            // dialog.
            phone.Run("type confermaEmail " + confirmEmail);
            phone.Run("type passwordUpd Segreta123");
            phone.Run("type confermaPasswordUpd Segreta123");
            return phone.Run("tap next");
        }

        [Fact]
        public void LogInWithEmailAndPasswordThenWithFacebook()
        {
            using (var phone = new DeviceSession(server))
            {
                var home = phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                Assert.StartsWith("== HomeActivity ==", home);
                Assert.Contains("TextView \"Mario\"", home);
                // The seeded user's id 1001 must appear among the token owners, which proves the
                // log-in got a token from the server and did not just change the screen.
                Assert.Contains("1001", server.State.UserIdByToken.Values);
            }
            using (var phone = new DeviceSession(server))
            {
                // Puts an account on the device before login_facebook is tapped, so the Facebook
                // log-in has an e-mail and name to present.
                phone.Run("account giulia.bianchi@example.com Giulia Bianchi");
                phone.Run("tap Log in");
                var home = phone.Run("tap login_facebook");
                Assert.StartsWith("== HomeActivity ==", home);
                Assert.Contains("TextView \"Giulia\"", home);
            }
        }

        [Fact]
        public void TheFingerprintLinkedAfterALogInLogsInAgain()
        {
            using (var phone = new DeviceSession(server))
            {
                // The fingerprint is enrolled before the log-in, and the "Enable fingerprint
                // login" offer is asserted right after that log-in.
                phone.Run("finger enrol");
                var offer = phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                Assert.Contains("#dlg_title \"Enable fingerprint login\"", offer);
                // OK on the offer starts the scan; the following "finger ok" completes it.
                Assert.Contains("#fingerprint_status \"Place your finger on the sensor\"", phone.Run("tap OK"));
                Assert.Contains("Fingerprint login is now enabled.", phone.Run("finger ok"));
                phone.Run("tap OK");
                phone.Run("tap Mario");
                // Logging out here means the next home screen can only come from the fingerprint
                // log-in below.
                phone.Run("tap profile_pbar_logout");

                phone.Run("tap Log in");
                phone.Run("tap login_fingerprint");
                var home = phone.Run("finger ok");
                Assert.StartsWith("== HomeActivity ==", home);
                Assert.Contains("TextView \"Mario\"", home);
            }
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            using (var phone = new DeviceSession(server))
            {
                // Only the password differs from the seeded one, so the refusal keeps the user on
                // LoginActivity with a dialog.
                var refused = phone.LogIn("mario.rossi@example.com", "Linate2026");
                Assert.StartsWith("== LoginActivity ==", refused);
                Assert.Contains("#dlg_message \"Wrong password. Please try again.\"", refused);
            }
        }

        [Fact]
        public void ANewUserRegistersJoiningViaMilanoAndIsWelcomed()
        {
            using (var phone = new DeviceSession(server))
            {
                Assert.Contains("#labelTitle \"Sign up 2/4\"", SignUpFirstStep(phone, "anna.verdi@example.com"));
                // Opting into ViaMilano adds the programme-rules checkbox at step 4 and is why the
                // server later records ViaMilano and a VM card.
                phone.Run("tap reg_vmp_join");
                Assert.Contains("#labelTitle \"Sign up 3/4\"", phone.Run("tap next"));
                phone.Run("tap reg_gender_f");
                phone.Run("type reg_zipcode 20100");
                phone.Run("type reg_country IT");
                Assert.Contains("I have read and accept the rules of the ViaMilano Program.", phone.Run("tap next"));
                // Nothing is ticked yet, so the first "next" is refused for privacy before the
                // rules are checked.
                Assert.Contains("Please accept the privacy policy to continue.", phone.Run("tap next"));
                // OK must close the dialog completely, or the following taps would land on it.
                Assert.DoesNotContain("-- dialog --", phone.Run("tap OK"));
                phone.Run("tap " + Privacy);
                // Privacy alone is not enough once the user has joined; the rules must also be
                // accepted.
                Assert.Contains("To join the ViaMilano Program you must accept the programme rules.", phone.Run("tap next"));
                phone.Run("tap OK");
                phone.Run("tap I have read and accept the rules of the ViaMilano Program.");
                Assert.Contains("We have sent you an e-mail", phone.Run("tap next"));
                var welcome = phone.Run("tap OK");
                Assert.StartsWith("== WelcomeActivity ==", welcome);
                Assert.Contains("#name \"Anna Verdi\"", welcome);

                var anna = server.State.UserByEmail("anna.verdi@example.com");
                Assert.True(anna.ViaMilano);
                // The card number is generated by the server, so only its "VM" prefix is checked.
                Assert.StartsWith("VM", anna.CardVmp);
                Assert.Contains(anna.UserId, server.State.UserIdByToken.Values);
            }
        }

        [Fact]
        public void MismatchedEmailsStopTheFirstStep()
        {
            using (var phone = new DeviceSession(server))
            {
                // "verde" differs from "verdi" by one letter, which is enough to stop the step.
                var refused = SignUpFirstStep(phone, "anna.verde@example.com");
                Assert.Contains("#labelTitle \"Sign up 1/4\"", refused);
                Assert.Contains("#dlg_message \"The e-mail addresses do not match.\"", refused);
            }
        }

        [Fact]
        public void AFacebookAccountTheServerDoesNotKnowGoesToTheRegistration()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.Run("account luca.neri@example.com Luca Neri");
                phone.Run("tap Log in");
                var registration = phone.Run("tap login_facebook");
                Assert.StartsWith("== RegistrationActivity ==", registration);
                Assert.Contains("#reg_firstname \"Luca\"", registration);
                Assert.Contains("#email \"luca.neri@example.com\" (disabled)", registration);
            }
        }

        [Fact]
        public void TheProfileIsEditedThePasswordChangedThenTheUserLogsOut()
        {
            // AddUser returns the stored user, whose server-assigned UserId is needed for the
            // image key checked below.
            var paolo = server.State.AddUser(new ServerUser { Email = "paolo.galli@example.com", Password = "Volo2026", FirstName = "Paolo", LastName = "Galli", Country = "IT" });
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("paolo.galli@example.com", "Volo2026");
                phone.Run("tap Paolo");
                // GET_CONTENT is the Android intent action for picking content, so its presence
                // shows the image picker was launched.
                Assert.Contains("GET_CONTENT", phone.Run("tap editImageProfile"));
                // Feeds a file from the test output folder as the picker's result.
                phone.Run("image " + Path.Combine(AppContext.BaseDirectory, "data", "img", "pixel.png"));
                // The picked image is stored in the device's local realm dump under a key that
                // ends in the user's id.
                Assert.Contains("UserImageBig_" + paolo.UserId, File.ReadAllText(Path.Combine(phone.DataFolder, "default.realm.json")));

                phone.Run("tap Edit profile");
                phone.Run("type profile_edit_firstname Pietro");
                phone.Run("tap profile_edit_save");
                // OK dismisses the save confirmation, and the profile header then shows the new
                // first name with the old last name.
                Assert.Contains("#profile_pbar_username \"Pietro Galli\"", phone.Run("tap OK"));

                phone.Run("tap Edit profile");
                phone.Run("type profile_edit_pwd_current Volo2026");
                phone.Run("type profile_edit_pwd_new Volo2026");
                phone.Run("type profile_edit_pwd_confirm Volo2026");
                // The current, new and confirm fields all hold Volo2026, so the change is refused
                // because new equals current.
                Assert.Contains("The new password must be different from the current one.", phone.Run("tap profile_edit_pwd_change"));
                phone.Run("tap OK");
                // The current password stays typed from before; only the new and confirm fields
                // are replaced.
                phone.Run("type profile_edit_pwd_new Rotta2027");
                phone.Run("type profile_edit_pwd_confirm Rotta2027");
                Assert.Contains("Your password has been changed.", phone.Run("tap profile_edit_pwd_change"));
                phone.Run("tap OK");

                phone.Run("back");
                var guest = phone.Run("tap profile_pbar_logout");
                Assert.StartsWith("== HomeActivity ==", guest);
                Assert.Contains("TextView \"Log in\"", guest);
                // Logging in with Rotta2027 and seeing "Pietro" proves the server kept both the
                // password change and the name change.
                Assert.Contains("TextView \"Pietro\"", phone.LogIn("paolo.galli@example.com", "Rotta2027"));
            }
        }

        [Fact]
        public void AnEmptyFirstNameIsNotSaved()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                phone.Run("tap Mario");
                phone.Run("tap Edit profile");
                // Two spaces after the field name leave the field holding only whitespace, which
                // counts as empty.
                phone.Run("type profile_edit_firstname  ");
                var refused = phone.Run("tap profile_edit_save");
                Assert.Contains("#dlg_message \"Please fill in all the required fields.\"", refused);
                // The server-side name must be unchanged, not just the screen.
                Assert.Equal("Mario", server.State.UserById("1001").FirstName);
            }
        }

        [Fact]
        public void PurchasesAreEachAirportsOwnAndOpenTheirDetail()
        {
            using (var phone = new DeviceSession(server))
            {
                phone.LogIn("mario.rossi@example.com", "Malpensa2026");
                var malpensa = phone.Run("tap Mario");
                Assert.Contains("[1] Parking | ", malpensa);
                Assert.Contains("| Parking P2 Terminal 1", malpensa);
                // The index 1 selects the "[1]" row of the purchases list shown above.
                var detail = phone.Run("tap purchasesListView 1");
                Assert.StartsWith("== PurchaseDetailActivity ==", detail);
                Assert.Contains("#purchase_code \"P2  PIN 4821\"", detail);

                phone.Run("back");
                // Two backs lead away from the detail and the profile to the screen where the
                // airport is picked.
                phone.Run("back");
                phone.Run("tap Milan Malpensa");
                phone.Run("tap Milan Linate");
                // OK confirms the switch from Malpensa to Linate.
                phone.Run("tap OK");
                phone.Run("tap Mario");
                var linate = phone.Run("tap History");
                Assert.Contains("| Parking P1 Linate", linate);
                // After the switch, Malpensa's purchase must not appear in Linate's history.
                Assert.DoesNotContain("Parking P2 Terminal 1", linate);
            }
        }
    }
}
