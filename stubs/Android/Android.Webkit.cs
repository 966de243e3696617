// Stand-in for Mono.Android's Android.Webkit: a WebView loads its URL over HTTP (the page's text is kept for the screen) and calls its client as a browser would.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum ClientError { Connect = -6, BadUrl = -12 }

    public enum MixedContentHandling { AlwaysAllow = 0, NeverAllow = 1 }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public MixedContentHandling MixedContentMode { get; set; }
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 9; Device stand-in)";
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, [Android.Runtime.GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
    }

    public class WebView : ViewGroup
    {
        static readonly HttpClient http = new HttpClient();
        WebViewClient client;
        readonly List<string> history = new List<string>();

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Title { get; private set; }
        public string PageText { get; private set; }
        public int Progress { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) { this.client = client; }
        // The scripts run in the page, the last one shown on the screen.
        public List<string> Scripts { get; } = new List<string>();
        /// <summary>
        /// Each script is only added to Scripts: nothing runs it and the callback is never called,
        /// whereas Android runs the script in the page and passes its result to the callback.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback callback) { Scripts.Add(script); }

        // A link the person follows in the page: the client may take it, else the page loads.
        public void FollowLink(string url)
        {
            if (client == null || !client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url);
        }
        public void ClearCache(bool includeDiskFiles) { }
        /// <summary>
        /// Empty here: a request already sent still completes and still calls OnPageFinished,
        /// unlike Android, which stops the load.
        /// </summary>
        public void StopLoading() { }
        public void Destroy() { client = null; }
        public bool CanGoBack() { return history.Count > 1; }

        public void GoBack()
        {
            if (!CanGoBack()) return;
            history.RemoveAt(history.Count - 1);
            var previous = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            LoadUrl(previous);
        }

        public void LoadUrl(string url) { Load(url, null); }

        /// <summary>
        /// The MIME type and encoding are ignored and the data is always read as HTML, unlike
        /// Android, which uses both.
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding) { Show("about:blank", data); }

        /// <summary>
        /// The history URL is ignored, whereas Android records it as the page's history entry.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Show(baseUrl ?? "about:blank", data); }

        void Show(string url, string html)
        {
            Url = url;
            history.Add(url);
            SetPage(html);
            client?.OnPageStarted(this, url, null);
            Progress = 100;
            client?.OnPageFinished(this, url);
        }

        void Load(string url, IDictionary<string, string> headers)
        {
            Url = url;
            history.Add(url);
            Progress = 0;
            client?.OnPageStarted(this, url, null);
            // Any absolute URL that is not http or https finishes at once with no new page text or
            // title, where Android would load schemes such as file or data.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                if (uri == null) client?.OnReceivedError(this, ClientError.BadUrl, "Bad URL", url);
                Progress = 100;
                client?.OnPageFinished(this, url);
                return;
            }
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            if (headers != null) foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            http.SendAsync(request).ContinueWith(t =>
            {
                string html = null;
                string error = null;
                try { html = t.Result.Content.ReadAsStringAsync().Result; if (!t.Result.IsSuccessStatusCode) error = ((int)t.Result.StatusCode).ToString(); }
                catch (Exception e) { error = e.GetBaseException().Message; }
                Looper.MainLooper.Post(() =>
                {
                    if (Url != url) return;
                    if (html != null) SetPage(html);
                    if (error != null && html == null) client?.OnReceivedError(this, ClientError.Connect, error, url);
                    Progress = 100;
                    client?.OnPageFinished(this, url);
                });
            });
        }

        void SetPage(string html)
        {
            var title = Regex.Match(html ?? "", "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Title = title.Success ? title.Groups[1].Value.Trim() : null;
            PageText = Android.Text.Html.FromHtml(Regex.Replace(html ?? "", "<(script|style|head)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline)).ToString();
        }
    }

    public interface IValueCallback { }
}

// Android.Preferences: the app imports this namespace but takes nothing from it.
namespace Android.Preferences
{
    internal static class NamespaceAnchor
    {
    }
}
