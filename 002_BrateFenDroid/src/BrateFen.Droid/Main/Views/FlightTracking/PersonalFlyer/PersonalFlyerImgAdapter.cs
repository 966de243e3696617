/*
 * Builds each cell in code as a vertical LinearLayout holding a fixed-size icon loaded from
 * assets, with a centred label under it. The item count comes from the labels passed in. The icons
 * come from one of two fixed arrays chosen by airport code, so a label is paired with an icon only
 * by its position.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid
{
    // The trip planner's row of transports (car, Malpensa Express at MXP, bus, taxi, public transport): an icon over a label each.
    public class PersonalFlyerImgAdapter : BaseAdapter
    {
        const string ICON_SIZE = "40dp";
        const string PADDING = "4dp";

        /// <summary>
        /// The icon order must match the labels' order. The LIN array has no train icon, so it is
        /// one entry shorter.
        /// </summary>
        static readonly string[] IconsMXP = { "icon_auto.png", "icon_treno.png", "icon_pullman.png", "icon_taxi.png", "icon_metro.png" };
        static readonly string[] IconsLIN = { "icon_auto.png", "icon_pullman.png", "icon_taxi.png", "icon_metro.png" };

        readonly Context context;
        readonly string[] labels;
        readonly string[] icons;

        public PersonalFlyerImgAdapter(Context context, string[] labels, string airport)
        {
            this.context = context;
            this.labels = labels;
            // Any airport other than exactly "LIN", null included, gets the MXP icons.
            icons = "LIN".Equals(airport) ? IconsLIN : IconsMXP;
        }

        public override int Count
        {
            get { return labels.Length; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return labels[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is never reused, so a new cell is built on every call.
            var item = new LinearLayout(context);
            item.Orientation = Orientation.Vertical;
            item.SetGravity(GravityFlags.Center);
            item.SetPadding(px(PADDING), px(PADDING), px(PADDING), px(PADDING));

            var image = new ImageView(context);
            image.Id = Resource.Id.itemImageView;
            image.LayoutParameters = new LinearLayout.LayoutParams(px(ICON_SIZE), px(ICON_SIZE));
            // A label beyond the end of the icon array gets an empty image instead of an index
            // error. A failed asset load is swallowed in the same way, leaving a cell with text
            // only.
            if (position < icons.Length)
            {
                try
                {
                    image.SetImageDrawable(AndroidCommon.loadImageFromAsset(context, icons[position]));
                }
                catch (Exception)
                {
                }
            }
            item.AddView(image);

            var title = new TextView(context);
            title.Id = Resource.Id.titles;
            title.Text = labels[position];
            title.Gravity = GravityFlags.Center;
            title.TextSize = 11f;
            title.SetTextColor(Color.DarkGray);
            title.Typeface = FontCache.Instance.HelveticaLight;
            item.AddView(title);

            return item;
        }

        int px(string dp)
        {
            // Converts a dimension string such as "40dp" into pixels for the current screen
            // density.
            return DimensionConverter.stringToDimensionPixelSize(dp, context.Resources.DisplayMetrics);
        }
    }
}
