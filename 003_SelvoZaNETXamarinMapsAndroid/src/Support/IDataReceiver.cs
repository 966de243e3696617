/*
 * Receives the outcome of a data request: a parsed Android JSONObject, an error status code with a
 * message, or a network exception with the URL that failed.
 */
using System;
using LabsFollowXamarin;


namespace LabsFollowXamarin.Support
{
    public interface IDataReceiver
    {
        void ReceiveData(Org.Json.JSONObject data);
        void HandleDataError(int statuscode, String message);
        void HandleNetworkError(String url, Exception ex);
    }
}
