/*
 * Static helpers that keep the PRM gate appointment request, its response and a recall request in
 * CacheManager.SharedInstance under three fixed string keys. Request and response saves expire 30
 * minutes after the appointment time parsed from appSchedule, or at the current time when
 * appSchedule is null or empty. Saving a response first deletes any cached recall request. Saving
 * a recall request reads the cached response and uses its Schedule as the expiry, so a response
 * must be cached before SaveRecallRequest is called.
 */
using System;
using BrateFen.Models.PRM;
using System.Threading.Tasks;

namespace BrateFen.Utils.PRM
{
    public class PRMGateAppointmentManager
    {
        public static async Task<PRMGateAppointmentResponse> GetGateAppointmentResponse()
        {
            var response = await CacheManager.SharedInstance.Get<PRMGateAppointmentResponse>("PRM_APP_GATE_RESP_CACHE_ID", null);
            return response;
        }

        public static async Task SaveGateAppointmentRequest(PRMGateAppointmentRequest request, string appSchedule)
        {
            // Without a schedule the expiry is simply now; with "yyyy-MM-dd HH:mm" text for a
            // 14:00 appointment, the expiry becomes 14:30 that day.
            var expiration = DateTime.Now;
            if (!String.IsNullOrEmpty(appSchedule))
            {
                expiration = SharedUtils.StringToDate(appSchedule, "yyyy-MM-dd HH:mm");
                expiration = expiration.AddMinutes(30);
            }

            await CacheManager.SharedInstance.Save<PRMGateAppointmentRequest>("PRM_APP_GATE_REQ_CACHE_ID", request, expiration);
        }

        public static async Task SaveGateAppointmentResponse(PRMGateAppointmentResponse resp, string appSchedule)
        {
            // Any recall cached for an earlier response is dropped before the new response is
            // stored.
            await DeleteRecallRequest();

            var expiration = DateTime.Now;
            if (!String.IsNullOrEmpty(appSchedule))
            {
                expiration = SharedUtils.StringToDate(appSchedule, "yyyy-MM-dd HH:mm");
                expiration = expiration.AddMinutes(30);
            }
            // Stored under the same key GetGateAppointmentResponse reads, replacing the previous
            // response.
            await CacheManager.SharedInstance.Save<PRMGateAppointmentResponse>("PRM_APP_GATE_RESP_CACHE_ID", resp, expiration);
        }

        /* Recall Request Caching */
        public static async Task<PRMRecallRequest> GetRecallRequest()
        {
            return await CacheManager.SharedInstance.Get<PRMRecallRequest>("PRM_APP_GATE_RECALL_CACHE_ID", null);
        }

        public static async Task SaveRecallRequest(PRMRecallRequest req)
        {
            // A response must already be cached, since its Schedule is read with no null check.
            var resp = await PRMGateAppointmentManager.GetGateAppointmentResponse();
            // The recall expires at the appointment time itself, without the 30-minute margin the
            // request and response get.
            await CacheManager.SharedInstance.Save<PRMRecallRequest>("PRM_APP_GATE_RECALL_CACHE_ID", req, SharedUtils.StringToDate(resp.Schedule, "yyyy-MM-dd HH:mm"));
        }

        private static async Task DeleteRecallRequest()
        {
            await CacheManager.SharedInstance.Delete<PRMRecallRequest>("PRM_APP_GATE_RECALL_CACHE_ID");
        }

        public static async Task<PRMGateAppointmentRequest> GetGateAppointmentRequest()
        {
            return await CacheManager.SharedInstance.Get<PRMGateAppointmentRequest>("PRM_APP_GATE_REQ_CACHE_ID", null);
        }
    }
}
