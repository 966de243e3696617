/*
 * Tracks the device's position by running one of several locator modules (passive, network/GPS and
 * BLE) at a time and switching between them from each incoming position. It relays the results to
 * three listener lists. Venue geofences come from a JSON file in app storage or from the service
 * through LocatorConnector; they are parsed into GeoFence entries and pushed into every module as
 * boundaries. The usual order is: construct, then optionally ApplyOverrides, then SetupVenue, then
 * StartTracking, after which modules report positions through HandlePositionUpdate. While
 * tracking, a broadcast receiver watches Bluetooth and location-setting changes, and failure
 * events sent through SendApiEvent pause the active module.
 */
using System;
using System.Collections.Generic;

using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;

using Java.IO;
using Java.Lang;
using Android.Util;
using Java.Net;
using Org.Json;
using System.Linq;
using Org.Altbeacon.Beacon;
using LabsFollowXamarin.Locators;
using LabsFollowXamarin.Support;
using LabsFollowXamarin.events;


namespace LabsFollowXamarin
{
    public class Locator
    {
        /// <summary>
        /// Subdirectory name used under both FilesDir (getPathData) and CacheDir (GetPathCache).
        /// </summary>
        private static readonly string PATH_DATADIR = "it.labs.follow";
        private static readonly string PATH_PREFS = "it.labs.follow";
        /// <summary>
        /// Shared-preferences key under which the persistent client id is kept, in the PATH_PREFS
        /// preferences file.
        /// </summary>
        private static readonly string PREFS_CLIENTID = "it.labs.follow.clientid";
        private static readonly int SRID = 4326;

        /// <summary>
        /// Stored under getPathData; it holds the last fences JSON received from the service,
        /// written whole by SaveFencesData.
        /// </summary>
        private static readonly string FILENAME_FENCES = "lfgeofences.json";

        /// <summary>
        /// Turns the connector's asynchronous fences response into Locator state and reports the
        /// outcome to the SetupVenue callback, mapping each failure path to one InstancingError
        /// value.
        /// </summary>
        private class FencesDataReceiver : IDataReceiver
        {
            readonly Locator locator;
            readonly ILocatorInstanceCallback callback;

            internal FencesDataReceiver(ILocatorInstanceCallback callback, Locator locator)
            {
                this.locator = locator;
                this.callback = callback;
            }

            public void ReceiveData(JSONObject data)
            {
                LFLog.D("LOCATOR/NETWORK", "GEOFENCES RESPONSE received");
                if (data != null)
                {
                    LFLog.D("LOCATOR/NETWORK", "FENCES: {0}", data.ToString());
                    // The fences are parsed and pushed into the modules before they are saved and
                    // before the callback fires, so a ready callback sees modules that already
                    // have boundaries; a malformed payload throws out of UpdateFences and skips
                    // both the save and the callback.
                    locator.UpdateFences(data);
                    locator.SaveFencesData(data);
                    callback.onLocatorInstanceReady();
                }
                else
                {
                    callback.onInstancingError(InstancingError.NO_VENUE_DATA);
                }
            }

            /// <summary>
            /// The status code and message are not passed on; every data error becomes
            /// INVALID_RESPONSE.
            /// </summary>
            public void HandleDataError(int statuscode, string message)
            {
                callback.onInstancingError(InstancingError.INVALID_RESPONSE);
            }

            public void HandleNetworkError(string url, System.Exception ex)
            {
                callback.onInstancingError(InstancingError.CONNECTION_ERROR);
            }
        }

        /// <summary>
        /// Routes broadcasts by their action string to the owning Locator's hardware handlers. Any
        /// other action, such as the connectivity change that SetHWWatcher also registers, is only
        /// logged.
        /// </summary>
        internal class ConnectionChangeReceiver : BroadcastReceiver
        {
            readonly Locator master;
            internal ConnectionChangeReceiver(Locator master)
            {
                this.master = master;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                LFLog.D("HWWATCH", "Received broadcast: {0}", intent);
                string action = intent.Action;
                if (action.Equals("android.bluetooth.adapter.action.STATE_CHANGED"))
                {
                    master.HandleHardwareChangeBLE(intent);
                }
                else if (action.Equals("android.location.PROVIDERS_CHANGED"))
                {
                    master.HandleHardwareChangeLocProvider(intent);
                }
                else if (action.Equals("android.location.MODE_CHANGED"))
                {
                    master.handleHardwareChangeLocMode(intent);
                }
                
            }
        }

        /// <summary>
        /// Used for system services, shared preferences, file paths and receiver registration.
        /// </summary>
        public readonly Context ctx;

        private string sdkversionid;

        private LocatorConnector connector;
        /// <summary>
        /// Flat list mixing VENUE and FLOOR entries; UpdateFences replaces it wholesale.
        /// </summary>
        private List<GeoFence> fences;

        private LocModFactory locfactory;
        /// <summary>
        /// Rebuilt by SetTrackers on every successful StartTracking; activemodule is either null or
        /// one of these values.
        /// </summary>
        private Dictionary<LocModFactory.LocatorClass, AbstractLocatorModule> locators;

