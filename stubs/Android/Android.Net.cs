// Stand-in for Mono.Android's Android.Net: Uri, and the connectivity broadcast action.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
    }

    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string text) { return new Uri(text); }

        public override string ToString() { return text; }
    }
}
