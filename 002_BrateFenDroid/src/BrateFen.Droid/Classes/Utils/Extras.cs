using System;

namespace BrateFen.Droid.Classes.Utils
{
    // Names of the extras the screens read.
    public static class Extras
    {
        // The address WebViewCustom opens.
        public const string UrlToLoad = "UrlToLoad";
    }
}
