// Stand-in for Mono.Android's Android namespace: the Manifest permission names.
namespace Android
{
    public static class Manifest
    {
        /// <summary>
        /// Only these permissions; Mono.Android's Manifest.Permission has a constant for every
        /// platform permission.
        /// </summary>
        public static class Permission
        {
            public const string Internet = "android.permission.INTERNET";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string WriteCalendar = "android.permission.WRITE_CALENDAR";
        }
    }
}
