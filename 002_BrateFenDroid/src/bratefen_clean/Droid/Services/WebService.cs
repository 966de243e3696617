/*
 * Sends the app's HTTP requests to one of several backend base addresses and turns the outcome
 * into Response<T> values or typed exceptions. The constructor fixes EndPoint from an environment
 * number. callAsync checks connectivity, rebuilds the common headers from
 * SharedUtils.GetHeaderInfo, sends the request with RestSharp, retries transport failures and
 * sorts the status code into a class. The GET and no-payload overloads both lead into callAsync.
 * Callers pass the returned body to parseJsonResponse and turn caught ConnectivityException,
 * RequestTimedOutException or other exceptions into responses through the manage* helpers. Error
 * maps short error code strings to localized texts from Strings.
 */
using System;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Net;
using Plugin.Connectivity;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using Newtonsoft.Json;
using BrateFen.Models;
using BrateFen.Utils;
using System.Collections.Generic;
using Org.Json;
using Android.Graphics;
using System.Net.Http;
using AppResources;


namespace BrateFen.Services
{
    
	/// <summary>
	/// Base class for service classes. Derived code calls the protected call and parse helpers, so
	/// the EndPoint and acceptedCode set in the constructor apply to callAsync and AsyncPOSTOld.
	/// AsyncPOST builds its own base address, and getImage uses the URL it is given.
	/// </summary>
	public class WebService
	{
        // PRODUZIONE
        protected const string ENDPOINT_GARLETRA_PROD = "https://services.airport-operator.example/ols-middleware";
		// PRE
        protected const string ENDPOINT_GARLETRA_PRE = "http://dev-services.airport-operator.example/ols-middleware";
        // DEV
        protected const string ENDPOINT_GARLETRA_DEV = "http://dev-services.airport-operator.example/ols-middleware";
        // TEST
        protected const string ENDPOINT_GARLETRA_LOCAL = "http://192.168.217.120:8080/ols-middleware";
        // NEW
        protected const string ENDPOINT_AFM_NEW = "http://10.1.92.158:8097/afm-publicapi";


        protected const string ENDPOINT_AFM_MPX_PRE = "http://pre.airport-one.example";
        protected const string ENDPOINT_AFM_LIN_PRE = "http://pre.airport-two.example";

        protected const string ENDPOINT_AFM_MPX_PROD = "https://www.airport-one.example";
        protected const string ENDPOINT_AFM_LIN_PROD = "https://www.airport-two.example";

        protected const string BASE_URL_INDOOR_REVIEW = "https://apidevextra.airport-operator.example/";

        protected WSHeaderInfo infoHeader;
        protected string systemVersion;
        protected string appVersion;
        protected string airportName;

        /// <summary>
        /// Environment number used when the constructor gets no argument; the switch below compares
        /// it with EnvironmentType values.
        /// </summary>
        private const int ENVIRONMENT = 0;

        private const string AUTHORIZATION_CODE = "YOUR_AUTHORIZATION_CODE";

        public string EndPoint;
        /// <summary>
        /// Default request timeout in seconds, used when callAsync receives a timeout of zero or
        /// less. It is converted to milliseconds for RestClient.
        /// </summary>
        private int TIME_OUT = 10;
        /// <summary>
        /// Retry limit for transport failures. With 3, one request can be sent up to four times
        /// (attempts 0 to 3).
        /// </summary>
        private const int MAX_RETRY = 3;
        /// <summary>
        /// HTTP statuses that IsSuccessful accepts. BadRequest is included, so a 400 body reaches
        /// the caller as content rather than as an exception.
        /// </summary>
        private List<HttpStatusCode> acceptedCode;

