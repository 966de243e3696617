// Stand-in for the Google Play Services namespaces the app imports but takes nothing from (Android.Gms.Common, .Common.Apis, Com.Google.Android.Gms.Gcm).
namespace Android.Gms.Common
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Android.Gms.Common.Apis
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Com.Google.Android.Gms.Gcm
{
    internal static class NamespaceAnchor
    {
    }
}
