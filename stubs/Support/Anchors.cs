// Stand-in for the Android Support Library namespaces the app imports but takes nothing from (V4.View, V7.App, V7.AppCompat, Annotation).
namespace Android.Support.V4.View
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Android.Support.V7.App
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Android.Support.V7.AppCompat
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Android.Support.Annotation
{
    internal static class NamespaceAnchor
    {
    }
}