        /// <summary>
        /// Chooses the base address from environmentType. Any number not matched by a case falls to
        /// the default branch.
        /// </summary>
        public WebService(int environmentType = ENVIRONMENT)
        {
            // This snapshot of the header info is reloaded in callAsync before each request.
            infoHeader = SharedUtils.GetHeaderInfo();
            switch (environmentType)
            {
                case (int)EnvironmentType.PRODUZIONE:
                    EndPoint = ENDPOINT_GARLETRA_PROD;
                    break;

                case (int)EnvironmentType.DEV:
                    EndPoint = ENDPOINT_GARLETRA_DEV;
                    break;

                case (int)EnvironmentType.PRE:
                    EndPoint = ENDPOINT_GARLETRA_PRE;
                    break;

                case (int)EnvironmentType.LOCAL:
                    EndPoint = ENDPOINT_GARLETRA_LOCAL;
                    break;

                case (int)EnvironmentType.MPX_PRE:
                    EndPoint = ENDPOINT_AFM_MPX_PRE;
                    break;

                case (int)EnvironmentType.LIN_PRE:
                    EndPoint = ENDPOINT_AFM_LIN_PRE;
                    break;

                case (int)EnvironmentType.MPX_PROD:
                    EndPoint = ENDPOINT_AFM_MPX_PROD;
                    break;

                case (int)EnvironmentType.LIN_PROD:
                    EndPoint = ENDPOINT_AFM_LIN_PROD;
                    break;

                case (int)EnvironmentType.INDOOR_REVIEW:
                    EndPoint = BASE_URL_INDOOR_REVIEW;
                    break;

                // Unmatched environment numbers use the AFM public API base.
                default:
                    EndPoint = ENDPOINT_AFM_NEW;
                    break;
            }
            // The address picked by the switch is passed through Constants.ServerAddress. Its
            // result, not the raw constant, becomes the EndPoint that requests go to.
            EndPoint = Constants.ServerAddress(EndPoint);

            // Statuses outside this list make callAsync throw an exception carrying the
            // status-class code.
            this.acceptedCode = new List<HttpStatusCode>
            {
                HttpStatusCode.OK,
                HttpStatusCode.BadRequest,
            };
        }

