/*
 * Lays out home-menu icons around a central knob and picks among them. create builds one HomeIcon
 * per menu item and gives each a fixed angle, starting straight up and going clockwise; the icons
 * are keyed by that angle. setCenter hands every icon the center and a 150dp radius. Each icon
 * that reports Ready raises a counter, and the widget raises its own Ready once eight have
 * reported. startAnimation flies the icons out and subscribes to each one's clicks as it finishes.
 * A click selects an icon only while the widget is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateFen.Models;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class HomeIcons : RelativeLayout
    {
        private const double PI000 = 0;
        private const double PI045 = Java.Lang.Math.Pi * 0.25;
        private const double PI090 = Java.Lang.Math.Pi * 0.5;
        private const double PI135 = Java.Lang.Math.Pi * 0.75;
        private const double PI180 = Java.Lang.Math.Pi;
        private const double PI225 = Java.Lang.Math.Pi * -0.75;
        private const double PI270 = Java.Lang.Math.Pi * -0.5;
        private const double PI315 = Java.Lang.Math.Pi * -0.25;
        /// <summary>
        /// Angles in radians, in the order create assigns them: top, then clockwise through right,
        /// bottom and left.
        /// </summary>
        private List<double> angles = new List<double> { PI090, PI045, PI000, PI315, PI270, PI225, PI180, PI135 };
        private const string DISTANCE_MENU_FROM_KNOB_CENTER = "150dp";

        public event EventHandler<HomeIconsArgs> IconSelected;
        public event EventHandler<HomeIconsArgs> Ready;

        public bool IsReady { get; private set; }
        private Dictionary<double, HomeIcon> buttonMenu;
        private int centerX;
        private int centerY;

        private int iconsReady;

        public bool IsEnabled { get; private set; }

        public HomeIcons(Context context) :
            base(context)
        {
            Initialize();
        }

        public HomeIcons(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Initialize();
        }

        public HomeIcons(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            iconsReady = 0;
            IsEnabled = false;
            IsReady = false;
        }

        public void startAnimation()
        {
            foreach (KeyValuePair<double, HomeIcon> keyVal in buttonMenu)
            {
                HomeIcon tmp = keyVal.Value;
                tmp.AnimationEnd += onIconAnimated;
                tmp.startAnimation();
            }
        }

        /// <summary>
        /// Click handling is attached only after an icon's fly-out ends, so clicks during the
        /// animation are not passed on.
        /// </summary>
        private void onIconAnimated(object sender, EventArgs args)
        {
            ((HomeIcon)sender).Clicked += onIconClicked;
        }

        public void resetIcons()
        {
            foreach (KeyValuePair<double, HomeIcon> keyVal in buttonMenu)
            {
                HomeIcon tmp = keyVal.Value;
                tmp.resetIcons();
            }
        }

        public void setCenter(int x, int y)
        {
            centerX = x;
            centerY = y;
            foreach (KeyValuePair<double, HomeIcon> keyVal in buttonMenu)
            {
                HomeIcon tmp = keyVal.Value;
                tmp.setCoords(centerX, centerY,
                              (int)DimensionConverter.stringToDimension(DISTANCE_MENU_FROM_KNOB_CENTER, Resources.DisplayMetrics));
            }
        }

        /// <summary>
        /// The input is in degrees: each key is converted with ToDegrees, and the icon with the
        /// smallest absolute difference wins. For 50 the gaps are 40 to 90, 5 to 45 and 50 to 0, so
        /// the 45-degree icon is returned. The starting candidate is the icon stored at key 0.
        /// </summary>
        public HomeIcon chooseSelectedIcon(double degrees)
        {
            double currentDistance = double.MaxValue;
            HomeIcon closestIcon = buttonMenu[0];
            foreach (KeyValuePair<double, HomeIcon> keyVal in buttonMenu)
            {
                double tmpDiff = degrees - Java.Lang.Math.ToDegrees(keyVal.Key);
                if (System.Math.Abs(tmpDiff) < System.Math.Abs(currentDistance))
                {
                    currentDistance = tmpDiff;
                    closestIcon = keyVal.Value;
                }
            }
            return closestIcon;
        }

        public void enableWidget()
        {
            IsEnabled = true;
        }

        public void disableWidget()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// Each item takes the next angle from the list, so at most eight items fit. The angle
        /// doubles as the dictionary key that later finds the clicked icon.
        /// </summary>
        public void create(List<HomeMenuItem> iconsList)
        {
            int a = 0;
            buttonMenu = new Dictionary<double, HomeIcon>();
            foreach (HomeMenuItem item in iconsList)
            {
                HomeIcon icon = new HomeIcon(Context);
                icon.Ready += onIconReady;
                icon.setData(item, angles[a]);
                buttonMenu.Add(icon.Degrees, icon);
                AddView(icon);
                a++;
            }
        }

        /// <summary>
        /// Counts the icons whose setCoords ran with a nonzero center. IsReady and Ready follow
        /// only when the count equals the size of the angle list, eight.
        /// </summary>
        private void onIconReady(object sender, HomeIconArgs args)
        {
            iconsReady++;
            if (iconsReady == angles.Count)
            {
                IsReady = true;
                Ready?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Ignored while disabled. Otherwise every icon is cleared to white, then the clicked one
        /// is tinted black before IconSelected is raised with its angle and icon.
        /// </summary>
        private void onIconClicked(object sender, HomeIconArgs args)
        {
            if (IsEnabled)
            {
                resetIcons();
                buttonMenu[args.Angle].setSelected();
                IconSelected?.Invoke(this, new HomeIconsArgs(args.Angle, buttonMenu[args.Angle]));
            }
        }
    }

    /// <summary>
    /// Event data for IconSelected: the chosen icon and the angle it is keyed by.
    /// </summary>
    public class HomeIconsArgs : EventArgs
    {
        public HomeIconsArgs(double angle, HomeIcon selectedIcon)
        {
            Angle = angle;
            SelectedIcon = selectedIcon;
        }

        public double Angle { get; private set; }

        public HomeIcon SelectedIcon { get; private set; }
    }
}
