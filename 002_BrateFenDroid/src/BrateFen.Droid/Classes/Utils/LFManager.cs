using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using LabsFollowXamarin;
using LabsFollowXamarin.events;

namespace BrateFen.Droid.Classes.Utils
{
    // The app's side of the indoor-location library (LabsFollow's Locator): one Locator for the app, its venue set up once,
    // its position and location events handed to the screens that listen (ILFManagerPositionListener), on the UI thread.
    public class LFManager : IPositionUpdateListener, ILocationEventListener, ILocatorInstanceCallback
    {
        // The indoor-location server (venue fences, BLE scans) and the web map's base.
        const string LABSFOLLOW_SERVICE_URL = "https://follow.airport-operator.example/";
        const string LABSFOLLOW_APP_KEY = "BRATEFEN_ANDROID";

        // A position counts as "in the airport" for this long.
        static readonly TimeSpan POSITION_VALIDITY = TimeSpan.FromMinutes(15);

        private static LFManager instance;

        // The last position received in a venue of the airport.
        public static LFLocation LastPosition { get; private set; }

        // The indoor-map target the user is being guided to (a NorvaLin id), -1 when none.
        public static long LastTarget { get; set; } = -1;

        // The shop (specification code) the user is being guided to, "" when none.
        public static string LastCodSpec { get; set; } = "";

        public static bool IsStarted { get; private set; }

        private static DateTime lastPositionTime = DateTime.MinValue;

        private readonly Locator locator;
        private readonly List<ILFManagerPositionListener> listeners = new List<ILFManagerPositionListener>();
        private readonly Handler uiHandler;
        private bool venueReady;
        private bool venueSettingUp;

        public static LFManager Instance(Context context)
        {
            if (instance == null)
            {
                instance = new LFManager(context.ApplicationContext ?? context);
            }
            return instance;
        }

        public static string GetBaseUrl()
        {
            string url = BrateFen.Constants.ServerAddress(LABSFOLLOW_SERVICE_URL);
            return url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
        }

        // Whether the user was located in a venue of the airport lately.
        public static bool IsInAirport()
        {
            return LastPosition != null
                && !String.IsNullOrEmpty(LastPosition.Venue)
                && DateTime.Now - lastPositionTime < POSITION_VALIDITY;
        }

        private LFManager(Context context)
        {
            uiHandler = new Handler(Looper.MainLooper);
            locator = new Locator(context, GetBaseUrl(), LABSFOLLOW_APP_KEY);
            locator.ApplyOverrides(new LocatorConfig());
            locator.AddPositionUpdateListener(this);
            locator.AddLocationEventListener(this);
        }

        // The device's id at the indoor-location server (the Locator's client key).
        public string GetUUID()
        {
            return locator.GetSetClientKey();
        }

        public void AddPositionListener(ILFManagerPositionListener listener)
        {
            if (listener != null && !listeners.Contains(listener))
                listeners.Add(listener);
        }

        public void RemovePositionListener(ILFManagerPositionListener listener)
        {
            listeners.Remove(listener);
        }

        public void StartTracking()
        {
            IsStarted = true;
            if (venueReady)
            {
                locator.StartTracking();
            }
            else if (!venueSettingUp)
            {
                venueSettingUp = true;
                locator.SetupVenue(this);
            }
        }

        public void StopTracking()
        {
            IsStarted = false;
            if (venueReady)
                locator.StopTracking();
        }

        // The Locator does not start without the location permission: once the user gives it, start again.
        public void ForceRetryStartTrackingAfterpermission()
        {
            if (!IsStarted)
                return;
            if (venueReady)
            {
                locator.StopTracking();
                locator.StartTracking();
            }
            else
            {
                StartTracking();
            }
        }

        public void onLocatorInstanceReady()
        {
            venueReady = true;
            venueSettingUp = false;
            if (IsStarted)
                locator.StartTracking();
        }

        public void onInstancingError(InstancingError error)
        {
            venueSettingUp = false;
            Console.WriteLine("LFManager: venue setup failed - {0}", error);
        }

        public void OnPositionUpdate(PositionUpdate e)
        {
            if (e == null || e.location == null)
                return;
            LastPosition = e.location;
            lastPositionTime = DateTime.Now;
            uiHandler.Post(() =>
            {
                foreach (var listener in listeners.ToArray())
                    listener.OnPositionReceived(e);
            });
        }

        public void onLocationEvent(LocationEvent e)
        {
            // The Locator's own switch between BLE and GPS (a scan that found nothing) is no event of the venue for the screens.
            if (e == null || e.Type == LocationEvent.EventType.CONTEXT_CHANGE)
                return;
            uiHandler.Post(() =>
            {
                foreach (var listener in listeners.ToArray())
                    listener.OnLocationEvent(e);
            });
        }
    }
}