        /// <summary>
        /// No-payload overload. It forwards a null payload, so no body is attached, and starts at
        /// attempt 0 with MAX_RETRY as the limit.
        /// </summary>
        protected async Task<string> callAsync(string resource, DataFormat contentType, Method method, int timeout = 0, int maxRetry = MAX_RETRY, int attemptCount = 0)
        {
            try
            {
                String result = await this.callAsync(resource, null, contentType, method, timeout, MAX_RETRY, 0);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Main request path, and the order of steps matters. Connectivity is checked first, so
        /// offline calls fail fast. Transport errors are retried before any status is examined.
        /// Status checks come before JSON validation, so a 500 raises the 5xx code even when its
        /// body is valid JSON. On success the raw body string is returned.
        /// </summary>
        protected async Task<string> callAsync(string resource, string payload, DataFormat contentType, Method method, int timeout = 0, int maxRetry = MAX_RETRY, int attemptCount = 0)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                Console.WriteLine("Connectivity Error - resource: {0}, payload: {1}", resource, payload);
                throw new ConnectivityException(Error.getErrorMessage(Error.ERR_CONNECTIVITY));
            }

            // Reloaded on every call so the token and language headers follow the latest shared
            // state. For example, a token stored after login is sent with the next request.
            infoHeader = SharedUtils.GetHeaderInfo();

            RestClient client = new RestClient(EndPoint);
            // RestClient takes milliseconds: a timeout of 5 gives 5000, and a timeout of 0 gives
            // TIME_OUT * 1000 = 10000.
            client.Timeout = timeout > 0 ? timeout * 1000 : TIME_OUT * 1000;

            Console.WriteLine("[WS - {0}] - ATTEMPTS: {1}", resource, attemptCount);

            var request = new RestRequest(resource, method);

            // Every callAsync request carries these headers, filled from the header info loaded
            // above.
            request.AddHeader("authorization", AUTHORIZATION_CODE);
            request.AddHeader("platform", infoHeader.Platform);
            request.AddHeader("system-version", infoHeader.SystemVersion);
            request.AddHeader("app-version", infoHeader.AppVersion);
            request.AddHeader("airport", infoHeader.Airport);
            request.AddHeader("lang", infoHeader.Language);

            // The token header is added only when a token exists, and its value is masked in the
            // log.
            if (!String.IsNullOrEmpty(infoHeader.Token))
            {
                request.AddHeader("token", infoHeader.Token);
                Console.WriteLine("[WS - {0}] - Token: {1}", resource, "***");
            }

            if (!String.IsNullOrEmpty(payload))
            {
                Console.WriteLine("[WS - {0}] - Method ({1}) | Payload: {2}", resource, method.ToString(), payload);
                // The MIME type is built from the DataFormat name, so Json becomes
                // "application/json; charset=utf-8".
                request.AddParameter("application/" + contentType.ToString().ToLower() + "; charset=utf-8", payload, ParameterType.RequestBody);
                request.RequestFormat = contentType;
            }

            // Start and stop times only feed the elapsed-seconds log and do not affect the result.
            var start = DateTime.Now;
            Console.WriteLine("[WS - {0}] - Method ({1}) | START @ {2}", resource, method.ToString(), start.ToLongTimeString());

            var response = await client.ExecuteTaskAsync(request);

            var stop = DateTime.Now;
            Console.WriteLine("[WS - {0}] - Method ({1}) | FINISH @ {2}", resource, method.ToString(), stop.ToLongTimeString());

            var diffInSeconds = (stop - start).TotalSeconds;
            Console.WriteLine("[WS - {0}] - Response Time elapsed: {1}", resource, diffInSeconds.ToString());

            Console.WriteLine("[WS - {0}] - Response Status: {1}", resource, response.ResponseStatus);
            Console.WriteLine("[WS - {0}] - Response Content: {1}", resource, response.Content);


            // A non-null ErrorException means RestSharp could not complete the exchange. Only this
            // kind of failure is retried.
            if (response.ErrorException != null)
            {
                Console.WriteLine("[WS - {0}] - ERROR: {1}", resource, response.ErrorException.Message);

                if (attemptCount < maxRetry)
                {
                    Console.WriteLine("[WS - {0}] - Trying again...", resource);
                    // Calls itself with the same arguments and a higher attempt count. Starting at
                    // 0 with maxRetry 3, attempts 0, 1 and 2 each trigger one more call, and
                    // attempt 3 falls through to the throws below.
                    return await this.callAsync(resource, payload, contentType, method, timeout, maxRetry, ++attemptCount);
                }
                // Checked only after the retries run out. A timeout surfaces as
                // RequestTimedOutException, which callers can map with
                // manageRequestTimedOutResponse. Every other transport failure throws a plain
                // Exception.
                if (response.ResponseStatus == ResponseStatus.TimedOut)
                {
                    Console.WriteLine("Request TimedOut - resource: {0}, payload: {1}", resource, payload);
                    throw new RequestTimedOutException(response.ErrorException.Message);
                }

                Console.WriteLine("Request Error: {0} - resource: {1}, payload: {2}",response.ErrorMessage, resource, payload);                
                throw new Exception();

            }

            // Reached only when the exchange produced no ErrorException. Any status outside
            // acceptedCode, or an exchange that did not complete, is reported by its HTTP status
            // class.
            if (!this.IsSuccessful(response))
            {
                // Integer division keeps the hundreds digit: 302 gives 3, 404 gives 4 and 503
                // gives 5. A status of 0 gives 0, which maps to the generic code.
                int code = ((int)response.StatusCode) / 100;
                var errorMsg = "0000";
                switch (code)
                {
                    case 3:
                        errorMsg = Error.ERR_3XX;
                        break;
                    case 4:
                        errorMsg = Error.ERR_4XX;
                        break;
                    case 5:
                        errorMsg = Error.ERR_5XX;
                        break;
                    default:
                        errorMsg = Error.ERR_GENERIC;
                        break;
                }
                // The exception message is the short code (for example 4xx), not localized text.
                // Error.getErrorMessage turns such a code into text.
                throw new Exception(errorMsg);
            }


            // For Json requests, a body that is not JSON, or that is labelled with another media
            // type, is rejected even when its status was accepted.
            if (response == null || (contentType == DataFormat.Json && !IsValidJSON(response)))
            {
                throw new Exception("Json Format Exception");
            }

            return response.Content;
        }

