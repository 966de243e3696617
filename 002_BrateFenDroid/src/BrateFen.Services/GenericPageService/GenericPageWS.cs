/*
 * Fetches a content page by name, either in the header language or in a language the caller names.
 * Both methods fill the same path template with a language, the header airport and the page name,
 * then await a GET through the WebService base. Connectivity errors, timeouts and any other
 * exception become an error Response via the base helpers; otherwise the body is parsed as JSON
 * into a GenericPage response.
 */
using System;
using BrateFen.Exceptions;
using BrateFen.Models;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services.GenericPageService
{
    public class GenericPageWS : WebService
    {
        /// <summary>
        /// Example: language "en", airport "ABC" and page "faq" give "page/en/ABC/faq"; unlike the
        /// other templates in these services, this one has no leading slash.
        /// </summary>
        const string RESOURCE_PAGE = "page/{0}/{1}/{2}";

        public GenericPageWS() : base(0) { }

        public async System.Threading.Tasks.Task<Response<GenericPage>> GetPage(string page)
        {  
            string resp;

            try
            {
                String query = String.Format(RESOURCE_PAGE, infoHeader.Language, infoHeader.Airport, page);
                resp = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
            
                return manageConnectivityResponse<GenericPage>(ce);
            }
            catch (RequestTimedOutException re)
            {
            
                return manageRequestTimedOutResponse<GenericPage>(re);
            }
            catch (Exception ex)
            {
                return manageException<GenericPage>(ex);
            }
                
            var parsedResp = parseJsonResponse<GenericPage>(resp, null);

            return parsedResp;
        }


        public async System.Threading.Tasks.Task<Response<GenericPage>> GetPageWithLang(string page, string lang)
        {
            string resp;

            try
            {
                // This differs from GetPage only in the language segment; the airport still comes
                // from the header.
                String query = String.Format(RESOURCE_PAGE, lang, infoHeader.Airport, page);
                resp = await callAsyncGet(query, 0);



            }
            catch (ConnectivityException ce)
            {
            
                return manageConnectivityResponse<GenericPage>(ce);
            }
            catch (RequestTimedOutException re)
            {
            
                return manageRequestTimedOutResponse<GenericPage>(re);
            }
            catch (Exception ex)
            {
                return manageException<GenericPage>(ex);
            }
                
            var parsedResp = parseJsonResponse<GenericPage>(resp, null);

            return parsedResp;
        }
    }
}
