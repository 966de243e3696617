/*
 * Forwards each scale callback from a ScaleGestureDetector to the owning Knob's onScale.
 */
using Android.Views;

namespace BrateFen.Droid.Classes.CustomComponents.Knob
{
    class ScaleGestureListener : ScaleGestureDetector.SimpleOnScaleGestureListener
    {
        private Knob _knob;      

        public ScaleGestureListener(Knob knob)
        {
            this._knob = knob;
           
        }

        public override bool OnScale(ScaleGestureDetector detector)
        {
            _knob.onScale(detector.ScaleFactor);
            // Returning true marks the event handled, so the detector resets its scale baseline.
            return true;
        }
      


    }
}
