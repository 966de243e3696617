/*
 * Scans Bluetooth LE advertisements in cycles and decodes Eddystone UID and TLM frames into one
 * BeaconInfo per device. Each collected batch is posted to a server, which answers with a position
 * and nearby points of interest. The scanner callback sends packets to handleScannedPacket and
 * cycle ends to completeScanCycle. Once more time than the longer of the scan and wait timings has
 * passed since the batch began, the batch is logged, sent through the connector and reset. Replies
 * come back through ModuleRequestReceiver into parseLocatorResponse, which stores the last
 * position, notifies the master and fires one POI event per returned entry.
 */
using System;
using System.Collections.Generic;
using Esri.ArcGISRuntime.Geometry;
using Android.Content;
using Android.Locations;
using Android.OS;
using Java.Util;
using Org.Json;
using LabsFollowXamarin.Support;
using AltBeaconOrg.BoundBeacon.Service.Scanner;
using AltBeaconOrg.BoundBeacon;
using Java.Lang;
using System.Linq;
using Android.Bluetooth;
using Object = Java.Lang.Object;


using LabsFollowXamarin.events;
using static LabsFollowXamarin.Locators.LocModFactory;
using static LabsFollowXamarin.AbstractLocatorModule;
using Math = Java.Lang.Math;


namespace LabsFollowXamarin.Locators {
    class BLELocatorModule : LocatorModule {

        /// <summary>
        /// Adapter that turns scanner callbacks into calls on the owning module.
        /// </summary>
        public class CycledLeScanCallback : Object, ICycledLeScanCallback {
            readonly BLELocatorModule locator;

            internal CycledLeScanCallback(BLELocatorModule locator)  {
                this.locator = locator;
            }

            public void OnLeScan(BluetoothDevice bluetoothDevice, int rssi, byte[] scanrecord) {
                locator.handleScannedPacket(bluetoothDevice, rssi, scanrecord);
            }

            public void OnCycleEnd() {
                locator.completeScanCycle();
            }
        }

        CycledLeScanner btscanner;

        /// <summary>
        /// Default scan and wait durations in milliseconds, used whenever no override is set.
        /// </summary>
        static readonly long TIME_SCAN_MILLIS = 7000;
        static readonly long TIME_WAIT_MILLIS = 1000;

        private BeaconParser parser_tlm;
        private BeaconParser parser_uid;
        /// <summary>
        /// Current batch, keyed by Bluetooth address. resetScanData replaces it for every new
        /// batch.
        /// </summary>
        private Dictionary<string, BeaconInfo> scanned;

        private LFLocation last;
        private BluetoothAdapter badapt;
        private BluetoothManager btman;
        private LocationManager locman;

        ICycledLeScanCallback scanhandler;
        AltBeaconOrg.Bluetooth.BluetoothCrashResolver crashhandler;

        /// <summary>
        /// Nullable overrides set through ApplyOverride. Null means the default applies (see
        /// getTimingScan and getTimingWait).
        /// </summary>
        long? time_scan;
        long? time_wait;

        /// <summary>
        /// Elapsed-realtime of the last successful activate. Records whose last update is not later
        /// than this are marked stale and are neither sent nor counted.
        /// </summary>
        long last_start;
        /// <summary>
        /// Elapsed-realtime at which the current batch started, compared in completeScanCycle.
        /// </summary>
        long currentstart_millis;

       

        internal BLELocatorModule(Locator master) : base(master) {
            // initScanner runs before the system services are fetched; ctx is already set by the
            // base constructor.
            initScanner();
            btman = (BluetoothManager)ctx.GetSystemService(Context.BluetoothService);
            badapt = btman.Adapter;
            locman = (LocationManager)ctx.GetSystemService(Context.LocationService);
        }


        public int getReliabilityLevel() {
            return 99;
        }

        /// <summary>
        /// For OVERRIDE_BLETIMINGS the value must be a Tuple&lt;long?, long?&gt; of (scan, wait)
        /// milliseconds, and null restores both defaults. A null item inside the tuple also falls
        /// back to its default through the getters. The scanner reads these only when activate
        /// creates it, while completeScanCycle reads them on every cycle end. Any other parameter
        /// is ignored.
        /// </summary>
        public override void ApplyOverride(OVERRIDES param, object value) {
            switch(param) {
                case OVERRIDES.OVERRIDE_BLETIMINGS:
                    if (value != null) {
                        Tuple<long?, long?> o = (Tuple<long?,long?>)value;
                        time_scan = o.Item1;
                        time_wait = o.Item2;
                    } else {
                        time_scan = TIME_SCAN_MILLIS;
                        time_wait = TIME_WAIT_MILLIS;
                    }
                    break;
            }
        }

