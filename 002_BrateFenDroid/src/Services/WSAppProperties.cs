/*
 * Reads named app property lists from the retrieve-app-properties resource. The language is the
 * path segment and the property name is fixed in the query string: mail.type in one method,
 * mail.area in the other. Both send a GET, turn connectivity, timeout and other exceptions into
 * error responses, and parse the reply with "properties" passed to the parser.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;

namespace BrateFen.Services
{
    public class WSAppProperties : WebService
    {
        /// <summary>
        /// With lang "en", the mail type path becomes "/retrieve-app-properties/en?name=mail.type".
        /// </summary>
        private const string RESOURCE_MAIL_TYPE = "/retrieve-app-properties/{0}?name=mail.type";
        private const string RESOURCE_MAIL_AREA = "/retrieve-app-properties/{0}?name=mail.area";

        public WSAppProperties() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        /// <summary>
        /// The catch order matters: the specific exception types must come before catch
        /// (Exception), which C# would otherwise reject as unreachable clauses.
        /// </summary>
        public async Task<Response<List<AppProperties>>> retrieveMailTypes(string lang)
        {
            string path = string.Format(RESOURCE_MAIL_TYPE, lang);

            string json;
            try
            {
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<AppProperties>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<AppProperties>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<AppProperties>>(ex);
            }

            // Passes "properties" to the parser, unlike the FAQ client, which parses the reply
            // without a second argument.
            return parseJsonResponse<List<AppProperties>>(json, "properties");
        }

        /// <summary>
        /// Identical to retrieveMailTypes except for the fixed mail.area name in the query.
        /// </summary>
        public async Task<Response<List<AppProperties>>> retrieveMailAreas(string lang)
        {
            string path = string.Format(RESOURCE_MAIL_AREA, lang);

            string json;
            try
            {
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<AppProperties>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<AppProperties>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<AppProperties>>(ex);
            }

            return parseJsonResponse<List<AppProperties>>(json, "properties");
        }

    }
}
