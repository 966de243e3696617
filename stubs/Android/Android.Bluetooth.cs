// Stand-in for Mono.Android's Android.Bluetooth: the phone's Bluetooth manager and adapter (plain holders, on by default) and a scanned device.
namespace Android.Bluetooth
{
    public enum State
    {
        Off,
        On,
        TurningOff
    }

    public enum ScanMode
    {
        None
    }

    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";

        // The phone's one adapter: the Bluetooth service's.
        public static BluetoothAdapter DefaultAdapter => ((BluetoothManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService)).Adapter;

        // Settable so that the Device can switch Bluetooth off and on.
        public bool IsEnabled { get; set; } = true;

        public State State => IsEnabled ? State.On : State.Off;

        public bool IsDiscovering => false;

        public ScanMode ScanMode => ScanMode.None;
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        // Made by the Device for each device it reports as scanned.
        public BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }

        public string Name { get; }
    }
}
