/*
 * Fragment for the knob's middle view, showing a clock time over an airport label. OnCreateView
 * inflates the layout fully transparent and styles both texts. Each Update call sets the time, and
 * the first one fades the view in.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using Android.Graphics;

namespace BrateFen.Droid.Classes.CustomComponents.Knob
{
    ///<summary>
    /// Class ClockWidget: create the instance of the knob middle view (clock)
    /// </summary>
    public class ClockWidget: Fragment
    {
        private const float TIME_FONT_SIZE = 32;
        private TextView clockTime;
        private TextView airportLbl;
        private LinearLayout rootLinear;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootLinear = (LinearLayout) inflater.Inflate(Resource.Layout.knob_clock_widget, container, false);
            // Starts invisible so nothing shows until Update first supplies a time.
            rootLinear.Alpha = 0;
            clockTime = rootLinear.FindViewById<TextView>(Resource.Id.clock_time);
                
            clockTime.TextSize = TIME_FONT_SIZE;
            clockTime.Typeface = FontCache.Instance.HelveticaUltraLight;
            clockTime.SetTextColor(Color.White);
            
            airportLbl = rootLinear.FindViewById<TextView>(Resource.Id.clock_airport);
            airportLbl.Typeface = FontCache.Instance.HelveticaBold;
            airportLbl.SetTextColor(Color.White);
            string str = AppResources.Strings.HOMEPAGE_MALPENSA_TIME.ToUpper();
            // The host activity must be a BaseActivity or this cast throws. Only "LIN" switches to
            // the other label; any other value keeps the default.
            if (((BaseActivity)this.Activity).SelectedAirport.Equals("LIN"))
            {
                str = AppResources.Strings.HOMEPAGE_LINATE_TIME.ToUpper();
            }
            airportLbl.Text = str;

            return rootLinear;
            
        }

        /// <summary>
        /// Uses fields set in OnCreateView, so it must not be called before the view is created.
        /// </summary>
        public void Update(string time)
        {
            // Null, empty or blank input shows a placeholder instead of an empty clock.
            if (string.IsNullOrWhiteSpace(time))
                time = "--:--";

            clockTime.Text = time;
            // Only the first call fades in. After the 200 ms animation alpha is 1, so later calls
            // just change the text.
            if (rootLinear.Alpha == 0)
            {
                rootLinear.Animate().Alpha(1).SetDuration(200).Start();
            }
        }
    }
}
