/*
 * Builds the car screen with four actions: a parking web page, a driving route from the device's
 * current location, a webcam page for the selected airport, and a directions page. Parking, route
 * and webcam each check connectivity first and show a no-internet toast when offline; directions
 * opens without a check. The route action is asynchronous and shows BaseActivity's loading overlay
 * during the location lookup, hiding it on both outcomes. The Activity is cast to BaseActivity for
 * the overlay and SelectedAirport.
 */
using System;
using Android.Locations;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using Newtonsoft.Json;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceCar : Fragment
    {
        const int ANIM_DURATION = 400;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            LinearLayout view = (LinearLayout)inflater.Inflate(Resource.Layout.service_transport_car, container, false);
            TextView carLabel = view.FindViewById<TextView>(Resource.Id.ad_label2);
            TextView btnWebcamLabel = view.FindViewById<TextView>(Resource.Id.btnWebcamLabel);
            TextView btnMapsLabel = view.FindViewById<TextView>(Resource.Id.ad_btnMapsLabel);
            TextView btnDirText = view.FindViewById<TextView>(Resource.Id.btnDirectionsTxt);
            RelativeLayout btnDirections = view.FindViewById<RelativeLayout>(Resource.Id.btnDirections);
            ImageView carPic = view.FindViewById<ImageView>(Resource.Id.ad_btnMapsImg);

            // DrawableCompat.Wrap may return a different drawable object, so the tinted result is
            // set back on the ImageView for the white tint to take effect.
            var wrappedDrawable = Android.Support.V4.Graphics.Drawable.DrawableCompat.Wrap(carPic.Drawable);
            Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTint(wrappedDrawable, (int)Android.Graphics.Color.White);
            carPic.SetImageDrawable(wrappedDrawable);

            carLabel.Typeface = FontCache.Instance.HelveticaMdCn;
            btnWebcamLabel.Typeface = FontCache.Instance.HelveticaMdCn;
            btnMapsLabel.Typeface = FontCache.Instance.HelveticaMdCn;
            btnDirText.Typeface = FontCache.Instance.HelveticaMdCn;

            carLabel.Text = AppResources.Strings.TRANSPORTS_CAR_BUTTON.ToUpper();
            btnMapsLabel.Text = AppResources.Strings.TRANSPORTS_MAPS_BUTTON.ToUpper();
            btnWebcamLabel.Text = AppResources.Strings.TRANSPORTS_WEBCAM_BUTTON.ToUpper();
            btnDirText.Text = AppResources.Strings.TRANSPORTS_DIRECTIONS_BUTTON.ToUpper();
            
            // Parking, maps and webcam handlers hang on the label TextViews, while directions
            // hangs on the RelativeLayout container.
            carLabel.Click += onParkingClick;
            btnMapsLabel.Click += onMapsClick;
            btnWebcamLabel.Click += onWebCamClick;
            btnDirections.Click += onDirectionsClick;

           
            return view;
        }

        void onParkingClick(object sender, EventArgs args)
        {
            if (AndroidCommon.InternetConnected(Activity))
            {
                string lang = WSHeaderInfo.SharedInstance.Language;

                var bundle = new Bundle();
                // This URL is built directly, without Constants.ServerAddress. With lang "en" the
                // path becomes "/en/index.shtml?&what=PARK".
                bundle.PutString("UrlToLoad", "https://www.transit-shop.example" + string.Format("/{0}/index.shtml?&what={1}", lang, "PARK"));

                Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
                myIntent.PutExtras(bundle);

                StartActivity(myIntent);
            }
            else
            {
                AndroidCommon.ShowNoInternetToast(this.Activity);
            }            
        }

        /// <summary>
        /// Awaits the device location, then passes it to RouteByCar as JSON under
        /// "startingPosition". A null position means no fix was obtained, and the user gets the
        /// no-GPS toast instead. The overlay is hidden in both branches before the activity starts
        /// or the toast shows, so it never stays on screen after the lookup ends.
        /// </summary>
        async void onMapsClick(object sender, EventArgs args)
        {

            if (AndroidCommon.InternetConnected(Activity))
            {
                ((BaseActivity)Activity).showLoading();

                // The loading overlay stays visible while this await is pending.
                var position = await AndroidCommon.GetLocation(Activity);

                if (position != null)
                {
                    Intent myIntent = new Intent(this.Activity, typeof(RouteByCar));
                    myIntent.PutExtra("startingPosition", JsonConvert.SerializeObject(position));
                    ((BaseActivity)Activity).hideLoading();
                    StartActivity(myIntent);
                    return;
                }
                else
                {
                    ((BaseActivity)Activity).hideLoading();
                    Toast.MakeText(Activity, AppResources.Strings.TOAST_NO_GPS, ToastLength.Long).Show();
                    return;
                }

            }
            else
            {
                AndroidCommon.ShowNoInternetToast(Activity);
                return;
            }
        }

        void onWebCamClick(object sender, EventArgs args)
        {

            // Connectivity is checked with the fragment's Context here, while the other handlers
            // pass Activity.
            if (AndroidCommon.InternetConnected(Context))
            {
                string lang = WSHeaderInfo.SharedInstance.Language;
                string url = "";

                // Same pattern as the train and metro pages: the language and SelectedAirport go
                // into the query, then the result goes through Constants.ServerAddress.
                url = BrateFen.Constants.ServerAddress(string.Format("http://www1.transit-info.example/e015/webcam.html?lang={0}&airport={1}", lang, ((BaseActivity)Activity).SelectedAirport));

                var bundle = new Bundle();
                bundle.PutString("UrlToLoad", url);

                Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
                myIntent.PutExtras(bundle);

                StartActivity(myIntent);
            }
            else
            {
                AndroidCommon.ShowNoInternetToast(Activity);
            }

        }

        /// <summary>
        /// The match is exact and case-sensitive. Any language other than "it" yields the English
        /// directions page.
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

        private void onDirectionsClick(object sender, EventArgs args)
        {
            var bundle = new Bundle();
            // The directions URL is chosen by language and wrapped with ServerAddress, with no
            // connectivity check first.
            bundle.PutString("UrlToLoad", BrateFen.Constants.ServerAddress(isLangIt() ? "https://www.transit-hub.example/it/come-raggiungerci" : "https://www.transit-hub.example/en/how-to-reach"));

            Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
            myIntent.PutExtras(bundle);

            StartActivity(myIntent);
        }
    }
}
