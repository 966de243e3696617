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

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
    }

    public class ContentResolver : Java.Lang.Object
    {
        // A content or file URI opened as a file of the phone.
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            // Only file paths and file URIs are read, straight from the disk; a content URI is not
            // resolved through any content provider as on Android.
            var path = uri.ToString().StartsWith("file://") ? uri.ToString().Substring(7) : uri.ToString();
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(uri.ToString());
            return File.OpenRead(path);
        }
    }

    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string BluetoothService = "bluetooth";
        public const string SensorService = "sensor";
        public const string WindowService = "window";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";
        public const string LayoutInflaterService = "layout_inflater";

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

        static string packageName;

        // The package of the app's AndroidManifest.xml (beside its Resources folder).
        public virtual string PackageName
        {
            get
            {
                if (packageName == null)
                {
                    var manifest = Path.Combine(Path.GetDirectoryName(Android.Content.Res.Resources.Folder.TrimEnd('/', '\\')), "AndroidManifest.xml");
                    // Without a manifest, a fixed package name is used.
                    packageName = File.Exists(manifest) ? (string)System.Xml.Linq.XDocument.Load(manifest).Root.Attribute("package") : "com.example.app";
                }
                return packageName;
            }
        }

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
                        case WindowService: return Android.App.DeviceWindowManager.Instance;
                        case InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
                        case NotificationService: return Android.App.NotificationManager.Instance;
                        case AlarmService: return Android.App.AlarmManager.Instance;
                        case ConnectivityService: service = new Android.Net.ConnectivityManager(); break;
                        case WifiService: service = new Android.Net.Wifi.WifiManager(); break;
                        case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                        case Android.App.Activity.ActivityService: service = new Android.App.ActivityManager(); break;
                        default: return null;
                    }
                    services.Add(name, service);
                }
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored, and the preferences are kept as JSON under shared_prefs, where
            // Android stores them as XML.
            return SharedPreferencesFile.Open(Path.Combine(DataFolder, "shared_prefs", name + ".json"));
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
            Android.App.ActivityThread.Register(receiver, filter);
            // Always gives null, so no sticky broadcast is handed back as Android does for a
            // filter that matches one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Key == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
            Android.App.ActivityThread.Unregister(receiver);
        }

        public virtual Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
        public Android.Content.PM.ApplicationInfo ApplicationInfo { get; } = new Android.Content.PM.ApplicationInfo();
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) { return Resources.GetDrawable(id); }
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual void StartActivity(Intent intent) { Android.App.ActivityThread.StartActivity(this, intent, -1); }
        /// <summary>
        /// Gives null rather than the started service's component name.
        /// </summary>
        public virtual ComponentName StartService(Intent intent) { Android.App.ActivityThread.StartService(intent); return null; }
        public virtual void SendBroadcast(Intent intent) { Android.App.ActivityThread.SendBroadcast(this, intent); }
        /// <summary>
        /// The permission is ignored and receivers get the intent as a normal broadcast, with no
        /// ordering by priority and no result passed along.
        /// </summary>
        public virtual void SendOrderedBroadcast(Intent intent, string receiverPermission) { SendBroadcast(intent); }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        SingleTop = 0x20000000,
        ClearTask = 0x00008000
    }

    // An intent names an app class (Component) or an action for another app; extras are typed values.
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionMain = "android.intent.action.MAIN";

        Android.OS.Bundle extras = new Android.OS.Bundle();

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }
        public Type Component { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }

        public Android.OS.Bundle Extras => extras.IsEmpty ? null : extras;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetClass(Context context, Type type) { Component = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetComponent(ComponentName component) { ComponentName = component; return this; }
        public ComponentName ComponentName { get; set; }
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        public Intent PutExtra(string name, long value) { extras.Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { extras.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { extras.Put(name, value); return this; }
        public Intent PutExtra(string name, string value) { extras.Put(name, value); return this; }
        public Intent PutExtra(string name, Android.OS.Bundle value) { extras.Put(name, value); return this; }
        public Intent PutExtras(Android.OS.Bundle bundle) { if (bundle != null) extras.PutAll(bundle); return this; }

        public bool HasExtra(string name) { return extras.ContainsKey(name); }
        public void RemoveExtra(string name) { extras.values.Remove(name); }
        public string GetStringExtra(string name) { return extras.GetString(name); }
        public int GetIntExtra(string name, int defaultValue) { return extras.GetInt(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return extras.GetLong(name, defaultValue); }
        public double GetDoubleExtra(string name, double defaultValue) { return extras.GetDouble(name, defaultValue); }
        public Android.OS.Bundle GetBundleExtra(string name) { return extras.GetBundle(name); }

        /// <summary>
        /// Gives the target intent itself, so no chooser appears; Android wraps the target in a
        /// chooser intent that carries the title.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) { return target; }

        public override string ToString()
        {
            return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
                + (Component != null ? "cmp=" + Component.Name + " " : "") + (extras.IsEmpty ? "" : "extras=" + extras + " ") + "}";
        }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter() { }

        public void AddAction(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return actions.Contains(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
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
                // A key that holds a value of another type gives the default here, where Android
                // throws ClassCastException; Get below does the same for booleans.
                return token != null && token.Type == JTokenType.String ? (string)token : defValue;
            }
        }

        T Get<T>(string key, T defValue, JTokenType type)
        {
            lock (values)
            {
                JToken token = values[key];
                return token != null && token.Type == type ? token.ToObject<T>() : defValue;
            }
        }

        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue, JTokenType.Boolean); }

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

            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes.Add(v => v[key] = value); return this; }

            public void Apply()
            {
                // Writes the file at once, on the calling thread, where Android's Apply updates
                // memory first and writes the file in the background.
                prefs.Save(changes);
                changes.Clear();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }
}
