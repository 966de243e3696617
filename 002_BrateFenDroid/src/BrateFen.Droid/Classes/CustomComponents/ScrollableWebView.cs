/*
 * A WebView that claims touch gestures for itself, so enclosing containers don't take them over
 * while the user moves through web content.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Webkit;

namespace BrateFen.Droid.Classes.CustomComponents
{
    public class ScrollableWebView : WebView
    {
        public ScrollableWebView(Context context) 
            : base(context)
        {
            Initialize();
        }

        public ScrollableWebView(Context context, IAttributeSet attrs) 
            : base(context, attrs)
        {
            Initialize();
        }

        public ScrollableWebView(Context context, IAttributeSet attrs, int defStyle) 
            : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Asks the ancestors to stop intercepting this gesture before the WebView handles the
            // event, so a parent container cannot take over the drag.
            RequestDisallowInterceptTouchEvent(true);
            return base.OnTouchEvent(e);
        }

        void Initialize()
        {
        }
    }
}
