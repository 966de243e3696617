/*
 * Shows one menu level as a horizontally scrolling row of buttons, one per item given to setData,
 * and passes a button click on as ItemSelected with that button's item. A single inner
 * LinearLayout holds the buttons, since a scroll view takes only one direct child. reset forwards
 * to every button in Buttons.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;

using BrateFen.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class SecondLevelMenu : HorizontalScrollView
    {

        private LinearLayout lntly;
        private List<HomeMenuBtn> Buttons;


        private int BACKGROUND_COLOR;

        public event EventHandler<SecondLevelMenuArgs> ItemSelected;

        public SecondLevelMenu(Context context, int height) : base(context)
        {

            FrameLayout.LayoutParams layoutParameters = new FrameLayout.LayoutParams(
                 ViewGroup.LayoutParams.MatchParent,
                 height);
            this.LayoutParameters = layoutParameters;

            BACKGROUND_COLOR = ContextCompat.GetColor(context, Resource.Color.second_level_menu_line_color);
            this.SetBackgroundColor(new Color(BACKGROUND_COLOR));
            this.HorizontalScrollBarEnabled = true;
            // Keeps the scrollbar drawn instead of letting it fade.
            this.ScrollbarFadingEnabled = false;

            lntly = new LinearLayout(this.Context);
            // If the divider drawable cannot be loaded, the exception is swallowed and the row is
            // built without dividers.
            try
            {
                Drawable divider = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.verticalitemdivider, null);
                lntly.ShowDividers = ShowDividers.Middle;
                lntly.SetDividerDrawable(divider);
            }
            catch
            {

            }
            Buttons = new List<HomeMenuBtn>();

            this.AddView(lntly);
        }

        public void setData(List<HomeMenuItem> labels)
        {

            if (lntly.ChildCount > 0) lntly.RemoveAllViews();

            foreach (HomeMenuItem obj in labels)
            {
                HomeMenuBtn btn = createButton(obj);
                // Buttons is appended to and not cleared here, so after several calls it still
                // holds buttons no longer on screen, and reset reaches those too.
                Buttons.Add(btn);
                lntly.AddView(btn);
            }
        }

        private HomeMenuBtn createButton(HomeMenuItem btnData)
        {

            HomeMenuBtn btn = new HomeMenuBtn(this.Context);
            // Each button takes a third of the row's current width and its full height. With a
            // 900-pixel row, three 300-pixel buttons fit and any more scroll. Before the row has
            // been laid out, both sizes are zero.
            FrameLayout.LayoutParams layoutParameters = new FrameLayout.LayoutParams(this.Width / 3, this.Height);
            btn.LayoutParameters = layoutParameters;

            btn.Item = btnData;
            btn.SubMenu = btnData.SubMenuItems;
            btn.setImage(btnData.Image);
            btn.setLabel(btnData.Title);

            btn.Clicked += onBtnClicked;

            return btn;
        }

        private void onBtnClicked(object sender, EventArgs e)
        {
            // The cast holds because this handler is attached only to the HomeMenuBtn instances
            // made in createButton.
            HomeMenuBtn btn = (HomeMenuBtn)sender;

            ItemSelected?.Invoke(this, new SecondLevelMenuArgs(btn.Item));
        }

        public void reset()
        {
            foreach (HomeMenuBtn btn in Buttons) {
                btn.reset();
            }
        }
    }

    public class SecondLevelMenuArgs : EventArgs
    {

        public HomeMenuItem Item { get; private set; }

        public SecondLevelMenuArgs(HomeMenuItem item)
        {
            this.Item = item;
        }

    }
}
