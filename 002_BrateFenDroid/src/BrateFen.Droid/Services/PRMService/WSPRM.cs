/*
 * Wraps the PRM endpoints of the backend. Three POST calls (booking, recall, gate appointment)
 * send a serialized request, and three GET calls fetch at-airport, access-point and sala-amica
 * data. Every path comes from a template whose first placeholder is the header language and whose
 * second is the header airport. Each method builds its path, awaits the inherited call helper
 * inside a try, and turns connectivity errors, timeouts and any other exception into an error
 * Response of its own type; otherwise it parses the returned JSON. None of the methods throws for
 * those three kinds of failure, so callers inspect the returned Response.
 */
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Utils;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.PRMService
{
    /*
    * ██╗    ██╗███████╗██████╗ ███████╗███████╗██████╗ ██╗   ██╗██╗ ██████╗███████╗███████╗
    * ██║    ██║██╔════╝██╔══██╗██╔════╝██╔════╝██╔══██╗██║   ██║██║██╔════╝██╔════╝██╔════╝
    * ██║ █╗ ██║█████╗  ██████╔╝███████╗█████╗  ██████╔╝██║   ██║██║██║     █████╗  ███████╗
    * ██║███╗██║██╔══╝  ██╔══██╗╚════██║██╔══╝  ██╔══██╗╚██╗ ██╔╝██║██║     ██╔══╝  ╚════██║
    * ╚███╔███╔╝███████╗██████╔╝███████║███████╗██║  ██║ ╚████╔╝ ██║╚██████╗███████╗███████║
    *  ╚══╝╚══╝ ╚══════╝╚═════╝ ╚══════╝╚══════╝╚═╝  ╚═╝  ╚═══╝  ╚═╝ ╚═════╝╚══════╝╚══════╝
    *                                                                                       
    */

    /**
    * @brief Web Service for PRM - Persone a Ridotta Mobilità
    **/
    public class PRMWS : WebService
    {
        /// <summary>
        /// Templates take the language first and the airport second: language "en" and airport
        /// "XYZ" turn this one into "/en/XYZ/prm/access-point".
        /// </summary>
        private const string ACCESS_POINT_ENDPOINT = @"/{0}/{1}/prm/access-point";
        private const string SALA_AMICA_ENDPOINT = @"/{0}/{1}/prm/sala-amica";
        private const string AT_AIRPORT_ENDPOINT = @"/{0}/{1}/prm/at-airport";
        private const string BOOKING = @"/{0}/{1}/prm/booking";
        private const string GATE_APPOINTMENT = @"/{0}/{1}/prm/gate-appointment";
        private const string RECALL = @"/{0}/{1}/prm/recall";

        /// <summary>
        /// Serializes the booking request as the JSON body, posts it, and reads the reply as a
        /// GenericResponse.
        /// </summary>
        public async Task<Response<GenericResponse>> SendPRMBooking(PRMBookingRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                string query = string.Format(BOOKING, infoHeader.Language, infoHeader.Airport);
                // POST with the trailing arguments 30 and 1, the same values used by the recall
                // and gate-appointment calls in this class.
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 30, 1);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<GenericResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<GenericResponse>(re);
            }
            catch (Exception e)
            {
                return manageException<GenericResponse>(e);
            }
            // Parsing runs outside the try, so anything it throws reaches the caller without being
            // converted.
            Response<GenericResponse> u = parseJsonResponse<GenericResponse>(resp);
            return u;
        }

        /// <summary>
        /// Same flow as SendPRMBooking, but it posts a recall request to the recall path.
        /// </summary>
        public async Task<Response<GenericResponse>> SendPRMRecall(PRMRecallRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                string query = string.Format(RECALL, infoHeader.Language, infoHeader.Airport);
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 30, 1);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<GenericResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<GenericResponse>(re);
            }
            catch (Exception e)
            {

                return manageException<GenericResponse>(e);
            }
            Response<GenericResponse> u = parseJsonResponse<GenericResponse>(resp);
            return u;
        }

        /// <summary>
        /// Unlike the other two POSTs, the reply is parsed into PRMGateAppointmentResponse rather
        /// than GenericResponse, so the caller gets typed appointment data.
        /// </summary>
        public async Task<Response<PRMGateAppointmentResponse>> SendPRMGateAppointment(PRMGateAppointmentRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                string query = string.Format(GATE_APPOINTMENT, infoHeader.Language, infoHeader.Airport);
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 30, 1);
            }
            catch (ConnectivityException ce)
            {
                // The generic helpers build error responses of the method's own return type, so
                // failures still arrive as Response<PRMGateAppointmentResponse>.
                return manageConnectivityResponse<PRMGateAppointmentResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<PRMGateAppointmentResponse>(re);
            }
            catch (Exception e)
            {
                return manageException<PRMGateAppointmentResponse>(e);
            }
            Response<PRMGateAppointmentResponse> u = parseJsonResponse<PRMGateAppointmentResponse>(resp);
            return u;
        }

        /// <summary>
        /// GET with no body: the language and airport in the path are its only inputs, so the
        /// result depends entirely on the current header info.
        /// </summary>
        public async Task<Response<PRMAtAirport>> RetrievePRMAtAirport()
        {
            string resp;
            try
            {
                string query = string.Format(AT_AIRPORT_ENDPOINT, infoHeader.Language, infoHeader.Airport);
                // GET calls in this class pass 0 as the second argument, while the POST calls pass
                // 30 and 1.
                resp = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<PRMAtAirport>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<PRMAtAirport>(re);
            }
            catch (Exception e)
            {
                return manageException<PRMAtAirport>(e);
            }
            Response<PRMAtAirport> u = parseJsonResponse<PRMAtAirport>(resp);
            return u;
        }

        /// <summary>
        /// Same GET flow as RetrievePRMAtAirport, with the reply parsed into PRMAccessPoint.
        /// </summary>
        public async Task<Response<PRMAccessPoint>> RetrievePRMAccessPoint()
        {
            string resp;
            try
            {
                string query = string.Format(ACCESS_POINT_ENDPOINT, infoHeader.Language, infoHeader.Airport);
                resp = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<PRMAccessPoint>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<PRMAccessPoint>(re);
            }
            catch (Exception e)
            {
                return manageException<PRMAccessPoint>(e);
            }
            Response<PRMAccessPoint> u = parseJsonResponse<PRMAccessPoint>(resp);
            return u;
        }

        /// <summary>
        /// Same GET flow again, with the reply parsed into PRMSalaAmica.
        /// </summary>
        public async Task<Response<PRMSalaAmica>> RetrievePRMSalaAmica()
        {
            string resp;
            try
            {
                string query = string.Format(SALA_AMICA_ENDPOINT, infoHeader.Language, infoHeader.Airport);
                resp = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<PRMSalaAmica>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<PRMSalaAmica>(re);
            }
            catch (Exception e)
            {
                return manageException<PRMSalaAmica>(e);
            }
            Response<PRMSalaAmica> u = parseJsonResponse<PRMSalaAmica>(resp);
            return u;
        }
    }
}
