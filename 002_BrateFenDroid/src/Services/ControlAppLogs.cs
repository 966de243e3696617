/*
 * Sends an application log entry to the backend through one lazily created controller that owns a
 * single AppLogsWS client. SaveLog turns every outcome into a bool and writes each case to the
 * console. It returns true only when the web-service response has no error flag. It returns false
 * when the service reports an error or any exception is thrown.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services
{
    
    public class AppLogsController
    {
        private static AppLogsController instance;
        private AppLogsWS ws = null;

        private AppLogsController()
        {
            ws = new AppLogsWS();
        }

        public static AppLogsController SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppLogsController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Exceptions from the client are caught and their stack trace is printed, so callers only
        /// ever get true or false and never need a try block around this call.
        /// </summary>
        public async Task<bool> SaveLog(AppLog log)
        {
            bool response = false;

            try
            {
                Response<GenericResponse> res = await ws.saveLog(log);
                if (res.Error)
                {
                    Console.WriteLine("[AppLogsController] - Error while saving AppLog {0}", res.MessageError);                    
                }
                else
                {
                    response = true;
                    Console.WriteLine("[AppLogsController] - Save AppLog request properly sent");                    
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[AppLogsController] - Error while saving AppLog \n {0}", e.StackTrace);
            }

            return response;
        }
    }
}
