/*
 * Every bitmap set on the view goes through AndroidCommon.getRoundedBitmap before it reaches the
 * base ImageView. Resource images are first decoded to a bitmap, so they take the same path.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid
{
    // An image shown in a circle (the user's picture).
    public class CircleImageView : ImageView
    {
        public CircleImageView(Context context) : base(context)
        {
        }

        public CircleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void SetImageBitmap(Bitmap bm)
        {
            base.SetImageBitmap(AndroidCommon.getRoundedBitmap(bm));
        }

        public override void SetImageResource(int resId)
        {
            // Decoding here, instead of calling base.SetImageResource, sends resources through the
            // rounding override above. The base call would show the resource unchanged.
            SetImageBitmap(BitmapFactory.DecodeResource(Resources, resId));
        }
    }
}
