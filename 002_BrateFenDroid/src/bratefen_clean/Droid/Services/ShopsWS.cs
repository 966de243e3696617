/*
 * Requests shop lists and shop details from a service whose endpoint is picked by airport. Both
 * methods build a path from the language in infoHeader, call callAsyncGet, and map connectivity,
 * timeout and general exceptions to error responses. The more specific exceptions are caught
 * first. A successful body is parsed as JSON into the typed response.
 */
using System;
using System.Threading.Tasks;
using AppResources;
using BrateFen.Exceptions;
using BrateFen.Models;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services
{
    public class ShopsWS : WebService
    {
        private const string RESOURCE_SHOPS_LIST_V2 = "/service/afm/api/v1/{0}/{1}/{2}/list"; // 0 lang | 1 airport | 2 category

        // 0 lang | 1 shops ID
        private const string RESOURCE_SHOPS_DETAILS_V2 = "service/afm/api/v1/{0}/{1}";


        public ShopsWS()
            : base((int)EnvironmentType.PRODUZIONE)
        {
            // The endpoint is fixed once here from the airport held in infoHeader after the base
            // constructor runs; a later change of airport does not move an existing instance.
            EndPoint = Constants.ServerAddress(infoHeader.Airport == "LIN" ? ENDPOINT_AFM_LIN_PROD : ENDPOINT_AFM_MPX_PROD);
        }




        public async Task<Response<ShopsListResponse>> RetrieveShopsList(string category, int type = -1, string name = null, bool vmp = false)
        {
            String json;
            try
            {
                string query = string.Format(RESOURCE_SHOPS_LIST_V2, this.infoHeader.Language,
                    this.infoHeader.Airport, category);

                // A length of 1 means only "?" is present. This is used to decide whether a "&"
                // separator is needed before the next parameter.
                string queryString = "?";

                // With the default of -1, type is left out of the query; 0 and above are sent.
                if (type > -1)
                {
                    queryString += "type=" + type.ToString();
                }
                if (!String.IsNullOrEmpty(name))
                {
                    if (queryString.Length > 1)
                    {
                        queryString += "&";
                    }
                    queryString += "name=" + name;
                }
                // A false vmp is never sent. Example: type 2, no name and vmp true give
                // "?type=2&vmp=True".
                if (vmp)
                {
                    if (queryString.Length > 1)
                    {
                        queryString += "&";
                    }
                    queryString += String.Format("vmp={0}", vmp);
                }

                // The query string is attached only when at least one parameter was added, so the
                // path never ends in a bare "?".
                if (queryString.Length > 1)
                {
                    query += queryString;
                }
                json = await this.callAsyncGet(query);
            }
            catch (ConnectivityException ce)
            {
                return this.manageConnectivityResponse<ShopsListResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return this.manageRequestTimedOutResponse<ShopsListResponse>(re);
            }
            catch (Exception ex)
            {
                return this.manageException<ShopsListResponse>(ex);
            }
            return this.parseJsonResponse<ShopsListResponse>(json);
        }






        public async Task<Response<ShopsDetailsResponse>> RetrieveShopsDetails(string id)
        {
            String json;
            try
            {
                // Example: language "en" and id "42" give "service/afm/api/v1/en/42".
                string query = string.Format(RESOURCE_SHOPS_DETAILS_V2, this.infoHeader.Language,id);
                json = await this.callAsyncGet(query);
            }
            catch (ConnectivityException ce)
            {
                return this.manageConnectivityResponse<ShopsDetailsResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return this.manageRequestTimedOutResponse<ShopsDetailsResponse>(re);
            }
            catch (Exception ex)
            {
                return this.manageException<ShopsDetailsResponse>(ex);
            }
            return this.parseJsonResponse<ShopsDetailsResponse>(json);
        }

    }
}
