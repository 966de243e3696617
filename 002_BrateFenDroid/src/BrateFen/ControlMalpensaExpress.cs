using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Models;

namespace BrateFen
{
    public class ControlMalpensaExpress
    {
        // The trip planner's trains go to the airport.
        public const string MALPENSA_AIRPORT_STATION = "Malpensa Aeroporto T1";

        private static ControlMalpensaExpress instance;
        private WSMalpensaExpress wsMalpensaExpress = new WSMalpensaExpress();

        public static ControlMalpensaExpress SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlMalpensaExpress();
                }
                return instance;
            }
        }

        // The airport's station of a terminal ("T1", "T2"); Terminal 1's when the terminal is not known.
        public static string AirportStation(string terminal)
        {
            return "T2".Equals(terminal) ? "Malpensa Aeroporto T2" : MALPENSA_AIRPORT_STATION;
        }

        // The next trains from a station to the airport (the terminal's station), from the given time.
        public Task<Response<MalpensaConnections>> GetTrains(string from, DateTime date, string terminal = null)
        {
            return GetTrains(from, AirportStation(terminal), date);
        }

        // The next trains between two stations, from the given time.
        public async Task<Response<MalpensaConnections>> GetTrains(string from, string to, DateTime date)
        {
            return CheckConnections(await wsMalpensaExpress.RetrieveTrains(from, to, date, false));
        }

        // The day's remaining trains between two stations after the given time ("show more").
        public async Task<Response<MalpensaConnections>> GetDailyTrains(string from, string to, DateTime date)
        {
            return CheckConnections(await wsMalpensaExpress.RetrieveTrains(from, to, date, true));
        }

        private Response<MalpensaConnections> CheckConnections(Response<MalpensaConnections> response)
        {
            if (response != null && !response.Error && response.Value != null && response.Value.Connections == null)
            {
                response.Value.Connections = new List<Connection>();
            }
            return response;
        }
    }
}