        // Warning:: questa verifica controlla solo che la stringa sia un JSON, non prospetta qualsiasi errore dovuto alla media typed String.
        private static bool IsValidJSON(IRestResponse response)
        {
            // Keeps only the media type before any parameters, so "application/json;
            // charset=utf-8" gives "application/json". A missing ContentType gives an empty
            // string, which skips this test and leaves the decision to the parse below.
            var mediaType = (response.ContentType ?? "").Split(';')[0].Trim();
            if (mediaType.Length > 0 && !mediaType.Equals("application/json", StringComparison.OrdinalIgnoreCase))
                return false;

            try
            {
                // Any JSON value passes, including arrays and bare literals. Only
                // JsonReaderException is caught here.
                JToken token = JToken.Parse(response.Content);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Both conditions must hold. For example, 400 with Completed passes, 404 with Completed
        /// fails, and 200 with TimedOut fails.
        /// </summary>
        private bool IsSuccessful(IRestResponse response)
        {
            return this.acceptedCode.Contains(response.StatusCode) &&
                 response.ResponseStatus.Equals(ResponseStatus.Completed);
        }
        /// <summary>
        /// GET shortcut into callAsync. contentType defaults to Json, so the body must pass
        /// IsValidJSON unless another format is given.
        /// </summary>
        protected async Task<string> callAsyncGet(string resource, int timeout = 0, DataFormat contentType = DataFormat.Json)
        {
            try
            {
                String result = await this.callAsync(resource, null, contentType, Method.GET, timeout, MAX_RETRY, 0);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

       
        /// <summary>
        /// Posts bodyJSONData, URL-encoded, as the single form field value1 to the indoor review
        /// base. The status is only logged, and an empty string is returned whenever no exception
        /// escapes.
        /// </summary>
        protected async Task<string> AsyncPOST(string resource, string bodyJSONData)
        {

            try
            {
                HttpClient client = new HttpClient();
                // A slash is appended to the converted base so PostAsync resolves resource under
                // the base path instead of replacing its last segment.
                client.BaseAddress = new System.Uri(Constants.ServerAddress(BASE_URL_INDOOR_REVIEW) + "/");

                 var nvc = new List<KeyValuePair<string, string>>();
                nvc.Add(new KeyValuePair<string, string>("value1", bodyJSONData));

                // The content goes out as application/x-www-form-urlencoded, so JSON characters
                // such as braces and quotes are percent-encoded inside value1.
                var content = new FormUrlEncodedContent(nvc);

                HttpResponseMessage response = await client.PostAsync(resource, content);
                //Checking the response is successful or not which is sent using HttpClient  

                if (response.IsSuccessStatusCode)

                {
                    
                    System.Console.WriteLine("OK - RESPONSE AsyncPOST");
              
                }

                else{

                    System.Console.WriteLine("KO - RESPONSE AsyncPOST");

                }
                return "";

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }









        /// <summary>
        /// RestSharp variant that posts to EndPoint without retry or header setup. It sends the
        /// text value1= plus the data as a JSON body and returns the raw content. A transport
        /// timeout becomes RequestTimedOutException and other transport errors a plain Exception.
        /// HTTP statuses are not checked.
        /// </summary>
        protected async Task<string> AsyncPOSTOld(string resource, string bodyJSONData)
        {
           
            Method method = Method.POST;
            try
            {
                RestClient client = new RestClient(EndPoint);
                
                var request = new RestRequest(resource, method);
                System.Console.WriteLine(bodyJSONData);
                Parameter parameter = new Parameter("value1", bodyJSONData, ParameterType.RequestBody);

                string newstring = "\"value1\"=" + bodyJSONData;
                        
                        
                        
                request.AddHeader("Content-Type", "multipart/form-data");
                request.AddJsonBody(newstring);
                System.Console.WriteLine("{0} - REQUEST AsyncPOST: ", request);
                IRestResponse response = await client.ExecuteTaskAsync(request);
                System.Console.WriteLine("{0} - RESPONSE AsyncPOST: ", response.ToString());
                if (response.ErrorException != null)
                {
                    System.Console.WriteLine("[WS - {0}] - ERROR: {1}", resource, response.ErrorException.Message);
                    if (response.ResponseStatus == ResponseStatus.TimedOut)
                    {
                        System.Console.WriteLine("Request TimedOut - resource: {0}", resource);
                        throw new RequestTimedOutException(response.ErrorException.Message);
                    }
                    System.Console.WriteLine("Request Error: {0} - resource: {1}", response.ErrorMessage, resource);
                    throw new Exception();
                }
                System.Console.WriteLine("{0} - ERROR EXCEPTION IS NULL!", response.StatusCode.ToString());
                System.Console.WriteLine("{0} - ERROR EXCEPTION IS NULL!", resource);
                System.Console.WriteLine("{0} - Content: {1}", resource,response.Content);
                
                return response.Content;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns a body returned by callAsync into Response&lt;T&gt;. A top-level error object
        /// takes priority: its code and message are copied and Error is set. Otherwise the whole
        /// body, or only the property fieldName, is deserialized into Value. Any parsing failure is
        /// caught and gives the generic error instead of an exception.
        /// </summary>
        protected Response<T> parseJsonResponse<T>(string resp, string fieldName = null)
        {
            Response<T> v = new Response<T>();
            try
            {
                JObject jObject = JObject.Parse(resp);
                // If the error object lacks code or message, the null access throws and the catch
                // below reports the generic code.
                if (jObject["error"] != null)
                {
                    v.Error = true;
                    v.CodeError = jObject["error"]["code"].ToString();
                    v.MessageError = jObject["error"]["message"].ToString();
                }
                else
                {
                    if (String.IsNullOrWhiteSpace(fieldName))
                    {
                        v.Error = false;
                        v.Value = JsonConvert.DeserializeObject<T>(resp);
                    }
                    else
                    {
                        if (jObject[fieldName] != null)
                        {
                            // For a string T, the raw property text is wrapped in quotes so it
                            // deserializes as a JSON string, so a value abc becomes "abc". Other
                            // types are deserialized from the property's JSON text.
                            if (typeof(T).Equals(Type.GetType("System.String")))
                                v.Value = JsonConvert.DeserializeObject<T>("\"" + jObject[fieldName]?.ToString() + "\"");
                            else
                                v.Value = JsonConvert.DeserializeObject<T>(jObject[fieldName].ToString());
                            v.Error = false;
                        }
                        else
                        {
                            // A missing field counts as an error, with the generic code and its
                            // localized message.
                            v.Error = true;
                            v.CodeError = Error.ERR_GENERIC;
                            v.MessageError = Error.getErrorMessage(v.CodeError);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Parse errors, unexpected shapes and failed deserialization all end here with the
                // generic code.
                Console.WriteLine("[WS - parseJsonResponse] - Error while parsing response\n{0}", e.StackTrace);
                v.Error = true;
                v.CodeError = Error.ERR_GENERIC;
                v.MessageError = Error.getErrorMessage(v.CodeError);
            }
            return v;
        }

        /// <summary>
        /// Turns a connectivity failure into an error Response whose CodeError and MessageError
        /// both hold the localized text. parseJsonResponse, by contrast, stores the short code in
        /// CodeError.
        /// </summary>
        protected Response<T> manageConnectivityResponse<T>(ConnectivityException ce)
        {
            Console.WriteLine("WebService Connectivity Exception - {0}", ce.Message);

            Response<T> response = new Response<T>
            {
                Error = true,
                CodeError = Strings.ERR_CONNECTIVITY,
                MessageError = Strings.ERR_CONNECTIVITY
            };

            return response;
        }

        /// <summary>
        /// A timeout maps to the client error text in both fields.
        /// </summary>
        protected Response<T> manageRequestTimedOutResponse<T>(RequestTimedOutException re)
        {
            Console.WriteLine("WebService RequestTimedOut Exception - {0}", re.Message);

            Response<T> response = new Response<T>
            {
                Error = true,
                CodeError = Strings.ERR_CLIENT,
                MessageError = Strings.ERR_CLIENT
            };

            return response;
        }

        /// <summary>
        /// Fallback for any other exception: the generic text goes in both fields, and the
        /// exception message is only logged.
        /// </summary>
        protected Response<T> manageException<T>(Exception ex)
        {
            Console.WriteLine("WebService Exception - {0}", ex.Message);

            Response<T> response = new Response<T>
            {
                Error = true,
                CodeError = Strings.ERR_GENERIC,
                MessageError = Strings.ERR_GENERIC
            };

            return response;
        }

        /// <summary>
        /// Downloads raw bytes from an absolute URL. It does not use EndPoint, the common headers,
        /// the connectivity check or retries.
        /// </summary>
        public async Task<Response<byte[]>> getImage(string imgUrl)
        {
            // A null or empty URL returns an error Response with no code or message and makes no
            // network call.
            if (String.IsNullOrEmpty(imgUrl))
            {
                return new Response<byte[]>
                {
                    Error = true,
                    Value = null
                };
            }

            Response<byte[]> response = new Response<byte[]>();

            // Exceptions are sorted by type into error Responses, and the final catch takes every
            // other exception, so this method returns rather than throws.
            try
            {
                RestClient client = new RestClient(imgUrl);
                var request = new RestRequest(Method.GET);

                // DownloadData is synchronous, so it runs on a pool thread to keep the calling
                // thread free.
                byte[] byteImg = await Task.Run(() => client.DownloadData(request));

                // A null download is reported the same way as an empty URL.
                if (byteImg == null)
                {
                    return new Response<byte[]>
                    {
                        Error = true,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = byteImg;
            }
            catch (ConnectivityException ce)
            {
                return this.manageConnectivityResponse<byte[]>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return this.manageRequestTimedOutResponse<byte[]>(re);
            }
            catch (Exception ex)
            {
                return this.manageException<byte[]>(ex);
            }

            return response;
        }

        /// <summary>
        /// Reads the current connectivity state without making a request.
        /// </summary>
        protected bool GetConnectivityInfo()
        {
            return CrossConnectivity.Current.IsConnected;
        }

    }

    /// <summary>
    /// Short error codes used by callAsync and parseJsonResponse and accepted by getErrorMessage.
    /// The 3xx, 4xx and 5xx codes come from the HTTP status class.
    /// </summary>
    public static class Error
	{
		public const string ERR_GENERIC = "0000";
		public const string ERR_CONNECTIVITY = "ERR_CONNECTIVITY";

		public const string ERR_CLIENT = "ERR_NET_USER";
		public const string ERR_3XX = "3xx";
		public const string ERR_4XX = "4xx";
		public const string ERR_5XX = "5xx";

		public const string ERR_USER_MISSING = "1001";
		public const string ERR_PASSWORD_MISSING = "1002";
		public const string ERR_USER_NOT_FOUND = "1003";
		public const string ERR_USER_BLOCKED = "1004";
		public const string ERR_USER_NOT_ACTIVE = "1005";
		public const string ERR_WRONG_PASSWORD = "1006";
		public const string ERR_MISSING_FIRSTNAME = "1007";
		public const string ERR_MISSING_LASTNAME = "1008";
		public const string ERR_MISSING_GENDER = "1009";
		public const string ERR_MISSING_ZIPCODE = "1010";
		public const string ERR_MISSING_COUNTRY = "1011";
		public const string ERR_MISSING_EMAIL = "1012";
		public const string ERR_EMAIL_NOT_VALID = "1013";
		public const string ERR_MISSING_VERIFY_EMAIL = "1014";
		public const string ERR_VERIFY_EMAIL_NOT_VALID = "1015";
		public const string ERR_EMAIL_VERIFYEMAIL_NOT_MATCH = "1016";
		public const string ERR_MISSING_TELEPASS = "1017";
		public const string ERR_TELEPASS_NOT_VALID = "1018";
		public const string ERR_CARDVMP = "1019";

		public const string ERR_USER_REGISTERED = "1020";
		public const string ERR_PSW_VERIFYPSW_NOT_MATCH = "1021";
		public const string ERR_MISSING_USERFACEBOOK = "1022";
		public const string ERR_MISSING_FACEBOOKID = "1023";
		public const string ERR_FACEBOOKID_NOT_FOUND = "1024";
        public const string ERR_USER_NOT_FOUND_FB = "1025";

        /// <summary>
        /// Maps a code to its localized Strings text. ERR_GENERIC, null and any code not listed
        /// here all return the generic text.
        /// </summary>
        public static string getErrorMessage(string code)
		{
			switch (code)
			{
				case ERR_CONNECTIVITY:
					return Strings.ERR_CONNECTIVITY;
				case ERR_CLIENT:
					return Strings.ERR_CLIENT;
				case ERR_3XX:
					return Strings.ERR_3XX;
				case ERR_4XX:
					return Strings.ERR_4XX;
				case ERR_5XX:
					return Strings.ERR_5XX;
				case ERR_USER_MISSING:
					return Strings.ERR_USER_MISSING;
				case ERR_PASSWORD_MISSING:
					return Strings.ERR_PASSWORD_MISSING;
				case ERR_USER_NOT_FOUND:
					return Strings.ERR_USER_NOT_FOUND;
				case ERR_USER_BLOCKED:
					return Strings.ERR_USER_BLOCKED;
				case ERR_USER_NOT_ACTIVE:
					return Strings.ERR_USER_NOT_ACTIVE;
				case ERR_WRONG_PASSWORD:
					return Strings.ERR_WRONG_PASSWORD;
				case ERR_MISSING_FIRSTNAME:
					return Strings.ERR_MISSING_FIRSTNAME;
				case ERR_MISSING_LASTNAME:
					return Strings.ERR_MISSING_LASTNAME;
				case ERR_MISSING_GENDER:
					return Strings.ERR_MISSING_GENDER;
				case ERR_MISSING_ZIPCODE:
					return Strings.ERR_MISSING_ZIPCODE;
				case ERR_MISSING_COUNTRY:
					return Strings.ERR_MISSING_COUNTRY;
				case ERR_MISSING_EMAIL:
					return Strings.ERR_MISSING_EMAIL;
				case ERR_EMAIL_NOT_VALID:
					return Strings.ERR_EMAIL_NOT_VALID;
				case ERR_MISSING_VERIFY_EMAIL:
					return Strings.ERR_MISSING_VERIFY_EMAIL;
				case ERR_VERIFY_EMAIL_NOT_VALID:
					return Strings.ERR_VERIFY_EMAIL_NOT_VALID;
				case ERR_EMAIL_VERIFYEMAIL_NOT_MATCH:
					return Strings.ERR_EMAIL_VERIFYEMAIL_NOT_MATCH;
				case ERR_MISSING_TELEPASS:
					return Strings.ERR_MISSING_TELEPASS;
				case ERR_TELEPASS_NOT_VALID:
					return Strings.ERR_TELEPASS_NOT_VALID;
				case ERR_CARDVMP:
					return Strings.ERR_CARDVMP;
				case ERR_USER_REGISTERED:
					return Strings.ERR_USER_REGISTERED;
				case ERR_PSW_VERIFYPSW_NOT_MATCH:
					return Strings.ERR_PSW_VERIFYPSW_NOT_MATCH;
				case ERR_MISSING_USERFACEBOOK:
					return Strings.ERR_MISSING_USERFACEBOOK;
				case ERR_MISSING_FACEBOOKID:
					return Strings.ERR_MISSING_FACEBOOKID;
				case ERR_FACEBOOKID_NOT_FOUND:
					return Strings.ERR_FACEBOOKID_NOT_FOUND;
                case ERR_USER_NOT_FOUND_FB:
                    return Strings.ERR_USER_NOT_FOUND_FB;
				case ERR_GENERIC:
				default:
					return Strings.ERR_GENERIC;
			}
		}
	}
}
