/*
 * A fragment with two buttons, each opening a web page in the WebViewCustom activity, with the
 * address passed in the Extras.UrlToLoad extra. The public-transport button opens only when there
 * is an internet connection, and shows a toast otherwise. Its URL carries the current language and
 * the host activity's selected airport. The directions button checks no connection and picks an
 * Italian or English page from the current language. Both addresses pass through
 * Constants.ServerAddress before use.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServicePublic : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.transports_public, container, false);

            TextView publicTransportBtn = v.FindViewById<TextView>(Resource.Id.public_transport_button);
            publicTransportBtn.Typeface = FontCache.Instance.HelveticaMdCn;
            // Both button labels are uppercased with ToUpper, which follows the current culture's
            // rules.
            publicTransportBtn.Text = AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_BUTTON.ToUpper();
            publicTransportBtn.Click += onPublicTransportsClick;
           
            RelativeLayout publicDirectionsBtn = v.FindViewById<RelativeLayout>(Resource.Id.public_directions_btn);
            TextView tvPublicDirectionsBtn = v.FindViewById<TextView>(Resource.Id.public_directions_btn_tv);
            tvPublicDirectionsBtn.Typeface = FontCache.Instance.HelveticaMdCn;
            tvPublicDirectionsBtn.Text = AppResources.Strings.TRANSPORTS_DIRECTIONS_BUTTON.ToUpper();
            publicDirectionsBtn.Click += onPublicDirectionsClick;
         
            return v;
        }

        void onPublicTransportsClick(object sender, EventArgs args)
        {
            if (AndroidCommon.InternetConnected(Context))
            {
                string lang = BrateFen.Models.WSHeaderInfo.SharedInstance.Language;
                string url = "";
                // The host activity must be a BaseActivity. For example, language "en" and airport
                // X give a query of lang=en&airport=X.
                url = BrateFen.Constants.ServerAddress(string.Format("http://www1.transitinfo.example/e015/metro.html?lang={0}&airport={1}", lang, ((BaseActivity)Activity).SelectedAirport));

                Bundle extras = new Bundle();
                extras.PutString(Extras.UrlToLoad, url);

                //open the web view
                Intent i = new Intent(Activity, typeof(WebViewCustom));
                i.PutExtras(extras);
                StartActivity(i);
            }
            else
            {
                AndroidCommon.ShowNoInternetToast(Context);
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so values such as "IT" or "it-IT" fall back
        /// to the English page.
        /// </summary>
        bool isLangIt()
        {
            if (BrateFen.Models.WSHeaderInfo.SharedInstance.Language == "it") return true;

            return false;

        }
            

        void onPublicDirectionsClick(object sender, EventArgs args)
        {
            // Unlike the transport button, this opens the page without checking for an internet
            // connection.
            string locationUri = BrateFen.Constants.ServerAddress(isLangIt() ? "https://www.travelhub.example/it/i-nostri-aeroporti/come-raggiungerci" : "https://www.travelhub.example/en/our-airports/how-to-reach-the-airports");

            Bundle extras = new Bundle();
            extras.PutString(Extras.UrlToLoad, locationUri);

            //open the web view

            Intent i = new Intent(Activity, typeof(WebViewCustom));
            i.PutExtras(extras);
            StartActivity(i);
        }
    }
}
