/*
 * Subclass of Connector that exposes the base sendRequest publicly, passing the path, JSON payload
 * and receiver straight through.
 */
using Java.Lang;
using LabsFollowXamarin.Support;
using Org.Json;

namespace LabsFollowXamarin.Locators{
    public class ModuleConnector : Connector {
        public ModuleConnector(string service, string apikey, string clientid, string versionid) : base(service, apikey, clientid, versionid){
        }

        public void SendModuleRequest(string urlpath, JSONObject payload, IDataReceiver receiver){
            sendRequest(urlpath, payload, receiver);
        }
    }
}
