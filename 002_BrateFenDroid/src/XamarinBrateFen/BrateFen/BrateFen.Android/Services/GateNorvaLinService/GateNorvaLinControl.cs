/*
 * Maps a gate within an airport to a numeric id. It reads the airport's gate list from the web
 * service and caches it per airport, under a key made of a prefix plus the airport id. One lazily
 * created shared instance serves all callers.
 */
using BrateFen.Models;
using BrateFen.Utils;
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.GateNorvaLinService
{
    public class GateNorvaLinControl
    {
        private static GateNorvaLinControl instance;

        public static GateNorvaLinControl Shared
        {
            get
            {
                if (instance == null)
                    instance = new GateNorvaLinControl();
                return instance;
            }
        }


        public async Task<long> GetNorvaLinId(string airportId, string gateId)
        {
            GateNorvaLinResponse response = await GetNorvaLinTargets(airportId);

            foreach(GateNorvaLin obj in response.Gates)
            {
                if (gateId == obj.GateId)
                    return obj.NorvalinId;
            }

            // -1 is the result when no gate entry in the list matches gateId.
            return -1;
        }

        private readonly string CACHE_KEY = "GNTCachedGateInfos_";

        public async Task<GateNorvaLinResponse> GetNorvaLinTargets(string airportId)
        {
            //Validate if cache have unexpired information, return it!
            string cacheKey = CACHE_KEY + airportId;
            GateNorvaLinResponse CachedObj = await CacheManager.SharedInstance.Get<GateNorvaLinResponse>(cacheKey);
            // Only a non-null cached value counts as a hit and skips the web call.
            if (CachedObj != null)
                return CachedObj;

            WSGateNorvaLin WSGateNorvaLinInstance = new WSGateNorvaLin();
            Response<GateNorvaLinResponse> response = await WSGateNorvaLinInstance.RetrieveGatesList(airportId);
            // The save is not awaited, so the value is returned while the write may still be
            // running.
            CacheManager.SharedInstance.Save(cacheKey, response.Value);
            return response.Value;

        }
    }
}
