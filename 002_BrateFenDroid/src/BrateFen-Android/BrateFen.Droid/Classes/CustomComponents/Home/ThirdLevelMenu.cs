/*
 * Shows the third menu level: a header with a back arrow and the parent item's title, above a
 * vertically scrolling list of text lines, one per sub-item. The header and the scroll view come
 * from an inflated layout. The constructor sizes and styles them, and setData fills the list.
 * Clicks go back out as ItemSelected with the line's item, or as Back with null arguments.
 * MenuLine is the row view for each sub-item.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using System;
using System.Collections.Generic;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class ThirdLevelMenu : LinearLayout
    {

        private RelativeLayout backMenu;
        private BackArrowBtn backMenuBtn;
        private TextView backMenuLabel;
        private ImageView backMenuImage;

        private ScrollView scrollMenu;
        private LinearLayout lntly;

        private int maximum_height;

        private Context ctx;
        private int BACKGROUND_COLOR;
        private int BACK_MENU_HEAD_COLOR;

        public event EventHandler<ThirdLevelMenuArgs> Back;
        public event EventHandler<ThirdLevelMenuArgs> ItemSelected;

        public ThirdLevelMenu(Context context, int height) : base(context)
        {

            ctx = context;
            // The height passed in sizes the panel before layout; setData later uses the measured
            // height instead.
            maximum_height = height;

            BACKGROUND_COLOR = ContextCompat.GetColor(context, Resource.Color.third_level_menu_lines_color);
            BACK_MENU_HEAD_COLOR = ContextCompat.GetColor(context, Resource.Color.blue_lines);

            this.Orientation = Android.Widget.Orientation.Vertical;
            this.SetBackgroundColor(new Color(BACKGROUND_COLOR));

            // Inflating with this panel as root attaches the layout's views to it, so the
            // FindViewById lookups below can find them.
            Inflate(this.Context, Resource.Layout.home_menu_third_level, this);

            backMenu = FindViewById<RelativeLayout>(Resource.Id.rltly_back);
            backMenuBtn = FindViewById<BackArrowBtn>(Resource.Id.backBtn);
            backMenuLabel = FindViewById<TextView>(Resource.Id.backBtnString);
            backMenuImage = FindViewById<ImageView>(Resource.Id.backBtnImage);
            backMenuImage.Visibility = Android.Views.ViewStates.Gone;
            scrollMenu = FindViewById<ScrollView>(Resource.Id.scroll_home_menu);

            LinearLayout.LayoutParams lyPrm = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, maximum_height);
            this.LayoutParameters = lyPrm;

            // The header takes a quarter of the panel: for a height of 400 it gets 100 pixels,
            // which leaves three quarters for the list.
            LinearLayout.LayoutParams layoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                 (int)(maximum_height / 4));
            backMenu.LayoutParameters = layoutParameters;
            backMenu.SetBackgroundColor(new Color(BACK_MENU_HEAD_COLOR));

            // 10dp of left padding and 2dp of top padding, converted to pixels for the screen
            // density.
            backMenuBtn.SetPadding((int)DimensionConverter.stringToDimension("10dp", Resources.DisplayMetrics), (int)DimensionConverter.stringToDimension("2dp", Resources.DisplayMetrics), 0, 0);
            backMenuBtn.Click += onBack;
            // Heights are zero until layout, so the centering runs in a posted callback. With a
            // 100-pixel header and a 40-pixel button, Y becomes 30.
            backMenuBtn.Post(() =>
            {
                backMenuBtn.SetY((backMenu.Height / 2) - (backMenuBtn.Height / 2));
            });

            Drawable divider = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.horizontalitemdivider, null);

            lntly = new LinearLayout(this.Context);
            lntly.SetBackgroundColor(Color.White);
            lntly.Orientation = Android.Widget.Orientation.Vertical;
            lntly.ShowDividers = ShowDividers.Middle;
            lntly.SetDividerDrawable(divider);

            scrollMenu.VerticalScrollBarEnabled = true;
            scrollMenu.ScrollbarFadingEnabled = false;
            scrollMenu.ScrollBarFadeDuration = 0;
            scrollMenu.AddView(lntly);
        }

        private void onBack(object sender, EventArgs args)
        {
            Back?.Invoke(this, null);
        }

        public void setData(List<HomeMenuItem> data, string title, string image)
        {

            // Removes the old lines without requesting a layout pass; adding the new lines below
            // requests one.
            lntly.RemoveAllViewsInLayout();

            // Uses the measured height, so it is zero if this runs before the panel is laid out. A
            // 400-pixel panel gives a 100-pixel header and 100-pixel lines.
            var buttonHeight = this.Height / 4;
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                buttonHeight);
            backMenu.LayoutParameters = layout;


            backMenuLabel.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            backMenuLabel.Typeface = FontCache.Instance.HelveticaBold;
            backMenuLabel.Text = title.ToUpper();

            // The header plus three lines fill all four quarters, so only four or more items
            // overflow the list. Below that the scrollbar is turned off, and nothing here turns it
            // back on.
            if (data.Count < 4)
            {
                scrollMenu.VerticalScrollBarEnabled = false;
            }

            foreach (HomeMenuItem item in data)
            {
                MenuLine line = new MenuLine(this.Context, buttonHeight);
                line.Click += onItemSelected;
                line.Typeface = FontCache.Instance.HelveticaThin;
                line.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                line.Text = item.Title.ToUpper();
                line.Item = item;
                lntly.AddView(line);
            }
        }

        private void onItemSelected(object sender, EventArgs args)
        {
            // The sender is a MenuLine, because this handler is attached only to the lines created
            // in setData.
            MenuLine line = (MenuLine)sender;
            ItemSelected?.Invoke(this, new ThirdLevelMenuArgs(line.Item));
        }

        public void reset()
        {
            // Only the list lines are removed, so the header keeps its last title.
            lntly.RemoveAllViewsInLayout();
        }
    }

    internal class MenuLine : TextView
    {
        private int BACKGROUND_COLOR;

        public HomeMenuItem Item { get; set; }

        #region Layout Members
        private string PADDING_LEFT = "32dp";
        #endregion

        public MenuLine(Context context, int height) : base(context)
        {
            // lineHeight must be set before Initialize, because Initialize applies it through
            // SetHeight.
            lineHeight = height;
            Initialize(context);
        }

        private int lineHeight;

        private void Initialize(Context context)
        {
            this.Gravity = Android.Views.GravityFlags.CenterVertical;

            BACKGROUND_COLOR = ContextCompat.GetColor(context, Resource.Color.third_level_menu_bkgd);

            // 32dp of start padding, which is on the left in left-to-right layouts and on the
            // right in right-to-left ones.
            this.SetPaddingRelative((int)DimensionConverter.stringToDimension(PADDING_LEFT, Resources.DisplayMetrics), 0, 0, 0);

            this.SetBackgroundColor(new Color(BACKGROUND_COLOR));
            this.SetTextColor(Color.White);
            this.SetHeight(lineHeight);
        }
    }

    public class ThirdLevelMenuArgs : EventArgs
    {
        public HomeMenuItem Item { get; private set; }

        public ThirdLevelMenuArgs(HomeMenuItem item)
        {
            this.Item = item;
        }
    }
}
