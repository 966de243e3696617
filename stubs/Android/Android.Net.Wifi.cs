// Stand-in for Mono.Android's Android.Net.Wifi: the phone's Wi-Fi, as the Device sets it (on, and the network it is connected to).
namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string SSID { get; set; } = "<unknown ssid>";
    }

    public class WifiManager : Java.Lang.Object
    {
        // The network the Device is connected to; null when none.
        public static string ConnectedSsid { get; set; }
        public static bool Enabled { get; set; } = true;

        // The broadcast a phone sends when it joins or leaves a network.
        public const string NetworkStateChangedAction = "android.net.wifi.STATE_CHANGE";

        public bool IsWifiEnabled => Enabled;
        public WifiInfo ConnectionInfo => new WifiInfo { SSID = ConnectedSsid == null ? "<unknown ssid>" : "\"" + ConnectedSsid + "\"" };
        public bool StartScan() { return true; }
    }
}
