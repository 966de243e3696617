/*
 * Wraps the PRM web service calls behind one lazily created controller and turns each raw service
 * response into a Response the app can show directly. The three send methods check the request
 * first. They then map known service error codes to resource strings and collapse other failures
 * into one generic message. Thrown exceptions become error responses instead of propagating. The
 * three retrieve methods read through the cache manager, keyed by the current language and
 * airport. They fall back to persistent cache entries when the service fails, and save fresh
 * results with a one-day expiry.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Utils;
using AppResources;

namespace BrateFen.Services.PRMService
{
    public class PRMController
    {
        /// <summary>
        /// Single service client created in the private constructor and reused by every call made
        /// through the shared instance.
        /// </summary>
        PRMWS ws;

        private PRMController()
        {
            ws = new PRMWS();
        }

        private static PRMController instance;

        /// <summary>
        /// With the constructor private, this property is the only way to get a controller; the
        /// first read creates it and later reads return the same object.
        /// </summary>
        public static PRMController SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PRMController();
                }
                return instance;
            }
        }

		/// <summary>
		/// Sends a recall request. FileId and MobilePhone must both be non-empty, or an error
		/// response is returned without calling the service. On success the result has Error false
		/// and the service value. Every failure path gives Error true, a resource message and a
		/// code.
		/// </summary>
		public async Task<Response<GenericResponse>> PRMRecallService(PRMRecallRequest r) 
        {
            if (r == null)
            {
                // A null request gives the same message and code "000" as the missing-field check
                // below, so the two cases look identical to the caller.
                return new Response<GenericResponse>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUIRED_FIELDS,
                    CodeError = "000",
                    Value = null,
                };
            }

            if (string.IsNullOrEmpty(r.FileId) || string.IsNullOrEmpty(r.MobilePhone))
            {
                return new Response<GenericResponse>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUIRED_FIELDS,
                    CodeError = "000",
                    Value = null,
                };
            }

            // Filled in only on the success path or replaced in the catch block; every early
            // return builds its own object instead.
            Response<GenericResponse> response = new Response<GenericResponse>();
            try
            {
                // Any exception inside this try block, including one from awaiting the service
                // call, ends in the catch below.
                Response<GenericResponse> wsRes = await ws.SendPRMRecall(r);
                // The error flag is checked before Value, so a response carrying both an error
                // flag and a value is still treated as a failure.
                if (wsRes.Error)
                {
                    // A null or empty code skips the whole table and falls through to the generic
                    // message after it.
                    if (!string.IsNullOrEmpty(wsRes.CodeError))
                    {
                        // Each known code is compared exactly and returned with its own message,
                        // keeping the service's code so the caller can still branch on it.
                        if (wsRes.CodeError.Equals("9202"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9202,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9204"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9204,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        // Here 9110 gets its own PRM message, whereas PRMBookService maps the same
                        // code to REQUEST_ALREADY_SENT.
                        if (wsRes.CodeError.Equals("9110"))
                        { 
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9110,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9201"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9201,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9203"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9203,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9205"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9205,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9206"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9206,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9207"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9207,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9208"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9208,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9209"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9209,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9210"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9210,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9211"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9211,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9212"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9212,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9213"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9213,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9214"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9214,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        // Checked only after the exact codes, so a code such as "9001" gets the
                        // required-fields message, while an unlisted code such as "9215" passes
                        // every check.
                        if (wsRes.CodeError.StartsWith("90"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
                                MessageError = Strings.ERR_REQUIRED_FIELDS,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                    }

                    // Errors with no code or an unlisted code end here with code "000" and the
                    // generic gate message, so the service's own code is not passed on.
                    return new Response<GenericResponse>
                    {
                        Error = true,
                        CodeError = "000",
                        MessageError = Strings.PRM_GATE_ERROR_REQ,
                        Value = null,
                    };
                }

                // A success with no value returns Error false but still sets the generic message
                // and leaves Value null, so callers must check Value as well as Error.
                if (wsRes.Value == null)
                {
                    return new Response<GenericResponse>
                    {
                        Error = false,
                        CodeError = "000",
                        MessageError = Strings.PRM_GATE_ERROR_REQ,
                        Value = null,
                    };
                }

                // Only reached when the service reported no error and returned a value; CodeError
                // and MessageError keep their defaults.
                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                // Only the exception message is written to the console, not the stack trace.
                Console.WriteLine("Error while sending PRM book action: {0}", e.Message);
                // The exception becomes an error response, so callers get a Response object rather
                // than an exception for failures inside the try block.
                response = new Response<GenericResponse>
                {
                    Error = true,
                    CodeError = "000",
                    MessageError = Strings.PRM_GATE_ERROR_REQ,
                    Value = null,
                };
            }

            return response;
        }

        /// <summary>
        /// Sends a gate appointment request. When the caller left DeviceToken or Platform empty,
        /// they are filled from the stored push token preference and the shared header info. The
        /// request object is changed in place, so the caller sees the filled values afterwards.
        /// </summary>
        public async Task<Response<PRMGateAppointmentResponse>> PRMGateAppointmentService(PRMGateAppointmentRequest r) 
        {
            if (r == null)
            {
                return new Response<PRMGateAppointmentResponse>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUIRED_FIELDS,
                    CodeError = "000",
                    Value = null,
                };
            }

            if (string.IsNullOrEmpty(r.DeviceToken))
            {
                // The token is filled before validation, so a stored token satisfies the check
                // below; if the lookup yields null or empty, validation fails with the
                // required-fields message.
                r.DeviceToken = NewPreferences.GetPreference("PushDeviceToken", default(string));
            }

            if (string.IsNullOrEmpty(r.Platform))
            {
                // Platform is not part of the validation below, so whatever the header info holds
                // is sent as is.
                r.Platform = WSHeaderInfo.SharedInstance.Platform;
            }

            // All three fields are checked after defaulting, so a missing FileId or MobilePhone
            // still fails even when a token was found.
            if (string.IsNullOrEmpty(r.FileId) || string.IsNullOrEmpty(r.MobilePhone) || string.IsNullOrEmpty(r.DeviceToken))
            {
                return new Response<PRMGateAppointmentResponse>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUIRED_FIELDS,
                    CodeError = "000",
                    Value = null,
                };
            }

            Response<PRMGateAppointmentResponse> response = new Response<PRMGateAppointmentResponse>();
            try
            {
                Response<PRMGateAppointmentResponse> wsRes = await ws.SendPRMGateAppointment(r);
                // Uses the same code table and order as PRMRecallService, with results typed as
                // PRMGateAppointmentResponse.
                if (wsRes.Error)
                {
                    if (!string.IsNullOrEmpty(wsRes.CodeError))
                    {
                        // The table returns on the first match, and since every branch returns,
                        // the order of the exact checks does not change the result.
                        if (wsRes.CodeError.Equals("9202"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9202,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9204"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9204,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9110"))
                        { 
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9110,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9201"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9201,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9203"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9203,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9205"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9205,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9206"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9206,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9207"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9207,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9208"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9208,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9209"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9209,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9210"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9210,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9211"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9211,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9212"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9212,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9213"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9213,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        if (wsRes.CodeError.Equals("9214"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9214,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }

                        // Reached only for codes not matched exactly above; for example, "9050"
                        // gets the required-fields message with its code kept.
                        if (wsRes.CodeError.StartsWith("90"))
                        {
                            return new Response<PRMGateAppointmentResponse>
                            {
                                Error = true,
                                MessageError = Strings.ERR_REQUIRED_FIELDS,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                    }

                    // Errors that are unlisted or have no code end here with code "000" and the
                    // generic gate message.
                    return new Response<PRMGateAppointmentResponse>
                    {
                        Error = true,
                        CodeError = "000",
                        MessageError = Strings.PRM_GATE_ERROR_REQ,
                        Value = null,
                    };
                }

                // As in the recall method, a missing value still reports Error false with the
                // generic message and a null Value.
                if (wsRes.Value == null)
                {
                    return new Response<PRMGateAppointmentResponse>
                    {
                        Error = false,
                        CodeError = "000",
                        MessageError = Strings.PRM_GATE_ERROR_REQ,
                        Value = null,
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                // Logs the exception message and turns the failure into the generic gate error
                // with code "000".
                Console.WriteLine("Error while sending PRM book action: {0}", e.Message);
                response = new Response<PRMGateAppointmentResponse>
                {
                    Error = true,
                    CodeError = "000",
                    MessageError = Strings.PRM_GATE_ERROR_REQ,
                    Value = null,
                };
            }

            return response;
        }

        /// <summary>
        /// Sends a booking request. Unlike the other send methods, it only checks that the request
        /// is not null and leaves all field checks to the service. Its generic failures use
        /// PRM_BOOK_ERROR instead of the gate message.
        /// </summary>
        public async Task<Response<GenericResponse>> PRMBookService(PRMBookingRequest r) 
        {
            if (r == null)
            {
                // Only a null request is rejected locally; empty fields go to the service and come
                // back through the code table below.
                return new Response<GenericResponse>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUIRED_FIELDS,
                    CodeError = "000",
                    Value = null,
                };
            }

            Response<GenericResponse> response = new Response<GenericResponse>();
            try
            {
                Response<GenericResponse> wsRes = await ws.SendPRMBooking(r);
                if (wsRes.Error)
                {
                    if (!string.IsNullOrEmpty(wsRes.CodeError))
                    {
                        // A shorter else-if table: 9202, 9204 and 9205 get their own messages, any
                        // code starting with 90 gets the required-fields message, and 9110 gets
                        // the already-sent message.
                        if (wsRes.CodeError.Equals("9202"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
								MessageError = Strings.PRM_ERR_9202,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                        else if(wsRes.CodeError.Equals("9204"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
                                MessageError = Strings.PRM_ERR_9204,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                        else if (wsRes.CodeError.Equals("9205"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
                                MessageError = Strings.PRM_ERR_9205,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                        else if (wsRes.CodeError.StartsWith("90"))
                        {
                            return new Response<GenericResponse>
                            {
                                Error = true,
                                MessageError = Strings.ERR_REQUIRED_FIELDS,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                        else if (wsRes.CodeError.Equals("9110"))
                        {
                            // "9110" does not start with "90", so the prefix branch above never
                            // catches it first.
                            return new Response<GenericResponse>
                            {
                                Error = true,
                                MessageError = Strings.REQUEST_ALREADY_SENT,
                                CodeError = wsRes.CodeError,
                                Value = null,
                            };
                        }
                    }

                    // Other codes, including ones the recall and appointment methods map such as
                    // 9201, end here with code "000" and the booking message.
                    return new Response<GenericResponse>
                    {
                        Error = true,
                        CodeError = "000",
                        MessageError = Strings.PRM_BOOK_ERROR,
                        Value = null,
                    };
                }

                // Same success-with-no-value shape as the other send methods, but using the
                // booking message.
                if (wsRes.Value == null)
                {
                    return new Response<GenericResponse>
                    {
                        Error = false,
                        CodeError = "000",
                        MessageError = Strings.PRM_BOOK_ERROR,
                        Value = null,
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                // Exceptions from the service call become the generic booking error with code
                // "000".
                Console.WriteLine("Error while sending PRM book action: {0}", e.Message);
                response = new Response<GenericResponse>
                {
                    Error = true,
                    CodeError = "000",
                    MessageError = Strings.PRM_BOOK_ERROR,
                    Value = null,
                };
            }

            return response;
        }

		/// <summary>
		/// Returns the PRM at-airport content for the current language and airport. It tries the
		/// cache first, then the service, and then a persistent cache entry.
		/// </summary>
		public async Task<Response<PRMAtAirport>> RetrievePRMAtAirport()
		{
			// Used only on the fresh-fetch path; every cache and failure path returns its own
			// object.
			Response<PRMAtAirport> response = new Response<PRMAtAirport>();

			//Modify cache key before request if your request is dependant of aditional headers like language/selected airport
			string key = string.Format("PRMAtAirport_{0}_{1}", WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);
            
			//Validate if cache have unexpired information, return it!
			PRMAtAirport CachedObj = await CacheManager.SharedInstance.Get<PRMAtAirport>(key);
			// The key depends on language and airport: with Language "en" and Airport "A1" it is
			// "PRMAtAirport_en_A1", so switching either reads a different entry.
			if (CachedObj != null)
			{
				// A cache hit returns at once without calling the service and leaves CodeError and
				// MessageError unset.
				return new Response<PRMAtAirport> { Error = false, Value = CachedObj };
			}

			try
			{
				Response<PRMAtAirport> wsRes = await ws.RetrievePRMAtAirport();
				// When the persistent lookup finds a value, the failure is hidden from the caller:
				// Error is false and the service's code is not copied.
				if (wsRes.Error)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAtAirport>(key);
					if (CachedObj != null)
					{
						return new Response<PRMAtAirport> { Error = false, Value = CachedObj };
					}

					// Only this failure path passes on the service's CodeError; the null-value and
					// exception paths leave it unset.
					return new Response<PRMAtAirport> { Error = true, CodeError = wsRes.CodeError, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				// Unlike the send methods, a missing value here counts as a failure and never as a
				// success.
				if (wsRes.Value == null)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAtAirport>(key);
					if (CachedObj != null)
					{
						return new Response<PRMAtAirport> { Error = false, Value = CachedObj };
					}

					return new Response<PRMAtAirport> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				response.Error = false;
				response.Value = wsRes.Value;

				// Fresh results are saved with an expiry one day from now; the save is not
				// awaited, so the response can return before the write finishes.
				CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddDays(1));

			}
			catch (Exception e)
			{
				// The same log text is used by all three retrieve methods, so the method name is
				// not in the log.
				Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);

				//Try to retrieve cache even if it is expired if there is a connectivity problem
				CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAtAirport>(key);
				// An exception also falls back to the persistent entry, so the last saved content
				// can still be shown when the service cannot be reached.
				if (CachedObj != null)
				{
					return new Response<PRMAtAirport> { Error = false, Value = CachedObj };
				}

				return new Response<PRMAtAirport> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
			}

			// Reached only after a fresh value was fetched and handed to the cache.
			return response;
		}

		/// <summary>
		/// Same read-through flow as RetrievePRMAtAirport for access point data. Its own key prefix
		/// keeps the two from ever sharing an entry.
		/// </summary>
		public async Task<Response<PRMAccessPoint>> RetrievePRMAccessPoint()
		{
			Response<PRMAccessPoint> response = new Response<PRMAccessPoint>();

			//Modify cache key before request if your request is dependant of aditional headers like language/selected airport
			string key = string.Format("PRMAccessPoint_{0}_{1}", WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

			//Validate if cache have unexpired information, return it!
			PRMAccessPoint CachedObj = await CacheManager.SharedInstance.Get<PRMAccessPoint>(key);
			// A hit for the current language and airport returns immediately with Error false.
			if (CachedObj != null)
			{
				return new Response<PRMAccessPoint> { Error = false, Value = CachedObj };
			}

			try
			{
				Response<PRMAccessPoint> wsRes = await ws.RetrievePRMAccessPoint();
				// Service errors try the persistent entry first and forward the service code only
				// when nothing is stored.
				if (wsRes.Error)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAccessPoint>(key);
					if (CachedObj != null)
					{
						return new Response<PRMAccessPoint> { Error = false, Value = CachedObj };
					}

					return new Response<PRMAccessPoint> { Error = true, CodeError = wsRes.CodeError, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				// A missing value is treated as a failure and gets the same fallback as a service
				// error.
				if (wsRes.Value == null)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAccessPoint>(key);
					if (CachedObj != null)
					{
						return new Response<PRMAccessPoint> { Error = false, Value = CachedObj };
					}

					return new Response<PRMAccessPoint> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				response.Error = false;
				response.Value = wsRes.Value;

				// Saved with a one-day expiry under the same key used for both lookups above.
				CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddDays(1));

			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);

				//Try to retrieve cache even if it is expired if there is a connectivity problem
				CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMAccessPoint>(key);
				// When the service call throws, a stored value is still returned as a success.
				if (CachedObj != null)
				{
					return new Response<PRMAccessPoint> { Error = false, Value = CachedObj };
				}

				return new Response<PRMAccessPoint> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
			}

			return response;
		}

		/// <summary>
		/// Same flow again for PRMSalaAmica data under the PRMSalaAmica_ key prefix, with the
		/// current language and airport in the key.
		/// </summary>
		public async Task<Response<PRMSalaAmica>> RetrievePRMSalaAmica()
		{
			Response<PRMSalaAmica> response = new Response<PRMSalaAmica>();

			//Modify cache key before request if your request is dependant of aditional headers like language/selected airport
			string key = string.Format("PRMSalaAmica_{0}_{1}", WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

			//Validate if cache have unexpired information, return it!
			PRMSalaAmica CachedObj = await CacheManager.SharedInstance.Get<PRMSalaAmica>(key);
			// A cached entry ends the call here without any service request.
			if (CachedObj != null)
			{
				return new Response<PRMSalaAmica> { Error = false, Value = CachedObj };
			}

			try
			{
				Response<PRMSalaAmica> wsRes = await ws.RetrievePRMSalaAmica();
				// The persistent lookup on error can serve data saved for this language and
				// airport on an earlier day.
				if (wsRes.Error)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMSalaAmica>(key);
					if (CachedObj != null)
					{
						return new Response<PRMSalaAmica> { Error = false, Value = CachedObj };
					}

					return new Response<PRMSalaAmica> { Error = true, CodeError = wsRes.CodeError, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				// A null value is a failure here and falls back to the persistent entry like an
				// error.
				if (wsRes.Value == null)
				{
					//Try to retrieve cache even if it is expired if there is a connectivity problem
					CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMSalaAmica>(key);
					if (CachedObj != null)
					{
						return new Response<PRMSalaAmica> { Error = false, Value = CachedObj };
					}

					return new Response<PRMSalaAmica> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
				}

				response.Error = false;
				response.Value = wsRes.Value;

                // Only fresh, non-null values are cached, so failures never overwrite a stored
                // entry.
                CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddDays(1));

			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);

				//Try to retrieve cache even if it is expired if there is a connectivity problem
				CachedObj = await CacheManager.SharedInstance.GetPersistent<PRMSalaAmica>(key);
				// An exception falls back to the persistent entry and reports success when one
				// exists.
				if (CachedObj != null)
				{
					return new Response<PRMSalaAmica> { Error = false, Value = CachedObj };
				}

				// With no stored entry, the caller gets ERR_REQUEST with no code.
				return new Response<PRMSalaAmica> { Error = true, MessageError = Strings.ERR_REQUEST, Value = null };
			}

			return response;
		}
    }
}
