/*
 * Shows a non-cancelable dialog that asks two questions, how the user checks in and whether they
 * carry checked baggage, and writes each answer straight onto the host activity's personal_infos
 * as soon as a button is tapped. A flag per question records that it was answered, and the save
 * button turns red once both are set. Save raises PersonalFlyerClick1 only when the device is
 * online and both answers exist. Close sets both answers back to null and dismisses. Every
 * teardown clears the flags, greys the save button and calls the activity's SetupView.
 */
namespace BrateFen.Droid
{
    using System;

    using Android;
    using Android.App;
    using Android.OS;
    using Android.Support.V4.Content;
    using Android.Views;
    using Android.Widget;

    using BrateFen.Droid.Classes.Utils;

    public class PersonalFlyerFragment : DialogFragment
    {
        /// <summary>
        /// Host activity, cast in OnCreateView, so the fragment must be shown from a
        /// FlightDetailActivity or that cast throws.
        /// </summary>
        private FlightDetailActivity father;
        private Android.Views.View view;

        /// <summary>
        /// Set true by either check-in button, and never set back to false except by resetChoice;
        /// secondChoice plays the same role for the baggage buttons.
        /// </summary>
        private bool firstChoice = false;
        private bool secondChoice = false;

        /// <summary>
        /// Raised with null as its EventArgs, so handlers must not read the second argument.
        /// </summary>
        public event EventHandler<EventArgs> PersonalFlyerClick1;

        public override void OnStart()
        {
            base.OnStart();
            // Runs after base.OnStart so the dialog window exists; it stretches the dialog to full
            // screen width and wraps its height.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.personalFlyer, container, false);
            // Back press and outside taps do not dismiss the dialog, so the close icon is the only
            // exit this class provides.
            this.Cancelable = false;
            // Android requires window features to be requested before content is attached, which
            // is why this comes before the view is returned.
            this.Dialog.Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);
            father = (FlightDetailActivity)this.Activity;
            
            //--- CONTROLS INIZIALIZER ---//
            TextView title = view.FindViewById<TextView>(Resource.Id.title);
            title.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_TITLE_LABEL_TEXT;
            title.Typeface = FontCache.Instance.HelveticaMd;

            TextView m_choose = view.FindViewById<TextView>(Resource.Id.step_title);
            m_choose.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_LABEL_TEXT;
            m_choose.Typeface = FontCache.Instance.HelveticaBold;

            TextView checkin = view.FindViewById<TextView>(Resource.Id.checkinTitle);
            TextView baggage = view.FindViewById<TextView>(Resource.Id.baggageTitle);

            checkin.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_LABEL_TEXT;
            checkin.Typeface = FontCache.Instance.HelveticaBold;
            baggage.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_LABEL_TEXT;
            baggage.Typeface = FontCache.Instance.HelveticaBold;



            Button inAirportButton = view.FindViewById<Button>(Resource.Id.checkinButtonYes);
            Button onlineButton = view.FindViewById<Button>(Resource.Id.checkinButtonNo);
            ((TextView)onlineButton).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_ONLINE_LABEL_TEXT;
            ((TextView)inAirportButton).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_AIRPORT_LABEL_TEXT;

            // Each pair of buttons works as a radio group: tapping one selects it, deselects its
            // partner and stores the answer at once, not only when save is pressed.
            inAirportButton.Click += ((object sender, EventArgs e) =>
            {
                firstChoice = true;
                father.personal_infos.OnlineCheckIn = false;
                inAirportButton.Selected = true;
                onlineButton.Selected = false;
                enableButtonColor();
            });

            onlineButton.Click += ((object sender, EventArgs e) =>
            {
                firstChoice = true;
                father.personal_infos.OnlineCheckIn = true;
                onlineButton.Selected = true;
                inAirportButton.Selected = false;
                enableButtonColor();
            });

            Button yesButton = view.FindViewById<Button>(Resource.Id.baggageButtonYes);
            Button noButton = view.FindViewById<Button>(Resource.Id.baggageButtonNo);
            ((TextView)yesButton).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_YES_LABEL_TEXT;
            ((TextView)noButton).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_NO_LABEL_TEXT;

            yesButton.Click += ((object sender, EventArgs e) =>
            {
                secondChoice = true;
                father.personal_infos.CheckedBaggage = true;
                yesButton.Selected = true;
                noButton.Selected = false;
                enableButtonColor();
            });

            noButton.Click += ((object sender, EventArgs e) =>
            {
                secondChoice = true;
                father.personal_infos.CheckedBaggage = false;
                noButton.Selected = true;
                yesButton.Selected = false;
                enableButtonColor();
            });

            Button save = view.FindViewById<Button>(Resource.Id.save);
            save.Click += new EventHandler(saveButtonClick);
            ((TextView)save).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_SAVE_AND_CONTINUE_BUTTON_TEXT;


            ImageView closeButton = view.FindViewById<ImageView>(Resource.Id.closeButton);

            // Nulling both answers undoes whatever the buttons already wrote, so a closed dialog
            // leaves no partial answers on the activity.
            closeButton.Click += ((object sender, EventArgs e) =>
            {
                father.personal_infos.CheckedBaggage = null;
                father.personal_infos.OnlineCheckIn = null;
                this.Dismiss();
            });


            return view;
        }



        /// <summary>
        /// Only ever switches the button to red. Pressing save while it is still grey does nothing,
        /// because saveButtonClick repeats the same two-flag check.
        /// </summary>
        private void enableButtonColor()
        {
            if (firstChoice && secondChoice)
            {
                var save = view.FindViewById<Button>(Resource.Id.save);
                save.Background = ContextCompat.GetDrawable(this.Activity, Resource.Drawable.shape_button_red_100);
            }
        }

        public override void OnDestroyView()
        {
            resetChoice();
            // Runs on every dismissal, whether from save or close, after resetChoice and while the
            // view is still available.
            father.SetupView();
            base.OnDestroyView();
        }

        private void resetChoice()
        {
            this.firstChoice = false;
            this.secondChoice = false;
            var save = view.FindViewById<Button>(Resource.Id.save);
            save.Background = ContextCompat.GetDrawable(this.Activity, Resource.Drawable.shape_button_grey_100);
        }

        private void saveButtonClick(object sender, EventArgs e)
        {
            // The connection test comes first, so an offline tap shows the toast even when the
            // questions are unanswered. An online tap with an unanswered question gives no
            // feedback at all.
            if (AndroidCommon.InternetConnected(this.Context))
            {
                if(firstChoice && secondChoice)
                {
                    if (PersonalFlyerClick1 != null)
                    {
                        PersonalFlyerClick1(this, null);
                    }
                }
            }
            else
            {
                AndroidCommon.ShowNoInternetToast(this.Context);
            }
        }
    }
}
