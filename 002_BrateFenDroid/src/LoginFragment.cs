using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Services.UserServices;
using BrateFen.Utils;
using Fragment = Android.Support.V4.App.Fragment;

namespace BrateFen.Droid
{
    // Sign-in with e-mail and password (or on to the registration). Opened by LoginActivity ("fromLoginActivity"): once
    // signed in, it closes and the user is back where the login was asked; elsewhere it goes on to the home.
    public class LoginFragment : Fragment
    {
        public const string FROM_LOGIN_ACTIVITY = "fromLoginActivity";

        EditText email, password;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.login_fragment, container, false);

            view.FindViewById<TextView>(Resource.Id.login_title).Text = AppResources.Strings.LOGIN_ACCEDI_TITLE_TEXT;
            email = view.FindViewById<EditText>(Resource.Id.login_email);
            email.Hint = AppResources.Strings.LOGIN_EMAIL_TEXTBOX_TEXT;
            password = view.FindViewById<EditText>(Resource.Id.login_password);
            password.Hint = AppResources.Strings.LOGIN_PASSWORD_TEXTBOX_TEXT;

            var login = view.FindViewById<Button>(Resource.Id.login_button);
            login.Text = AppResources.Strings.LOGIN_ACCEDI_BUTTON_TEXT;
            login.Click += onLogin;

            var register = view.FindViewById<TextView>(Resource.Id.login_register);
            register.Text = AppResources.Strings.LOGIN_REGISTRATI_BUTTON_TEXT;
            register.Click += (sender, e) => StartActivity(new Intent(Activity, typeof(RegistrationActivity)));

            var skip = view.FindViewById<TextView>(Resource.Id.login_skip);
            skip.Text = AppResources.Strings.LOGIN_SKIP_BUTTON_TEXT;
            skip.Click += (sender, e) => Close();

            return view;
        }

        async void onLogin(object sender, EventArgs e)
        {
            string mail = email.Text?.Trim();
            string pwd = password.Text;
            if (String.IsNullOrEmpty(mail) || String.IsNullOrEmpty(pwd))
            {
                ShowError(AppResources.Strings.LOGIN_ERROR_FILL_ALL_FIELDS);
                return;
            }
            if (!SharedUtils.IsEmailAddressValid(mail))
            {
                ShowError(AppResources.Strings.LOGIN_ERROR_MAIL_NOT_VALID);
                return;
            }

            var response = await new ControlUser(Activity).LoginSEA(mail, pwd);
            if (response == null || response.Error)
            {
                ShowError(response?.MessageError ?? AppResources.Strings.ERR_GENERIC);
                return;
            }
            Close();
        }

        void Close()
        {
            bool fromLoginActivity = Arguments != null && Arguments.GetBoolean(FROM_LOGIN_ACTIVITY, false);
            if (!fromLoginActivity)
            {
                var intent = new Intent(Activity, typeof(HomeActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
            }
            Activity.Finish();
        }

        void ShowError(string message)
        {
            new MyAlert().Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, message, r => { });
        }
    }
}
