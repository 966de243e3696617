// Stand-in for the Android Support Library v4 (Android.Support.V4.Content): ContextCompat; on the stand-in phone every permission is granted.
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Permission.Granted;
        }
    }
}
