// Stand-in for the AltBeacon Android library binding (AltBeaconOrg.Bluetooth): the Bluetooth crash resolver, a plain holder of its context.
using Android.Content;

namespace AltBeaconOrg.Bluetooth
{
    public class BluetoothCrashResolver : Java.Lang.Object
    {
        readonly Context context;

        public BluetoothCrashResolver(Context context)
        {
            this.context = context;
        }
    }
}