        /// <summary>
        /// The three listener lists reject duplicate registrations; each Send method walks its own
        /// list.
        /// </summary>
        private List<ApiEventListener> listeners_api;
        private List<IPositionUpdateListener> listeners_position;
        private List<ILocationEventListener> listeners_location;
        private BroadcastReceiver hwwatch;

        private string serviceurl;
        private string appkey;
        private string clientid;

        public enum LocatorContext
        {
            OFF_PREMISE = 0,
            ON_PREMISE = 1,
            ON_MAP = 2
        }

        /// <summary>
        /// Null means the context is unknown. StartTracking resets it to null so that the first
        /// state update picks BLE/ON_MAP without emitting a CONTEXT_CHANGE.
        /// </summary>
        private LocatorContext? locstate;
        /// <summary>
        /// Non-null means a module is running. ApplyOverrides, StartTracking and the pause logic
        /// treat it as the "tracking is on" flag.
        /// </summary>
        private AbstractLocatorModule activemodule;
        /// <summary>
        /// Set together with time_latest in HandlePositionUpdate; time_latest is
        /// SystemClock.ElapsedRealtime in milliseconds, which GetLivePosition passes to the PDR
        /// sensor.
        /// </summary>
        private LFLocation latest;
        private long time_latest;

        /// <summary>
        /// Mirrors the last EnablePDR/DisablePDR call; it is not read back from the sensor.
        /// </summary>
        private bool hasActivePDR = false;

        private ConnectablePDRSensor pdr;
        private PositionDelta posdelta;

        /// <summary>
        /// Stays null until ApplyOverrides runs; SetTrackers hands it to the BLE module as-is, with
        /// Item1 as the scan time and Item2 as the wait, according to the log text there.
        /// </summary>
        private Tuple<long?, long?> timingBLE;
        
        /// <summary>
        /// The client id is read or generated before the connector is built, because the connector
        /// is created with it. Locator modules are created only later by SetTrackers, and the PDR
        /// sensor is created here but not activated.
        /// </summary>
        public Locator(Context context, string serviceurl, string appkey) : base()
        {
            ctx = context;
            fences = new List<GeoFence>();

            this.serviceurl = serviceurl;
            this.appkey = appkey;
            this.clientid = GetSetClientKey();

            this.sdkversionid = context.Resources.GetString(Resource.String.labsfollow_sdkversionid);

            this.connector = new LocatorConnector(this.serviceurl, this.appkey, this.clientid, sdkversionid);
            this.locfactory = LocModFactory.getInstance();
            this.locators = new Dictionary<LocModFactory.LocatorClass, AbstractLocatorModule>();

            this.listeners_api = new List<ApiEventListener>();
            this.listeners_position = new List<IPositionUpdateListener>();
            this.listeners_location = new List<ILocationEventListener>();
            
            this.pdr = new ConnectablePDRSensor(this);
        }

        /// <summary>
        /// Only allowed while no module is active. A supplied client id is also persisted, so later
        /// GetSetClientKey calls return it; without one, the stored or freshly generated id is
        /// used. Both the id and the BLE timing reach the modules only at the next SetTrackers.
        /// </summary>
        public void ApplyOverrides(LocatorConfig config)
        {
            if (this.activemodule != null)
            {
                throw new IllegalStateException("cannot update configuration while running");
            }
            
            if (config.clientid != null)
            {
                SetClientKey(config.clientid);
                this.clientid = config.clientid;
            }
            else
            {
                this.clientid = GetSetClientKey();
            }

            // override ble timing if provided
            timingBLE = new Tuple<long?, long?>((long) config.ble_scantime, (long) config.ble_scanwait);

        }

        /// <summary>
        /// On API 28 and newer, LocationManager answers directly; older releases read the secure
        /// LocationMode setting, and a missing setting counts as disabled.
        /// </summary>
        private bool checkLocationEnabled()
        {
            var locationManager = (LocationManager)ctx.GetSystemService(Context.LocationService);
            
            if ((int)Build.VERSION.SdkInt >= 28)
            {
                return locationManager.IsLocationEnabled;
            }
            else
            {
                try
                {
                    return Settings.Secure.GetInt(ctx.ContentResolver, Settings.Secure.LocationMode) != (int)SecurityLocationMode.Off;
                }
                catch (Settings.SettingNotFoundException e)
                {
                    e.PrintStackTrace();
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the permissions that are not granted, so an empty list means all four are held.
        /// </summary>
        private List<string> CheckPermissionsState()
        {
            string[] perms = { Android.Manifest.Permission.Internet,
                        Android.Manifest.Permission.AccessFineLocation,
                        Android.Manifest.Permission.AccessNetworkState,
                        Android.Manifest.Permission.BluetoothAdmin};

            List<string> lackingperms = new List<string>();
            foreach (string perm in perms)
            {
                if (Android.Support.V4.Content.ContextCompat.CheckSelfPermission(this.ctx, perm) != Permission.Granted)
                {
                    lackingperms.Add(perm);
                }
            }

            return lackingperms;
        }


        /// <summary>
        /// On disabled location services, reports a GENERAL_ERROR and pauses a running module; the
        /// return value is the enabled flag either way.
        /// </summary>
        private bool checkNotifyLocServiceState()
        {
            bool enabled = this.checkLocationEnabled();
            if (!enabled)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.GENERAL_ERROR, null, "Location services are disabled");
                this.SendApiEvent(e);
                if (this.activemodule != null)
                {
                    this.PauseTracking(e);
                }
            }
            return enabled;
        }

        /// <summary>
        /// The missing permission names travel as the event value, so listeners can request exactly
        /// those; the method returns true only when nothing is lacking.
        /// </summary>
        private bool CheckNotifyPermissionState()
        {
            List<string> lacking = this.CheckPermissionsState();
            if (lacking.Count > 0)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.MISSING_PERMISSIONS, lacking, "permissions are needed to start tracking components");
                this.SendApiEvent(e);
                if (this.activemodule != null) {
                    this.PauseTracking(e);
                }
            }

