// Stand-in for the Android Support Library v4 (Android.Support.V4.Graphics.Drawable): DrawableCompat, tinting a drawable in place.
namespace Android.Support.V4.Graphics.Drawable
{
    using Drawable = Android.Graphics.Drawables.Drawable;

    public static class DrawableCompat
    {
        // Tinting works on the drawable itself, so the wrapper is the drawable.
        public static Drawable Wrap(Drawable drawable)
        {
            return drawable;
        }

        public static void SetTint(Drawable drawable, int tint)
        {
            if (drawable != null)
                drawable.SetTint(tint);
        }
    }
}
