/*
 * Logs the device into a WISPr-style captive portal. RunLoginWiFi sends a GET to the given
 * address, or to URL_AIRPORTWIFI if none is given, with automatic redirects turned off. When a
 * redirect status comes back, it looks in the body for a WISPAccessGatewayParam block. If it finds
 * one, it takes the LoginURL from it and passes that to RunLoginWiFiPost. If not, it follows the
 * Location header by calling itself again. RunLoginWiFiPost posts form credentials and saves the
 * login and logoff URLs from the gateway's reply into static fields that the two methods share.
 * Both methods are async void, so callers cannot await them, and each one catches its own
 * exceptions.
 */
using System;
using System.Net;
using System.IO;
using Android.Net.Wifi;
using Android.App;
using System.Text.RegularExpressions;
using Android.Content;
using BrateFen.Utils;
using AppResources;
using System.Net.Http;
using System.Net.Http.Headers;

namespace BrateFen
{
    /// <summary>
    /// Holds only static state and static methods; the instance constructor does nothing.
    /// </summary>
    public class WiFi
	{
    
        private static string URL_AIRPORTWIFI = Constants.ServerAddress("http://airport-wifi.example");
        private static string WiFi_SSID1 = "AIRPORT FREE WIFI";

        /// <summary>
        /// Added to the User-Agent header and to the posted user name.
        /// </summary>
        private static string UDID = "";
        
        /// <summary>
        /// Set from the gateway's LoginURL; RunLoginWiFiPost falls back to it when its url argument
        /// is null or empty.
        /// </summary>
        private static string WiFi_LoginUrl = "";
        /// <summary>
        /// Filled from the LogOffURL element of a gateway reply to the login POST.
        /// </summary>
        private static string WiFi_LogOutUrl = "";

        private static string _Language = SharedUtils.GetHeaderInfo().Language;

        public WiFi()
        {
           
        }

        /// <summary>
        /// A null or empty url means starting from URL_AIRPORTWIFI, so a redirect that has no
        /// Location header starts the sequence again from that address.
        /// </summary>
        public static async void RunLoginWiFi(string url)
        {
            try {
                HttpWebRequest request;

                if (string.IsNullOrEmpty(url))
                {
                    request = WebRequest.Create(URL_AIRPORTWIFI) as HttpWebRequest;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                }

                // Redirects must not be followed automatically, so that the 3xx reply and its
                // body, which carries the WISPr XML, reach this code instead of the final page.
                request.AllowAutoRedirect = false; // IMPORTANT
                request.Accept = "*/*";
                // Asks the server not to compress the body, so StreamReader reads it as plain
                // text.
                request.Headers["Accept-Encoding"] = "identity";
                request.Headers["User-Agent"] = "WINPHONE-" + UDID;
                request.Headers["Cache-Control"] = "no-cache";

                WebResponse response = await request.GetResponseAsync();

                HttpWebResponse resp = (HttpWebResponse)response;

                using (StreamReader reader = new StreamReader(resp.GetResponseStream())) {
                    string responseContent = reader.ReadToEnd();

                    // Any status in this list is treated as a redirect. For example, a 302 Found
                    // whose body has gateway XML leads to the login POST, while a 302 without that
                    // XML follows Location.
                    if (resp.StatusCode == HttpStatusCode.Redirect ||
                        resp.StatusCode == HttpStatusCode.MovedPermanently ||
                        resp.StatusCode == HttpStatusCode.Moved ||
                        resp.StatusCode == HttpStatusCode.MovedPermanently ||
                        resp.StatusCode == HttpStatusCode.SeeOther ||
                        resp.StatusCode == HttpStatusCode.NotModified ||
                        resp.StatusCode == HttpStatusCode.UseProxy ||
                        resp.StatusCode == HttpStatusCode.Unused ||
                        resp.StatusCode == HttpStatusCode.TemporaryRedirect ||
                        resp.StatusCode == HttpStatusCode.Ambiguous ||
                        resp.StatusCode == HttpStatusCode.RedirectKeepVerb ||
                        resp.StatusCode == HttpStatusCode.RedirectMethod ||
                        resp.StatusCode == HttpStatusCode.Found ||
                        resp.StatusCode == HttpStatusCode.Redirect) {
                        if (responseContent.Contains("<WISPAccessGatewayParam")) {
                            // The lazy group with \s* on both sides trims whitespace: "<LoginURL>
                            // abc  </LoginURL>" captures "abc". Because . does not match a
                            // newline, the URL must sit on one line.
                            Match m = Regex.Match(responseContent, @"<LoginURL>\s*(.+?)\s*</LoginURL>");
                            if (m.Success) {
                                WiFi_LoginUrl = m.Groups[1].Value;
                                // This call is not awaited, so this method finishes while the POST
                                // is still running.
                                RunLoginWiFiPost(WiFi_LoginUrl);
                            }
                        } else {
                            WiFi.RunLoginWiFi(resp.Headers["Location"]);
                        }
                    } else {
                        // Removing newlines makes "CONNECTED\n" match. Neither outcome takes any
                        // action here.
                        if (responseContent.Replace("\n", "").Equals("CONNECTED")) {
                        } else {
                        }
                    }
                }
            } catch (Exception ex) {
                // Network failures, and error statuses that GetResponseAsync raises as
                // WebException, are only written to the console.
                Console.WriteLine("Exception: " + ex.Message);
            }
        }

