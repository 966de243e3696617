// Stand-in for Mono.Android's Android.Net: the connectivity broadcast action.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
    }
}
