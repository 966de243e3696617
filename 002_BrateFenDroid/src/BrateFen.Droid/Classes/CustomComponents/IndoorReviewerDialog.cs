/*
 * Two indoor feedback dialogs. IndoorReviewerDialog builds a dialog that back press and outside
 * taps cannot close: five star images set a rating from 1 to 5 (starting at 3), and typing in the
 * comment box enables or disables the send button. Sending passes the UUID, comment, rating,
 * device data and a trip built from two locations to IndoorReviewControl, then dismisses the
 * dialog and fires OnInteractionEnd. IndoorBetaDialog shows a message as soon as it is
 * constructed, unless a flag in the "SEA" shared preferences says the user chose not to see it
 * again.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;


namespace BrateFen.Droid.Classes.CustomComponents
{
    using BrateFen.Services.IndoorReviewService;
    using Android.OS;
    using Android.Text;
    using AppResources;
    using LabsFollowXamarin;

    public class IndoorReviewerDialog
    {
        readonly AlertDialog dialog;
        readonly Context context;
        readonly Button positiveButton;
        readonly EditText commentEditText;

        readonly ImageView firstStar;
        readonly ImageView secondStar;
        readonly ImageView thirdStar;
        readonly ImageView fourthStar;
        readonly ImageView fifthStar;

        readonly int starOnImage = Resource.Drawable.icon_indoor_star_on;
        readonly int starOffImage = Resource.Drawable.icon_indoor_star_off;
        /// <summary>
        /// This is the rating sent with the feedback. The constructor sets it through
        /// OnThirdStarClicked, so the star images match the value from the start.
        /// </summary>
        int rating = 3;

        /// <summary>
        /// Either location may be null; GenerateTrip then puts -1 in place of its coordinates.
        /// </summary>
        LFLocation FirstLocation;
        LFLocation LastLocation;
        /// <summary>
        /// Called after either button dismisses the dialog, so the owner can continue its flow;
        /// leaving it null is allowed.
        /// </summary>
        public Action OnInteractionEnd;


        public IndoorReviewerDialog(Context context, LFLocation firstLocation, LFLocation lastLocation)
        {
            this.context = context;
            this.FirstLocation = firstLocation;
            this.LastLocation = lastLocation;

            // Inflated with no parent, because the view is handed to the AlertDialog builder
            // below, which supplies the window.
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.indoor_reviewer_dialog, null);
            commentEditText = view.FindViewById<EditText>(Resource.Id.comment_edit_text);
            positiveButton = view.FindViewById<Button>(Resource.Id.indoor_feedback_positive_button);
            Button negativeButton = view.FindViewById<Button>(Resource.Id.indoor_feedback_negative_button);

            TextView title = view.FindViewById<TextView>(Resource.Id.indoor_beta_title);
            TextView disclaimer = view.FindViewById<TextView>(Resource.Id.indoor_beta_disclaimer);

            firstStar = view.FindViewById<ImageView>(Resource.Id.first_star_indoor_feedback);
            secondStar = view.FindViewById<ImageView>(Resource.Id.second_star_indoor_feedback);
            thirdStar = view.FindViewById<ImageView>(Resource.Id.third_star_indoor_feedback);
            fourthStar = view.FindViewById<ImageView>(Resource.Id.fourth_star_indoor_feedback);
            fifthStar = view.FindViewById<ImageView>(Resource.Id.fifth_star_indoor_feedback);

            // Each star handler sets the rating and redraws all five images, so tapping star n
            // lights stars 1 through n. For example, tapping the fourth star gives rating 4, with
            // four stars on and one off.
            firstStar.Click += OnFirstStarClicked;
            secondStar.Click += OnSecondStarClicked;
            thirdStar.Click += OnThirdStarClicked;
            fourthStar.Click += OnFourthStarClicked;
            fifthStar.Click += OnFifthStarClicked;

            title.Text = global::AppResources.Strings.INDOOR_BETA_TITLE;
            commentEditText.Hint = global::AppResources.Strings.INDOOR_BETA_PLACEHOLDER;
            disclaimer.Text = global::AppResources.Strings.INDOOR_BETA_DISCLAIMER;
            positiveButton.Text = global::AppResources.Strings.INDOOR_BETA_FEEDBACK_SEND;
            negativeButton.Text = global::AppResources.Strings.INDOOR_BETA_FEEDBACK_NOT_NOW;


            positiveButton.Click += OnPositiveButtonClicked;
            negativeButton.Click += OnNegativeButtonClicked;
            commentEditText.TextChanged += OnCommentTextChanged;

            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            // With cancel disabled, only the two buttons can close the dialog, and both of them
            // fire OnInteractionEnd.
            builder.SetCancelable(false);
            dialog = builder.SetView(view).Create();

            // Runs after all five star views are assigned, so the default three-star state can set
            // their images; the sender and args are not used.
            OnThirdStarClicked(this, null);
        }

        public void ShowDialog() {
            dialog.Show();
        }

        void OnFirstStarClicked(object sender, EventArgs e)
        {
            rating = 1;
            firstStar.SetImageResource(starOnImage);
            secondStar.SetImageResource(starOffImage);
            thirdStar.SetImageResource(starOffImage);
            fourthStar.SetImageResource(starOffImage);
            fifthStar.SetImageResource(starOffImage);
        }

        void OnSecondStarClicked(object sender, EventArgs e)
        {
            rating = 2;
            firstStar.SetImageResource(starOnImage);
            secondStar.SetImageResource(starOnImage);
            thirdStar.SetImageResource(starOffImage);
            fourthStar.SetImageResource(starOffImage);
            fifthStar.SetImageResource(starOffImage);
        }

        void OnThirdStarClicked(object sender, EventArgs e)
        {
            rating = 3;
            firstStar.SetImageResource(starOnImage);
            secondStar.SetImageResource(starOnImage);
            thirdStar.SetImageResource(starOnImage);
            fourthStar.SetImageResource(starOffImage);
            fifthStar.SetImageResource(starOffImage);
        }

        void OnFourthStarClicked(object sender, EventArgs e)
        {
            rating = 4;
            firstStar.SetImageResource(starOnImage);
            secondStar.SetImageResource(starOnImage);
            thirdStar.SetImageResource(starOnImage);
            fourthStar.SetImageResource(starOnImage);
            fifthStar.SetImageResource(starOffImage);
        }

        void OnFifthStarClicked(object sender, EventArgs e)
        {
            rating = 5;
            firstStar.SetImageResource(starOnImage);
            secondStar.SetImageResource(starOnImage);
            thirdStar.SetImageResource(starOnImage);
            fourthStar.SetImageResource(starOnImage);
            fifthStar.SetImageResource(starOnImage);
        }

        async void OnPositiveButtonClicked(object sender, EventArgs e)
        {
            var uuid = Utils.LFManager.Instance(context).GetUUID();
            // Disabled before the await, so a second tap cannot send duplicate feedback while the
            // request is running. It is never re-enabled because the dialog closes afterward.
            positiveButton.Enabled = false;
            await IndoorReviewControl.Shared.SendIndoorFeedback(uuid, commentEditText.Text, rating, GetDeviceInfo(), GenerateTrip());
            // The toast, dismissal and callback run only once the send task has completed. This
            // text is a literal string, not one from AppResources.Strings.
            Toast.MakeText(context, "Grazie. Il tuo feedback è stato inviato.", ToastLength.Short).Show();
            dialog.Dismiss();
            OnInteractionEnd?.Invoke();
        }

        void OnNegativeButtonClicked(object sender, EventArgs e)
        {
            dialog.Dismiss();
            OnInteractionEnd?.Invoke();
        }

        void OnCommentTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty means null or zero length, so text made only of spaces still enables sending.
            // A disabled button is dimmed to alpha 0.5.
            var isEmpty = commentEditText.Text == null || commentEditText.Text.Length == 0;
            positiveButton.Enabled = !isEmpty;
            positiveButton.Alpha = isEmpty ? 0.5f : 1;
        }

        IndoorTrip GenerateTrip() {

            // A missing location turns into -1 for both of its coordinates; for example, a null
            // FirstLocation gives a start of (-1, -1). LastTarget is sent in its string form.
            return new IndoorTrip(FirstLocation?.Lat ?? -1, 
                                  FirstLocation?.Lon ?? -1, 
                                  LastLocation?.Lat ?? -1, 
                                  LastLocation?.Lon ?? -1, 
                                  Utils.LFManager.LastTarget.ToString());
        }

        DeviceInfo GetDeviceInfo() {
            var model = Build.Model;
            var version = "Android " + Build.VERSION.Release;
            var sdk = "SDK " + Build.VERSION.SdkInt;

            // The arguments go in the order version, SDK, model, which is not the order in which
            // the values are read above.
            return new DeviceInfo(version, sdk, model);
        }
    }

    /// <summary>
    /// Constructing this object shows the dialog at once. If the stored flag is set, the
    /// constructor returns early and the dialog field stays null.
    /// </summary>
    public class IndoorBetaDialog { 
    
        readonly string KEY_SHARED_READ = "KEY_SHARED_READ";
        readonly Context context;

        readonly Dialog dialog;

        public IndoorBetaDialog(Context context) {
            this.context = context;

            // OnDoNotShowAgainClick uses the same "SEA" file and KEY_SHARED_READ key, so the two
            // must match for the choice to persist.
            ISharedPreferences sharedPref = context.GetSharedPreferences("SEA", FileCreationMode.Private);
            var read = sharedPref.GetBoolean(KEY_SHARED_READ, false);

            if (read) return;

            var finalMessage = global::AppResources.Strings.INDOOR_BETA_MESSAGE;
            Log.Debug("INDOORBETA", finalMessage);

            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            // The positive slot holds the do-not-show-again action and the negative slot holds OK,
            // so where each button appears follows these slots rather than the handler names.
            builder.SetPositiveButton(global::AppResources.Strings.INDOOR_BETA_DO_NOT_SHOW, OnDoNotShowAgainClick)
                .SetNegativeButton("OK", OnPositiveClick)
                .SetMessage(finalMessage)
                .SetTitle("");
            
            dialog = builder.Create();
            dialog.Show();
        }

        void OnDoNotShowAgainClick(object sender, DialogClickEventArgs e) {
            ISharedPreferences sharedPref = context.GetSharedPreferences("SEA", FileCreationMode.Private);
            ISharedPreferencesEditor editor = sharedPref.Edit();
            editor.PutBoolean(KEY_SHARED_READ, true);
            // Apply updates the in-memory preferences at once, so an IndoorBetaDialog created
            // right after this will skip showing.
            editor.Apply();
            dialog.Dismiss();
        }

        void OnPositiveClick(object sender, DialogClickEventArgs e)
        {
            // Only dismisses the dialog; the flag stays unset, so the message shows again the next
            // time one is constructed.
            dialog.Dismiss();
        }
    
    }
}
