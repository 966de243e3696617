// Stand-in for the AltBeacon Android library binding (AltBeaconOrg.BoundBeacon): BeaconManager with its consumers, ranged regions and notifiers, Region, and the consumer and notifier interfaces; the Device hands the manager the beacons in range.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace AltBeaconOrg.BoundBeacon
{
    public interface IBeaconConsumer
    {
        void OnBeaconServiceConnect();
    }

    public interface IRangeNotifier
    {
        void DidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region);
    }

    public interface IMonitorNotifier
    {
        void DidEnterRegion(Region region);
        void DidExitRegion(Region region);
        void DidDetermineStateForRegion(int state, Region region);
    }

    // Beacons whose first three identifiers match those given (a null one matches any).
    public class Region : Java.Lang.Object
    {
        public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3)
        {
            if (uniqueId == null)
                throw new ArgumentNullException(nameof(uniqueId), "uniqueId may not be null");
            UniqueId = uniqueId;
            Id1 = id1;
            Id2 = id2;
            Id3 = id3;
        }

        public string UniqueId { get; }
        public Identifier Id1 { get; }
        public Identifier Id2 { get; }
        public Identifier Id3 { get; }

        internal bool MatchesBeacon(Beacon beacon)
        {
            return (Id1 == null || Id1.Equals(beacon.Id1))
                && (Id2 == null || Id2.Equals(beacon.Id2))
                && (Id3 == null || Id3.Equals(beacon.Id3));
        }

        // Regions are the same when their unique ids are.
        public override bool Equals(object obj)
        {
            Region other = obj as Region;
            return other != null && other.UniqueId == UniqueId;
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }

        public override string ToString()
        {
            return "id1: " + Id1 + " id2: " + Id2 + " id3: " + Id3;
        }
    }

    public class BeaconManager : Java.Lang.Object
    {
        static BeaconManager instance;
        static readonly object sync = new object();

        readonly List<IBeaconConsumer> consumers = new List<IBeaconConsumer>();
        readonly List<IRangeNotifier> rangeNotifiers = new List<IRangeNotifier>();
        readonly List<IMonitorNotifier> monitorNotifiers = new List<IMonitorNotifier>();
        readonly List<Region> rangedRegions = new List<Region>();

        BeaconManager(Context context)
        {
        }

        // A new phone (data folder) has a new app, so a new manager.
        static BeaconManager()
        {
            Stubs.DeviceStorage.Reset += () => { lock (sync) instance = null; };
        }

        // One manager for the app.
        public static BeaconManager GetInstanceForApplication(Context context)
        {
            lock (sync)
            {
                if (instance == null)
                    instance = new BeaconManager(context);
                return instance;
            }
        }

        public IList<BeaconParser> BeaconParsers { get; } = new List<BeaconParser>();

        public long ForegroundBetweenScanPeriod { get; set; } = 0L;
        public long BackgroundBetweenScanPeriod { get; set; } = 300000L;

        public bool IsAnyConsumerBound
        {
            get { lock (sync) return consumers.Count > 0; }
        }

        // The scanning service connects at once: the consumer hears of it on the UI thread.
        public void Bind(IBeaconConsumer consumer)
        {
            lock (sync)
            {
                if (consumers.Contains(consumer))
                    return;
                consumers.Add(consumer);
            }
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (IsBound(consumer))
                    consumer.OnBeaconServiceConnect();
            });
        }

        public void Unbind(IBeaconConsumer consumer)
        {
            lock (sync)
            {
                consumers.Remove(consumer);
                if (consumers.Count == 0)
                    rangedRegions.Clear();
            }
        }

        public bool IsBound(IBeaconConsumer consumer)
        {
            lock (sync) return consumers.Contains(consumer);
        }

        public void AddRangeNotifier(IRangeNotifier notifier)
        {
            lock (sync)
            {
                if (notifier != null && !rangeNotifiers.Contains(notifier))
                    rangeNotifiers.Add(notifier);
            }
        }

        public void AddMonitorNotifier(IMonitorNotifier notifier)
        {
            lock (sync)
            {
                if (notifier != null && !monitorNotifiers.Contains(notifier))
                    monitorNotifiers.Add(notifier);
            }
        }

        public void StartRangingBeaconsInRegion(Region region)
        {
            lock (sync)
            {
                rangedRegions.Remove(region);
                rangedRegions.Add(region);
            }
        }

        // Stand-in only: the Device hands the beacons now in range. Like a scan cycle's end, every ranged region is told, on a
        // background thread, of the beacons among them that it matches (maybe none) through each range notifier. Nothing while no consumer is bound.
        public Task HandBeacons(ICollection<Beacon> beacons)
        {
            Region[] regions;
            IRangeNotifier[] notifiers;
            lock (sync)
            {
                if (consumers.Count == 0)
                    return Task.CompletedTask;
                regions = rangedRegions.ToArray();
                notifiers = rangeNotifiers.ToArray();
            }
            List<Beacon> seen = (beacons ?? new Beacon[0]).Where(b => b != null).ToList();
            return Task.Run(() =>
            {
                foreach (Region region in regions)
                {
                    List<Beacon> matching = seen.Where(region.MatchesBeacon).ToList();
                    foreach (IRangeNotifier notifier in notifiers)
                    {
                        try
                        {
                            notifier.DidRangeBeaconsInRegion(matching, region);
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine(e);
                        }
                    }
                }
            });
        }
    }
}
