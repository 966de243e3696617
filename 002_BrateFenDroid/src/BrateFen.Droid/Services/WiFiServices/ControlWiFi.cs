/*
 * Obtains Wi-Fi credentials from the backend and drives a WISPr-style captive-portal login and
 * logoff with raw HTTP requests. RetrieveWifiCredentials asks WiFiWS for a WiFiUser, and a static
 * flag keeps a second request from starting while one is pending. SendWISPrRequest fetches a URL,
 * reads the portal's XML reply with small regex helpers and, based on the message type and
 * response code, calls itself on the next URL. That next URL is a login URL with a credentials
 * POST, a redirect target, a results URL, or an abort or logoff URL. The URL fields are instance
 * state that later hops, and later calls on the same instance, read back.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Plugin.DeviceInfo;
using RestSharp;

namespace BrateFen.Services.WiFiServices
{
    public class ControlWiFi
    {
        /**
        * @brief WS obj
        **/
        private WiFiWS ws;
        /**
        * @brief Language
        **/
        private static String _Language = SharedUtils.GetHeaderInfo().Language;

        /**
        * @brief SharedInstance
        **/
        private static ControlWiFi instance;

        /**
        * @brief WISPr link url for login
        **/
        private String LoginURL = null;

        /**
        * @brief WISPr link url for logout
        **/
        private String LogoffURL = null;

        /**
        * @brief WISPr link url for login results
        **/
        private String LoginResultsURL = null;

        /**
        * @brief WISPr link url for abort login
        **/
        private String AbortLoginURL = null;


        /// <summary>
        /// Static, so the guard covers every ControlWiFi instance and not just the shared one; it
        /// is true only while a LoginWIFI call is awaited.
        /// </summary>
        private static bool isCallingWifiRegistration = false;

        /// <summary>
        /// The constructor is public, so an instance built directly keeps its own URL fields,
        /// separate from those of SharedInstance.
        /// </summary>
        public ControlWiFi()
        {
            ws = new WiFiWS();
        }

        /**
        * @brief SharedInstance
        **/
        public static ControlWiFi SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlWiFi();
                }
                return instance;
            }
        }

        /**
        * @brief RetrieveWifiCredentials
        **/
        public async Task<Response<WiFiUser>> RetrieveWifiCredentials()
        {
            // A call made while an earlier one still awaits returns at once with Error true and no
            // value, rather than starting a second registration.
            if (isCallingWifiRegistration)
            {
                Console.WriteLine("WiFi Registration call already in progress");
                return new Response<WiFiUser> { Error = true, Value = null };
            }
            User u = SharedUtils.GetLoggedUser();
            String userID;
            if (u != null)
            {
                userID = u.UserID;
            }
            else
            {
                // Without a logged-in user, the device id from the DeviceInfo plugin is sent as
                // the user id, and the boolean passed below tells the backend which kind of id it
                // is.
                userID = CrossDeviceInfo.Current.Id;
            }

            // The flag is set just before the await and cleared right after it, marking exactly
            // the span in which the request is pending.
            isCallingWifiRegistration = true;
            var wsRes = await ws.LoginWIFI(userID, u != null);
            isCallingWifiRegistration = false;
            return wsRes;
        }

        /**
        * @brief Second login flow - WISPr
        **/
        public Boolean WISPrAuth(string url, WiFiUser _WiFiUser)
        {
            Boolean result = false;
            return result;
        }

        /**
        * @brief Return the MessageType as number from Login XML object
        **/
        private int GetMessageType(string response)
        {
            // -1 survives only when the tag is missing or the regex throws; if the tag exists but
            // is not a number, TryParse overwrites result with 0.
            int result = -1;
            try
            {
                // The first match wins; without RegexOptions.Singleline the dot does not cross
                // line breaks, so a value split over lines does not match, while whitespace around
                // the value is absorbed by \s*.
                Match tag = Regex.Match(response, @"<MessageType>\s*(.+?)\s*</MessageType>");
                if (tag.Success)
                {
                    var val = tag.Groups[1].Value;
                    Int32.TryParse(val.Trim(), out result);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[GetMessageType] - Error: {0}", e.Message);
            }
            return result;
        }

        /**
        * @brief Return the ResponseCode as number from Login XML object
        **/
        private int GetResponseCode(string response)
        {
            // Same rules as GetMessageType: -1 when the tag is absent, 0 when it holds text that
            // is not a number.
            int result = -1;
            try
            {
                Match tag = Regex.Match(response, @"<ResponseCode>\s*(.+?)\s*</ResponseCode>");
                if (tag.Success)
                {
                    var val = tag.Groups[1].Value;
                    Int32.TryParse(val.Trim(), out result);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[GetResponseCode] - Error: {0}", e.Message);
            }
            return result;
        }


        /**
        * @brief Return the tag content as string from Login XML object
        **/
        private string GetTagValueAsString(string XML, string TagName)
        {
            string result = null;

            try
            {
                // TagName is inserted into the pattern as is, so it must be a plain tag name; the
                // lazy group with \s* on both sides trims the value, so "<Delay> 5 </Delay>"
                // yields "5".
                var strTag = string.Format(@"<{0}>\s*(.+?)\s*</{0}>", TagName);
                Match tag = Regex.Match(XML, strTag);
                if (tag.Success)
                {
                    result = tag.Groups[1].Value;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[GetTagValue] - Error: {0}", e.Message);
            }
            return result;
        }


        /**
        * @brief Return the tag content as integer number from Login XML object
        **/
        private int GetTagValueAsInt(string XML, string TagName)
        {
            // Unlike the two helpers above, Int32.Parse throws on text that is not a number and
            // the catch keeps -1, so a missing tag and an unreadable one both give -1.
            var value = -1;

            try
            {
                String response = GetTagValueAsString(XML, TagName);
                if (response != null)
                {
                    value = Int32.Parse(response);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[GetTagValue] - Error: {0}", e.Message);
            }

            return value;
        }


        /// <summary>
        /// The portal gives the delay in seconds and it is converted to milliseconds, so a value of
        /// 5 waits 5000 ms; the only caller passes values above 0.
        /// </summary>
        private async Task WaitDelay(int delay)
        {
            await Task.Delay(delay * 1000);
        }

        /// <summary>
        /// True only for an absolute URL whose scheme is https and whose host is not empty; an http
        /// URL or a relative path returns false.
        /// </summary>
        private static bool IsHttpsUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && uri.Scheme == Uri.UriSchemeHttps
                && !string.IsNullOrEmpty(uri.Host);
        }

        /**
        * @brief Call async logout
        **/
        public async Task<bool> SendLogoutRequest(string url)
        {
            // Returns true only when the logout URL answers 200; an empty or null URL returns
            // false without sending a request.
            bool result = false;
            try
            {

                if (string.IsNullOrEmpty(url))
                {
                    return (result);
                }
                //Set call options
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Accept = "*/*";
                request.Headers["Accept-Encoding"] = "identity";
                request.UserAgent = WSHeaderInfo.SharedInstance.Platform;
                request.Headers["Cache-Control"] = "no-cache";
                request.Method = "GET";

                //Send Request
                var resp = (HttpWebResponse)await request.GetResponseAsync();
                // HttpWebRequest raises a WebException for error statuses such as 4xx and 5xx, and
                // the catch below turns that into false.
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    string responseContent = reader.ReadToEnd();
                    if ((int)resp.StatusCode == 200)
                    {
                        // request logout succeded
                        result = true;
                    }
                }

            }
            catch (WebException e)
            {
                Console.WriteLine("Exception: " + e.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            return (result);
        }

        /**
        * @brief Call async WISPr
        **/
        public async Task<bool> SendWISPrRequest(string url, WiFiUser WiFiUser, bool isGet = true)
        {
            // Stays false on every path except a WISPr reply with message type 120 or 140 and
            // response code 50; each recursive hop returns its own result, which this call passes
            // straight back.
            bool isConnected = false;
            try
            {
                // isGet chooses between a plain GET and a POST of the credentials; only the POST
                // must pass the https check below, so redirect, result and abort URLs may use
                // http.
                if (String.IsNullOrEmpty(url) || WiFiUser == null)
                {
                    return (isConnected);
                }

                // WISPr login credentials are only submitted over HTTPS
                if (isGet == false && !IsHttpsUrl(url))
                {
                    Console.WriteLine("[WISPrFlow] - LoginURL is not HTTPS, credentials not sent: {0}", url);
                    return (isConnected);
                }

                //Set call options
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                // Redirects are not followed automatically, so 3xx replies reach the status check
                // below and this method follows their Location header itself.
                request.AllowAutoRedirect = false;
                request.Accept = "*/*";
                request.Headers["Accept-Encoding"] = "identity";
                request.UserAgent = WSHeaderInfo.SharedInstance.Platform;
                request.Headers["Cache-Control"] = "no-cache";
                // Each hop is a separate request, so the 20-second limit applies per hop and not
                // to the whole login.
                request.Timeout = 20000; // 20 seconds
                if (isGet == true)
                {
                    request.Method = "GET";
                }
                else
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    // The user name is Domain + "/" + Username, percent-encoded, so domain "d" and
                    // user "u" give "UserName=d%2Fu"; the password is encoded the same way, so
                    // characters such as & and = cannot break the form.
                    var postString = "UserName=" + Uri.EscapeDataString(WiFiUser.Domain + "/" + WiFiUser.Username);
                    postString += "&Password=" + Uri.EscapeDataString(WiFiUser.Password);
                    using (var streamWriter = new StreamWriter(await request.GetRequestStreamAsync()))
                    {
                        string json = postString;

                        streamWriter.Write(json);
                        streamWriter.Flush();
                    }
                }
                // Send Request
                var resp = (HttpWebResponse)await request.GetResponseAsync();
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    string responseContent = reader.ReadToEnd();
                    Console.WriteLine("[WISPrFlow] - ResponseContent: {0}", responseContent);
                    Console.WriteLine("[WISPrFlow] - ResponseStatusCode: {0}", resp.StatusCode);


                    // && binds tighter than ||, so this accepts any status from 300 (Ambiguous) to
                    // 307 (TemporaryRedirect), or 200; any other status leaves isConnected false.
                    if ((int)resp.StatusCode >= (int)HttpStatusCode.Ambiguous &&
                        (int)resp.StatusCode <= (int)HttpStatusCode.TemporaryRedirect || (int)resp.StatusCode == (int)HttpStatusCode.OK)
                    {


                        // Workaround
                        // Some captive portal solutions doesn't follow wispr standard
                        // and can't be identified through returned headers but
                        //  can be guessed by content

                        if (responseContent.Contains("WISPAccessGatewayParam"))
                        {
                            var msgType = GetMessageType(responseContent);
                            var resCode = GetResponseCode(responseContent);
                            // Both tags must parse to non-negative numbers; a missing tag gives -1
                            // and skips the whole WISPr branch, so the call returns false.
                            if (msgType >= 0 && resCode >= 0)
                            {
                                Console.WriteLine("[WISPrFlow] - Message Type: {0}", msgType);
                                Console.WriteLine("[WISPrFlow] - Response Code: {0}", resCode);
                                // Message type 100 carries the URLs for the first step; they are
                                // stored in fields so that later hops, which parse different
                                // replies, can still reach AbortLoginURL.
                                if (msgType == 100)
                                {
                                    // Intermediate code using HTTP redirection. Doesn’t require
                                    // user input or local server.
                                    LoginURL = GetTagValueAsString(responseContent, "LoginURL");
                                    AbortLoginURL = GetTagValueAsString(responseContent, "AbortLoginURL");

                                    // Response code 0 posts the credentials to LoginURL; any other
                                    // code follows AbortLoginURL with a GET; if the needed URL is
                                    // missing, control falls through and false is returned.
                                    if (resCode == 0)
                                    {
                                        if (LoginURL != null)
                                        {
                                            Console.WriteLine("[WISPrFlow] - Calling LoginURL: {0}", LoginURL);
                                            return await SendWISPrRequest(LoginURL, WiFiUser, false);
                                        }
                                    }
                                    else
                                    {
                                        if (AbortLoginURL != null)
                                        {
                                            Console.WriteLine("[WISPrFlow] - Calling AbortLoginURL: {0}", AbortLoginURL);
                                            return await SendWISPrRequest(AbortLoginURL, WiFiUser, true);
                                        }
                                    }
                                }
                                else if (msgType == 110)
                                {
                                    // Response code 200 means wait Delay seconds and then retry:
                                    // GET NextURL if it is given, otherwise the same url again; a
                                    // missing Delay tag yields -1 and skips the wait.
                                    if (resCode == 200)
                                    {
                                        var delay = GetTagValueAsInt(responseContent, "Delay");
                                        String NextURL = GetTagValueAsString(responseContent, "NextURL");
                                        if (delay > 0)
                                        {
                                            await WaitDelay(delay);
                                        }
                                        if (NextURL != null)
                                        {
                                            return await SendWISPrRequest(NextURL, WiFiUser, true);
                                        }
                                        else
                                        {
                                            // This repeats the current url as a GET, even when the
                                            // current hop was a credentials POST.
                                            return await SendWISPrRequest(url, WiFiUser, true);
                                        }
                                    }
                                    else
                                    {
                                        //  Captive Portal service could not be reached.
                                        // Client User Agent should resend the Login docu-
                                        // ment to the AAA
                                        // if failed => WISPAbortLoginReply

                                        if (AbortLoginURL != null)
                                        {
                                            // Relies on an AbortLoginURL saved from an earlier
                                            // type-100 reply; because the field lives on the
                                            // instance, it may still hold the value from a
                                            // previous login.
                                            Console.WriteLine("[WISPrFlow] - Calling AbortLoginURL: {0}", AbortLoginURL);
                                            return await SendWISPrRequest(AbortLoginURL, WiFiUser, true);
                                        }
                                    }
                                }
                                else if (msgType == 120 || msgType == 140)
                                {
                                    // Code 50 marks success and stores the reply's LogoffURL in
                                    // the field; 201 polls LoginResultsURL with a GET; any other
                                    // code aborts when an AbortLoginURL is known.
                                    if (resCode == 50)
                                    {
                                        // Login Succeded
                                        Console.WriteLine("[WISPrFlow] - Login Succeded");
                                        // Update logoffURL
                                        LogoffURL = GetTagValueAsString(responseContent, "LogoffURL");
                                        // This is the only place isConnected becomes true;
                                        // execution then leaves the branches and returns it.
                                        isConnected = true;
                                    }
                                    else if (resCode == 201)
                                    {
                                        // Connection in Progress
                                        LoginResultsURL = GetTagValueAsString(responseContent, "LoginResultsURL");
                                        if (LoginResultsURL != null)
                                        {
                                            Console.WriteLine("[WISPrFlow] - Calling LoginResultsURL: {0}", LoginResultsURL);
                                            return await SendWISPrRequest(LoginResultsURL, WiFiUser, true);
                                        }
                                    }
                                    else
                                    {
                                        // if failed => WISPAbortLoginReply
                                        if (AbortLoginURL != null)
                                        {
                                            Console.WriteLine("[WISPrFlow] - Calling AbortLoginURL: {0}", AbortLoginURL);
                                            return await SendWISPrRequest(AbortLoginURL, WiFiUser, true);
                                        }
                                    }
                                }
                                else if (msgType == 150)
                                {
                                    // A type-150 reply with code 50 follows its LogoffURL with a
                                    // GET; a type-130 reply reached that way is only logged and
                                    // the hop returns false.
                                    if (resCode == 50)
                                    {
                                        // The captive portal notifies the client that the log-off process is in progress
                                        LogoffURL = GetTagValueAsString(responseContent, "LogoffURL");
                                        if (LogoffURL != null)
                                        {
                                            Console.WriteLine("[WISPrFlow] - Calling LogoffURL: {0}", LogoffURL);
                                            return await SendWISPrRequest(LogoffURL, WiFiUser, true);
                                        }
                                    }
                                }
                                else if (msgType == 130)
                                {
                                    // The Captive Portal has responded to the Client User Agent’s request to log off.
                                    Console.WriteLine("[WISPrFlow] - Called LogoffURL");
                                }
                            }
                        }
                        else
                        {
                            // standard completion
                            if (resp.Headers["Location"] != null)
                            {
                                // Without WISPr XML the hop just follows the Location header with
                                // a GET, so a chain of plain redirects is walked until a page
                                // carries WISPr data or has no Location.
                                Console.WriteLine("[RunLoginWiFi] - RedirectTo: {0}", resp.Headers["Location"]);
                                return await SendWISPrRequest(resp.Headers["Location"], WiFiUser, true);
                            }
                        }
                    }
                }
                // Reached when no branch recursed; the value is true only after the success branch
                // above.
                return (isConnected);
            }

            catch (WebException e)
            {
                // Timeouts arrive as a WebException with status Timeout and are logged separately;
                // every exception ends this hop with false.
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    Console.WriteLine("CALL TIMEOUT");
                }
                Console.WriteLine("Exception: " + e.Message);
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                return false;
            }
        }


    }
}
