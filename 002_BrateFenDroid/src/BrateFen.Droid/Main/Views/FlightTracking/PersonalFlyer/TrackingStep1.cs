/*
 * Shows the first flight-tracking prompt as a non-cancelable dialog. Its text and button style
 * depend on a departure flag carried in Arguments. The main button raises ClickMainButton and then
 * closes. The close icon calls the activity's SetupView and closes without raising the event.
 */
namespace BrateFen.Droid
{
    using System;
    using Android.App;
    using Android.Widget;

    public class TrackingStep1 : DialogFragment
    {
        private FlightDetailActivity father;

        public event EventHandler<EventArgs> ClickMainButton;

        private bool isDeparture = false;


        /// <summary>
        /// The parameterless constructor lets the framework recreate the fragment; the flag then
        /// comes back from Arguments in OnCreate.
        /// </summary>
        public TrackingStep1() {
        }

        public TrackingStep1(bool departure) {
            
            this.isDeparture = departure;
            // Storing the flag in Arguments keeps it across re-creation, where the field value
            // alone would be lost.
            var args = new Android.OS.Bundle();
            args.PutBoolean("isDeparture", departure);
            this.Arguments = args;
        }


        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            father = (FlightDetailActivity)this.Activity;
            if (this.Arguments != null)
            {
                // Falls back to false when the key is absent, which selects the not-logged-in text
                // and the grey button.
                isDeparture = this.Arguments.GetBoolean("isDeparture", false);
            }
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.tracking_step1, container, false);
            this.Cancelable = false;
            this.Dialog.Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);

            TextView title1 = view.FindViewById<TextView>(Resource.Id.title);
            title1.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_TITLE_LABEL;
            title1.Typeface = FontCache.Instance.HelveticaLight;

            TextView subTitle = view.FindViewById<TextView>(Resource.Id.subtitle);
            subTitle.Typeface = FontCache.Instance.HelveticaBoldCn;

            Button mainButton = view.FindViewById<Button>(Resource.Id.mainButton);
            mainButton.Typeface = FontCache.Instance.HelveticaBoldCn;
            // True gives the logged-in description, button title and red button; false gives the
            // not-logged-in versions and a grey button.
            if (isDeparture)
            {
                subTitle.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_DESCRIPTION_LOGGEDIN_LABEL;
                mainButton.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_BTNTITLE_LOGGEDIN;
                mainButton.SetBackgroundResource(Resource.Drawable.shape_button_red_100);
            }
            else
            {
                subTitle.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_DESCRIPTION_NOLOGGEDIN_LABEL;
                mainButton.Text = AppResources.Strings.FLIGHTTRACKING_ALERT_BTNTITLE_NOLOGGEDIN;
                mainButton.SetBackgroundResource(Resource.Drawable.shape_button_grey_100);
            }

            view.FindViewById<Button>(Resource.Id.mainButton).Click += new EventHandler(mainButtonClick);

            view.FindViewById<ImageView>(Resource.Id.closeButton).Click += ((object sender, EventArgs e) =>
            {
                // Closing with the icon refreshes the activity's view through SetupView, which the
                // main button path does not do.
                father.SetupView();
                this.Dismiss();
            });

            return view;
        }


        private void mainButtonClick(object sender, EventArgs e)
        {
            // The event is raised before Dismiss, with null args. The dialog closes whether or not
            // anyone subscribed.
            if(ClickMainButton != null)
            {
                ClickMainButton(this, null);
            }
            this.Dismiss();
        }
    }
}
