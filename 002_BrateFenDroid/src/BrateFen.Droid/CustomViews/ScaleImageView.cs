/*
 * A pinch-to-zoom and drag image view built on one Matrix. A ScaleGestureDetector passes scale
 * gestures through the nested listener to ScaleBy, while OnTouchEvent tracks the last finger
 * position and pans the same matrix. The scale field and the matrix are changed together, so scale
 * stays between 1 and 4 and the matrix returns to identity at 1x.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BrateFen.Droid
{
    // An image that pinches to zoom (1x to 4x) and drags when zoomed (the parking map).
    public class ScaleImageView : ImageView
    {
        const float MIN_SCALE = 1f;
        const float MAX_SCALE = 4f;

        ScaleGestureDetector scaleDetector;
        float scale = MIN_SCALE;
        float lastX, lastY;
        Matrix matrix = new Matrix();

        public ScaleImageView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            // ImageView applies ImageMatrix only with the Matrix scale type; other scale types
            // ignore it.
            SetScaleType(ScaleType.Matrix);
            scaleDetector = new ScaleGestureDetector(context, new ScaleListener(this));
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Each event reaches the detector first, so it sees the whole gesture, including Down
            // and Up, before the panning code runs.
            scaleDetector.OnTouchEvent(e);
            switch (e.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    lastX = e.GetX();
                    lastY = e.GetY();
                    break;
                case MotionEventActions.Move:
                    // There is no panning at 1x or while a pinch is in progress. lastX and lastY
                    // still update below, so the next pan does not jump by the distance moved in
                    // the meantime.
                    if (!scaleDetector.IsInProgress && scale > MIN_SCALE)
                    {
                        matrix.PostTranslate(e.GetX() - lastX, e.GetY() - lastY);
                        ImageMatrix = matrix;
                    }
                    lastX = e.GetX();
                    lastY = e.GetY();
                    break;
            }
            // Returning true claims the gesture, so the following Move events keep arriving.
            return true;
        }

        void ScaleBy(float factor, float focusX, float focusY)
        {
            // Example: scale 3 and factor 2 give 6, which is clamped to 4. The applied factor then
            // becomes 4/3, so the matrix grows only up to the limit.
            float newScale = Math.Max(MIN_SCALE, Math.Min(MAX_SCALE, scale * factor));
            factor = newScale / scale;
            scale = newScale;
            matrix.PostScale(factor, factor, focusX, focusY);
            // A reset at the floor discards the pans and rounding built up so far, so 1x shows
            // exactly the unpanned image.
            if (scale <= MIN_SCALE)
                matrix.Reset();
            ImageMatrix = matrix;
        }

        class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
        {
            readonly ScaleImageView view;

            public ScaleListener(ScaleImageView view)
            {
                this.view = view;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                view.ScaleBy(detector.ScaleFactor, detector.FocusX, detector.FocusY);
                return true;
            }
        }
    }
}
