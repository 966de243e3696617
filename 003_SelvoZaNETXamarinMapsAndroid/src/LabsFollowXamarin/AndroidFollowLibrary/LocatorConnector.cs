/*
 * Thin Connector subclass for the Locator Service. The constructor passes the service, key, client
 * and version ids to the base, and sendLocatorRequest forwards path, JSON payload and receiver to
 * sendRequest unchanged.
 */
using LabsFollowXamarin.Support;
using Org.Json;

namespace LabsFollowXamarin
{
    /// <summary>
    /// Class manages communications with the Locator Service.
    /// </summary>
    internal class LocatorConnector : Connector
    {
        internal LocatorConnector(string service, string apikey, string clientid, string versionid) : base(service, apikey, clientid, versionid)
        {

        }

        internal void sendLocatorRequest(string urlpath, JSONObject payload, IDataReceiver receiver)
        {
            sendRequest(urlpath, payload, receiver);
        }
    }
}
