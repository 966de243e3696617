/*
 * Holds the account fields. The constructor sets their hints, CheckForm validates them in a fixed
 * order and stops at the first problem with one Error, FillUserData copies them into a User, and
 * SetUser writes a User back into them.
 */
using System;
using Android.Content;
using Android.Util;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The account: first and last name, e-mail and password, each twice (what ControlUser.RegistrationFirstStep checks).
    public class RegistrationStep1 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep1(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step1)
        {
            SetHint(Resource.Id.reg_firstname, AppResources.Strings.REGISTRATI_NOME_TEXTBOX_TEXT);
            SetHint(Resource.Id.reg_lastname, AppResources.Strings.REGISTRATI_COGNOME_TEXTBOX_TEXT);
            SetHint(Resource.Id.email, AppResources.Strings.REGISTRATI_EMAIL_TEXTBOX_TEXT);
            SetHint(Resource.Id.confermaEmail, AppResources.Strings.REGISTRATI_CONFERMAEMAIL_TEXTBOX_TEXT);
            SetHint(Resource.Id.passwordUpd, AppResources.Strings.REGISTRATI_PASSWORD_TEXTBOX_TEXT);
            SetHint(Resource.Id.confermaPasswordUpd, AppResources.Strings.REGISTRATI_CONFERMAPASSWORD_TEXTBOX_TEXT);
        }

        public bool CheckForm()
        {
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_firstname)))
                return Fail(AppResources.Strings.ERR_MISSING_FIRSTNAME);
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_lastname)))
                return Fail(AppResources.Strings.ERR_MISSING_LASTNAME);
            string email = TextOf(Resource.Id.email);
            if (String.IsNullOrEmpty(email))
                return Fail(AppResources.Strings.ERR_MISSING_EMAIL);
            if (!SharedUtils.IsEmailAddressValid(email))
                return Fail(AppResources.Strings.ERR_EMAIL_NOT_VALID);
            // The confirmation is compared only when its field is visible, and without regard to
            // case, so a differently capitalized but otherwise equal address passes.
            if (FindViewById(Resource.Id.confermaEmail).Visibility == Android.Views.ViewStates.Visible && !email.Equals(TextOf(Resource.Id.confermaEmail), StringComparison.OrdinalIgnoreCase))
                return Fail(AppResources.Strings.ERR_EMAIL_VERIFYEMAIL_NOT_MATCH);
            // With the password field disabled the form passes here, and neither the password nor
            // its confirmation is checked.
            if (!FindViewById(Resource.Id.passwordUpd).Enabled)
                return true;
            // Unlike the other fields the password is not trimmed, so leading or trailing spaces
            // are part of it, and the confirmation below must match it exactly, case included.
            string password = FindViewById<Android.Widget.EditText>(Resource.Id.passwordUpd).Text;
            if (!SharedUtils.IsPasswordValid(password))
                return Fail(AppResources.Strings.REGISTER_ERROR_PASSWORD_NOT_VALID);
            if (FindViewById(Resource.Id.confermaPasswordUpd).Visibility == Android.Views.ViewStates.Visible && !password.Equals(FindViewById<Android.Widget.EditText>(Resource.Id.confermaPasswordUpd).Text))
                return Fail(AppResources.Strings.REGISTER_ERROR_CHECK_MAIL_OR_PASS);
            return true;
        }

        public User FillUserData(User user)
        {
            user.FirstName = TextOf(Resource.Id.reg_firstname);
            user.LastName = TextOf(Resource.Id.reg_lastname);
            user.Email = TextOf(Resource.Id.email);
            // Every field is copied whatever its visibility or enabled state, so a hidden
            // confirmation still writes its text, empty or not.
            user.EmailConfirm = TextOf(Resource.Id.confermaEmail);
            user.Password = FindViewById<Android.Widget.EditText>(Resource.Id.passwordUpd).Text;
            user.PwdConfirm = FindViewById<Android.Widget.EditText>(Resource.Id.confermaPasswordUpd).Text;
            return user;
        }

        public void SetUser(User user)
        {
            SetText(Resource.Id.reg_firstname, user.FirstName);
            SetText(Resource.Id.reg_lastname, user.LastName);
            SetText(Resource.Id.email, user.Email);
            // Without a stored confirmation the e-mail itself is shown there, so the match check
            // in CheckForm passes for an unchanged address.
            SetText(Resource.Id.confermaEmail, user.EmailConfirm ?? user.Email);
            SetText(Resource.Id.passwordUpd, user.Password);
            SetText(Resource.Id.confermaPasswordUpd, user.PwdConfirm);
        }
    }
}