            return lacking.Count == 0;
        }

        /// <summary>
        /// Acts only while BLE is the active module. A missing state extra reads as int.MinValue,
        /// which matches neither Off nor TurningOff, so it is ignored. The LOCATOR_FAIL sent here
        /// makes SendApiEvent pause tracking.
        /// </summary>
        private void HandleHardwareChangeBLE(Intent intent)
        {
            var activeModuleClass = getActiveModuleClass();
            if (activeModuleClass == LocModFactory.LocatorClass.BLE && intent.Action.Equals(BluetoothAdapter.ActionStateChanged))
            {
                int status = intent.GetIntExtra(BluetoothAdapter.ExtraState, int.MinValue);
                bool disabled = status == (int)Android.Bluetooth.State.Off;
                bool disabling = status == (int)Android.Bluetooth.State.TurningOff;
                if (disabled || disabling) {
                    LocatorFailState state = new LocatorFailState(LocModFactory.LocatorClass.BLE, intent);
                    this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_FAIL, state, "Bluetooth state changed"));
                }
            }
        }

        private void handleHardwareChangeLocMode(Intent intent)
        {
            this.checkLocationEnabled();
        }

        private void HandleHardwareChangeLocProvider(Intent intent)
        {
            
        }

        /// <summary>
        /// Idempotent: the receiver is registered once and kept in hwwatch so that UnsetHWWatcher
        /// can unregister that same instance.
        /// </summary>
        private void SetHWWatcher()
        {
            if (this.hwwatch == null)
            {
                BroadcastReceiver receiver = new ConnectionChangeReceiver(this);

                IntentFilter filter = new IntentFilter();
                filter.AddAction(BluetoothAdapter.ActionStateChanged);
                filter.AddAction(ConnectivityManager.ConnectivityAction);
                filter.AddAction(LocationManager.ProvidersChangedAction);
                filter.AddAction(LocationManager.ModeChangedAction);
                this.ctx.RegisterReceiver(receiver, filter);

                this.hwwatch = receiver;
            }
        }

        private void UnsetHWWatcher()
        {
            if (this.hwwatch != null)
            {
                try
                {
                    // UnregisterReceiver throws when the receiver is not registered; this is
                    // caught below so that StopTracking cannot crash on a second call.
                    this.ctx.UnregisterReceiver(this.hwwatch);
                }
                catch (Java.Lang.Exception)
                {
                    // do nothing, merely prevent crash if already unregistered
                }
                this.hwwatch = null;
            }
        }

        private void SetClientKey(string clientid){
            // Apply writes the preference asynchronously; the in-memory preferences already return
            // the new value.
            ISharedPreferencesEditor shp = this.ctx.GetSharedPreferences(PATH_PREFS, FileCreationMode.Private).Edit();
            shp.PutString(PREFS_CLIENTID, clientid);
            shp.Apply();
        }

        /// <summary>
        /// Returns the stored client id, or generates a GUID, stores it and returns it, so the same
        /// id persists across Locator instances until it is overwritten by SetClientKey.
        /// </summary>
        public string GetSetClientKey(){
            ISharedPreferences shp = this.ctx.GetSharedPreferences(PATH_PREFS, FileCreationMode.Private);

            string clientid = shp.GetString(PREFS_CLIENTID, null);
            if (clientid == null)
            {
                ISharedPreferencesEditor shpe = shp.Edit();

                clientid = System.Guid.NewGuid().ToString();
                shpe.PutString(PREFS_CLIENTID, clientid);
                shpe.Apply();
            }
            return clientid;
        }

        /// <summary>
        /// Reports success both when the file was absent and when it was deleted.
        /// </summary>
        private bool DeleteDataFile(string filename)
        {
            Java.IO.File f = new Java.IO.File(this.getPathData(), filename);
            if (!f.Exists())
            {
                return true;
            }
            return f.Delete();
        }

        /// <summary>
        /// Returns null for a missing file so that callers can treat it as "no cached data"; a
        /// directory with that name throws instead.
        /// </summary>
        private Java.IO.File GetDataFile(string filename)
        {
            Java.IO.File f = new Java.IO.File(this.getPathData(), filename);
            if (f.IsDirectory)
            {
                throw new IllegalArgumentException("file " + filename + " is a directory");
            }
            else if (!f.Exists())
            {
                return null;
            }
            return f;
        }

        /// <summary>
        /// Creates an empty file when it is absent and returns an existing file untouched;
        /// SaveTextToFile then overwrites its content. Failure to create it throws
        /// RuntimeException.
        /// </summary>
        private Java.IO.File GetCreateDataFile(string filename)
        {
            Java.IO.File f = new Java.IO.File(this.getPathData(), filename);
            if (!f.Exists())
            {
                bool created;
                try
                {
                    created = f.CreateNewFile();
                }
                catch (Java.IO.IOException)
                {
                    created = false;
                }
                if (!created)
                {
                    throw new RuntimeException("Could not create data file in " + f.AbsolutePath);
                }
            }
            return f;
        }

        /// <summary>
        /// Creates the directory on demand; it throws only when the path is neither an existing
        /// directory nor creatable.
        /// </summary>
        private Java.IO.File GetPathCache()
        {
            Java.IO.File dir = new Java.IO.File(this.ctx.CacheDir, PATH_DATADIR);
            if (!dir.IsDirectory && !dir.Mkdirs())
            {
                throw new RuntimeException("Could not create data path in " + dir.AbsolutePath);
            }
            return dir;
        }

        /// <summary>
        /// Same on-demand creation as GetPathCache, but under persistent FilesDir; every data-file
        /// helper resolves its names against this directory.
        /// </summary>
        private Java.IO.File getPathData()
        {
            Java.IO.File dir = new Java.IO.File(this.ctx.FilesDir, Locator.PATH_DATADIR);
            if (!dir.IsDirectory && !dir.Mkdirs())
            {
                throw new RuntimeException("Could not create data path in " + dir.AbsolutePath);
            }
            return dir;
        }
        
        /// <summary>
        /// Builds a fresh module map on each call, in the order PASSIVE, NETGPS, BLE; only BLE
        /// receives the timing override. After each module gets the connector settings, the current
        /// fences are pushed as boundaries, so modules built after SetupVenue still know the venue
        /// bounds.
        /// </summary>
        private void SetTrackers()
        {
            this.locators = new Dictionary<LocModFactory.LocatorClass, AbstractLocatorModule>();
            
            this.locators.Add(LocModFactory.LocatorClass.PASSIVE, this.locfactory.getLocatorModule(LocModFactory.LocatorClass.PASSIVE, this));
            this.locators.Add(LocModFactory.LocatorClass.NETGPS, this.locfactory.getLocatorModule(LocModFactory.LocatorClass.NETGPS, this));

            AbstractLocatorModule ble = this.locfactory.getLocatorModule(LocModFactory.LocatorClass.BLE, this);
            if (timingBLE == null)
            {
                LFLog.D("LOCATOR/BLE", "no timing override provided, using defaults 5000 + 10000");
            }
            else
            {
                LFLog.D("LOCATOR/BLE", "running w overrides %s scan %s wait", timingBLE.Item1, timingBLE.Item2);
            }
            ble.ApplyOverride(AbstractLocatorModule.OVERRIDES.OVERRIDE_BLETIMINGS, timingBLE);
            this.locators.Add(LocModFactory.LocatorClass.BLE, ble);

            foreach (AbstractLocatorModule lm in this.locators.Values)
            {
                LFLog.D("LOCATOR/SETTINGS", "Setting module connector for {0}", lm);
                lm.setConnector(this.serviceurl, this.appkey, this.clientid, this.sdkversionid);
            }

           UpdateLocatorsBoundaries();
        }

        /// <summary>
        /// When permissions are missing, CheckNotifyPermissionState has already sent the event, and
        /// nothing starts. Otherwise the state is reset to null, so UpdateActiveTrackerState(null)
        /// selects BLE with ON_MAP as the first working state.
        /// </summary>
        public void StartTracking()
        {
            bool granted = this.CheckNotifyPermissionState();
            
            if (granted && this.activemodule == null)
            {
                this.SetHWWatcher();
                this.SetTrackers();

                this.locstate = null;
                this.UpdateActiveTrackerState(null);
                this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_START, null, "tracking started"));
            }
            else if (this.activemodule != null)
            {
                this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_LOG, null, "already running"));
            }
        }

        /// <summary>
        /// Reverse lookup by reference; it returns null while nothing is active, e.g. after a pause
        /// or a failed activation.
        /// </summary>
        private LocModFactory.LocatorClass? getActiveModuleClass()
        {
            foreach (var item in this.locators)
            {
                if (item.Value == this.activemodule)
                {
                    return item.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when the requested module is already active. Otherwise it deactivates every
        /// other module and clears activemodule before activating the new one, so a refused or
        /// throwing activation leaves all modules off. The LOCATOR_FAIL event then makes
        /// SendApiEvent pause and send LOCATOR_PAUSE.
        /// </summary>
        private void SetActiveModule(LocModFactory.LocatorClass trackerclass)
        {
            AbstractLocatorModule newActive;
            this.locators.TryGetValue(trackerclass, out newActive);
            LFLog.D("LOCATOR/UPDATE", "Changing locmodule {0} to {1} ", this.activemodule, newActive);
            if (newActive != this.activemodule)
            {
                try {
                    foreach (var item in this.locators)
                    {
                        if (item.Key != trackerclass)
                        {
                            item.Value.Deactivate();
                            LFLog.D("LOCATOR/UPDATE/PROVIDERS", "Disabled provider class {0}", item.Key);
                        }
                    }

                    this.activemodule = null;
                    if (newActive.activate())
                    {
                        this.activemodule = newActive;
                        LFLog.D("LOCATOR/UPDATE/PROVIDERS", "Activated provider {0}", trackerclass);
                    }
                    else
                    {
                        LocatorFailState errs = new LocatorFailState(trackerclass, newActive.failstate);
                        ApiEvent evt = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_FAIL, errs,
                                                            "failed to activate locator module " + trackerclass.ToString() + " (error: "+errs.failstate+"/state: "+errs.statenotification+")");
                        this.SendApiEvent(evt);
                        LFLog.D("LOCATOR/UPDATE", "Failed to activate provider {0}: {1} ", trackerclass, errs.ToString());
                    }
                }
                catch (Java.Lang.Exception e)
                {
                    LocatorFailState errs = new LocatorFailState(trackerclass, e);
                    ApiEvent evt = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_FAIL, errs,
                                                        "failed to activate locator module " + trackerclass.ToString() + " (exception)");
                    this.SendApiEvent(evt);
                    LFLog.D("LOCATOR/UPDATE", "Change failed for exception {0} ", e);
                    e.PrintStackTrace();
                }
            }
        }

        /// <summary>
        /// CONTEXT_CHANGE is sent only when moving from a known state to a different one; the first
        /// assignment from null is silent. The event carries the new state.
        /// </summary>
        private void SetWorkingState(LocatorContext? workingstate){
            LFLog.D("LOCATOR/UPDATE", "Setting workingstate from {0} to {1}", this.locstate, workingstate);
            if (workingstate != this.locstate){
                if (this.locstate != null)
                {
                    this.SendLocationEvent(new LocationEvent(LocationEvent.EventType.CONTEXT_CHANGE, null, workingstate));
                }
                this.locstate = workingstate;
            }
        }

        /// <summary>
        /// Transition table driven by the latest position, where a null position counts as having
        /// neither map nor venue. Example with repeated null positions from ON_MAP: first
        /// NETGPS/ON_PREMISE, then NETGPS/OFF_PREMISE, then PASSIVE/OFF_PREMISE. A position with a
        /// venue jumps back to BLE/ON_MAP from any state.
        /// </summary>
        private void UpdateActiveTrackerState(LFLocation latest)
        {
            LocModFactory.LocatorClass? newmodule = null;
            LocatorContext? newstate = null;

            if (this.locstate == null) // setting unknown location to use lower-resolution tracker
            {
                newmodule = LocModFactory.LocatorClass.BLE;
                newstate = LocatorContext.ON_MAP;
            }
            else if (this.locstate == LocatorContext.ON_MAP)
            {
                if (latest != null && (latest.Map != null || latest.Venue != null))
                {
                    newmodule = LocModFactory.LocatorClass.BLE;
                    newstate = LocatorContext.ON_MAP;
                }
                else
                {
                    newmodule = LocModFactory.LocatorClass.NETGPS;
                    newstate = LocatorContext.ON_PREMISE;
                }
            }
            else if (this.locstate == LocatorContext.ON_PREMISE)
            {
                if (latest != null && latest.Venue != null)
                {
                    newmodule = LocModFactory.LocatorClass.BLE;
                    newstate = LocatorContext.ON_MAP;
                }
                else
                {
                    newmodule = LocModFactory.LocatorClass.NETGPS;
                    newstate = LocatorContext.OFF_PREMISE;
                }
            }
            else if (this.locstate == LocatorContext.OFF_PREMISE)
            {
                if (latest != null && latest.Venue != null)
                {
                    newmodule = LocModFactory.LocatorClass.BLE;
                    newstate = LocatorContext.ON_MAP;
                }
                else
                {
                    newmodule = LocModFactory.LocatorClass.PASSIVE;
                    newstate = LocatorContext.OFF_PREMISE;
                }
            }


            LFLog.D("LOCATOR/UPDATE", "Checking switch state {0}/{1} module {2}/{3}", this.locstate, newstate, this.activemodule, newmodule);
            this.SetWorkingState(newstate);
            // Every possible locstate, including null, assigns newmodule above, so Value is
            // present here.
            this.SetActiveModule(newmodule.Value);
        }

        /// <summary>
        /// Only VENUE fences become module boundaries; FLOOR entries are skipped. Each module is
        /// reset first, so repeated calls replace boundaries rather than adding duplicates.
        /// </summary>
        private void UpdateLocatorsBoundaries()
        {
            LFLog.D("LOC/BOUNDS", "Updating boundaries for all modules");
            foreach (var item in this.locators)
            {
                AbstractLocatorModule module = item.Value;
                LFLog.D("LOC/BOUNDS", "working boundaries for module {0} ", item.Key);
                module.ResetBoundaries();
                foreach (var fence in this.fences)
                {
                    if (fence.fenceclass == GeoFence.FenceClass.VENUE)
                    {
                        LFLog.D("LOC/BOUNDS", "adding bound of {0} for module {1}", fence, item.Key);
                        module.AddBoundary(fence);
                    }
                }
            }
                    
        }


        /// <summary>
        /// Deactivates every module and unregisters the watcher, but keeps the module map, locstate
        /// and latest. A later StartTracking rebuilds the modules, while ResumeTracking reuses
        /// them.
        /// </summary>
        public void StopTracking()
        {
            this.UnsetHWWatcher();
            
            foreach (var item in this.locators) {
                item.Value.Deactivate();
            }

            this.activemodule = null;
            LFLog.D("LOCATOR/UPDATE", "Changing active module to NULL: {0}", this.activemodule);
            this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_STOP, null, "tracking stopped"));
        }

        /// <summary>
        /// Resumes from the existing locstate and last position, so it picks the module suited to
        /// where tracking left off instead of restarting at BLE.
        /// </summary>
        public void ResumeTracking()
        {
            SetHWWatcher();
            this.UpdateActiveTrackerState(this.getLastPosition());
            
            this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_START, null, "tracking resumed"));
        }

        /// <summary>
        /// Only the active module is stopped; the hardware watcher stays registered, so setting
        /// changes are still observed while paused.
        /// </summary>
        private void PauseTracking()
        {
            if (this.activemodule != null)
            {
                this.activemodule.Deactivate();
                this.activemodule = null;
            }
            
        }

        /// <summary>
        /// The event that caused the pause is nested as the LOCATOR_PAUSE value, so that listeners
        /// can see what to fix before calling ResumeTracking.
        /// </summary>
        private void PauseTracking(ApiEvent cause)
        {
            PauseTracking();
            this.SendApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_PAUSE, cause, "solve enclosed issue and resume"));
        }


        /// <summary>
        /// Each listener call is isolated: a Java exception thrown by one listener is printed, and
        /// the remaining listeners still receive the event. .NET exceptions are not caught here.
        /// </summary>
        private void SendLocationEvent(LocationEvent e){
            foreach (var item in listeners_location) {
                try
                {
                    item.onLocationEvent(e);
                }
                catch (Java.Lang.Exception ex)
                {
                    ex.PrintStackTrace();
                }
            }
        }

        /// <summary>
        /// Same per-listener isolation as SendLocationEvent, but Java exceptions are dropped
        /// without logging.
        /// </summary>
        private void SendPositionUpdate(PositionUpdate e){
            foreach (var item in listeners_position) {
                try
                {
                    item.OnPositionUpdate(e);
                }
                catch (Java.Lang.Exception)
                {
                }
            }
        }

        /// <summary>
        /// After fan-out, some event classes also pause tracking. For NETWORK_ERROR, eventvalue
        /// must be a boxed int status code: 401 pauses, while 503 leaves tracking running.
        /// LOCATOR_PAUSE itself matches neither branch, so the PauseTracking call here does not
        /// recurse.
        /// </summary>
        private void SendApiEvent(ApiEvent e){
            foreach (var item in listeners_api) {
                try{
                    item.onApiEvent(e);
                }
                catch (Java.Lang.Exception)
                {
                }
            }
            if (e.eventclass == ApiEvent.ApiEventClass.NETWORK_ERROR){
                int statuscode = (int) e.eventvalue;
                if (statuscode < 500){
                    this.PauseTracking(e);
                }
            }
            else if (e.eventclass == ApiEvent.ApiEventClass.LOCATOR_FAIL){
                this.PauseTracking(e);
            }
        }

        /// <summary>
        /// Rewrites the whole fences file with the JSON as received; the file is created if it does
        /// not yet exist.
        /// </summary>
        private void SaveFencesData(JSONObject data){
            Java.IO.File f = this.GetCreateDataFile(FILENAME_FENCES);
            SaveJsonToFile(data, f);
        }

        /// <summary>
        /// Besides reading the file, this applies the fences through UpdateFences. It returns false
        /// for a missing file or for any Java exception, including the RuntimeException a malformed
        /// file produces, and that makes SetupVenue fall back to the network.
        /// </summary>
        private bool LoadFencesData(){
            try
            {
                Java.IO.File f = this.GetDataFile(FILENAME_FENCES);
                if (f != null){
                    JSONObject data = LoadJsonFromFile(f);
                    this.UpdateFences(data);
                    LFLog.D("LOCATOR/FILES", "Fences data available for venue");
                    return true;
                }
            }
            catch (Java.Lang.Exception e)
            {
                LFLog.D("LOCATOR/FILES", "Could not load fences data: {0}", e);
            }

            LFLog.D("LOCATOR/FILES", "No fences data available");
            return false;
        }
        
        /// <summary>
        /// Asynchronous: the result arrives later in FencesDataReceiver, which updates, saves and
        /// then calls the callback.
        /// </summary>
        private void getFences(ILocatorInstanceCallback callback)
        {
            Locator master = this;
            this.connector.sendLocatorRequest("locate/fences/", null, new FencesDataReceiver(callback, master));
        }


        /// <summary>
        /// Expects {"fences":[{"setid","bounds","maps":[{"mapid","bounds"}]}]}. One venue with two
        /// maps yields three entries: one VENUE followed by two FLOOR. The list is replaced before
        /// parsing, so a JSONException leaves a partial list and is rethrown as a RuntimeException
        /// before the boundaries are pushed.
        /// </summary>
        private void UpdateFences(JSONObject data)
        {
            LFLog.D("LOCATOR/FENCES", "Updating with data: {0}", data.ToString());
            this.fences = new List<GeoFence>();
            try
            {
                JSONArray jsonFences = data.GetJSONArray("fences");
                for (int x = 0; x < jsonFences.Length(); x++)
                {
                    JSONObject jsonFence = jsonFences.GetJSONObject(x);
                    GeoFence fence = new GeoFence(jsonFence.GetString("setid"), 
                                                GeoFence.FenceClass.VENUE,
                                                jsonFence.GetString("bounds"));
                    this.fences.Add(fence);

                    JSONArray jsonMaps = jsonFence.GetJSONArray("maps");
                    for (int y = 0; y < jsonMaps.Length(); y++)
                    {
                        JSONObject jsonMap = jsonMaps.GetJSONObject(y);
                        this.fences.Add(new GeoFence(jsonMap.GetString("mapid"),
                                                GeoFence.FenceClass.FLOOR,
                                                jsonMap.GetString("bounds")));
                    }
                }
            }
            catch (JSONException e)
            {
                throw new RuntimeException(e);
            }

            foreach (var item in this.fences)
            {
                LFLog.D("LOCATOR/FENCES", "Fence {0}: {1} -> {2}", item.fenceclass, item.fenceid, item.poly);
            }

            this.UpdateLocatorsBoundaries();
        }

        /// <summary>
        /// The Contains check keeps a listener from receiving each event twice; the Remove methods
        /// do nothing for unknown listeners.
        /// </summary>
        public void AddApiEventListener(ApiEventListener listener)
        {
            if (!this.listeners_api.Contains(listener)){
                this.listeners_api.Add(listener);
            }
        }

        public void RemoveApiEventListener(ApiEventListener listener)
        {
            this.listeners_api.Remove(listener);
        }


        public void AddPositionUpdateListener(IPositionUpdateListener listener)
        {
            if (!this.listeners_position.Contains(listener))
            {
                this.listeners_position.Add(listener);
            }
        }

        public void RemovePositionUpdateListener(IPositionUpdateListener listener)
        {
            this.listeners_position.Remove(listener);
        }

        public void AddLocationEventListener(ILocationEventListener listener)
        {
            if (!this.listeners_location.Contains(listener))
            {
                this.listeners_location.Add(listener);
            }
        }

        public void RemoveLocationEventListener(ILocationEventListener listener)
        {
            this.listeners_location.Remove(listener);
        }


        /// <summary>
        /// Allows the cached fences file to be used.
        /// </summary>
        public void SetupVenue(ILocatorInstanceCallback callback)
        {
            SetupVenue(callback, false);
        }

        /// <summary>
        /// Without forceupdate, a readable cached file is applied and the callback fires
        /// synchronously; a missing or unreadable file turns into a network fetch. With
        /// forceupdate, the cache is skipped, and the callback fires later from FencesDataReceiver.
        /// </summary>
        public void SetupVenue(ILocatorInstanceCallback callback, bool forceupdate)
        {
            
            if (!forceupdate)
            {
                if (this.LoadFencesData())
                {
                    LFLog.D("LOCATOR/FILES", "Fences data loaded from filesystem");
                    this.UpdateLocatorsBoundaries();
                }
                else
                {
                    forceupdate = true;
                }
            }
            
            if (forceupdate)
            {
                getFences(callback);
            }
            else
            {
                callback.onLocatorInstanceReady();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, and UpdateFences replaces it rather than mutating it.
        /// </summary>
        private List<GeoFence> ListFences(){
            return this.fences;
        }

        public LFLocation getLastPosition()
        {
            return this.latest;
        }

        /// <summary>
        /// Returns null unless the PDR sensor is running and a fix exists. Otherwise it combines
        /// the last fix with the movement the sensor measured since time_latest.
        /// </summary>
        public LFLiveLocation GetLivePosition()
        {
            if (this.pdr.IsRunning() && this.latest != null)
            {
                PositionDelta elapsed = this.pdr.getSince(this.time_latest);
                LFLiveLocation live = new LFLiveLocation(this.latest, elapsed);
                return live;
            }
            return null;
        }

        public void TriggerLocationEvent(LocationEvent evt)
        {
            this.SendLocationEvent(evt);
        }

        public void TriggerApiEvent(ApiEvent evt)
        {
            this.SendApiEvent(evt);
        }

        /// <summary>
        /// Positions from a module other than the active one are dropped, except positions whose
        /// provider is BLE; those are accepted even when another module, or none, is active. The
        /// state machine then runs even for a null position, and only a non-null position is stored
        /// and forwarded.
        /// </summary>
        public void HandlePositionUpdate(LFLocation pos, AbstractLocatorModule provider)
        {
            if (provider != this.activemodule)
            {
                
                if (pos != null && pos.provider != null && pos.provider == LocModFactory.LocatorClass.BLE)
                {
                    LFLog.D("LOCATOR/UPDATE", "Received high res position from {0} with no active module for instance {1}, overriding null and setting pos", provider, this);
                }
                else
                {
                    LFLog.D("LOCATOR/UPDATE", "Received position from %s but active module is {0} for instance {1}", provider, this.activemodule, this);
                    return;
                }
            }
            
            // Keeps the text after the last dot of the provider's string form, used only for the
            // log line.
            string providername = provider.ToString().Split('.')[provider.ToString().Split('.').Length-1];
            LFLog.D("LOCATOR/UPDATE", "Received position from {0}: {1}", providername, pos);
            
            this.UpdateActiveTrackerState(pos);

            if (pos != null){
                // MAP_CHANGE fires only when both the previous and the new map are known and
                // differ; a first fix or a fix without a map sends nothing.
                if (this.latest != null && pos.Map != null && this.latest.Map != null && !this.latest.Map.Equals(pos.Map)){
                    try
                    {
                        this.SendLocationEvent(new LocationEvent(LocationEvent.EventType.MAP_CHANGE, pos.Map, null));
                    }
                    catch (Java.Lang.Exception)
                    {
                    }
                }

                LFLog.D("LOCATOR/UPDATE", "Sending position up");
                this.latest = pos;
                this.time_latest = SystemClock.ElapsedRealtime();
                // Resetting the PDR start point makes GetLivePosition measure drift from this fix,
                // matching the time_latest just recorded.
                if (this.usingPDR()){
                    this.pdr.resetStartPoint();
                }
                SendPositionUpdate(new PositionUpdate(pos));
            }
           
        }


        /// <summary>
        /// Returns the new flag value, which is true here and false from DisablePDR.
        /// </summary>
        public bool EnablePDR()
        {
            this.pdr.activate();
            LFLog.D("LOCATOR/PDR", "Enabled PDR");
            hasActivePDR = true;
            return hasActivePDR;
        }

        public bool DisablePDR()
        {
            this.pdr.deactivate();
            LFLog.D("LOCATOR/PDR", "Disabled PDR");
            hasActivePDR = false;
            return hasActivePDR;
        }

        public bool usingPDR()
        {
            return hasActivePDR;
        }

        /// <summary>
        /// Reads the file in a single Read into a buffer sized by the file length; an IOException
        /// becomes a RuntimeException.
        /// </summary>
        private static string LoadTextFile(Java.IO.File source){
            try
            {
                Java.IO.FileReader fr = new Java.IO.FileReader(source);
                char[] cData = new char[(int)source.Length()];
                fr.Read(cData);
                return new string(cData);
            }
            catch (Java.IO.IOException e)
            {
                throw new Java.Lang.RuntimeException(e);
            }
        }

        /// <summary>
        /// A parse failure becomes a RuntimeException, which LoadFencesData catches as "no data".
        /// </summary>
        private static JSONObject LoadJsonFromFile(Java.IO.File source){
            try
            {
                return new JSONObject(Locator.LoadTextFile(source));
            }
            catch (JSONException e)
            {
                throw new Java.Lang.RuntimeException(e);
            }
        }

        /// <summary>
        /// FileWriter truncates the existing content, so each save fully replaces the previous
        /// file.
        /// </summary>
        private static void SaveTextToFile(string content, Java.IO.File destination){
            try
            {
                Java.IO.FileWriter fr = new Java.IO.FileWriter(destination);
                fr.Write(content);
                fr.Close();
            }
            catch (Java.IO.IOException e)
            {
                throw new Java.Lang.RuntimeException(e);
            }
        }

        private static void SaveJsonToFile(JSONObject json, Java.IO.File destination){
            SaveTextToFile(json.ToString(), destination);
        }
        
    }
}
