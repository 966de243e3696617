/*
 * Watches Wi-Fi network-state broadcasts to start the WISP login check, and runs a bound AltBeacon
 * service that ranges the beacons listed in a downloaded configuration. OnStartCommand sets up the
 * beacon manager and binds to it. When the library connects, OnBeaconServiceConnect registers the
 * notifiers, downloads the configuration and starts one ranged region per beacon, keyed
 * uuid_major_minor. Each ranging callback maps its region key back to a configured beacon and
 * skips it if it matches the last beacon a request was sent for. Otherwise it checks the daily
 * request history and sends a request with the device token. A successful send is recorded in
 * memory, in the cache until end of day, and in a preference stamped with today's date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Bluetooth;
using Android.Net.Wifi;
using AltBeaconOrg.BoundBeacon;
using BrateFen.Services;
using BrateFen.Models;
using BrateFen.Utils;
using System.Linq;

namespace BrateFen.Droid
{
	/// <summary>
	/// The attribute filter lists only the Wi-Fi network-state action, so the Bluetooth branch
	/// below runs only for intents that arrive some other way.
	/// </summary>
	[BroadcastReceiver]
	[IntentFilter(new[] { WifiManager.NetworkStateChangedAction })]
	public class BrateFenBroadcastReceiver : BroadcastReceiver
	{
		public async override void OnReceive (Context context, Intent intent)
		{
			var action = intent.Action;
			try {		
				if (WifiManager.NetworkStateChangedAction.Equals(action)) {
					// The shared service is given this receiver's context on every network change,
					// before the login check runs.
					WiFiWISPService.SharedInstance.Initialize(context);
					WiFiWISPService.SharedInstance.CheckWiFiAndLogin(false);
				}

				if (BluetoothAdapter.ActionStateChanged.Equals(action)) {

					if (intent.GetIntExtra(BluetoothAdapter.ExtraState, -1) == 12 || intent.GetIntExtra(BluetoothAdapter.ExtraState, -1) == 11){
					}
				}
			} catch (Java.Lang.Exception e) {
				Console.Error.WriteLine(e);
			}
		}

	}

	[Service]
	public class MyBeaconServiceStartup : Service, IBeaconConsumer
	{
		/// <summary>
		/// Set only after a successful send, and compared by major and minor to suppress repeat
		/// requests for the same beacon.
		/// </summary>
		BrateFen.Models.iBeacon lastBeaconSentRequest = null;
		/// <summary>
		/// Maps uuid_major_minor to the time of the last successful send for that beacon; held only
		/// in memory for the life of this service object.
		/// </summary>
		Dictionary<string, DateTime> beaconsEncountered = new Dictionary<string, DateTime>();

		/// <summary>
		/// Empty until DownloadAndSetupBeacons succeeds, so lookups return null before then; each
		/// download replaces the whole list.
		/// </summary>
		List<BrateFen.Models.iBeacon> beaconsFromConf = new List<BrateFen.Models.iBeacon>();

		//flag to enable Wi-Fi or not
		bool wifiTicket = true;

		RangeNotifier  _rangeNotifier;
		MonitorNotifier _monitorNotifier;
		BeaconManager _beaconManager;

		private IBeaconServiceBinder iBinder;

		/// <summary>
		/// Held around CheckBeaconAndSendRequest only in the enter-region path; the ranging path
		/// calls the same method without it.
		/// </summary>
		private object saveBeaconLock = new object ();

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{			
			_rangeNotifier = new RangeNotifier();
			_monitorNotifier = new MonitorNotifier();

			_beaconManager = BeaconManager.GetInstanceForApplication (this.ApplicationContext);

			// Returns before adding a parser or binding when any consumer is already bound, so
			// repeated start commands do not stack parsers or bind twice.
			if (_beaconManager.IsAnyConsumerBound)
			{			
				return base.OnStartCommand (intent, flags, startId);
			}

			AltBeaconOrg.BoundBeacon.BeaconParser iBeconParser = new AltBeaconOrg.BoundBeacon.BeaconParser();
			iBeconParser.SetBeaconLayout("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24");
			// The parser must be registered before Bind so it is in place when scanning begins.
			_beaconManager.BeaconParsers.Add(iBeconParser);

			// Milliseconds, so background scans are spaced 20 seconds apart.
			_beaconManager.BackgroundBetweenScanPeriod = 20000L;

			// Setup continues in OnBeaconServiceConnect, which the library calls once its service
			// connects.
			_beaconManager.Bind(this);

			return base.OnStartCommand(intent, flags, startId);			
		}

		public override void OnDestroy() {

			base.OnDestroy ();

			if (_beaconManager.IsBound (this))
			{
				_beaconManager.Unbind (this);
			}
		}

		/// <summary>
		/// A new binder is created on each bind; it exposes this service instance through
		/// GetDemoService.
		/// </summary>
		public override IBinder OnBind (Intent intent)
		{
			this.iBinder = new IBeaconServiceBinder(this);
			return this.iBinder;
		}

		void MonitorExitRegionComplete(object sender, MonitorEventArgs e)
		{
		}

		void MonitorEnterRegionComplete(object sender, MonitorEventArgs e)
		{						
			// Region ids are the uuid_major_minor keys built in AddBeaconToManager; the full id,
			// not the split tokens, is passed on for lookup.
			string[] tokens = e.Region.UniqueId.Split('_');
			if (tokens.Length > 0) {

				string uuid = tokens [0];
				lock (saveBeaconLock)
				{
				CheckBeaconAndSendRequest (e.Region.UniqueId);
				}
			}
		}

		 void MonitorDeterminatStateForRegionComplete(object sender, MonitorEventArgs e)
		{			
		}

		void RangingBeaconsInRegion(object sender, RangeEventArgs e)
		{
			// Acts only when at least one beacon was ranged. The region id, not the ranged
			// beacon's own identifiers, decides which configured beacon is matched.
			if (e.Beacons.Count > 0)
			{
				Beacon becons = e.Beacons.First();
				string[] tokens = e.Region.UniqueId.Split('_');
				if (tokens.Length > 0) {

					string uuid = tokens [0];
					CheckBeaconAndSendRequest (e.Region.UniqueId);
				}
			}
		}

		/*
		 * 
		 * RANGING BEACON BLUETOOTH
		 * 
		 */
		private async Task<bool> SendRequest(BrateFen.Models.iBeacon beacon) {

			// Without a device token nothing is sent and false is returned. The recipient is typed
			// "gcm", with the token as receiver.
			string deviceToken = SharedUtils.GetDeviceToken ();
			if (deviceToken != null) {
				Recipient rec = new Recipient { Type = "gcm", Receiver = deviceToken};
				bool res = await BeaconsControl.SharedInstance.SendBeaconRequest (beacon, rec);
				// Only a true result updates lastBeaconSentRequest and the saved history, so a
				// failed send leaves the beacon eligible on the next ranging callback.
				if (res) {
					Console.WriteLine ("-----------send server beacon request for " + beacon.Id);
					lastBeaconSentRequest = beacon;

					SaveLastSentRequestForBeacon (beacon);
					return true;
				}

			}
			return false;
		}

		private void SaveLastSentRequestForBeacon(BrateFen.Models.iBeacon beacon){
			try {

				string key = $"{beacon.Uuid}_{beacon.Major}_{beacon.Minor}";


				bool contains = beaconsEncountered.ContainsKey (key);

				DateTime date;

				// Removing before re-adding refreshes the timestamp, because Add throws on a
				// duplicate key.
				if (contains == true) {

					beaconsEncountered.Remove (key);

					date = DateTime.Now;
					beaconsEncountered.Add (key, date);
				} else {
					
					date = DateTime.Now;
					beaconsEncountered.Add (key, date);
				}



				// For a send at 14:05, the cache entry expires at 23:59:59 the same day.
				DateTime endOfDay = new DateTime (date.Year, date.Month, date.Day, 23, 59, 59);
				CacheManager.SharedInstance.Save<string>(key, "SAVED", endOfDay);
				// Holds only one beacon: each send overwrites it with the key, "#", and today's
				// date in yyyy-MM-dd.
				NewPreferences.SetPreference<string> ("lastBeaconEncountered", key + "#" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
			catch (Exception e) {
				Console.WriteLine ("Error while saving last sent request for Bbeacon\n{0}", e.StackTrace);
			}
		}

		public async void DownloadAndSetupBeacons(Action action = null)
		{
			Response<BeaconsConf> res = await BeaconsControl.SharedInstance.RetrieveBeaconsConf ();
			// On error the method returns before calling action, so the ranging handler is never
			// attached.
			if (res.Error)
			{
				Console.WriteLine ("Error while configuring iBeacons - {0}", res.MessageError);
				return;
			}

			BeaconsConf conf = res.Value;
			beaconsFromConf = conf.Beacon;
			// The action runs only when the list is non-empty; an empty configuration also leaves
			// ranging unhandled.
			if (conf.Beacon.Count > 0) {
				foreach (BrateFen.Models.iBeacon beacon in conf.Beacon) {
					AddBeaconToManager (beacon);
				}

				if (action != null)
					action ();
			}
		}

		private void AddBeaconToManager(BrateFen.Models.iBeacon b) {

			bool isTest = false;

			try {

				// The region id uses the same uuid_major_minor format that RetrieveBeaconFromConf
				// and the history keys rebuild.
				string uniqueKey = $"{b.Uuid}_{b.Major}_{b.Minor}";

				// If conversion fails, null comes back and beacon.Id1 throws; the catch below logs
				// it, and the remaining beacons are still added.
				AltBeaconOrg.BoundBeacon.Beacon beacon = convertInAltBeacon(b);

				AltBeaconOrg.BoundBeacon.Region region = new AltBeaconOrg.BoundBeacon.Region(uniqueKey, beacon.Id1, beacon.Id2, beacon.Id3);

				_beaconManager.StartRangingBeaconsInRegion(region);

			}
			catch (Exception e)
			{
				Console.WriteLine ("Error while adding beacon with UUID: {0} \n {1}", b.Uuid, e.StackTrace);
			}


		}

		private AltBeaconOrg.BoundBeacon.Beacon convertInAltBeacon(BrateFen.Models.iBeacon i) {
			try {
				AltBeaconOrg.BoundBeacon.AltBeacon.Builder builder = new AltBeaconOrg.BoundBeacon.AltBeacon.Builder ();
				builder.SetId1(i.Uuid);
				builder.SetId2(i.Major.ToString());
				builder.SetId3(i.Minor.ToString());
				return builder.Build ();
			} catch (Exception e) {
				Console.WriteLine ("------" + e);
				return null;
			}
		}

		//Give for confirmed that the device has entered in the range of a beacon
		//Check last encountered beacon and if the request can be made to background server
		private async void CheckBeaconAndSendRequest(string uniqueKey) {

			// Keys with no configured beacon are ignored.
			BrateFen.Models.iBeacon BeaconEncountered = RetrieveBeaconFromConf (uniqueKey);

			if (BeaconEncountered != null) {
				if (this.BeaconEncounteredIsLocatedInDifferentArea (BeaconEncountered))
				{

					// Result blocks until the history check finishes; SendRequest is started
					// without awaiting, so its bool is discarded.
					bool canMakeRequest = CheckLastSentRequestForBeacon(BeaconEncountered).Result;
					if (canMakeRequest) {
						SendRequest(BeaconEncountered);
					}
				}
			}
		}
		
		private bool BeaconEncounteredIsLocatedInDifferentArea(BrateFen.Models.iBeacon newBeacon) {
			//if it is the last beacon sent, do not send a new request
			if (lastBeaconSentRequest != null) {
				
				// Only major and minor are compared: beacons with equal major and minor but
				// different UUIDs count as the same area.
				if (newBeacon.Major.Equals(lastBeaconSentRequest.Major) && newBeacon.Minor.Equals(lastBeaconSentRequest.Minor)){
					return false;
				}
			}
			return true;

		}

		// uniqueKey: the ranged region's id, uuid_major_minor (AddBeaconToManager)
		private iBeacon RetrieveBeaconFromConf(string uniqueKey) {
			// Rebuilds each configured beacon's key in the same format and compares it with the
			// trimmed region id; null when nothing matches.
			iBeacon beacon = beaconsFromConf.Find (x => $"{x.Uuid}_{x.Major}_{x.Minor}".Equals (uniqueKey.Trim()));

			if (beacon == null) {
				foreach (var bc in beaconsFromConf) {
					if ($"{bc.Uuid}_{bc.Major}_{bc.Minor}".Equals (uniqueKey.Trim ())) {
						beacon = bc;
						break;
					}
				}
			}

			return beacon;
		}

		/// <summary>
		/// Checks in order: the preference matching today gives false; an in-memory entry gives
		/// true only if its date differs from today; otherwise the cache gives true only when no
		/// entry exists. Any exception gives false.
		/// </summary>
		private async Task<bool> CheckLastSentRequestForBeacon(BrateFen.Models.iBeacon beacon) {
			//get the last request sent for this type of beacon in one day
			//if there is no last request sent or if the last sent request date is not today's date, then can send the request

			bool canSendRequest = false;
			try {
				string key = $"{beacon.Uuid}_{beacon.Major}_{beacon.Minor}";

				string lastBeaconEncountered = NewPreferences.GetPreference<string> ("lastBeaconEncountered", null);


				if (lastBeaconEncountered != null && lastBeaconEncountered.Equals(key + "#" + DateTime.Now.ToString("yyyy-MM-dd"))) {

					return false;

				}


				if (beaconsEncountered.Count > 0 && beaconsEncountered.ContainsKey (key)) {
					DateTime lastSentDay;
					beaconsEncountered.TryGetValue(key, out lastSentDay);

					// A send at 09:00 today gives equal short dates and false; a send yesterday
					// gives true.
					return (string.Compare (lastSentDay.ToShortDateString(), DateTime.Now.ToShortDateString(), StringComparison.OrdinalIgnoreCase) != 0);
				} else {
					string lastSent = await Utils.CacheManager.SharedInstance.Get<string> (key, null);
				
					if (lastSent == null) {
						canSendRequest = true;
					}
				}

			}catch(Exception e){
				Console.WriteLine ("Error while retrieving last sent request for Beacon\n{0}", e.StackTrace);
			}
			return canSendRequest;
		}

		/*
		 * 
		 * BLUETOOTH
		 * 
		 */
		public void OnBeaconServiceConnect()
		{

			_beaconManager.ForegroundBetweenScanPeriod = 10000L;//every 10s				

			_beaconManager.AddRangeNotifier(_rangeNotifier);

			_beaconManager.AddMonitorNotifier (_monitorNotifier);


			// The ranging handler is attached only after the configuration loads and its regions
			// start, so earlier ranging results reach no subscriber.
			this.DownloadAndSetupBeacons (
				() => {
					_rangeNotifier.DidRangeBeaconsInRegionComplete += RangingBeaconsInRegion;
				});// register callback for ranging region changes
		}

		/// <summary>
		/// Holds a reference to the service so a bound client can call it directly.
		/// </summary>
		public class IBeaconServiceBinder : Android.OS.Binder
		{
			private readonly MyBeaconServiceStartup service;

			public IBeaconServiceBinder(MyBeaconServiceStartup service)
			{
				this.service = service;
			}

			public MyBeaconServiceStartup GetDemoService()
			{
				return service;
			}
		}
	}

}
