/*
 * Serves content pages through one shared instance that puts CacheManager in front of
 * GenericPageWS. Each entry point rejects an empty page name, then builds a cache key from
 * language, airport, page and, for a logged-in user, the user id. It then asks the web service and
 * caches a good result for a day. A service error, an empty value or an exception falls back to
 * the persistent cache before an error Response is built. The two Async methods first check the
 * regular cache and pass the result to a callback, while RetrievePage returns a Task and answers
 * from the service or the persistent cache.
 */
using System;
using AppResources;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.GenericPageService
{
    public class ControlGenericPage
    {
		GenericPageWS ws;
        /// <summary>
        /// Created lazily by SharedInstance; with the private constructor, all callers share this
        /// instance and its single GenericPageWS.
        /// </summary>
        static ControlGenericPage instance = null;

		ControlGenericPage()
        {
        	ws = new GenericPageWS();
        }

        public static ControlGenericPage SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new ControlGenericPage();
				}

				return instance;
			}
		}

        /// <summary>
        /// The caller's lang goes both into the cache key and into the service call, so pages in
        /// different languages are cached apart. The callback is invoked once at the end with
        /// whatever response was built, and because the method is async void its caller cannot
        /// await it.
        /// </summary>
        public async void RetrievePageWithLangAsync(string page, string lang, Action<Response<GenericPage>> action)
        {
            Response<GenericPage> response = null;

            // A null or empty page name skips all cache and service work and goes straight to the
            // callback with an error.
            if (String.IsNullOrEmpty(page))
                response = (new Response<GenericPage>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = null
                });

            // In this method a response is assigned only while it is still null, so the first
            // outcome reached wins and later branches leave it untouched.
            if (response == null)
            {
                // Example: lang "en", airport "ABC" and page "faq" give "GP_en_ABC_faq". A
                // logged-in user with id "7" makes it "GP_en_ABC_faq_7", so logged-in users get
                // their own cache entries.
                var key = String.Format(
                      "GP_{0}_{1}_{2}",
                      lang,
                      WSHeaderInfo.SharedInstance.Airport,
                      page);
                if (SharedUtils.IsLoggedIn())
                {
                    key += "_" + SharedUtils.GetUserId();
                }

                //gets the cached page in case there is one.
                var CachedPage = await CacheManager.SharedInstance.Get<GenericPage>(key);
                // A hit returns the cached page as a success without contacting the service.
                if ((CachedPage != null))
                {
                    response = new Response<GenericPage>
                    {
                        Error = false,
                        Value = CachedPage
                    };
                }

                if (response == null)
                {
                    try
                    {
                        //goes looking for the page to the webservice.
                        var wsRes = await ws.GetPageWithLang(page, lang);
                        // On a service error, a persistent copy, if one exists, is reported as
                        // success; otherwise the error Response keeps the service's CodeError.
                        if (wsRes.Error)
                        {
                            //Get persistent in case webservice was unsuccessful.
                            CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                            if (CachedPage != null)
                            {
                                response = new Response<GenericPage>();
                                response.Error = false;
                                response.Value = CachedPage;
                            }

                            if (response == null)
                                response = new Response<GenericPage>
                                {
                                    Error = true,
                                    CodeError = wsRes.CodeError,
                                    MessageError = Strings.ERR_REQUEST,
                                    Value = null
                                };
                        }

                        // This also runs after the error branch and repeats the persistent lookup,
                        // but the response set there is kept. For a successful call with no value,
                        // it gives the same fallback without a CodeError.
                        if (wsRes.Value == null)
                        {
                            //Get persistent in case webservice was unsuccessful.
                            CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                            if (CachedPage != null)
                            {
                                response = new Response<GenericPage>();
                                response.Error = false;
                                response.Value = CachedPage;
                            }

                            if (response == null) 
                                response = new Response<GenericPage>
                                {
                                    Error = true,
                                    MessageError = Strings.ERR_REQUEST,
                                    Value = null
                                };
                        }

                        // Only a successful call that returned a value gets here with response
                        // still null; 1440 minutes keeps the page cached for 24 hours under the
                        // same key.
                        if (response == null)
                        {
                            response = new Response<GenericPage>();
                            response.Error = false;
                            response.Value = wsRes.Value;

                            CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddMinutes(1440));
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from the service call or from the persistent lookups above
                        // ends here; the resulting error Response carries no CodeError.
                        Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);
                        CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                        if (CachedPage != null)
                        {
                            response = new Response<GenericPage>();
                            response.Error = false;
                            response.Value = CachedPage;
                        }

                        if (response == null)
                            response = new Response<GenericPage>
                            {
                                Error = true,
                                MessageError = Strings.ERR_REQUEST,
                                Value = null
                            };
                    }
                }
            }

            action.Invoke(response);
        }

		/// <summary>
		/// Follows the same flow as RetrievePageWithLangAsync, but takes the language from the
		/// shared header info and calls GetPage, which fills the language from its own header.
		/// </summary>
		public async void RetrievePageAsync(string page, Action<Response<GenericPage>> action)
		{
			Response<GenericPage> response = null;

			if (String.IsNullOrEmpty(page))
				response = (new Response<GenericPage>
				{
					Error = true,
					MessageError = Strings.ERR_REQUEST,
					Value = null
				});

			if (response == null)
			{
				// The key has the same shape in all three entry points, so for a given language,
				// airport, page and user they read and write the same cache entries.
				var key = String.Format(
					  "GP_{0}_{1}_{2}", 
					  WSHeaderInfo.SharedInstance.Language, 
					  WSHeaderInfo.SharedInstance.Airport, 
					  page);
                if (SharedUtils.IsLoggedIn())
                {
                    key += "_" + SharedUtils.GetUserId();
                }

				//gets the cached page in case there is one.
				var CachedPage = await CacheManager.SharedInstance.Get<GenericPage>(key);
				if ((CachedPage != null))
				{
					response = new Response<GenericPage>
					{
						Error = false,
						Value = CachedPage
					};
				}

				if (response == null)
				{
					try
					{
						//goes looking for the page to the webservice.
						var wsRes = await ws.GetPage(page);
						// As above, a persistent copy turns a service error into a success.
						if (wsRes.Error)
						{
							//Get persistent in case webservice was unsuccessful.
							CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
							if (CachedPage != null)
							{
								response = new Response<GenericPage>();
								response.Error = false;
								response.Value = CachedPage;
							}

							if (response == null)
								response = new Response<GenericPage>
								{
									Error = true,
									CodeError = wsRes.CodeError,
									MessageError = Strings.ERR_REQUEST,
									Value = null
								};
						}

						// Because response is only set while null, this branch changes the outcome
						// only when the call succeeded without a value.
						if (wsRes.Value == null)
						{
							//Get persistent in case webservice was unsuccessful.
							CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
							if (CachedPage != null)
							{
								response = new Response<GenericPage>();
								response.Error = false;
								response.Value = CachedPage;
							}

							if (response == null)
								response = new Response<GenericPage>
								{
									Error = true,
									MessageError = Strings.ERR_REQUEST,
									Value = null
								};
						}

						if (response == null)
						{
							response = new Response<GenericPage>();
							response.Error = false;
							response.Value = wsRes.Value;

							// Cached for 24 hours under the key built above, where later Get
							// lookups for the same page find it.
							CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddMinutes(1440));
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);
						CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
						if (CachedPage != null)
						{
							response = new Response<GenericPage>();
							response.Error = false;
							response.Value = CachedPage;
						}

						if (response == null)
							response = new Response<GenericPage>
							{
								Error = true,
								MessageError = Strings.ERR_REQUEST,
								Value = null
							};
					}
				}
			}

			action.Invoke(response);
		}

        /// <summary>
        /// This awaitable variant returns its Response directly instead of through a callback.
        /// Every failure path returns early, so only a successful call with a value reaches the
        /// save and the final return.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<GenericPage>> RetrievePage(string page)
        {
            // A null or empty page name returns an error without touching the cache or the
            // service.
            if (String.IsNullOrEmpty(page))
            {
                return new Response<GenericPage>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = null
                };
            }

            // Filled only on the success path; every other path returns a new Response of its own.
            var response = new Response<GenericPage>();

			var key = String.Format(
                  "GP_{0}_{1}_{2}",
				  WSHeaderInfo.SharedInstance.Language,
                  WSHeaderInfo.SharedInstance.Airport,
                  page);
            if (SharedUtils.IsLoggedIn())
            {
                key += "_" + SharedUtils.GetUserId();
            }

            var CachedPage = await CacheManager.SharedInstance.Get<GenericPage>(key);

            try
            {
                //goes looking for the page to the webservice.
                var wsRes = await ws.GetPage(page);
                // A persistent copy, when one exists, is returned as a success in place of the
                // service error.
                if (wsRes.Error)
                {
                    //Get persistent in case webservice was unsuccessful.
                    CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                    if (CachedPage != null)
                    {
                        return new Response<GenericPage>
                        {
                            Error = false,
                            Value = CachedPage
                        };
                    }
                    return new Response<GenericPage>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = Strings.ERR_REQUEST,
                        Value = null
                    };
                    
                }

                // A success without a value gets the same fallback, but the error Response carries
                // no CodeError.
                if (wsRes.Value == null)
                {
                    //Get persistent in case webservice was unsuccessful.
                    CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                    if (CachedPage != null)
                    {
                        return new Response<GenericPage>
                        {
                            Error = false,
                            Value = CachedPage
                        };
                    }
                    return new Response<GenericPage>
                    {
                        Error = true,
                        MessageError = Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // Saved for 24 hours under the shared key, which the Get lookups in the callback
                // methods read.
                CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddMinutes(1440));
            }
            catch (Exception e)
            {
                // Exceptions from the call or from the persistent lookups end here and fall back
                // once more to the persistent cache.
                Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);
                CachedPage = await CacheManager.SharedInstance.GetPersistent<GenericPage>(key);
                if (CachedPage != null)
                {
                    return new Response<GenericPage>
                    {
                        Error = false,
                        Value = CachedPage
                    };
                }
                return new Response<GenericPage>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = null
                };
            }


            return response;
        }
    }
}
