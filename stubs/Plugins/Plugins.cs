// Stand-ins for the Xamarin plugins (Plugin.Connectivity, Plugin.DeviceInfo): they read the device stand-in's state.
using System;

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }

    public static class CrossConnectivity
    {
        class DeviceConnectivity : IConnectivity
        {
            public bool IsConnected { get { return Connected; } }
        }

        static readonly IConnectivity current = new DeviceConnectivity();

        // The device's network state; the Device (or a test) turns it off.
        public static bool Connected = true;

        public static IConnectivity Current { get { return current; } }
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public interface IDeviceInfo
    {
        string Id { get; }
        Platform Platform { get; }
        string Version { get; }
    }

    public static class CrossDeviceInfo
    {
        class Device : IDeviceInfo
        {
            /// <summary>
            /// This is the machine name here, while the plugin gives the phone's Android ID.
            /// </summary>
            public string Id { get { return Environment.MachineName; } }
            public Platform Platform { get { return Platform.Android; } }
            /// <summary>
            /// This is fixed here, while the plugin gives the phone's Android version.
            /// </summary>
            public string Version { get { return "8.1.0"; } }
        }

        static readonly IDeviceInfo current = new Device();

        public static IDeviceInfo Current { get { return current; } }
    }
}
