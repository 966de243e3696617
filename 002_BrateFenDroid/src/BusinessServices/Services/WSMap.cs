/*
 * Fetches the map-image list for one airport terminal with a GET request and turns failures into
 * Response objects through WebService helpers.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services
{
	public class WSMap : WebService
	{
		private const string RESOURCE_MAP = "/map/{0}/{1}/{2}";

        public WSMap() : base()
        {
        }

        /// <summary>
        /// Language comes in as an argument rather than from the header, so the path matches the
        /// caller's cache key; ("en", "MXP", "T1") requests /map/en/MXP/T1.
        /// </summary>
        public async Task<Response<MapsImgResponse>> RetrieveMaps(string lang, string airport, string terminal)
		{
			string json;

			try
			{
				string query = string.Format(RESOURCE_MAP, lang, airport, terminal);
                json = await callAsyncGet(query, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<MapsImgResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<MapsImgResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<MapsImgResponse>(ex);
			}

			return parseJsonResponse<MapsImgResponse>(json);

		}
	}
}
