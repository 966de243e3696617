// Stand-in for the AltBeacon Android library binding (AltBeaconOrg.BoundBeacon.Service.Scanner): a cycled BLE scanner that keeps its callback; the Device hands it scanned advertisements.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Content;
using AltBeaconOrg.Bluetooth;

namespace AltBeaconOrg.BoundBeacon.Service.Scanner
{
    public interface ICycledLeScanCallback
    {
        void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        void OnCycleEnd();
    }

    public class CycledLeScanner : Java.Lang.Object
    {
        static readonly List<CycledLeScanner> started = new List<CycledLeScanner>();

        readonly object sync = new object();
        readonly long scanPeriod;
        readonly long betweenScanPeriod;
        readonly ICycledLeScanCallback callback;
        System.Threading.Timer cycle;

        CycledLeScanner(long scanPeriod, long betweenScanPeriod, ICycledLeScanCallback callback)
        {
            this.scanPeriod = scanPeriod;
            this.betweenScanPeriod = betweenScanPeriod;
            this.callback = callback;
        }

        public static CycledLeScanner CreateScanner(Context context, long scanPeriod, long betweenScanPeriod, bool backgroundFlag,
                                                    ICycledLeScanCallback cycledLeScanCallback, BluetoothCrashResolver crashResolver)
        {
            // In this stub the context, background flag and crash resolver are ignored and no
            // Bluetooth scan is started, so advertisements arrive only through HandScan.
            // AltBeacon's CreateScanner picks a scanner for the Android version, and that scanner
            // really scans.
            return new CycledLeScanner(scanPeriod, betweenScanPeriod, cycledLeScanCallback);
        }

        // Scans in cycles: a cycle ends (OnCycleEnd) after each scan period, the next starts after the wait between scans.
        public void Start()
        {
            lock (sync)
            {
                if (cycle == null)
                    cycle = new System.Threading.Timer(_ => EndCycle(), null, scanPeriod, Math.Max(1, scanPeriod + betweenScanPeriod));
            }
            lock (started)
            {
                if (!started.Contains(this))
                    started.Add(this);
            }
        }

        public void Stop()
        {
            lock (started)
            {
                started.Remove(this);
            }
            lock (sync)
            {
                if (cycle != null)
                    cycle.Dispose();
                cycle = null;
            }
        }

        public void Destroy()
        {
            Stop();
        }

        void EndCycle()
        {
            lock (sync)
            {
                if (cycle != null)
                    callback.OnCycleEnd();
            }
        }

        // Stand-in only: the Device hands a scanned advertisement to every started scanner.
        public static void HandScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            CycledLeScanner[] scanners;
            lock (started)
            {
                scanners = started.ToArray();
            }
            foreach (CycledLeScanner scanner in scanners)
            {
                lock (scanner.sync)
                {
                    if (scanner.cycle != null)
                        scanner.callback.OnLeScan(device, rssi, scanRecord);
                }
            }
        }
    }
}
