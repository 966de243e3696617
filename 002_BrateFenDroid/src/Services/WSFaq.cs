/*
 * Retrieves the FAQs for a category with a GET on a path built from the header language, the
 * airport and the category. The whole reply is parsed as a FaqResponse. Base-class helpers turn
 * exceptions into error responses instead of throwing them.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;

namespace BrateFen.Services
{
    public class WSFaq : WebService
    {
        private const string RESOURCE_FAQ = "/{0}/{1}/faq/{2}";

        public WSFaq() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        public async Task<Response<FaqResponse>> retrieveFaqs(string category)
        {
            // Language and airport are read from the shared header info at call time; for example
            // "en", airport "X" and "general" give "/en/X/faq/general".
            string path = string.Format(RESOURCE_FAQ, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport, category);

            string json;
            try
            {
                json = await callAsyncGet(path);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<FaqResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<FaqResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<FaqResponse>(ex);
            }

            return parseJsonResponse<FaqResponse>(json);
        }

    }
}
