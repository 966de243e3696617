// Stand-in for Mono.Android's Android.Content: Context (system services, data folders, preferences, receivers), Intent, IntentFilter, BroadcastReceiver, shared preferences.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string BluetoothService = "bluetooth";
        public const string SensorService = "sensor";

        // The phone's data folder, under which files, cache and shared preferences are kept (the Device sets it).
        public static string DataFolder
        {
            get { return Stubs.DeviceStorage.Folder; }
            set { Stubs.DeviceStorage.Folder = value; }
        }

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        static readonly Android.Content.Res.Resources resources = new Android.Content.Res.Resources();
        static readonly ContentResolver contentResolver = new ContentResolver();

        public virtual Android.Content.Res.Resources Resources => resources;

        public virtual string PackageName => "com.bratefen.droid";

        public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();

        public virtual ContentResolver ContentResolver => contentResolver;

        public virtual Java.IO.File FilesDir => new Java.IO.File(Path.Combine(DataFolder, "files"));

        public virtual Java.IO.File CacheDir => new Java.IO.File(Path.Combine(DataFolder, "cache"));

        // One instance of each service for the whole phone.
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                Java.Lang.Object service;
                if (!services.TryGetValue(name, out service))
                {
                    switch (name)
                    {
                        case LocationService: service = new Android.Locations.LocationManager(); break;
                        case BluetoothService: service = new Android.Bluetooth.BluetoothManager(); break;
                        case SensorService: service = new Android.Hardware.SensorManager(); break;
                        default: return null;
                    }
                    services.Add(name, service);
                }
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferencesFile.Open(Path.Combine(DataFolder, "shared_prefs", name + ".json"));
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Key == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public override string ToString()
        {
            return "Intent { act=" + Action + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public void AddAction(string action)
        {
            actions.Add(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    // Shared preferences kept as a JSON object in a file; one instance per file.
    sealed class SharedPreferencesFile : ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesFile> open = new Dictionary<string, SharedPreferencesFile>();

        readonly string path;
        readonly JObject values;

        SharedPreferencesFile(string path)
        {
            this.path = path;
            values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        internal static SharedPreferencesFile Open(string path)
        {
            lock (open)
            {
                SharedPreferencesFile prefs;
                if (!open.TryGetValue(path, out prefs))
                {
                    prefs = new SharedPreferencesFile(path);
                    open.Add(path, prefs);
                }
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                JToken token = values[key];
                return token != null && token.Type == JTokenType.String ? (string)token : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        void Save(List<Action<JObject>> changes)
        {
            lock (values)
            {
                foreach (Action<JObject> change in changes)
                    change(values);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, values.ToString(Formatting.Indented));
            }
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile prefs;
            readonly List<Action<JObject>> changes = new List<Action<JObject>>();

            internal Editor(SharedPreferencesFile prefs)
            {
                this.prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes.Add(v => v[key] = value);
                return this;
            }

            public void Apply()
            {
                prefs.Save(changes);
                changes.Clear();
            }
        }
    }
}
