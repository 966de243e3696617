// Stand-in for Mono.Android's Android.Net.Wifi: the phone's Wi-Fi, as the Device sets it (on, and the network it is connected to).
namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string SSID { get; set; } = "<unknown ssid>";
        public string BSSID { get; set; }
        public string MacAddress { get; set; } = "02:00:00:00:00:00";
        public int IpAddress { get; set; }
        public int Rssi { get; set; } = -60;
    }

    public class WifiManager : Java.Lang.Object
    {
        public const string NetworkStateChangedAction = "android.net.wifi.STATE_CHANGE";
        public const string WifiStateChangedAction = "android.net.wifi.WIFI_STATE_CHANGED";

        // The network the Device is connected to; null when none.
        public static string ConnectedSsid { get; set; }
        public static bool Enabled { get; set; } = true;

        public bool IsWifiEnabled => Enabled;
        public WifiInfo ConnectionInfo => new WifiInfo { SSID = ConnectedSsid == null ? "<unknown ssid>" : "\"" + ConnectedSsid + "\"" };
        public bool SetWifiEnabled(bool enabled) { Enabled = enabled; return true; }
        public bool StartScan() { return true; }
    }
}
