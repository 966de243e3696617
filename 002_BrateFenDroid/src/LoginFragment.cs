/*
 * OnCreateView labels and wires the form. Every path that ends in a successful sign-in goes
 * through Close, as does skipping. An e-mail log-in is checked locally, sent through
 * ControlUser.LoginSEA and then passed to offerFingerprint. A Facebook log-in goes LoginManager →
 * FacebookCallback.OnSuccess → a Graph "me" request → OnCompleted → onFacebookUser →
 * ControlUser.LoginFB. The preference TOUCH_ID_USER is the state shared between these steps: it
 * holds the one user ID linked to the fingerprint. It decides whether the fingerprint button
 * shows, and whether the link is offered again, and it is written only after the server accepts
 * the link.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.UserServices;
using BrateFen.Utils;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Fragment = Android.Support.V4.App.Fragment;

namespace BrateFen.Droid
{
    // Sign-in with e-mail and password or Facebook (a Facebook user the middleware doesn't know goes on to the
    // registration, with the Facebook data), or with the fingerprint once linked (offered after an e-mail log-in),
    // or on to the registration. Opened by LoginActivity ("fromLoginActivity"): once
    // signed in, it closes and the user is back where the login was asked; elsewhere it goes on to the home.
    public class LoginFragment : Fragment
    {
        /// <summary>
        /// The argument Close reads. When it is true, Close only finishes the activity and does not
        /// start the home.
        /// </summary>
        public const string FROM_LOGIN_ACTIVITY = "fromLoginActivity";

        /// <summary>
        /// Set in OnCreateView and read by onLogin.
        /// </summary>
        EditText email, password;
        /// <summary>
        /// Created with the view and registered with the Facebook LoginManager, so that its results
        /// reach FacebookCallback.
        /// </summary>
        ICallbackManager callbackManager;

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

            var facebook = view.FindViewById<Button>(Resource.Id.login_facebook);
            facebook.Text = AppResources.Strings.LOGIN_ACCEDICONFACEBOOK_BUTTON_TEXT;
            callbackManager = CallbackManagerFactory.Create();
            LoginManager.Instance.RegisterCallback(callbackManager, new FacebookCallback(this));
            // The email permission lets the Graph request return the address that onFacebookUser
            // passes to LoginFB.
            facebook.Click += (sender, e) => LoginManager.Instance.LogInWithReadPermissions(this, new List<string> { "public_profile", "email" });

            var fingerprint = view.FindViewById<Button>(Resource.Id.login_fingerprint);
            fingerprint.Text = AppResources.Strings.FINGERPRINT_LOGIN;
            // The button is shown only once a user ID is saved under TOUCH_ID_USER, which
            // offerFingerprint writes after a successful link.
            fingerprint.Visibility = String.IsNullOrEmpty(NewPreferences.GetPreference<string>("TOUCH_ID_USER", null)) ? ViewStates.Gone : ViewStates.Visible;
            fingerprint.Click += onFingerprintLogin;

            var register = view.FindViewById<TextView>(Resource.Id.login_register);
            register.Text = AppResources.Strings.LOGIN_REGISTRATI_BUTTON_TEXT;
            // Registration starts without finishing this activity, so the user can come back to
            // the form.
            register.Click += (sender, e) => StartActivity(new Intent(Activity, typeof(RegistrationActivity)));

            var skip = view.FindViewById<TextView>(Resource.Id.login_skip);
            skip.Text = AppResources.Strings.LOGIN_SKIP_BUTTON_TEXT;
            // Skipping leaves the same way a successful sign-in does: back to the caller, or on to
            // the home.
            skip.Click += (sender, e) => Close();

            return view;
        }

        async void onLogin(object sender, EventArgs e)
        {
            // The e-mail is trimmed, but the password is not, so its spaces count.
            string mail = email.Text?.Trim();
            string pwd = password.Text;
            // The emptiness check comes first, so a blank field gets the fill-all-fields message
            // rather than the invalid-mail one.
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
                // The server's message is shown when there is one; with no response or no message,
                // the generic error is shown.
                ShowError(response?.Message ?? AppResources.Strings.ERR_GENERIC);
                return;
            }
            // Only a successful log-in reaches the fingerprint offer, and offerFingerprint does
            // the Close.
            offerFingerprint(response.Value.UserID);
        }

        // After a log-in, a user not yet linked to the fingerprint may link it (their finger on the sensor).
        async void offerFingerprint(string userId)
        {
            // The offer is skipped when this user is already the linked one or the device can't
            // use a fingerprint. For example, with "42" saved and user "42" logging in, the
            // fragment closes at once.
            if (userId == NewPreferences.GetPreference<string>("TOUCH_ID_USER", null) || !await CrossFingerprint.Current.IsAvailableAsync())
            {
                Close();
                return;
            }
            // Any answer but OK closes. After OK, the finger must pass the sensor before the link
            // is asked of the server.
            new MyAlert().Alert2B(Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_CANCEL, AppResources.Strings.FINGERPRINT_LINK, AppResources.Strings.FINGERPRINT_LINK_MSG, async result =>
            {
                if (result != Android.App.Result.Ok)
                {
                    Close();
                    return;
                }
                var finger = await CrossFingerprint.Current.AuthenticateAsync(AppResources.Strings.FINGERPRINT_MSG);
                if (!finger.Authenticated)
                {
                    Close();
                    return;
                }
                // The preference is written only after the server accepts, so a failed link leaves
                // the saved user and the button as they were.
                var linked = await new ControlUser(Activity).RegisterTouchId(userId, true);
                if (linked.Error)
                {
                    // After a failed link the error is shown, and the fragment closes once the
                    // alert is dismissed.
                    new MyAlert().Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, linked.MessageError, r => Close());
                    return;
                }
                // A single slot: linking this user replaces any user linked before.
                NewPreferences.SetPreference("TOUCH_ID_USER", userId);
                new MyAlert().Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.FINGERPRINT_LINK, AppResources.Strings.FINGERPRINT_LINK_MSG_ALERT, r => Close());
            });
        }

        async void onFingerprintLogin(object sender, EventArgs e)
        {
            var finger = await CrossFingerprint.Current.AuthenticateAsync(AppResources.Strings.FINGERPRINT_LOGIN_MSG);
            // A cancelled scan returns silently and leaves the form open; any other failure shows
            // an error.
            if (finger.Status == Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResultStatus.Canceled)
                return;
            if (!finger.Authenticated)
            {
                ShowError(AppResources.Strings.FINGERPRINT_ERROR);
                return;
            }
            // No user ID is passed here, unlike RegisterTouchId.
            var response = await new ControlUser(Activity).LoginWithTouch();
            if (response == null || response.Error)
            {
                ShowError(response?.Message ?? AppResources.Strings.FINGERPRINT_ERROR);
                return;
            }
            Close();
        }

        /// <summary>
        /// Called from FacebookCallback.OnCompleted with the Graph request's profile; a null
        /// profile gives the missing-id error.
        /// </summary>
        async void onFacebookUser(Org.Json.JSONObject me)
        {
            if (me == null)
            {
                ShowError(AppResources.Strings.LOGIN_ERROR_FACEBOOKID_MISS);
                return;
            }
            var fbUser = new User
            {
                FBId = me.GetString("id"),
                Email = me.GetString("email"),
                FirstName = me.GetString("first_name"),
                LastName = me.GetString("last_name")
            };

            var response = await new ControlUser(Activity).LoginFB(fbUser.Email, fbUser.FBId);
            if (response != null && !response.Error)
            {
                Close();
                return;
            }
            // These two codes mean the Facebook account isn't registered. The registration opens
            // with the Facebook data as JSON under User.BUNDLE_NAME, and this fragment stays open.
            if (response != null && (response.CodeError == Error.ERR_USER_NOT_FOUND_FB || response.CodeError == Error.ERR_FACEBOOKID_NOT_FOUND))
            {
                var intent = new Intent(Activity, typeof(RegistrationActivity));
                intent.PutExtra(User.BUNDLE_NAME, JsonConvert.SerializeObject(fbUser));
                StartActivity(intent);
                return;
            }
            // On any other failure the app logs out of Facebook, so the next tap starts a fresh
            // Facebook log-in.
            LoginManager.Instance.LogOut();
            ShowError(response?.Message ?? AppResources.Strings.LOGIN_ERROR_FACEBOOKID_MISS);
        }

        // Facebook's answers: the log-in, then the account's data ("me").
        class FacebookCallback : Java.Lang.Object, IFacebookCallback, GraphRequest.IGraphJSONObjectCallback
        {
            readonly LoginFragment fragment;

            public FacebookCallback(LoginFragment fragment)
            {
                this.fragment = fragment;
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                // The log-in's token fetches the profile, and this same object receives the reply
                // in OnCompleted.
                var request = GraphRequest.NewMeRequest(((LoginResult)result).AccessToken, this);
                var parameters = new Bundle();
                // Only the four fields that onFacebookUser reads are asked for.
                parameters.PutString("fields", "id,email,first_name,last_name");
                request.Parameters = parameters;
                request.ExecuteAsync();
            }

            /// <summary>
            /// A cancelled Facebook log-in shows nothing and leaves the form as it was.
            /// </summary>
            public void OnCancel()
            {
            }

            public void OnError(FacebookException error)
            {
                fragment.ShowError(AppResources.Strings.LOGIN_ERROR_FACEBOOKID_MISS);
            }

            public void OnCompleted(Org.Json.JSONObject me, GraphResponse response)
            {
                fragment.onFacebookUser(me);
            }
        }

        void Close()
        {
            // Missing arguments count as not coming from LoginActivity.
            bool fromLoginActivity = Arguments != null && Arguments.GetBoolean(FROM_LOGIN_ACTIVITY, false);
            if (!fromLoginActivity)
            {
                var intent = new Intent(Activity, typeof(HomeActivity));
                // The new task with a cleared stack leaves the home as the only activity, so Back
                // doesn't return to the login.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
            }
            // The activity is finished in both cases.
            Activity.Finish();
        }

        void ShowError(string message)
        {
            // The alert's callback does nothing; the dialog only informs.
            new MyAlert().Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, message, r => { });
        }
    }
}
