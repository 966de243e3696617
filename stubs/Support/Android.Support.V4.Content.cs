// Stand-in for the Android Support Library v4 (Android.Support.V4.Content, .Content.Res): ContextCompat, ResourcesCompat; on the stand-in phone every permission is granted.
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Always Granted here, unlike Android, which can return Denied.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Permission.Granted;
        }

        // The color of a resource id, as an ARGB int.
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }

        public static Drawable GetDrawable(Context context, int id)
        {
            return context.Resources.GetDrawable(id);
        }
    }
}

namespace Android.Support.V4.Content.Res
{
    using Android.Content.Res;

    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme)
        {
            return res.GetDrawable(id, theme);
        }
    }
}
