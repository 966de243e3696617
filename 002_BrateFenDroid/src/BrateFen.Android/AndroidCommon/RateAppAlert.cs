/*
 * Shows two modal rating dialogs and reports the user's choice to a caller-supplied callback as
 * string codes. Each dialog is 90% of the screen width and can only be closed through its own
 * buttons. Rate answers "GOOD", "BAD" or "CANCEL"; Form collects a free-text message and an email
 * and answers either a one-element "CANCEL" array or a three-element "SEND" array. The onward
 * actions (GOOD, SEND) need an internet connection: offline they show a toast and leave the dialog
 * open so the user can retry.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AppResources;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    public class RateAppAlert
    {
        public void Rate(Context ctx, Action<string> callback)
        {

            Dialog dlg = new Dialog(ctx);
            dlg.Window.RequestFeature(WindowFeatures.NoTitle);
            // Width is 90% of the display: 1080 px gives (int)972.0 = 972 px. Height wraps the
            // content.
            dlg.Window.SetLayout((int)(ctx.Resources.DisplayMetrics.WidthPixels * 0.9), ViewGroup.LayoutParams.WrapContent);
            // Neither back nor an outside tap closes the dialog, so it only closes through the
            // button handlers below, each of which also fires the callback.
            dlg.SetCancelable(false);
            dlg.SetCanceledOnTouchOutside(false);

            dlg.SetContentView(Resource.Layout.rate_alert_melvibex);
            ImageView closeX = (ImageView)dlg.FindViewById(Resource.Id.rate_cancel);
            ImageView badRate = (ImageView)dlg.FindViewById(Resource.Id.rate_bad_btn);

            TextView rateText = (TextView)dlg.FindViewById(Resource.Id.rate_txt);
            rateText.Typeface = FontCache.Instance.HelveticaBoldCn;
            rateText.Text = AppResources.Strings.RATE_WELCOME;
            rateText.TextSize = 15;

            TextView goodRate = (TextView)dlg.FindViewById(Resource.Id.rate_good_btn);
            goodRate.Typeface = FontCache.Instance.HelveticaBoldCn;
            TextView laterRate = (TextView)dlg.FindViewById(Resource.Id.rate_later_btn);
            laterRate.Typeface = FontCache.Instance.HelveticaBoldCn;
            badRate.Click += (object sender, EventArgs e) =>
            {
                dlg.Cancel();
                callback("CANCEL");
            };

            goodRate.Click += (object sender, EventArgs e) =>
            {
                // Offline, the dialog stays open and no callback fires; the toast is the only
                // feedback.
                if (AndroidCommon.InternetConnected(ctx))
                {
                    dlg.Cancel();
                    callback("GOOD");
                }
                else
                {
                    AndroidCommon.ShowNoInternetToast(ctx);
                }
            };

            // Note the mapping: the later button answers "BAD", while the bad-rate image above
            // answers "CANCEL".
            laterRate.Click += (object sender, EventArgs e) =>
            {
                dlg.Cancel();
                callback("BAD");
            };

            dlg.Show();
        }

        public void Form(Context ctx, Action<string[]> response)
        {

            Dialog dlg = new Dialog(ctx);
            dlg.Window.RequestFeature(WindowFeatures.NoTitle);
            int width = (int)(ctx.Resources.DisplayMetrics.WidthPixels * 0.9);
            dlg.Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            dlg.SetCancelable(false);
            dlg.SetCanceledOnTouchOutside(false);

            dlg.SetContentView(Resource.Layout.rate_alert_form_melvibex);
            ImageView closeX = (ImageView)dlg.FindViewById(Resource.Id.rate_form_cancel);
            EditText emailText = (EditText)dlg.FindViewById(Resource.Id.email_txt);
            User currentUser = SharedUtils.GetLoggedUser();

            // With a logged-in user the account email is shown only as a hint and the field is
            // locked against input; otherwise the user can type an address.
            if (currentUser != null)
            {
                emailText.Hint = currentUser.Email;
                emailText.Focusable = false;
                emailText.Clickable = false;
            } else
            {
                emailText.Hint = "Email";
                emailText.Focusable = true;
                emailText.Clickable = true;
            }
            ImageView thanksImg = (ImageView)dlg.FindViewById(Resource.Id.rate_thanks_icon);
            TextView rateText = (TextView)dlg.FindViewById(Resource.Id.rate_form_txt);
            rateText.Typeface = FontCache.Instance.HelveticaBoldCn;
            rateText.Text = AppResources.Strings.RATE_FORM;
            rateText.TextSize = 15;
            EditText userMessage = (EditText)dlg.FindViewById(Resource.Id.sendMessage_text);
            userMessage.Hint = AppResources.Strings.RATE_ERROR_MSG;
            userMessage.TextSize = 12;
            userMessage.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView laterButton = (TextView)dlg.FindViewById(Resource.Id.rate_later_button_btn);
            laterButton.Typeface = FontCache.Instance.HelveticaBoldCn;
            laterButton.Text = AppResources.Strings.RATE_FORM_BUTTON;

            thanksImg.Click += (object sender, EventArgs e) =>
            {
                // The keyboard is hidden before cancelling so it does not stay up after the dialog
                // closes.
                AndroidCommon.HideSoftKeyboard(userMessage);
                dlg.Cancel();
                response(new[] { "CANCEL" });
            };

            laterButton.Click += (object sender, EventArgs e) =>
            {
                if (AndroidCommon.InternetConnected(ctx))
                {
                    AndroidCommon.HideSoftKeyboard(userMessage);
                    var sendMessage = "";
                    sendMessage = userMessage.Text.Trim();
                    dlg.Cancel();

                    // Only typed text is returned; the hint set above is not part of Text, so a
                    // locked field yields whatever text the layout gave it, or "".
                    string email = !string.IsNullOrEmpty(emailText.Text) ? emailText.Text : "";

                    // Array order is fixed for callers: index 0 the "SEND" code, 1 the trimmed
                    // message, 2 the email.
                    response(new[] { "SEND", sendMessage, email });
                }
                else
                {
                    AndroidCommon.ShowNoInternetToast(ctx);
                }
            };

            dlg.Show();
        }
    }
}
