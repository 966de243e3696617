// Stand-in for Mono.Android's Android.Content.PM: the result of a permission check.
namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            return new PackageInfo { VersionName = "1.0" };
        }
    }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, Nosensor = 5, SensorPortrait = 7 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [System.Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, Keyboard = 16, KeyboardHidden = 32, Locale = 4 }
}
