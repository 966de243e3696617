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
}
