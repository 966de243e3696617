/*
 * Holds a two-level menu panel: a horizontal row of items stacked over a vertical list of
 * sub-items, with the row drawn on top. Picking a row item that has sub-items fills the list and
 * fades the row out. Picking an item without sub-items, from either level, asks MenuManager for an
 * Intent and raises StartNewActivity with it, between Loading and Loaded. The row's alpha is the
 * shared state that tells which level is showing, and closeWidget reads it to either step back one
 * level or raise CloseMenu.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Views.Animations;
using Android.Widget;

using Android.Support.V4.Content;

using Android.Support.V4.Content.Res;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using Newtonsoft.Json;
using System;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    public class HomeMenu : RelativeLayout
    {
        private const int ANIM_DURATION = 200;


        private SecondLevelMenu slMenu;
        private ThirdLevelMenu tlMenu;
        /// <summary>
        /// Set as soon as an open or close animation starts, not when it ends.
        /// </summary>
        public bool isOpen { get; private set; }

        /// <summary>
        /// Both animator sets are built on first use and then reused, so each listener is attached
        /// only once.
        /// </summary>
        private AnimatorSet showThirdLevelAnim;
        private AnimatorSet hideThirdLevelAnim;

        public event EventHandler<EventArgs> Loading;
        public event EventHandler<EventArgs> Loaded;
        public event EventHandler<HomeMenuArgs> StartNewActivity;
        public event EventHandler<EventArgs> CloseMenu;

        public HomeMenu(Context context, int height) : base(context)
        {

            // Both levels get the same height, two more than the value passed in.
            slMenu = new SecondLevelMenu(context, height + 2);
            tlMenu = new ThirdLevelMenu(context, height + 2);

            slMenu.ItemSelected += onSecondMenuSelection;
            tlMenu.Back += onThirdMenuBack;
            tlMenu.ItemSelected += onThirdMenuSelection;
            // Views added later draw above earlier ones in a RelativeLayout, so the row covers the
            // list until the row fades out.
            this.AddView(tlMenu);
            this.AddView(slMenu);

        }

        public void setData(HomeIcon IconSelected)
        {
            slMenu.setData(IconSelected.SubMenu);
        }

        private void onSecondMenuSelection(object sender, SecondLevelMenuArgs args)
        {
            newOpenSection(args.Item);
        }

        private void onThirdMenuSelection(object sender, ThirdLevelMenuArgs args)
        {
            newOpenSection(args.Item);
        }

        async private void newOpenSection(HomeMenuItem selectedBtn)
        {

            //Metrics Gathering
            AdobeTrackingManager.TrackAction(selectedBtn.Title);

            // A null or empty sub-item list means the item opens a section directly instead of a
            // third level.
            if (selectedBtn.SubMenuItems != null && selectedBtn.SubMenuItems.Count > 0)
            {

                tlMenu.setData(selectedBtn.SubMenuItems, selectedBtn.Title, selectedBtn.Image);
                ShowThirdLevel();

            }
            else
            {

                dispatchLoading();

                Intent intent = null;
                // If this awaited call throws, the lines after it do not run, so neither the row
                // reset nor Loaded happens.
                Intent result = await MenuManager.SharedInstance.OpenSection(selectedBtn,this.Context);
                if (result != null) {
                    intent = result;
                }

                // Loaded fires whether or not an Intent came back, while StartNewActivity fires
                // only for a non-null one, after the row has been reset.
                if (slMenu != null) slMenu.reset();
                dispatchLoaded();

                if (intent != null)
                {
                    StartNewActivity?.Invoke(this, new HomeMenuArgs(intent));
                }

            }
        }



        private void ShowThirdLevel()
        {

            if (showThirdLevelAnim == null)
            {

                ObjectAnimator anim1 = ObjectAnimator.OfFloat(slMenu, "alpha", 1, 0);

                AnimatorListener listener = new AnimatorListener(this.Context);
                listener.AnimationEnd += OnThirdLevelShowed;

                showThirdLevelAnim = new AnimatorSet();
                showThirdLevelAnim.AddListener(listener);
                showThirdLevelAnim.Play(anim1);
                showThirdLevelAnim.SetDuration(ANIM_DURATION);

            }

            // The list only needs to be visible underneath, because the alpha animation fades just
            // the row above it.
            tlMenu.Visibility = Android.Views.ViewStates.Visible;
            showThirdLevelAnim.Start();
        }

        private void onThirdMenuBack(object sender, EventArgs args)
        {
            closeThirdLevel();
        }

        private void closeThirdLevel()
        {

            if (hideThirdLevelAnim == null)
            {

                ObjectAnimator anim1 = ObjectAnimator.OfFloat(slMenu, "alpha", 0, 1);

                AnimatorListener listener = new AnimatorListener(this.Context);
                listener.AnimationEnd += OnThirdLevelHided;

                hideThirdLevelAnim = new AnimatorSet();
                hideThirdLevelAnim.AddListener(listener);
                hideThirdLevelAnim.Play(anim1);
                hideThirdLevelAnim.SetDuration(ANIM_DURATION);

            }

            // The row must be made Visible before it fades back in, because OnThirdLevelShowed set
            // it to Gone.
            slMenu.Visibility = Android.Views.ViewStates.Visible;
            hideThirdLevelAnim.Start();
        }

        private void OnThirdLevelShowed(object sender, EventArgs e)
        {
            // Once the row is transparent it is reset and set to Gone, so it stops taking touches
            // meant for the list below.
            slMenu.reset();
            slMenu.Visibility = Android.Views.ViewStates.Gone;
        }

        private void OnThirdLevelHided(object sender, EventArgs e)
        {

        }

        public void Open(int duration)
        {

            this.Animate()
                .ScaleY(1F)
                .SetDuration(duration)
                .SetInterpolator(new LinearInterpolator())
                .Start();
            isOpen = true;
        }

        public void Close(int duration)
        {
            this.Animate()
                .ScaleY(0F)
                .SetDuration(duration)
                .SetInterpolator(new LinearInterpolator())
                .Start();

            isOpen = false;
        }

        public void closeWidget()
        {
            if (isOpen)
            {
                // Alpha at or below zero means the show animation has run, so this steps back to
                // the row. Otherwise the owner is asked to close the whole panel through
                // CloseMenu.
                if (slMenu.Alpha <= 0)
                {
                    closeThirdLevel();
                }
                else
                {
                    CloseMenu?.Invoke(this, null);
                }
            }
        }

        private void dispatchLoading()
        {
            Loading?.Invoke(this, null);
        }

        private void dispatchLoaded()
        {
            Loaded?.Invoke(this, null);
        }

        /// <summary>
        /// With fromResume true, only the row's buttons are reset and its visibility and alpha are
        /// left alone, so a showing third level stays showing. Otherwise the row comes back at full
        /// opacity.
        /// </summary>
        public void reset(bool fromResume = false)
        {
            slMenu.reset();

            if (!fromResume)
            {
                slMenu.Visibility = Android.Views.ViewStates.Visible;
                slMenu.Alpha = 1;
            }
        }
    }

    public class HomeMenuArgs : EventArgs
    {

        public Intent Intent { get; private set; }

        public HomeMenuArgs(Intent intent)
        {
            this.Intent = intent;
        }
    }
}
