// Stand-in for Mono.Android's Android.Resource: the framework's own resource ids the app uses.
namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItem2 = 17367044;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SelectDialogItem = 17367057;

            internal static bool IsFramework(int id) { return id >= 17367040 && id < 17367100; }
        }

        public static class Interpolator
        {
            public const int DecelerateInterpolator = 17432582;
            public const int AccelerateInterpolator = 17432581;
            public const int LinearInterpolator = 17432587;
        }

        public static class Color
        {
            public const int White = 17170443;
            public const int Black = 17170444;
            public const int Transparent = 17170445;
        }

        public static class Drawable
        {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
        }

        public static class Id
        {
            public const int Content = 16908290;
            public const int Text1 = 16908308;
            public const int Home = 16908332;
        }

        public static class Style
        {
            public const int ThemeNoTitleBar = 16973830;
            public const int ThemeTranslucentNoTitleBar = 16973841;
        }
    }
}
