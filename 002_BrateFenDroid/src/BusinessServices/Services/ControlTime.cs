/*
 * Fetches a time result from WSTime through one lazily created shared instance and turns it into a
 * Response whose Error flag is set whenever no usable value came back. Callers get the instance
 * from SharedInstance, then await RetrieveTime.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;

namespace BrateFen.Services
{
    public class ControlTime
    {
        private WSTime ws;
        private static ControlTime instance;
        private ControlTime()
        {
            ws = new WSTime();
        }

        public static ControlTime SharedInstance
        {
            get
            {
                // The instance is built on first access and reused afterwards.
                if (instance == null)
                {
                    instance = new ControlTime();
                }
                return instance;
            }
        }

        public async Task<Response<TimeResponse>> RetrieveTime()
        {
            // If the service returns null, this default is kept, so Value is null and Error is set
            // below.
            Response<TimeResponse> response = new Response<TimeResponse> { Error = false, Value = null };

            try
            {
                Response<TimeResponse> wsRes = await ws.RetrievePullmanList();

                if (wsRes != null)
                {
                    response = wsRes;
                }
                // This also flags a non-null service response whose Value is null, even if that
                // response had Error false.
                if (response.Value == null)
                {
                    response.Error = true;
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so callers only see Error set to true.
                Console.WriteLine("Error while trying to retrieve TimeResponse: {0}", e.Message);
                response.Error = true;
            }
            return response;
        }
    }
}
