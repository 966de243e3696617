/*
 * An Android view Animation that resizes one view's height: each frame sets the layout height to
 * startHeight plus delta scaled by the interpolated time, then requests a relayout.
 */
using System;
using Android.Views;
using Android.Views.Animations;

namespace BrateFen.Droid.Classes.Utils
{
    // Grows (or shrinks, with a negative delta) a view's height from startHeight by delta pixels.
    public class HeightAnimation : Animation
    {
        readonly View view;
        readonly int delta;
        readonly int startHeight;

        public HeightAnimation(View view, int delta, int startHeight)
        {
            this.view = view;
            this.delta = delta;
            this.startHeight = startHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // With startHeight 100, delta 60 and interpolatedTime 0.5 the height is 130; the cast
            // drops any fraction.
            view.LayoutParameters.Height = (int)(startHeight + delta * interpolatedTime);
            view.RequestLayout();
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}
