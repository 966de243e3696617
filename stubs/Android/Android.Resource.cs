// Stand-in for Mono.Android's Android.Resource: the framework's own resource ids the app uses.
namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;

            /// <summary>
            /// Mono.Android's Resource.Layout holds only id constants; this range test exists only
            /// in the stub.
            /// </summary>
            internal static bool IsFramework(int id) { return id >= 17367040 && id < 17367100; }
        }

        public static class Interpolator
        {
            public const int DecelerateInterpolator = 17432582;
        }
    }
}
