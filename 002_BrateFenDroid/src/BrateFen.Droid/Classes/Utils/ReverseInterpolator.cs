using System;
using Android.Animation;

namespace BrateFen.Droid.Classes.Utils
{
    // Plays an animation backwards (the knob closes with its opening animation).
    public class ReverseInterpolator : Java.Lang.Object, ITimeInterpolator
    {
        public float GetInterpolation(float input)
        {
            return Math.Abs(input - 1f);
        }
    }
}
