/*
 * A Fragment that hosts a rotatable selector between two stacked layouts (KnobMXP above, KnobLNT
 * below), plus top and bottom slots for child fragments. Touching the selector button rotates the
 * selector toward the finger, around a centre recorded on layout change while the knob is closed.
 * On release it raises Event with the negated angle and EVT_ANGLE_SELECTED. OpenKnob animates the
 * two layouts apart and detaches the selector listeners. CloseKnob replays the same AnimatorSet
 * with a ReverseInterpolator and reattaches them. Every notification passes through dispatchEvent,
 * which sends the negated selector rotation and a type string. OnCreateView must run before the
 * other members because they use the views it binds.
 */
using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Content.Res;
using Android.Support.V4.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Animation;

using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Knob
{
    /// <summary>
    /// Payload of Knob.Event: the angle as dispatched, which is the negated selector rotation, and
    /// one of the EVT_* type strings.
    /// </summary>
    public class KnobEventArgs : EventArgs
    {
        public KnobEventArgs(double angle, string AnimationType)
        {
            Angle = angle;
            Animation = AnimationType;
        }

        public double Angle { get; private set; }
        public string Animation { get; private set; }

    }

    public class Knob : Fragment, View.IOnTouchListener
    {
        // constanct
        public const string EVT_SELECTOR_MOVED = "SelectorMoved";
        /// <summary>
        /// Raised when a touch on the selector is released, and by the first scale gesture after
        /// the knob opens or closes.
        /// </summary>
        public const string EVT_ANGLE_SELECTED = "AngleSelected";

        /// <summary>
        /// These three are raised from animation-end handlers: the open set, the close replay of
        /// the same set, and AnimateScale.
        /// </summary>
        public const string EVT_OPENED = "KnobOpened";
        public const string EVT_CLOSED = "KnobClosed";
        public const string EVT_SCALED = "KnobScaled";

        /// <summary>
        /// Position keys for setWidgetView. Any string other than TOP_VIEW selects the bottom slot.
        /// </summary>
        public const string TOP_VIEW = "KnobTopView";
        public const string BOTTOM_VIEW = "KnobBottomView";

        // variables
        private RelativeLayout rootRelative;
        private RelativeLayout gestureLayer;
        private RelativeLayout KnobMXP;
        private RelativeLayout KnobLNT;
        private ImageView KnobSelectorBtn;
        private LinearLayout KnobSelector;
        /// <summary>
        /// Rotation centre in raw screen pixels, compared against RawX/RawY from touches. It is
        /// only updated while the knob is closed.
        /// </summary>
        private float KnobCenterX, KnobCenterY;
        private DisplayMetrics rootMetrics;
        /// <summary>
        /// Built by OpenKnob and reused by CloseKnob. It stays null until the first open.
        /// </summary>
        private AnimatorSet OpenAnimationSet;
        private ScaleGestureDetector _scaleDetector;
        /// <summary>
        /// Latch so that only the first scale callback dispatches an event. It is cleared only when
        /// the close animation ends.
        /// </summary>
        private bool scaleGestureDetected = false;

        // properties
        public event EventHandler Event;
        public bool isOpen { get; private set; }

        /// <summary>
        /// on Create the view, the initial position of selector if he is open at the startes configured he  pass parameters 
        /// in order to show knob opened!
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // The view is inflated with attachToRoot false because the fragment returns it for the
            // host to attach.
            rootRelative = (RelativeLayout)inflater.Inflate(Resource.Layout.knob, container, false);
            KnobSelector = rootRelative.FindViewById<LinearLayout>(Resource.Id.knobSelector);
            KnobSelectorBtn = rootRelative.FindViewById<ImageView>(Resource.Id.knobSelectorBtn);
            KnobMXP = rootRelative.FindViewById<RelativeLayout>(Resource.Id.KnobMXP);
            KnobLNT = rootRelative.FindViewById<RelativeLayout>(Resource.Id.KnobLin);
            gestureLayer = rootRelative.FindViewById<RelativeLayout>(Resource.Id.gestureLayer);
            isOpen = false;
            
            // Listeners are attached here for the initial closed state. OpenKnob detaches them and
            // CloseKnob reattaches them, so they are never subscribed twice.
            addSelectorLstnr();

            return rootRelative;
        }
        /// <summary>
        /// Enables the scale gesture detection on the gesture layer
        /// </summary>
        public void enableGesture()
        {
            // Must be called after OnCreateView. Until it is called, gestureLayer has no touch
            // listener, so OnTouch never sees a null detector.
            _scaleDetector = new ScaleGestureDetector(base.Activity, new ScaleGestureListener(this));
            this.gestureLayer.SetOnTouchListener(this);
        }
        /// <summary>
        /// Override onTouch event
        /// </summary>
        /// <param name="v"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool OnTouch(View v, MotionEvent e)
        {

           this._scaleDetector.OnTouchEvent(e);
           // Returning true consumes every touch on the gesture layer, so views beneath it do not
           // receive those touches.
           return true;
        }
        
        /// <summary>
        /// Enable touch listener o move the center selector
        /// </summary>
        private void addSelectorLstnr()
        {
            this.KnobSelectorBtn.Touch += OnClickRoot;
            this.KnobSelector.LayoutChange += onKnobSelectorLayoutChange;
           
        }
        
        /// <summary>
        /// Removes the listener for the center selector
        /// </summary>
        private void removeSelectorLstnr()
        {
            this.KnobSelectorBtn.Touch -= OnClickRoot;
            this.KnobSelector.LayoutChange -= onKnobSelectorLayoutChange;
           
        }

        ///<summary>
        ///setWidgetView: set child view in top or bottom knob view
        ///</summary>
        /// <param name="child"></param>
        /// <param name="position"></param>                
        public void setWidgetView(string position, Fragment childView)
        {
            // Set Clock as middle knob view
            if (childView != null)
            {
                // The transaction goes through this fragment's FragmentManager. The target ids
                // knobTopView and knobBottomView must be found by that manager.
                FragmentManager fm = FragmentManager;
                FragmentTransaction transaction = fm.BeginTransaction();

                if (position.Equals(TOP_VIEW))
                    transaction.Replace(Resource.Id.knobTopView, childView);
                else
                    transaction.Replace(Resource.Id.knobBottomView, childView);

                transaction.Commit();
            }
        }
        
        /// <summary>
        /// Not used for now
        /// </summary>
        private void onRootTouch()
        {
        }


        void onKnobSelectorLayoutChange(object sender, EventArgs args)
        {
           
            // While open, KnobLNT has been moved by the open animation, so the centre stays at its
            // closed position.
            if (!isOpen)
            {
                // GetLocationOnScreen fills [x, y]. Only y is used.
                int[] location = new int[2];
                this.KnobLNT.GetLocationOnScreen(location);
                int LIN_Y = location[1];

                // Pivoting at the selector's middle makes Rotation spin it in place.
                KnobSelector.PivotX = KnobSelector.Width / 2;
                KnobSelector.PivotY = KnobSelector.Height / 2;

                rootMetrics = Activity.Resources.DisplayMetrics;

                // Integer division happens before the float assignment. For example, a width of
                // 1080 gives 540.
                KnobCenterX = rootMetrics.WidthPixels/ 2; //FROM xml (aggancio) = metà larghezza 
                // The vertical centre is the top edge of KnobLNT on screen, not the middle of the
                // selector.
                KnobCenterY = LIN_Y; //malpensa linate = posizione y di row (058)
                
            }
        }
        

        private void OnClickRoot(object sender, View.TouchEventArgs e)
        {
       
            // Raw coordinates are screen-based, which matches the screen-based centre computed in
            // onKnobSelectorLayoutChange.
            float x = e.Event.RawX;
            float y = e.Event.RawY;
            // Angle knob
            double angle = AndroidCommon.CalculateAngle(x, KnobCenterX, y, KnobCenterY);

            // The mask strips the pointer-index bits, so secondary-pointer variants still fall
            // into these cases.
            switch (e.Event.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    // Down and Move both set the rotation directly from the finger, with no
                    // animation.
                    KnobSelector.Rotation = (float)angle;

                    break;

                case MotionEventActions.Move:
                    KnobSelector.Rotation = (float)angle;
                    break;

                case MotionEventActions.Up:
                    // Listeners receive -angle. A selector rotated to 30 is reported as -30, and
                    // all other events use the same sign convention.
                    dispatchEvent(-angle, EVT_ANGLE_SELECTED);
                    break;
            }

        }

        /// <summary>
        /// animate only the selector
        /// </summary>
        /// <param name="toDegrees"></param>
        /// <param name="animationDuration"></param>
        /// <param name="interpolator"></param>
        public void AnimateSelector(float toDegrees, int animationDuration, IInterpolator interpolator)
        {
            // toDegrees uses the listener's sign. With Rotation -30, a call with 30 dispatches at
            // once without animating, while a call with 45 animates Rotation to -45 and then
            // dispatches 45.
            if (toDegrees == -KnobSelector.Rotation)
            {
                dispatchEvent(-KnobSelector.Rotation,EVT_SELECTOR_MOVED);
            }
            else
            {
                var animatorListener = new AnimatorListener(base.Activity);
                animatorListener.AnimationEnd += delegate (object sender, AnimatorEventArgs e)
                {
                    dispatchEvent(-KnobSelector.Rotation,EVT_SELECTOR_MOVED);
                };

                KnobSelector.Animate()
                                .Rotation(-toDegrees)
                                .SetDuration(animationDuration)
                                .SetInterpolator(interpolator)
                                .SetListener(animatorListener)
                                .Start();
            }
        }

        /// <summary>
        /// Unlike AnimateSelector, this takes the raw Rotation sign and raises no event.
        /// </summary>
        public void setSelectorStartPosition(int toDegrees)
        {
            KnobSelector.Rotation = (float)toDegrees;
        }
        /// <summary>
        /// Open the knob in order to visible the time widget, and the weather widget
        /// </summary>
        /// <param name="animationDuration">duration of the animation set</param>
        /// <param name="offset"></param>
        /// <param name="interpolator">interpolator time</param>
        public void OpenKnob(int animationDuration, int offset, IInterpolator interpolator)
        {
            // Opening twice would stack another offset and rebuild the set, so repeat calls are
            // ignored.
            if (isOpen)
            {
                return;
            }
            // half for each child
            int positionoffset = offset/2;

            // Detaching stops touches from rotating the selector and stops layout changes from
            // moving the centre while open.
            removeSelectorLstnr();

            isOpen = true;
            rootRelative.Clickable = true;
            // Each half moves by offset/2, with integer division, so an offset of 101 moves each
            // half by 50. KnobMXP moves up and KnobLNT moves down.
            var babyMXP= ObjectAnimator.OfFloat(KnobMXP, "y", KnobMXP.GetY() - positionoffset);
            var babyLNT = ObjectAnimator.OfFloat(KnobLNT, "y", KnobLNT.GetY() + positionoffset);
            ObjectAnimator babySelector = null;
            // A positive rotation sends the selector down with KnobLNT. Zero or negative sends it
            // up with KnobMXP.
            if (KnobSelector.Rotation > 0)
                babySelector = ObjectAnimator.OfFloat(KnobSelector, "y", KnobSelector.GetY() + positionoffset);
            else
                babySelector = ObjectAnimator.OfFloat(KnobSelector, "y", KnobSelector.GetY() - positionoffset);

            // A fresh set is built on each open and kept in the field so CloseKnob can replay it.
            OpenAnimationSet = new AnimatorSet();
            OpenAnimationSet.Play(babyMXP).With(babyLNT).With(babySelector);
            // Linear is the default. A non-null interpolator argument replaces it below.
            OpenAnimationSet.SetInterpolator(new LinearInterpolator());
            OpenAnimationSet.SetDuration(animationDuration);
            // onKnobOpened unsubscribes itself, so the close replay of this set does not raise
            // EVT_OPENED again.
            OpenAnimationSet.AnimationEnd += this.onKnobOpened;

            if (interpolator != null)
                OpenAnimationSet.SetInterpolator(interpolator);

            OpenAnimationSet.Start();        
        }
        
        /// <summary>
        /// If user performs touch scale gesture it will everytime switch to the list view animation
        /// </summary>
        /// <param name="scaleFactor"></param>
        public void onScale(float scaleFactor)
        {
            // scaleFactor is ignored. Further pinches stay silent until the knob closes and
            // onKnobClosed clears the latch.
            if (!scaleGestureDetected)
            {
                scaleGestureDetected = true;
                dispatchEvent(-KnobSelector.Rotation, EVT_ANGLE_SELECTED);
              
            }
        }
        /// <summary>
        /// Close the knob animating the position of the knob upper and the lower part
        /// </summary>
        public void CloseKnob()
        {
            // Closing when not open does nothing, which also avoids using OpenAnimationSet before
            // OpenKnob has created it.
            if (isOpen)
            {
                addSelectorLstnr();

                rootRelative.Clickable = false;
                isOpen = false;
                // The handler is attached before Start so it catches the end of this replay. It
                // removes itself when it runs.
                OpenAnimationSet.AnimationEnd += this.onKnobClosed;
                OpenAnimationSet.SetInterpolator(new ReverseInterpolator());
                OpenAnimationSet.Start();
            }
        }

        /// <summary>
        /// Animates the root back to scale 1 over 500 ms, undoing ScaleX/ScaleY, then raises
        /// EVT_SCALED.
        /// </summary>
        public void AnimateScale()
        {
            var animatorListener = new AnimatorListener(base.Activity);
            animatorListener.AnimationEnd += onKnobScaled;

            rootRelative.Animate().ScaleX(1.0f).ScaleY(1.0f).SetListener(animatorListener).SetDuration(500).Start();
        }

        /// <summary>
        /// Centres the root vertically on newY and sets the pivot to its centre for later scaling.
        /// With a height of 400 and newY 1000, the top is placed at 800.
        /// </summary>
        public void SetY(float newY)
        {
            rootRelative.SetY(newY - (rootRelative.Height / 2));
            PivotX(rootRelative.Width / 2);
            PivotY(rootRelative.Height / 2);
        }
        public void ScaleX(float scale)
        {
            rootRelative.ScaleX = scale;
        }
        public void ScaleY(float scale)
        {
            rootRelative.ScaleY = scale;
        }
        public void PivotX(float pivotX)
        {
            rootRelative.PivotX = pivotX;
        }
        public void PivotY(float pivotY)
        {
            rootRelative.PivotY = pivotY;
        }

        /// <summary>
        /// Knob events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void onKnobOpened(object sender, EventArgs args)
        {
            // Removing the handler keeps later runs of the set from dispatching EVT_OPENED.
            OpenAnimationSet.AnimationEnd -= this.onKnobOpened;
            dispatchEvent(-KnobSelector.Rotation, EVT_OPENED);
           
        }

        void onKnobClosed(object sender, EventArgs args)
        {
            OpenAnimationSet.AnimationEnd -= this.onKnobClosed;
            // Clearing the latch lets the next scale gesture dispatch EVT_ANGLE_SELECTED again.
            scaleGestureDetected = false;
            dispatchEvent(-KnobSelector.Rotation, EVT_CLOSED);
        }

        void onKnobScaled(object sender, EventArgs args)
        {
            dispatchEvent(-KnobSelector.Rotation, EVT_SCALED);
        }

        /// <summary>
        /// Accessor method to dispatch the animations events in animation, package
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="animType"></param>
        private void dispatchEvent(double angle, String animType){

            // With no subscribers the notification is simply dropped.
            if (Event != null)
            {
                Event(this, new KnobEventArgs(angle, animType));
            }
        }
        
        
    }
}