        public static async void RunLoginWiFiPost(string url)
        {
            try {
                string postString = "";
                // UrlEncode turns "/" into %2F, so the whole user name is sent as one form value.
                postString = "UserName=" + WebUtility.UrlEncode("FREE_WISPR/WINPHONE_" + UDID);
                postString = postString + "&Password=" + WebUtility.UrlEncode("<WIFI_PASSWORD>");

                HttpWebRequest request;

                if (string.IsNullOrEmpty(url))
                {
                    request = WebRequest.Create(WiFi_LoginUrl) as HttpWebRequest;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                }

                request.AllowAutoRedirect = false; // IMPORTANT
                request.Method = "POST";
                request.Accept = "*/*";
                request.Headers["Accept-Encoding"] = "identity";
                request.Headers["User-Agent"] = "WINPHONE-" + UDID;
                request.ContentType = "application/x-www-form-urlencoded";
                request.Headers["Cache-Control"] = "no-cache";

                // The body has to be written and the writer disposed before GetResponseAsync is
                // called, because the request stream must be closed before the request is sent.
                using (var streamWriter = new StreamWriter(await request.GetRequestStreamAsync())) {
                    string json = postString;
                    streamWriter.Write(json);
                    streamWriter.Flush();
                }

                HttpWebResponse resp = (HttpWebResponse)await request.GetResponseAsync();

                using (StreamReader streamReader = new StreamReader(resp.GetResponseStream())) {
                    string responseContent = streamReader.ReadToEnd();

                    if (resp.StatusCode == HttpStatusCode.Redirect ||
                        resp.StatusCode == HttpStatusCode.MovedPermanently ||
                        resp.StatusCode == HttpStatusCode.Moved ||
                        resp.StatusCode == HttpStatusCode.MovedPermanently ||
                        resp.StatusCode == HttpStatusCode.SeeOther ||
                        resp.StatusCode == HttpStatusCode.NotModified ||
                        resp.StatusCode == HttpStatusCode.UseProxy ||
                        resp.StatusCode == HttpStatusCode.Unused ||
                        resp.StatusCode == HttpStatusCode.TemporaryRedirect ||
                        resp.StatusCode == HttpStatusCode.Ambiguous ||
                        resp.StatusCode == HttpStatusCode.RedirectKeepVerb ||
                        resp.StatusCode == HttpStatusCode.RedirectMethod ||
                        resp.StatusCode == HttpStatusCode.Found ||
                        resp.StatusCode == HttpStatusCode.Redirect) {
                        // Unlike the GET path, this only stores LoginURL and LogOffURL and sends
                        // no further request.
                        if (responseContent.Contains("<WISPAccessGatewayParam")) {
                            Match m = Regex.Match(responseContent, @"<LoginURL>\s*(.+?)\s*</LoginURL>");
                            Match m2 = Regex.Match(responseContent, @"<LogOffURL>\s*(.+?)\s*</LogOffURL>");
                            if (m.Success) {
                                WiFi_LoginUrl = m.Groups[1].Value;
                            }
                            if (m2.Success) {
                                WiFi_LogOutUrl = m2.Groups[1].Value;
                            }
                        } else {
                            // A redirect without gateway XML posts the same credentials again to
                            // Location. A missing Location falls back to WiFi_LoginUrl.
                            RunLoginWiFiPost(resp.Headers["Location"]);
                        }
                    } else {
                        // A plain CONNECTED reply, ignoring newlines, takes no further action, and
                        // neither does any other reply.
                        if (responseContent.Replace("\n", "").Equals("CONNECTED")) {
                        } else {
                        }
                    }
                }
            } catch (Exception ex) {
                Console.WriteLine("Exception: " + ex.Message);
            }
        }
    }
}
