/*
 * Accumulates what one device reported during one scan batch. Fields start at sentinel values:
 * -255 for RSSI and -1 for TX level, voltage and uptime. The update methods keep the maximum seen,
 * so RSSI reflects the strongest packet and uptime the largest counter. updateTimestamp records
 * both wall-clock and elapsed-realtime. The wall-clock value is serialised, while the elapsed
 * value lets the BLE module compare against its scan start. as_json writes every field, sentinels
 * included, and rethrows JSON errors as RuntimeException.
 */
using System;
using Java.Lang;
using Org.Json;
using Object = Java.Lang.Object;
using Math = Java.Lang.Math;

namespace LabsFollowXamarin.Locators{

    class BeaconInfo {
        public static readonly int RSSI_MIN = -255;
        public static readonly int TX_UNKNOW = -1;
        public static readonly int VOLTAGE_UNKWNON = -1;
        public static readonly int UPTIME_UNKNOWN = -1;

        internal string deviceid {
            get;
            set;
        }

        internal string devicename {
            get;
            set;
        }

        internal string devicemac {
            get;
            set;
        }

        internal int txlevel {
            get;
            set;
        }

        internal int voltage {
            get;
            set;
        }

        long uptime;

        internal int rssi {
            get;
            set;
        }

        public long timestamp;
        /// <summary>
        /// Elapsed-realtime of the last update. Unlike timestamp, it does not jump when the wall
        /// clock is changed.
        /// </summary>
        public long tselaped;

        internal BeaconInfo(string devicemac) {
            this.devicemac = devicemac;
            this.voltage = VOLTAGE_UNKWNON;
            this.rssi = RSSI_MIN;
            this.txlevel = TX_UNKNOW;
            this.uptime = UPTIME_UNKNOWN;
            // Set at creation too, so a record counts as updated from the moment it is first seen.
            updateTimestamp();
        }

        internal void updateTimestamp() {
            this.timestamp = Utils.CurrentTimeMillis();
            this.tselaped = Android.OS.SystemClock.ElapsedRealtime();
        }

        internal void updateRssi(int rssi) {
            // Keeps the strongest reading: -80, then -65, then -90 leaves -65.
            this.rssi = Math.Max(this.rssi, rssi);
        }

        internal void updateUptime(long uptime) {
            // Keeps the largest uptime reported in this batch; starting at -1, any non-negative
            // report replaces it.
            this.uptime = Math.Max(this.uptime, uptime);
        }

        internal JSONObject as_json() {
            JSONObject bi_json = new JSONObject();

            try {
                bi_json.Put("timestamp", timestamp);
                bi_json.Put("device_id", deviceid);
                bi_json.Put("device_mac", devicemac);
                bi_json.Put("device_name", devicename);
                bi_json.Put("antenna_tx", txlevel);
                bi_json.Put("antenna_rssi", rssi);
                bi_json.Put("device_uptime", uptime);
                bi_json.Put("battery_voltage", voltage);
            } catch (JSONException e) {
                e.PrintStackTrace();
                throw new RuntimeException(e);
            }

            return bi_json;
        }
    }
}
