// Stand-in for the CurrentActivity plugin (Plugin.CurrentActivity): the activity on top, which the framework stand-in sets as activities come and go.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        sealed class Top : ICurrentActivity
        {
            volatile Activity activity;

            public Activity Activity
            {
                get { return activity; }
                set { activity = value; }
            }
        }

        static readonly ICurrentActivity current = new Top();

        public static ICurrentActivity Current
        {
            get { return current; }
        }
    }
}
