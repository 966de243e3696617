/*
 * A button that shows one home-menu entry as a tinted icon above its uppercased title, and that
 * flies out from a center point to a spot on a circle. setData must run first: it loads the
 * drawable, stores the angle and fills in the text. setCoords then measures the button, works out
 * its start and end positions, places it at the start, wires up clicks and raises Ready.
 * startAnimation moves it to the end and raises AnimationEnd, and resetIcons and setSelected
 * switch the tint and text between white and black.
 */
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class HomeIcon : Button
    {
        /// <summary>
        /// Side of the square icon drawable, converted to pixels once in Initialize and reused by
        /// every SetBounds call.
        /// </summary>
        private const string ICON_WIDTH_HEIGHT = "55dp";
        private const float TEXT_SIZE = 11;

        public event EventHandler<EventArgs> AnimationEnd;
        public event EventHandler<HomeIconArgs> Ready;
        public event EventHandler<HomeIconArgs> Clicked;

        private bool _checked;
        private int imageWidth;
        private int finalx;
        private int finaly;
        private int centerx;
        private int centery;
        private int startx;
        private int starty;
        private int distance;
        private AnimatorSet animSet;
        private Drawable icon;

        private string Image;

        public string IconId { get; private set; }

        public double Degrees { get; private set; }

        public string Url { get; private set; }

        public List<HomeMenuItem> SubMenu { get; private set; }

        public HomeIcon(Context context) : base(context)
        {
            Initialize();
        }

        public HomeIcon(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public HomeIcon(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Removes Button's default minimum sizes so the button wraps its icon and text, capped at
        /// 110dp wide.
        /// </summary>
        private void Initialize()
        {
            SetMaxWidth(px("110dp"));
            SetMinWidth(0);
            SetMinHeight(0);
            imageWidth = px(ICON_WIDTH_HEIGHT);
            Typeface = FontCache.Instance.HelveticaBold;
            SetTextColor(Color.White);
            SetTextSize(Android.Util.ComplexUnitType.Dip, TEXT_SIZE);
        }

        /// <summary>
        /// Attached in setCoords; forwards the click with this icon's angle so the parent can find
        /// it.
        /// </summary>
        private void onClick(object sender, EventArgs args)
        {
            Clicked?.Invoke(this, new HomeIconArgs(Degrees));
        }

        public void resetIcons()
        {
            _checked = false;
            showCorrectIcon();
        }

        public void setSelected()
        {
            _checked = true;
            showCorrectIcon();
        }

        /// <summary>
        /// Wraps the loaded drawable so DrawableCompat tinting works, then sets bounds again
        /// because SetCompoundDrawables draws with the drawable's own bounds. icon must have been
        /// loaded by setData first.
        /// </summary>
        private void showCorrectIcon()
        {
            Drawable newIcon = DrawableCompat.Wrap(icon);
            if (_checked)
            {
                DrawableCompat.SetTint(newIcon, (int)Color.Black);
                SetTextColor(Color.Black);
            }
            else
            {
                DrawableCompat.SetTint(newIcon, (int)Color.White);
                SetTextColor(Color.White);

            }

            newIcon.SetBounds(0, 0, imageWidth, imageWidth);
            SetCompoundDrawables(null, newIcon, null, null);
        }

        /// <summary>
        /// The start and end points come from setCoords; without a prior call they are all zero.
        /// Alpha animates to 1 from its current value while x and y move over 680 ms, slowing near
        /// the end.
        /// </summary>
        public void startAnimation()
        {
            ObjectAnimator anim = ObjectAnimator.OfFloat(this, "alpha", 1.0f);
            ObjectAnimator animY = ObjectAnimator.OfFloat(this, "y", centery, finaly);
            ObjectAnimator animX = ObjectAnimator.OfFloat(this, "x", centerx, finalx);
            animSet = new AnimatorSet();
            animSet.Play(animY).With(animX).With(anim);
            animSet.SetInterpolator(new DecelerateInterpolator());
            animSet.SetDuration(680);
            animSet.AnimationEnd += onAnimEnded;
            animSet.Start();
        }

        private void onAnimEnded(object sender, EventArgs args)
        {
            AnimationEnd?.Invoke(this, null);
        }

        public void setData(HomeMenuItem data, double degrees)
        {
            Url = data.Url;
            Image = data.Image;
            IconId = data.Code;
            Degrees = degrees;
            // Drops the first five characters and the .png suffix, then uppercases the rest, e.g.
            // "icon_home.png" becomes "HOME"; a name shorter than five characters throws here.
            string id = Image.Substring(5).Replace(".png", "").ToUpper();
            this.Tag = id;
            try
            {
                icon = AndroidCommon.loadImageFromAsset(Context, Image);
            }
            catch (Exception)
            {
                icon = ContextCompat.GetDrawable(Context, Resource.Drawable.icon_minivam);
            }
            icon.SetBounds(0, 0, imageWidth, imageWidth);
            this.SetCompoundDrawables(null, icon, null, null);
            SetBackgroundColor(Color.Transparent);
            SubMenu = data.SubMenuItems;
            SetIncludeFontPadding(false);
            Text = data.Title.ToUpper();
        }

        /// <summary>
        /// Does nothing when x or y is zero. Measure(0, 0) passes UNSPECIFIED specs, so the button
        /// reports its natural size, which is then used to center it on each point. Example:
        /// Degrees = π/2, x = 500, y = 800, distance 400 gives Cos ≈ 0 and Sin = 1, so finalx = 500
        /// and finaly = 400 before half the size is taken off. y is subtracted because screen y
        /// grows downward.
        /// </summary>
        public void setCoords(int x, int y, int distanceFromCenter)
        {
            Measure(0, 0);
            if (x != 0 && y != 0)
            {
                startx = x;
                starty = y;
                distance = distanceFromCenter;
                finalx = (int)(x + distanceFromCenter * System.Math.Cos(Degrees));
                finaly = (int)(y - distanceFromCenter * System.Math.Sin(Degrees));
                finalx -= MeasuredWidthAndState / 2;
                finaly -= MeasuredHeightAndState / 2;
                centerx = x - MeasuredWidthAndState / 2;
                centery = y - MeasuredHeightAndState / 2;
                // Icons placed exactly left or right are pulled 13dp back toward the center.
                if (Degrees == Java.Lang.Math.Pi)
                {
                    finalx += px("13dp");
                }
                else
                    if (Degrees == 0)
                {
                    finalx -= px("13dp");
                }
                SetX(centerx);
                SetY(centery);
                // Clicks are hooked only here, so an icon that is never positioned raises no
                // Clicked events.
                Click += onClick;
                Ready?.Invoke(this, new HomeIconArgs(Degrees));
            }
        }

        private int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp,
                                                                 Resources.DisplayMetrics);
        }
    }
}
