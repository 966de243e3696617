/*
 * Profile editing screen. It needs a signed-in user and closes at once without one. Saving checks
 * that name and surname are filled, trims the four fields into the same user object and sends it
 * to UpdateProfile. Only after success is the user stored under "UserObj", and the screen closes
 * once the alert is dismissed. The password section is shown only when CheckModifyPwd returns
 * true; its change request sends the three fields as typed and clears them only on success.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.UserServices;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    // The signed-in user's profile data to edit (name, surname, ZIP code, country), saved on the middleware and in the
    // saved user ("UserObj"); the password's change, for a user who has one of their own (ControlModifyPwd).
    [Activity(Label = "ProfileEdit", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProfileEdit : BaseActivity
    {
        EditText firstName, lastName, zipCode, country;
        EditText currentPwd, newPwd, confirmPwd;
        /// <summary>
        /// The user being edited in place; this same instance is what gets written to preferences
        /// after a successful save.
        /// </summary>
        User user;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            user = SharedUtils.GetLoggedUser();
            // Finishing before SetView means the screen is never drawn without a user.
            if (user == null)
            {
                Finish();
                return;
            }

            SetView(Resource.Layout.profile_edit, false, true, false, false, true);

            firstName = FindViewById<EditText>(Resource.Id.profile_edit_firstname);
            lastName = FindViewById<EditText>(Resource.Id.profile_edit_lastname);
            zipCode = FindViewById<EditText>(Resource.Id.profile_edit_zipcode);
            country = FindViewById<EditText>(Resource.Id.profile_edit_country);
            var save = FindViewById<Button>(Resource.Id.profile_edit_save);

            firstName.Hint = AppResources.Strings.REGISTRATI_NOME_TEXTBOX_TEXT;
            lastName.Hint = AppResources.Strings.REGISTRATI_COGNOME_TEXTBOX_TEXT;
            zipCode.Hint = AppResources.Strings.REGISTRATI_CAP_TEXTBOX_TEXT;
            country.Hint = AppResources.Strings.REGISTRATI_PAESE_TEXTBOX_TEXT;
            save.Text = AppResources.Strings.PICKER_SAVE;

            firstName.Text = user.FirstName;
            lastName.Text = user.LastName;
            zipCode.Text = user.ZipCode;
            country.Text = user.Country;

            save.Click += onSave;

            FindViewById<TextView>(Resource.Id.profile_edit_pwd_msg).Text = AppResources.Strings.MOD_PWD_MSG;
            currentPwd = FindViewById<EditText>(Resource.Id.profile_edit_pwd_current);
            currentPwd.Hint = AppResources.Strings.MOD_PWD_CURRENT_PWD;
            newPwd = FindViewById<EditText>(Resource.Id.profile_edit_pwd_new);
            newPwd.Hint = AppResources.Strings.MOD_PWD_NEW_PWD;
            confirmPwd = FindViewById<EditText>(Resource.Id.profile_edit_pwd_confirm);
            confirmPwd.Hint = AppResources.Strings.MOD_PWD_CONFIRM_NEW_PWD;
            var change = FindViewById<Button>(Resource.Id.profile_edit_pwd_change);
            change.Text = AppResources.Strings.MOD_PWD;
            change.Click += onChangePassword;
            // Not awaited, so the form can be used while the check runs. The password block
            // becomes visible only when the check returns true; otherwise it stays as the layout
            // defines it.
            showPasswordChange();
        }

        async void showPasswordChange()
        {
            if (await ControlModifyPwd.SharedInstance.CheckModifyPwd())
                FindViewById(Resource.Id.profile_edit_pwd).Visibility = Android.Views.ViewStates.Visible;
        }

        /// <summary>
        /// The passwords are not checked here; the service's response alone decides between the
        /// error alert and success.
        /// </summary>
        async void onChangePassword(object sender, EventArgs e)
        {
            showLoading();
            var response = await ControlModifyPwd.SharedInstance.SendModifyPwd(currentPwd.Text, newPwd.Text, confirmPwd.Text);
            hideLoading();

            if (response.Error)
            {
                ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, response.MessageError, r => { });
                return;
            }
            // The fields are cleared only on success, so after an error the user can correct what
            // they typed.
            currentPwd.Text = newPwd.Text = confirmPwd.Text = "";
            ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.MOD_PWD, AppResources.Strings.MOD_PWD_SUCCESS, r => { });
        }

        async void onSave(object sender, EventArgs e)
        {
            // Only name and surname are required; an empty ZIP code or country is accepted.
            if (String.IsNullOrWhiteSpace(firstName.Text) || String.IsNullOrWhiteSpace(lastName.Text))
            {
                ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, AppResources.Strings.REGISTER_ERROR_FILL_ALL_FIELDS, r => { });
                return;
            }

            // The edits go into the user object before the request. If the request fails, that
            // object keeps them, but "UserObj" is not rewritten.
            user.FirstName = firstName.Text.Trim();
            user.LastName = lastName.Text.Trim();
            user.ZipCode = zipCode.Text.Trim();
            user.Country = country.Text.Trim();

            showLoading();
            var response = await new ControlUser(this).UpdateProfile(user);
            hideLoading();

            if (response == null || response.Error)
            {
                // A null response shows the generic error, because it has no message of its own.
                ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, response?.MessageError ?? AppResources.Strings.ERR_GENERIC, r => { });
                return;
            }
            // Stored only after the middleware accepts the change, so the saved user matches what
            // the server holds.
            NewPreferences.SetPreference("UserObj", user);
            // Finish runs in the alert's callback, so the screen closes only after the user
            // dismisses the confirmation.
            ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.SAVED, "", r => Finish());
        }
    }
}
