/*
 * Builds the train screen, which offers three actions: a public transport status web page, the
 * Malpensa Express timetable in TransportActivity, and a language-dependent directions page. Each
 * web action puts its URL under the "UrlToLoad" key and opens WebViewCustom. The hosting activity
 * is cast to BaseActivity for SelectedAirport, so the fragment must be shown inside one. The
 * separator is hidden when SelectedAirport is "LIN".
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceTrains : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.service_transport_train, container, false);
            TextView PubTranspLabel = view.FindViewById<TextView>(Resource.Id.train_directions_label);
            TextView MXPETTable = view.FindViewById<TextView>(Resource.Id.open_mxpe_table);
            RelativeLayout btnDirections = view.FindViewById<RelativeLayout>(Resource.Id.btnDirections);

            PubTranspLabel.Typeface = FontCache.Instance.HelveticaMdCn;
            MXPETTable.Typeface = FontCache.Instance.HelveticaMdCn;

            PubTranspLabel.Text = AppResources.Strings.TRANSPORT_PUBLIC_STATUS.ToUpper();
            MXPETTable.Text = AppResources.Strings.TRANSPORT_MXPE_TIMETABLE.ToUpper();

            // The status and timetable actions are wired to the label TextViews themselves, while
            // directions uses the surrounding RelativeLayout.
            PubTranspLabel.Click += onPublicTransportsClick;
            MXPETTable.Click += onMXPEClick;

            // Only "LIN" hides the separator. Every other airport code keeps it visible.
            if (((BaseActivity)Activity).SelectedAirport.Equals("LIN"))
                view.FindViewById(Resource.Id.separator).Visibility = ViewStates.Gone;

            TextView btnDirectionsText = view.FindViewById<TextView>(Resource.Id.btnDirectionsTxt);
            btnDirectionsText.Typeface = FontCache.Instance.HelveticaMdCn;
            btnDirectionsText.Text = AppResources.Strings.TRANSPORTS_DIRECTIONS_BUTTON.ToUpper();

            btnDirections.Click += OnTrainDirectionsClick;

            return view;
        }

        private void onPublicTransportsClick(object sender, EventArgs args)
        {
            string lang = WSHeaderInfo.SharedInstance.Language;
            string url = "";

            // The URL carries the current language and the host's SelectedAirport, and is then
            // passed through Constants.ServerAddress like the other web links here.
            url = BrateFen.Constants.ServerAddress(string.Format("http://www1.transit-info.example/e015/train.html?lang={0}&airport={1}", lang, ((BaseActivity)Activity).SelectedAirport));

            var bundle = new Bundle();
            bundle.PutString("UrlToLoad", url);

            Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
            myIntent.PutExtras(bundle);

            StartActivity(myIntent);
        }

        private void onMXPEClick(object sender, EventArgs args)
        {
            Intent myIntent = new Intent(this.Activity, typeof(TransportActivity));
            // Uses the same serviceType value as the list in ServiceGeneric, so both paths reach
            // the same TransportActivity mode.
            myIntent.PutExtra("serviceType", "TRANSPORT_MALPENSA_EXPRESS");
            StartActivity(myIntent);
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "IT" or "it-IT" returns false and leads
        /// to the English page.
        /// </summary>
        bool isLangIt()
        {
            if (WSHeaderInfo.SharedInstance.Language == "it")
            {
                return true;
            }
            else
                return false;
        }

        private void OnTrainDirectionsClick(object sender, EventArgs args)
        {
            var bundle = new Bundle();
            // Picks the Italian or the English directions page with isLangIt. There is no
            // connectivity check before opening it.
            bundle.PutString("UrlToLoad", BrateFen.Constants.ServerAddress(isLangIt() ? "https://www.transit-hub.example/it/come-raggiungerci" : "https://www.transit-hub.example/en/how-to-reach"));

            Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
            myIntent.PutExtras(bundle);

            StartActivity(myIntent);
        }
    }
}
