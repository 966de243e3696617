/*
 * Ties one screen's WebView map to the app-wide LFManager. LFActivity registers itself as a
 * position listener and starts tracking when it is built, passes each position and floor-change
 * event to its WebMap, and unregisters on pause or destroy. WebMap loads an HTML template after
 * filling its placeholders, then drives the page by evaluating setPosition and setFloor JavaScript
 * calls, so the page's script must define those functions.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Webkit;
using LabsFollowXamarin;
using LabsFollowXamarin.events;

namespace BrateFen.Droid.Classes.Utils.LabsFollow
{
    // The indoor navigation of a screen: it keeps the Locator scanning while the screen is on and shows each position on its web map.
    public class LFActivity : ILFManagerPositionListener
    {
        readonly Activity activity;
        readonly LFManager manager;
        /// <summary>
        /// Set on the first position this instance receives; later positions skip the
        /// onFirstLocationReceived callback.
        /// </summary>
        bool firstLocationReceived;

        public WebMap WebMap { get; private set; }

        // Called once, with the first position.
        public Action onFirstLocationReceived { get; set; }

        public LFActivity(Activity activity, WebView webView)
        {
            this.activity = activity;
            WebMap = new WebMap(webView);
            manager = LFManager.Instance(activity);
            ResumeScan();

            // A position kept from earlier tracking is shown at once, before a fresh update
            // arrives.
            if (LFManager.LastPosition != null)
                WebMap.ShowPosition(LFManager.LastPosition);
        }

        public void PauseScan()
        {
            manager.RemovePositionListener(this);
            // Stops the shared Locator's tracking too, not only this screen's updates.
            manager.StopTracking();
        }

        public void ResumeScan()
        {
            manager.AddPositionListener(this);
            manager.StartTracking();
        }

        public void Destroy()
        {
            // Only unregisters; unlike PauseScan, it leaves tracking running.
            manager.RemovePositionListener(this);
        }

        public void DestroyAll()
        {
            PauseScan();
            Destroy();
            WebMap.Destroy();
        }

        public void OnPositionReceived(PositionUpdate location)
        {
            if (location == null || location.location == null)
                return;
            WebMap.ShowPosition(location.location);
            if (!firstLocationReceived)
            {
                firstLocationReceived = true;
                onFirstLocationReceived?.Invoke();
            }
        }

        public void OnLocationEvent(LocationEvent locationEvent)
        {
            if (locationEvent != null && locationEvent.Type == LocationEvent.EventType.MAP_CHANGE)
                WebMap.ShowFloor(locationEvent.LocationReference);
        }
    }

    // The indoor web map in a WebView: loaded with the target or the floor to show, then told the user's position.
    public class WebMap
    {
        readonly WebView webView;

        public WebMap(WebView webView)
        {
            this.webView = webView;
            // JavaScript must be enabled for the Evaluate calls that move the position and change
            // the floor.
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
        }

        // The map guiding to a target (a NorvaLin id).
        public void StartWebMap(string html, long target)
        {
            Load(html.Replace("{target}", target.ToString(CultureInfo.InvariantCulture)));
        }

        // The map showing a floor.
        public void StartWebMap(string html, string floor)
        {
            Load(html.Replace("{floor}", floor ?? ""));
        }

        void Load(string html)
        {
            string baseUrl = LFManager.GetBaseUrl();
            // The server base URL both fills {baseURL} and serves as the page's base, so relative
            // links in the template resolve against it.
            webView.LoadDataWithBaseURL(baseUrl, html.Replace("{baseURL}", baseUrl), "text/html", "UTF-8", null);
        }

        public void ShowPosition(LFLocation location)
        {
            // Invariant culture keeps a decimal point in the coordinates, as in
            // setPosition(48.1,17.2,'map'); a locale that writes decimal commas would split the
            // arguments.
            Evaluate(string.Format(CultureInfo.InvariantCulture, "setPosition({0},{1},'{2}')", location.Lat, location.Lon, location.Map ?? ""));
        }

        public void ShowFloor(string floor)
        {
            Evaluate(string.Format("setFloor('{0}')", floor ?? ""));
        }

        void Evaluate(string script)
        {
            webView.EvaluateJavascript(script, null);
        }

        public void Destroy()
        {
            webView.StopLoading();
        }
    }
}
