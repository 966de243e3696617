/*
 * A vertical layout that stacks an icon over a white label, built entirely in code, with its dp
 * sizes turned into pixels for the current display. Tapping the button marks it selected, switches
 * its label to bold and raises Clicked. reset is the only way back to the unselected, light-label
 * look. The button does not clear any other button when it is selected.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    // A button of the home's second-level menu: the item's icon over its label; a tap selects it and raises Clicked.
    public class HomeMenuBtn : LinearLayout
    {
        const string ICON_SIZE = "32dp";
        const string PADDING = "8dp";
        const float TEXT_SIZE = 12f;

        ImageView icon;
        TextView label;

        public HomeMenuItem Item { get; set; }

        public List<HomeMenuItem> SubMenu { get; set; }

        public event EventHandler Clicked;

        public HomeMenuBtn(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            SetGravity(GravityFlags.Center);
            // The same 8dp converted value goes on all four sides, so the icon and label keep
            // equal spacing from every edge.
            SetPadding(px(PADDING), px(PADDING), px(PADDING), px(PADDING));

            icon = new ImageView(context);
            icon.LayoutParameters = new LinearLayout.LayoutParams(px(ICON_SIZE), px(ICON_SIZE));
            AddView(icon);

            label = new TextView(context);
            label.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            label.Gravity = GravityFlags.Center;
            label.TextSize = TEXT_SIZE;
            label.SetTextColor(Color.White);
            label.Typeface = FontCache.Instance.HelveticaLight;
            AddView(label);

            // The button listens to its own Click, so the selected look is already in place by the
            // time outside code hears Clicked.
            Click += onClick;
        }

        /// <summary>
        /// A null or empty name leaves the current icon as it is. Any exception while loading the
        /// asset is caught, and the bundled drawable is shown instead of leaving the icon blank.
        /// </summary>
        public void setImage(string image)
        {
            if (String.IsNullOrEmpty(image))
                return;
            try
            {
                icon.SetImageDrawable(AndroidCommon.loadImageFromAsset(Context, image));
            }
            catch (Exception)
            {
                icon.SetImageDrawable(ContextCompat.GetDrawable(Context, Resource.Drawable.icon_minivam));
            }
        }

        public void setLabel(string text)
        {
            label.Text = text;
        }

        /// <summary>
        /// Undoes what onClick sets, but raises no event.
        /// </summary>
        public void reset()
        {
            Selected = false;
            label.Typeface = FontCache.Instance.HelveticaLight;
        }

        /// <summary>
        /// Selected and the bold typeface are set before Clicked fires, so handlers see this button
        /// already selected when they run, for example when they reset the others.
        /// </summary>
        void onClick(object sender, EventArgs args)
        {
            Selected = true;
            label.Typeface = FontCache.Instance.HelveticaBold;
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
    }
}