        void initScanner() {
            BLELocatorModule cur = this;
            crashhandler = new AltBeaconOrg.Bluetooth.BluetoothCrashResolver(ctx);
            scanhandler = new CycledLeScanCallback(cur);
            // Two parsers: handleScannedPacket tries the UID layout first and tries the TLM layout
            // only when the UID layout rejects the packet.
            parser_tlm = new BeaconParser();
            parser_tlm.SetBeaconLayout("x,s:0-1=feaa,m:2-2=20,d:3-3,d:4-5,d:6-7,d:8-11,d:12-15");
            parser_uid = new BeaconParser();
            parser_uid.SetBeaconLayout("s:0-1=feaa,m:2-2=00,p:3-3:-41,i:4-13,i:14-19");
        }

        /// <summary>
        /// Starts an empty batch. It is called on activate and right after each batch is sent.
        /// </summary>
        void resetScanData() {
            scanned = new Dictionary<string, BeaconInfo>();
            currentstart_millis = SystemClock.ElapsedRealtime();
        }

        internal void completeScanCycle() {
            // With the defaults the threshold is max(7000, 1000) = 7000 ms. Cycle ends before that
            // keep adding to the same batch, and the first cycle end after 7 s sends it.
            if (SystemClock.ElapsedRealtime() - currentstart_millis > Math.Max(getTimingScan(), getTimingWait())) {
                sendScanData(scanned.Values.ToList());
                resetScanData();
            }
        }

        /// <summary>
        /// A packet that matches neither layout is dropped silently.
        /// </summary>
        internal void handleScannedPacket(BluetoothDevice device, int rssi, byte[] scanrecord) {
            Beacon dec_uid = parser_uid.FromScanData(scanrecord, rssi, device);
            if (dec_uid != null) {
                handleEddystoneUID(dec_uid, rssi);
                return;
            }
            Beacon dec_tlm = parser_tlm.FromScanData(scanrecord, rssi, device);
            if (dec_tlm != null) {
                handleEddystoneTLM(dec_tlm, rssi);
                return;
            }
        }

        /// <summary>
        /// Creates the record on first sight, so each address has exactly one entry per batch.
        /// </summary>
        BeaconInfo getScannedBeaconInfo(string mac_ble) {
            if (!scanned.ContainsKey(mac_ble)) {
                scanned.Add(mac_ble, new BeaconInfo(mac_ble));
            }
            BeaconInfo bi;
            scanned.TryGetValue(mac_ble, out bi);
            return bi;
        }

        /// <summary>
        /// Keeps the strongest RSSI and builds the device id as "e" followed by each identifier's
        /// text with its first two characters removed, joined by dots. For example, identifiers
        /// printing as "0x0a1b" and "0x02" give "e.0a1b.02".
        /// </summary>
        void handleEddystoneUID(Beacon beacon, int rssi) {
            BeaconInfo bi = getScannedBeaconInfo(beacon.BluetoothAddress);
            bi.updateRssi(rssi);
            bi.devicename = beacon.BluetoothName;
            bi.txlevel = beacon.TxPower;
            string tmp_devid = "e";
            string delimiter = ".";
            foreach(Identifier ident in beacon.Identifiers) {
                tmp_devid = tmp_devid + delimiter + ident.ToString().Substring(2);
            }
            bi.deviceid = tmp_devid;
            bi.updateTimestamp();
            LFLog.D("SEA/BLE", "EUID packet for device "+bi.devicename);
        }

        /// <summary>
        /// Here devicename becomes the Bluetooth address, while UID frames set the advertised name,
        /// so the value depends on which frame arrived last. Data field 1 is stored as voltage,
        /// cast to int. Data field 4 goes to updateUptime, which keeps the larger value.
        /// </summary>
        void handleEddystoneTLM(Beacon beacon, int rssi) {
            BeaconInfo bi = getScannedBeaconInfo(beacon.BluetoothAddress);
            bi.updateRssi(rssi);
            bi.devicename = beacon.BluetoothAddress;
            long voltage = ((Number)beacon.DataFields[1]).LongValue();
            bi.updateUptime(((Number)beacon.DataFields[4]).LongValue());
            bi.voltage = (int) voltage;
            bi.updateTimestamp();
            LFLog.D("SEA/BLE", "TLM packet for device "+bi.devicename);
        }

