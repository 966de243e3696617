// The phone's data folder, shared by the stand-ins that keep files (Akavache, Realm, shared preferences).
using System;
using System.IO;

namespace Stubs
{
    public static class DeviceStorage
    {
        static string folder;

        // Set by the Device (or a test) before the app starts; else BRATEFEN_DATA, else a folder under the temp dir.
        public static string Folder
        {
            get
            {
                if (folder == null)
                    Folder = Environment.GetEnvironmentVariable("BRATEFEN_DATA") ?? Path.Combine(Path.GetTempPath(), "bratefen-device");
                return folder;
            }
            set
            {
                folder = value;
                Directory.CreateDirectory(folder);
                Reset?.Invoke();
            }
        }

        // Raised when the folder changes, so that stores drop what they loaded from the old one.
        public static event Action Reset;
    }
}
