/*
 * Shows a full-screen weather detail page for one location from a WeatherDetail passed in as JSON.
 * OnCreate reads and deserializes the Intent extra, leaves at once if it is missing, then loads
 * the remote icon and a bundled background image into views held in fields. It finishes by styling
 * each TextView and filling the labels from localized strings and the values from the deserialized
 * fields with fixed unit suffixes. The fields must be found before loadIcon and
 * loadBackgroundImage run, because both helpers write into them.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Utils;
using BrateFen.Models;
using FFImageLoading;
using FFImageLoading.Views;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    /// <summary>
    /// Locked to portrait, so the label and value grid only needs to fit one orientation.
    /// </summary>
    [Activity(Label = "WeatherActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WeatherActivity : BaseActivity
    {
        /// <summary>
        /// Extra key that OnCreate reads; a launching Intent has to put the serialized
        /// WeatherDetail under this exact name, or the activity closes straight away.
        /// </summary>
        public static string WEATHER_DETAILS = "weatherDetails";
        /// <summary>
        /// Null until OnCreate deserializes the extra; every later step in OnCreate dereferences
        /// it.
        /// </summary>
        WeatherDetail details;

        /// <summary>
        /// Set in OnCreate from the layout; loadIcon and loadBackgroundImage write into these, so
        /// they must be assigned before either helper is called.
        /// </summary>
        ImageViewAsync icon;
        RelativeLayout imageBackground;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            SetView(Resource.Layout.weather_activity, false, true, false, true, false, false);
            TrackPage(AnalyticsCodes.WEATHER.ToString());

            // Without the extra there is nothing to show, so the activity backs out instead of
            // building the page.
            if (this.Intent.HasExtra(WeatherActivity.WEATHER_DETAILS))
            {
                String infoJson =  this.Intent.GetStringExtra(WeatherActivity.WEATHER_DETAILS);
                details = JsonConvert.DeserializeObject<WeatherDetail>(infoJson);
            }
            else
            {
                // The return matters: OnBackPressed does not stop this method, and without it
                // details would still be null when the views are filled below.
                this.OnBackPressed();
                return;
            }


            // Shared text colour for the temperature and the whole label and value grid; the
            // header texts use white and the location black.
            Color dark_gray = Color.ParseColor("#363636");


            icon = FindViewById<ImageViewAsync>(Resource.Id.iconview_weather);
            imageBackground = FindViewById<RelativeLayout>(Resource.Id.weather_image_background);

            // The icon loads asynchronously from a URL, while the background comes from local
            // assets, so the text below can be set before the icon appears.
            loadIcon(details.Icon);
            loadBackgroundImage(details.Img);
        

            TextView label = FindViewById<TextView>(Resource.Id.weather_label);
            label.Typeface = FontCache.Instance.HelveticaLight;
            label.SetTextColor(Color.White);
            // Unlike the other labels, this title is a fixed literal and not taken from
            // AppResources.Strings.
            label.Text = "Meteo";

            TextView info = FindViewById<TextView>(Resource.Id.weather_info);
            info.Typeface = FontCache.Instance.HelveticaMd;
            info.SetTextColor(Color.White);
            info.Text = AppResources.Strings.WEATHER_INFO;

            TextView infoMsg = FindViewById<TextView>(Resource.Id.weather_info_msg);
            infoMsg.Typeface = FontCache.Instance.HelveticaLight;
            infoMsg.SetTextColor(Color.White);
            infoMsg.Text = details.Description;

            TextView temperature = FindViewById<TextView>(Resource.Id.weather_temperature);
            temperature.Typeface = FontCache.Instance.HelveticaLight;
            temperature.SetTextColor(dark_gray);
            // Values are shown as received with a unit appended, e.g. a Temp of 21 shows as "21
            // °C"; no rounding or conversion happens here.
            temperature.Text =  string.Format("{0} °C", details.Temp);

            TextView location = FindViewById<TextView>(Resource.Id.weather_info_location);
            location.Typeface = FontCache.Instance.HelveticaBold;
            location.SetTextColor(Color.Black);
            // Location is upper-cased for display, so a null Location would throw here.
            location.Text = details.Location.ToUpper();

            TextView snow = FindViewById<TextView>(Resource.Id.weather_snow);
            snow.Typeface = FontCache.Instance.HelveticaBold;
            snow.SetTextColor(dark_gray);
            snow.Text = AppResources.Strings.SNOW;

            TextView feelsLike = FindViewById<TextView>(Resource.Id.weather_feelslike);
            feelsLike.Typeface = FontCache.Instance.HelveticaBold;
            feelsLike.SetTextColor(dark_gray);
            feelsLike.Text = AppResources.Strings.PERCEIVED_TEMP;

            TextView wind = FindViewById<TextView>(Resource.Id.weather_wind);
            wind.Typeface = FontCache.Instance.HelveticaBold;
            wind.SetTextColor(dark_gray);
            wind.Text = AppResources.Strings.WIND;

            TextView uv = FindViewById<TextView>(Resource.Id.weather_uv);
            uv.Typeface = FontCache.Instance.HelveticaBold;
            uv.SetTextColor(dark_gray);
            uv.Text = AppResources.Strings.UV;

            TextView hum = FindViewById<TextView>(Resource.Id.weather_hum);
            hum.Typeface = FontCache.Instance.HelveticaBold;
            hum.SetTextColor(dark_gray);
            hum.Text = AppResources.Strings.HUMIDITY;

            TextView press = FindViewById<TextView>(Resource.Id.weather_press);
            press.Typeface = FontCache.Instance.HelveticaBold;
            press.SetTextColor(dark_gray);
            press.Text = AppResources.Strings.PRESSURE;

            TextView rain = FindViewById<TextView>(Resource.Id.weather_rain);
            rain.Typeface = FontCache.Instance.HelveticaBold;
            rain.SetTextColor(dark_gray);
            rain.Text = AppResources.Strings.RAINFALL;

            TextView snow_value = FindViewById<TextView>(Resource.Id.weather_snow_value);
            snow_value.Typeface = FontCache.Instance.HelveticaMd;
            snow_value.SetTextColor(dark_gray);
            // Each value below gets a fixed unit suffix, e.g. Snow 0.5 becomes "0.5 m", Pressure
            // 760 becomes "760 mmHg" and Humidity 80 becomes "80%".
            snow_value.Text = String.Format("{0} m", details.Snow);

            TextView feelsLikeValue = FindViewById<TextView>(Resource.Id.weather_feelslike_value);
            feelsLikeValue.Typeface = FontCache.Instance.HelveticaMd;
            feelsLikeValue.SetTextColor(dark_gray);
            // Two minimum lines plus the trailing newline below keep this value two lines tall,
            // even though it holds only one line of text.
            feelsLikeValue.SetMinLines(2);
            feelsLikeValue.Text = String.Format("{0} °C\n", details.TPerc);

            TextView windValue = FindViewById<TextView>(Resource.Id.weather_wind_value);
            windValue.Typeface = FontCache.Instance.HelveticaMd;
            windValue.SetTextColor(dark_gray);
            windValue.Text = String.Format("{0} km/h", details.Wind);

            TextView uvValue = FindViewById<TextView>(Resource.Id.weather_uv_value);
            uvValue.Typeface = FontCache.Instance.HelveticaMd;
            uvValue.SetTextColor(dark_gray);
            uvValue.Text = String.Format("{0}", details.Uv);

            TextView humValue = FindViewById<TextView>(Resource.Id.weather_hum_value);
            humValue.Typeface = FontCache.Instance.HelveticaMd;
            humValue.SetTextColor(dark_gray);
            humValue.Text = String.Format("{0}%", details.Humidity);

            TextView pressValue = FindViewById<TextView>(Resource.Id.weather_press_value);
            pressValue.Typeface = FontCache.Instance.HelveticaMd;
            pressValue.SetTextColor(dark_gray);
            pressValue.Text = String.Format("{0} mmHg", details.Pressure);

            TextView rainValue = FindViewById<TextView>(Resource.Id.weather_rain_value);
            rainValue.Typeface = FontCache.Instance.HelveticaMd;
            rainValue.SetTextColor(dark_gray);
            rainValue.Text = String.Format("{0} mm", details.Rain);

        }

        /// <summary>
        /// Adds ".jpg" to the name and looks it up under "images/weather/", so an Img of "sunny"
        /// becomes "sunny.jpg" in that folder; the result replaces the layout's background.
        /// </summary>
        void loadBackgroundImage(String imageName)
        {   
            imageBackground.Background = AndroidCommon.loadImageFromAsset(this, imageName + ".jpg", "images/weather/");
        }

        /// <summary>
        /// Loads the icon with FFImageLoading, caching it for six hours and fading it in; the load
        /// runs asynchronously and fills the icon view when it finishes.
        /// </summary>
        void loadIcon(String iconURI)
        {
            FFImageLoading.ImageService.Instance.LoadUrl(iconURI, TimeSpan.FromHours(6))
                .FadeAnimation(true)
                .Error(e =>
                {
                    // A failed load is only written to the console, and the icon view keeps
                    // whatever it showed before.
                    Console.WriteLine("Exception while loading image: " + e.Message);
                })
                .Into(icon);
        }
    }
}
