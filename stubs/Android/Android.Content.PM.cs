// Stand-in for Mono.Android's Android.Content.PM: the result of a permission check.
namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string LoadLabel(PackageManager pm) { return Android.App.Application.Context.Resources.GetString(Android.Content.Res.Resources.IdOf("String", "app_name")); }
    }

    public class PackageManager : Java.Lang.Object
    {
        // The app's own launcher intent; other apps are not installed on the stand-in.
        public Android.Content.Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName != Android.App.Application.Context.PackageName) return null;
            var main = Android.App.ActivityThread.MainActivityType;
            return main == null ? null : new Android.Content.Intent(Android.App.Application.Context, main) { Action = Android.Content.Intent.ActionMain };
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // Gives a fixed version name of 1.0 for any package name and flags, where Android
            // reports the installed package's own version.
            return new PackageInfo { VersionName = "1.0" };
        }
    }

    public enum ScreenOrientation { Portrait = 1 }

    public enum LaunchMode { SingleTask = 2, SingleInstance = 3 }
}