        /// <summary>
        /// A null override falls back to the default. The wait getter below works the same way.
        /// </summary>
        long getTimingScan() {
            return (time_scan != null) ? ((long)time_scan) : TIME_SCAN_MILLIS;
        }

        long getTimingWait() {
            return (time_wait != null) ? ((long)time_wait) : TIME_WAIT_MILLIS;
        }

        public override bool is_available() {
            return badapt != null && badapt.IsEnabled;
        }

        /// <summary>
        /// Replaces the base check and does not set failstate. It clears the batch first so data
        /// from an earlier session is not sent. It returns false without starting a scanner if
        /// there is no adapter or the adapter is disabled. last_start is taken after Start, so only
        /// beacons updated from then on count.
        /// </summary>
        public override bool activate() {
            resetScanData();
            if (badapt == null) {
                return false;
            }
            if (badapt.IsEnabled) {
                btscanner = CycledLeScanner.CreateScanner(ctx, getTimingScan(), getTimingWait(), false, scanhandler, crashhandler);
                btscanner.Start();
                last_start = SystemClock.ElapsedRealtime();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing if activate never created a scanner. An IllegalStateException from Destroy
        /// is ignored once Stop has run.
        /// </summary>
        public override void Deactivate() {
            if (btscanner != null) {
                btscanner.Stop();
                try {
                    btscanner.Destroy();
                }  catch (IllegalStateException) {
                }
            }
        }

        public override LFLocation getLastPosition() {
            return last;
        }

        /// <summary>
        /// Snapshot of adapter state sent with each batch; enum values are sent as their integer
        /// codes.
        /// </summary>
        JSONObject getBLEState() {
            JSONObject ble_state = new JSONObject();
            ble_state.Put("state", (int) badapt.State);
            ble_state.Put("discovering", badapt.IsDiscovering);
            ble_state.Put("enabled", badapt.IsEnabled);
            ble_state.Put("scanmode", (int) badapt.ScanMode);
            return ble_state;
        }

        JSONObject getLocationState() {
            JSONObject loc_state = new JSONObject();
            bool using_gps = locman.IsProviderEnabled(LocationManager.GpsProvider);

            loc_state.Put("using_gps", using_gps);
            return loc_state;
        }


        /// <summary>
        /// tms is wall-clock time. It is sent as "sendtime" and also handed to the receiver, so it
        /// becomes the timestamp of the resulting position. The log event is fired before the JSON
        /// is built, and a JSON failure becomes a RuntimeException.
        /// </summary>
        void sendScanData(List<BeaconInfo> scanned) {
            long tms = Utils.CurrentTimeMillis();
            JSONObject scaninfo = new JSONObject();
            ApiEvent logevent = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_LOG, null, "BLESCAN:"+ScanAsString(scanned));
            master.TriggerApiEvent(logevent);

            try {
                JSONArray beacons = new JSONArray();

                foreach (BeaconInfo bi in scanned) {
                    // Stale records, those not updated since the last activate, are left out of
                    // the request.
                    if (bi.tselaped > last_start) {
                        beacons.Put(bi.as_json());
                    }
                }

                scaninfo.Put("scanned", beacons);
                scaninfo.Put("sendtime", tms);
                scaninfo.Put("bthardware", getBLEState());
                scaninfo.Put("lochardware", getLocationState());
            } catch (JSONException e) {
                e.PrintStackTrace();
                throw new Java.Lang.RuntimeException(e);
            }

            BLELocatorModule cur = this;
            // The reply is handled asynchronously by a receiver bound to this module and to the
            // send time.
            connector.SendModuleRequest("locate/blescan/", scaninfo, new ModuleRequestReceiver(cur, tms));
        }

        internal class ModuleRequestReceiver : IDataReceiver {
            BLELocatorModule locmod;
            long timestamp;

            internal ModuleRequestReceiver(BLELocatorModule locator, long timestamp) {
                locmod = locator;
                this.timestamp = timestamp;
            }

            /// <summary>
            /// A JSON error while parsing is only logged. Anything parseLocatorResponse already did
            /// before the error, such as the position update, stays in effect.
            /// </summary>
            public void ReceiveData(JSONObject data) {
                try {
                    locmod.parseLocatorResponse(data, timestamp);
                } catch (JSONException e) {
                    e.PrintStackTrace();
                    LFLog.I("BEACON/SCAN","Failed parsing of position data: {0}", data);
                }
            }

            public void HandleDataError(int statuscode, string message) {
                // Server-side failures reach the master as NETWORK_ERROR, with the status code as
                // the event value.
                locmod.master.TriggerApiEvent(new ApiEvent(ApiEvent.ApiEventClass.NETWORK_ERROR, statuscode, message));
            }

            public void HandleNetworkError(string url, System.Exception ex) {
                LFLog.D("BEACON/SCAN", "Network error: {0}", ex);
                // Transport failures use -101 as the code, which keeps them apart from server
                // status codes.
                locmod.master.TriggerApiEvent(new ApiEvent(ApiEvent.ApiEventClass.NETWORK_ERROR, -101, ex.Message));
            }
        }

        string ScanAsString(BeaconInfo scanned) {
            string stype = "";
            if (scanned.deviceid != null) {
                stype+="I";
            }
            if (scanned.txlevel != BeaconInfo.TX_UNKNOW) {
                stype+="X";
            }
            if (scanned.voltage != BeaconInfo.TX_UNKNOW) {
                stype+="T";
            }

            string scanstr = scanned.rssi+stype;
            return scanstr;
        }

        /// <summary>
        /// Produces "fresh/total:(max rssi):entries", where stale entries get a K prefix. Example:
        /// a fresh beacon "-70IX" and a stale "-90T" give "1/2:(-70):-70IX;K-90T;". With no fresh
        /// beacons, max stays at -255.
        /// </summary>
        string ScanAsString(List<BeaconInfo> scanned) {
            int max_rssi = BeaconInfo.RSSI_MIN;
            string scanstr = "";
            int beaconcounter = 0;

            foreach (BeaconInfo bi in scanned) {
                bool ignore = bi.tselaped <= last_start;
                string ignorestr = ignore ? "K" : "";
                // consider only nonignored beacons for the max_rssi
                if (!ignore) {
                    beaconcounter++;
                    max_rssi = Math.Max(max_rssi, bi.rssi);
                }
                scanstr+= ignorestr+ScanAsString(bi)+";";
            }
            return beaconcounter+"/"+scanned.Count+":("+max_rssi+"):"+scanstr;
        }

        /// <summary>
        /// When success is false, pos stays null, yet it is still stored in last and passed to
        /// HandlePositionUpdate. The "pois" array is read in either case, so a reply without it
        /// throws after the position has been handled. "lonlat" is ordered [longitude, latitude],
        /// and a missing tolerance becomes 0.
        /// </summary>
        internal void parseLocatorResponse(JSONObject data, long scantime) {
            bool success = data.GetBoolean("success");

            LFLocation pos = null;
            if (success) {
                JSONObject positiondata = data.GetJSONObject("position");
                double longitude = positiondata.GetJSONArray("lonlat").GetDouble(0);
                double latitude = positiondata.GetJSONArray("lonlat").GetDouble(1);
                string venue = positiondata.GetString("venue");
                string map = positiondata.GetString("map");
                double tolerance = positiondata.OptDouble("tolerance", 0);

                LFLog.D("BEACON/SCAN", "Located? {0} -> {1}", success, data);
                pos = new LFLocation(longitude, latitude, venue, map, null, scantime, tolerance);
                LFLog.D("BEACON/SCAN", "lng: {0} lat: {1} map: {2} venue: {3} ", longitude, latitude, map, venue);
            }

            last = pos;
            master.HandlePositionUpdate(pos, this);

            JSONArray pois = data.GetJSONArray("pois");
            for (int i=0; i<pois.Length(); i++) {
                JSONObject point = pois.GetJSONObject(i);

                string poiname = point.GetString("beacon");
                double distance = point.GetDouble("distance");
                LocationEvent locEvent = new LocationEvent(LocationEvent.EventType.POI, poiname, distance);
                master.TriggerLocationEvent(locEvent);
            }
        }
    }
}
