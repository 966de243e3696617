using System;
using Android.App;
using Android.Content.PM;
using Android.Support.V4.Content;

namespace BrateFen.Droid.Classes.Utils
{
    // Whether the app holds a runtime permission (the caller asks for it with RequestPermissions when not).
    public class PermissionManager
    {
        readonly Activity activity;

        public PermissionManager(Activity activity)
        {
            this.activity = activity;
        }

        public bool CheckPermission(string permission)
        {
            return ContextCompat.CheckSelfPermission(activity, permission) == Permission.Granted;
        }
    }
}
