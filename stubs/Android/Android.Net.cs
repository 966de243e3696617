// Stand-in for Mono.Android's Android.Net: Uri, and the connectivity broadcast action.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
    }

    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string text) { return new Uri(text); }

        public static Uri FromParts(string scheme, string ssp, string fragment) { return new Uri(scheme + ":" + ssp + (fragment != null ? "#" + fragment : "")); }

        System.Uri Parsed => System.Uri.TryCreate(text, System.UriKind.Absolute, out var uri) ? uri : null;

        public string Scheme => Parsed?.Scheme ?? (text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null);
        public string Host => Parsed?.Host;
        public string Path => Parsed?.AbsolutePath;

        public string GetQueryParameter(string name)
        {
            var query = Parsed?.Query;
            if (string.IsNullOrEmpty(query)) return null;
            foreach (var part in query.TrimStart('?').Split('&'))
            {
                var kv = part.Split(new[] { '=' }, 2);
                if (kv[0] == name) return System.Uri.UnescapeDataString(kv.Length > 1 ? kv[1] : "");
            }
            return null;
        }

        public override string ToString() { return text; }
    }
}
