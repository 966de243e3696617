/*
 * Builds the accessibility quick-menu card from an inflated layout. It tints the icon and title
 * backgrounds with one fixed color and sets the three texts and their fonts. Taps on its button
 * are forwarded through the public PRMClick handler.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AppResources;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid
{
    public class AccessibilityLayout : LinearLayout
    {
        QuickMenu quickMenuItem;
        Android.App.Activity ctx;
        /// <summary>
        /// Raised with this layout as sender and null event args; when no handler is attached, a
        /// tap does nothing.
        /// </summary>
        public EventHandler<EventArgs> PRMClick;

        public AccessibilityLayout(Android.App.Activity context, QuickMenu _qmItem) : base(context)
        {
            ctx = context;
            quickMenuItem = _qmItem;
            Initialize();
        }

        private void Initialize()
        {
            var inflated = ctx.LayoutInflater.Inflate(Resource.Layout.AccessibilityLayout, null);

            LinearLayout prmIconLayout = (LinearLayout)inflated.FindViewById(Resource.Id.accessibility_icon_layout);

            // SrcAtop tints only the drawable's drawn pixels, keeping its shape.
            prmIconLayout.Background.SetColorFilter(Android.Graphics.Color.ParseColor("#F26522"), Android.Graphics.PorterDuff.Mode.SrcAtop);

            TextView prmMenuTitle = (TextView)inflated.FindViewById(Resource.Id.quickMenu_accessibility_title);
            prmMenuTitle.Background.SetColorFilter(Android.Graphics.Color.ParseColor("#F26522"), Android.Graphics.PorterDuff.Mode.SrcAtop);
            prmMenuTitle.Text = AppResources.Strings.QM_PRM_TITLE;
            prmMenuTitle.Typeface = FontCache.Instance.HelveticaBoldCn;

            TextView prmMenuText = (TextView)inflated.FindViewById(Resource.Id.quickMenu_accessibility_text);
            prmMenuText.Text = AppResources.Strings.QM_PRM;
            prmMenuText.Typeface = FontCache.Instance.HelveticaLight;

            TextView prmMenuMore = (TextView)inflated.FindViewById(Resource.Id.quickMenu_accessibility_info);
            prmMenuMore.Text = AppResources.Strings.QM_PRM_BTN;
            prmMenuMore.Typeface = FontCache.Instance.HelveticaBoldCn;

            RelativeLayout prmMenuBtn = (RelativeLayout)inflated.FindViewById(Resource.Id.quickMenu_accessibility_Btn);
            prmMenuBtn.Click += (sender, e) => { PRMClick?.Invoke(this, null); };
        
            // The view was inflated without a parent, so it takes this layout's default child
            // parameters when added here.
            AddView(inflated);   
        }    

        /// <summary>
        /// Converts a dimension string such as "12dp" to pixels using the current display metrics.
        /// </summary>
        int px(string dp)
        {
            int a = DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
            return a;
        }
    }
}
