/*
 * A Fragment that shows a temperature, a description and an icon over a layout that starts fully
 * transparent. Update fills the views from a Weather model and fades the layout in over 200 ms the
 * first time it runs. A null model, or an exception while filling the views, shows "--"
 * placeholders instead. Update uses the views bound in OnCreateView, so it must not run before
 * them.
 */
using System.Runtime;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.CustomComponents.ContactUs;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using FFImageLoading;
using FFImageLoading.Views;

namespace BrateFen.Droid.Classes.CustomComponents.Knob
{
    public class WeatherWidget: Fragment
    {
        TextView temp;
        TextView txt;
        ImageViewAsync weatherIcon;
        
        /// <summary>
        /// These fields hold the last values applied by Update.
        /// </summary>
        string Temperature;
        string Description;
        Bitmap WeatherIcon;
        RelativeLayout rootRelative;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootRelative = (RelativeLayout)inflater.Inflate(Resource.Layout.weather_widget, container, false);
           
            // Hidden until the first Update, so empty views are never shown.
            rootRelative.Alpha = 0;

            temp = rootRelative.FindViewById<TextView>(Resource.Id.weather_temp);
            temp.Typeface = FontCache.Instance.HelveticaBoldCn;
            temp.SetTextColor(Color.White);

            txt = rootRelative.FindViewById<TextView>(Resource.Id.weather_txt);
            txt.Typeface = FontCache.Instance.HelveticaBold;
            txt.SetTextColor(Color.White);

            weatherIcon = rootRelative.FindViewById<ImageViewAsync>(Resource.Id.weather_icon);

            return rootRelative;
        }

        public void Update(Weather weather)
        {
            // Placeholders are used when weather is null.
            string temperature = "--";
            string description = "--";
            
            byte[] icon = null ;
           
            try
            {
                if (weather != null)
                {
                    // A Temperature of 21 becomes "21°". The description is upper-cased.
                    temperature = weather.Temperature.ToString() + "°";
                    description = weather.Description.ToUpper();
                    icon = weather.Image;
                }

                Temperature = temperature;
                Description = description;

                // A null icon leaves the previously shown bitmap in place, including when weather
                // is null.
                if (icon != null)
                {
                    // DecodeByteArray returns null for bytes it cannot decode, which clears the
                    // image view.
                    WeatherIcon = BitmapFactory.DecodeByteArray(icon, 0, icon.Length);
                    weatherIcon.SetImageBitmap(WeatherIcon);
               
                }

                
                temp.Text = Temperature;
                txt.Text = Description;
                // Only the first Update fades the layout in. Later updates just replace the
                // contents.
                if (rootRelative.Alpha == 0)
                {
                    rootRelative.Animate().Alpha(1).SetDuration(200).Start();
                }
            }
            catch (System.Exception err)
            {
                // Any exception, such as a null Description, falls back to placeholders, clears
                // the icon and still reveals the widget.
                temp.Text = "--";
                txt.Text = "--";
                weatherIcon.SetImageBitmap(null);
                if (rootRelative.Alpha == 0)
                {
                    rootRelative.Animate().Alpha(1).SetDuration(200).Start();
                }
            }
           
        }
    }
}
