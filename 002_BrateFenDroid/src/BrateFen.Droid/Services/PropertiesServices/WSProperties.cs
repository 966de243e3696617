/*
 * Fetches property and consent lists with HTTP GETs through the WebService base class. Each method
 * builds a path, awaits callAsyncGet and turns connectivity, timeout and other exceptions into
 * error Responses through base-class helpers. It then parses the JSON reply, reading the list
 * under a named node. The country, prefix and subject queries take the language as a parameter.
 * The consent paths read it from infoHeader.
 */
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrateFen.Services.PropertiesServices
{
	public class WSProperties : WebService
	{
		/// <summary>
		/// Shared resource for countries, prefixes and subjects; the matching query string is
		/// appended to it.
		/// </summary>
		private const string RESOURCE_PROPERTIES = "/retrieve-properties";
		/// <summary>
		/// {0} receives the language, so "en" gives
		/// "/retrieve-properties?section=IDP&amp;name=idp.nazione&amp;lang=en".
		/// </summary>
		private const string QUERY_COUNTRIES = "?section=IDP&name=idp.nazione&lang={0}";
		private const string QUERY_PREFIXES = "?section=IDP&name=idp.intprefix&lang={0}";
		private const string QUERY_SUBJECTS = "?section=RECLAMI&name=reclami.oggetto&lang={0}";
		/// <summary>
		/// Here the language fills a path segment rather than a query parameter, e.g.
		/// "/en/retrieve-consents?name=idp.consensi".
		/// </summary>
		private const string RESOURCE_CONSENTS = "/{0}/retrieve-consents?name=idp.consensi";
        private const string RESOURCE_CONSENTS_VMP = "/{0}/retrieve-consents?name=idp.consensi.vmp";

		public WSProperties() : base() { }

        /// <summary>
        /// Returns the prefix list parsed from the "properties" node, or an error Response built by
        /// the base class when the call fails.
        /// </summary>
        public async Task<Response<List<Properties>>> retrievePrefixes(string lang)
        {
            string path = RESOURCE_PROPERTIES + string.Format(QUERY_PREFIXES, lang);
            string json;
            try
            {
                // The specific exception handlers must stay ahead of the general Exception
                // handler; C# rejects a catch that a more general earlier catch would already
                // cover.
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Properties>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Properties>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Properties>>(ex);
            }
            // Parsing sits outside the try, so anything it throws reaches the caller, where the
            // ControlProperties catch handles it.
            Response<List<Properties>> resp = parseJsonResponse<List<Properties>>(json, "properties");
            return resp;
        }

        /// <summary>
        /// Same flow as retrievePrefixes with the subjects query.
        /// </summary>
        public async Task<Response<List<Properties>>> retrieveSubjects(string lang)
        {
            string path = RESOURCE_PROPERTIES + string.Format(QUERY_SUBJECTS, lang);
            string json;
            try
            {
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Properties>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Properties>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Properties>>(ex);
            }
            Response<List<Properties>> resp = parseJsonResponse<List<Properties>>(json, "properties");
            return resp;
        }

		/// <summary>
		/// Same flow with the countries query, parsed into Country objects.
		/// </summary>
		public async Task<Response<List<Country>>> getCountries(string lang)
		{
			string path = RESOURCE_PROPERTIES + string.Format(QUERY_COUNTRIES, lang);
			string json;
			try
			{
				json = await callAsyncGet(path);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<List<Country>>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<List<Country>>(re);
			}
			catch (Exception ex)
			{
				return manageException<List<Country>>(ex);
			}
			Response<List<Country>> resp = parseJsonResponse<List<Country>>(json, "properties");
			return resp;
		}

		/// <summary>
		/// Consents are read from the "consents" node instead of "properties".
		/// </summary>
		public async Task<Response<List<Consent>>> getConsents()
		{
			// The language comes from infoHeader at call time rather than from a parameter.
			string path = string.Format(RESOURCE_CONSENTS, infoHeader.Language);
			string json;
			try
			{
				json = await callAsyncGet(path);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<List<Consent>>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<List<Consent>>(re);
			}
			catch (Exception ex)
			{
				return manageException<List<Consent>>(ex);
			}
			Response<List<Consent>> resp = parseJsonResponse<List<Consent>>(json, "consents");
			return resp;
		}

        /// <summary>
        /// Same as getConsents but against the VMP consents resource.
        /// </summary>
        public async Task<Response<List<Consent>>> getConsentsVMP()
        {
            string path = string.Format(RESOURCE_CONSENTS_VMP, infoHeader.Language);
            string json;
            try
            {
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Consent>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Consent>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Consent>>(ex);
            }
            Response<List<Consent>> resp = parseJsonResponse<List<Consent>>(json, "consents");
            return resp;
        }
	}
}
