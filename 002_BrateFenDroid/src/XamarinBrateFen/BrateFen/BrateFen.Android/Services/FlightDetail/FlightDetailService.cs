/*
 * Keeps a saved list of flight details in one shared instance. The list is loaded once from the
 * cache manager under a fixed key. Flights whose estimate time has passed are pruned from it, and
 * the list is written back whenever a flight is stored or deleted. Each entry records when it was
 * stored, which lets the most recently stored flight be picked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.FlightDetailService
{
    public class FlightDetailService
    {
        public List<FlightDetailModel> Flights;
        private static readonly string KEY = "FlightDetailServiceKey";

        private static FlightDetailService instance;

        //IMPLEMENTAÇÃO DO SINGLETON NA LINGUAGEM C#
        public static async Task<FlightDetailService> SharedInstance()
        {
            if (instance == null)
            {
                FlightDetailService _instance = new FlightDetailService();
                // The empty list is passed as the default for the cached lookup under KEY.
                _instance.Flights = await CacheManager.SharedInstance.Get(KEY, new List<FlightDetailModel>());
                instance = _instance;

                instance.ClearOldFlights();
            }
            // Runs on every call, so flights whose estimate passes while the app is open drop out
            // of memory; the pruned list is only persisted by the next Save in StoreFlight or
            // DeleteStoredFlight.
            instance.ClearOldFlights();
            return instance;
        }

        private void ClearOldFlights()
        {
            List<FlightDetailModel> currentList = new List<FlightDetailModel>();
            foreach(FlightDetailModel m in this.Flights)
            {
                // Estimate must match "yyyy-MM-dd HH:mm" with a 24-hour clock or ParseExact
                // throws; an entry whose estimate equals or precedes now is dropped.
                if(DateTime.ParseExact(m.Flight.Estimate, "yyyy-MM-dd HH:mm", null) > DateTime.Now)
                {
                    currentList.Add(m);
                }
            }
            this.Flights = currentList;
        }

        public async Task StoreFlight(FlightDetail detail)
        {
            FlightDetailModel detailModel = new FlightDetailModel(detail);
            this.Flights.Add(detailModel);
            await CacheManager.SharedInstance.Save(KEY, this.Flights);
        }

        public async Task DeleteStoredFlight(FlightDetail detail)
        {
            FlightDetailModel deletableFlight = null;
            foreach(FlightDetailModel flight in this.Flights)
            {
                // The loop keeps overwriting, so when several entries share a code only the last
                // one is removed.
                if (flight.Flight.FlightCode == detail.FlightCode)
                    deletableFlight = flight;
            }

            if (deletableFlight != null)
            {
                this.Flights.Remove(deletableFlight);
                await CacheManager.SharedInstance.Save(KEY, this.Flights);
            }
        }

        public FlightDetail GetLastFlightDetail()
        {
            if (this.Flights.Count == 0)
                return null;

            FlightDetailModel flightModel = this.Flights[0];

            this.Flights.ForEach(model =>
            {
                // The strict comparison keeps the earlier entry on ties: entries stored at 10:00,
                // 12:00 and 12:00 give the first 12:00 entry.
                if (model.StoredDate > flightModel.StoredDate)
                {
                    flightModel = model;
                }
            });

            return flightModel.Flight;
        }
    }

    public class FlightDetailModel
    {
        public DateTime StoredDate;
        public FlightDetail Flight;

        public FlightDetailModel(FlightDetail detail)
        {
            StoredDate = DateTime.Now;
            Flight = detail;
        }
    }
}
