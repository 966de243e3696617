using System;
using Android.Content;
using Android.Util;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The account: e-mail and password, each twice.
    public class RegistrationStep1 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep1(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step1)
        {
        }

        public bool CheckForm()
        {
            string email = TextOf(Resource.Id.email);
            if (String.IsNullOrEmpty(email))
                return Fail(AppResources.Strings.ERR_MISSING_EMAIL);
            if (!SharedUtils.IsEmailAddressValid(email))
                return Fail(AppResources.Strings.ERR_EMAIL_NOT_VALID);
            if (FindViewById(Resource.Id.confermaEmail).Visibility == Android.Views.ViewStates.Visible && !email.Equals(TextOf(Resource.Id.confermaEmail), StringComparison.OrdinalIgnoreCase))
                return Fail(AppResources.Strings.ERR_EMAIL_VERIFYEMAIL_NOT_MATCH);
            if (!FindViewById(Resource.Id.passwordUpd).Enabled)
                return true;
            string password = FindViewById<Android.Widget.EditText>(Resource.Id.passwordUpd).Text;
            if (!SharedUtils.IsPasswordValid(password))
                return Fail(AppResources.Strings.REGISTER_ERROR_PASSWORD_NOT_VALID);
            if (FindViewById(Resource.Id.confermaPasswordUpd).Visibility == Android.Views.ViewStates.Visible && !password.Equals(FindViewById<Android.Widget.EditText>(Resource.Id.confermaPasswordUpd).Text))
                return Fail(AppResources.Strings.REGISTER_ERROR_CHECK_MAIL_OR_PASS);
            return true;
        }

        public User FillUserData(User user)
        {
            user.Email = TextOf(Resource.Id.email);
            user.EmailConfirm = TextOf(Resource.Id.confermaEmail);
            user.Password = FindViewById<Android.Widget.EditText>(Resource.Id.passwordUpd).Text;
            user.PwdConfirm = FindViewById<Android.Widget.EditText>(Resource.Id.confermaPasswordUpd).Text;
            return user;
        }

        public void SetUser(User user)
        {
            SetText(Resource.Id.email, user.Email);
            SetText(Resource.Id.confermaEmail, user.EmailConfirm ?? user.Email);
            SetText(Resource.Id.passwordUpd, user.Password);
            SetText(Resource.Id.confermaPasswordUpd, user.PwdConfirm);
        }
    }
}
