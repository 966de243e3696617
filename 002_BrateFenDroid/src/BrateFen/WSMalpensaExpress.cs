/*
 * Builds the timetable query from the language, the two stations, a date and the daily flag, and
 * turns the middleware's reply, or any failure, into a Response of MalpensaConnections.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Services;

namespace BrateFen
{
    // The Malpensa Express timetable on the middleware: the trains from a station to another from a time on.
    public class WSMalpensaExpress : WebService
    {
        /// <summary>
        /// The placeholders are, in order: language, departure station, arrival station, date, and
        /// daily flag.
        /// </summary>
        private const string RESOURCE_TRAINS = "malpensa-express/{0}?from={1}&to={2}&date={3}&daily={4}";

        public async Task<Response<MalpensaConnections>> RetrieveTrains(string from, string to, DateTime date, bool daily)
        {
            string resp;
            try
            {
                // A null station goes as an empty value. The date is written as year-month-day, a
                // T, then hours and minutes, and escaping turns its colon into %3A.
                string query = string.Format(RESOURCE_TRAINS, infoHeader.Language,
                                             Uri.EscapeDataString(from ?? ""),
                                             Uri.EscapeDataString(to ?? ""),
                                             Uri.EscapeDataString(date.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture)),
                                             daily ? "true" : "false");
                resp = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                // Each failure becomes an error response instead of an exception, and the two
                // specific catches must come before the general one.
                return manageConnectivityResponse<MalpensaConnections>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<MalpensaConnections>(re);
            }
            catch (Exception ex)
            {
                return manageException<MalpensaConnections>(ex);
            }

            // Parsing runs outside the try, so anything it throws reaches the caller.
            return parseJsonResponse<MalpensaConnections>(resp, null);
        }
    }
}
