// Stand-in for Mono.Android: the members the app's service layer calls (to be merged into the namespace files).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public string Language { get; private set; }
        public static Locale Default { get; set; } = new Locale(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get { return Java.Util.Locale.Default; } }
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; } = new Configuration();
    }
}

namespace Android.Content.PM
{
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

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public virtual string PackageName { get { return "com.bratefen.droid"; } }
        public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public virtual Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; set; } = new Application();
    }
}

namespace Android.Runtime { internal class Pending { } }
namespace Android.OS { internal class Pending { } }
namespace Android.Graphics { internal class Pending { } }
namespace Android.Util { internal class Pending { } }
namespace Android.Views { internal class Pending { } }
namespace Android.Widget { internal class Pending { } }
namespace Android.Net { internal class Pending { } }
namespace Android.Net.Wifi { internal class Pending { } }
namespace Org.Json { internal class Pending { } }
