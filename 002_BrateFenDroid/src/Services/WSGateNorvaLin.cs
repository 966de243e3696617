/*
 * Fetches the gate list for an airport from the service chosen by NORVALIN_SERVICE_TYPE and parses
 * the reply as GateNorvaLinResponse. Connectivity, timeout and other exceptions become error
 * responses.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services
{
    public class WSGateNorvaLin : WebService
    {
        public readonly string ENDPOINT_GATE_LIST = "/service/afm/api/v1/{0}/gate/list";

        public WSGateNorvaLin() : base(Constants.NORVALIN_SERVICE_TYPE) { }

        public async Task<Response<GateNorvaLinResponse>> RetrieveGatesList(string airportID)
        {
            // Only the exact string "MXP" selects MXP. Every other value, including null or "mxp",
            // becomes "LIN", for a path such as "/service/afm/api/v1/LIN/gate/list".
            string airportConstant = airportID == "MXP" ? "MXP" : "LIN";

            string json;
            try
            {
                string query = string.Format(ENDPOINT_GATE_LIST, airportConstant);
                json = await callAsyncGet(query);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<GateNorvaLinResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<GateNorvaLinResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<GateNorvaLinResponse>(ex);
            }

            return parseJsonResponse<GateNorvaLinResponse>(json);
        }
    }
}
