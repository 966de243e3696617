// Stand-in for the Android Support constraint-layout library (Android.Support.Constraints): ConstraintLayout, a plain container (no constraint solving: nothing is measured here).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.Constraints
{
    /// <summary>
    /// Children are placed as in a FrameLayout, and the layout constraints the library's
    /// ConstraintLayout reads from the attributes are ignored.
    /// </summary>
    [Android.Runtime.Register("android/support/constraint/ConstraintLayout")]
    public class ConstraintLayout : FrameLayout
    {
        public ConstraintLayout(Context context) : base(context) { }

        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
