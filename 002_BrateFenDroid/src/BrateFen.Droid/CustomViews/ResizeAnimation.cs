/*
 * Animates a view's height from a start value to a target value by rewriting its layout height on
 * each animation frame and requesting a new layout pass.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;


namespace BrateFen.Droid
{
    public class ResizeAnimation : Animation
    {
        private int targetHeight;
        private View view;
        private int startHeight;

        public ResizeAnimation(View v, int _targetHeight, int _startHeight)
        {
            view = v;
            targetHeight = _targetHeight;
            startHeight = _startHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // Linear blend by interpolated time: start 100, target 300 at 0.5 gives 200; the cast
            // truncates toward zero.
            int newHeight = (int)(startHeight + (targetHeight - startHeight) * interpolatedTime);
            view.LayoutParameters.Height = newHeight;
            view.RequestLayout();
        }

        public override void Initialize(int width, int height, int parentWidth, int parentHeight)
        {
            base.Initialize(width, height, parentWidth, parentHeight);
        }

        /// <summary>
        /// True because each frame changes the view's layout height.
        /// </summary>
        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}
