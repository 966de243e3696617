// Stand-in for the Android Support Library v4 (Android.Support.V4.Widget): SwipeRefreshLayout, a container with its Refresh event and Refreshing flag.
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    [Android.Runtime.Register("android/support/v4/widget/SwipeRefreshLayout")]
    public class SwipeRefreshLayout : FrameLayout
    {
        int[] colorScheme = new int[0];

        public SwipeRefreshLayout(Context context) : base(context) { }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler Refresh;

        // Whether the refresh spinner shows.
        public bool Refreshing { get; set; }

        // The person's pull, from the Device: the spinner shows and Refresh is raised.
        public void Pull()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public void SetColorSchemeColors(params int[] colors)
        {
            colorScheme = colors ?? new int[0];
        }
    }
}
