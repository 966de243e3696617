/*
 * Sends GET or POST requests to one configured service and hands the outcome to an IDataReceiver
 * callback. sendRequest picks the verb from whether a payload exists. Each request builds its own
 * HttpClient carrying the auth, hardware and release headers. HandleResponse turns the reply into
 * ReceiveData or HandleDataError, and thrown errors go to HandleNetworkError. The request methods
 * are async void, so sendRequest returns before any reply arrives and results reach the caller
 * only through the receiver.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using LabsFollowXamarin.Support;
using Org.Json;

namespace LabsFollowXamarin {
	public class Connector
	{
    //Connector service and data
		private string service;
		private string apikey;
		private string clientid;
		private string versionid;

		static string PLATFORMID = "ANDROID.SDK";
		/// <summary>
		/// Built once when the type is initialized, from the device's manufacturer, model, release
		/// string and SDK level.
		/// </summary>
		static string HARDWARENAME = Build.Manufacturer + " " + Build.Model + " (" + Build.VERSION.Release + "/" + "" + Build.VERSION.SdkInt + ")";
		private static readonly String HEADER_AUTH = "FensaRioAuth";
		private static readonly String HEADER_HARDWARE = "FensaRioClientHardware";
		private static readonly String HEADER_RELEASE = "FensaRioFollowVersion";

		protected Connector(string service, string apikey, string clientid, string versionid)
		{
			this.service = service;
			this.apikey = apikey;
			this.clientid = clientid;
			this.versionid = versionid;
		}

		/// <summary>
		/// With apikey "k" and clientid "c", the header value is "k:c".
		/// </summary>
		private String compileAuthHeader()
		{
			return apikey + ":" + clientid;
		}

		/**
	   * simple request for a given path on the connector service (url slugs will automatically be appended)
	   */
		protected void sendRequest(String urlpath, JSONObject payload, IDataReceiver receiver)
		{

			LFLog.D("LOCATOR/CONNECTOR","Connecting to {0} for {1}",service, urlpath);

			// A null payload means a GET; any non-null JSONObject is serialized to a string and
			// POSTed.
			if (payload != null)
			{
        var jsonPayload = payload.ToString();
				PostRequest(urlpath, jsonPayload, receiver);
			}
			else
			{
				GetRequest(urlpath, receiver);
			}
		}


		/// <summary>
		/// Relative url paths resolve against the service base address. For versionid "2.1", the
		/// release header reads "ANDROID.SDK/GARLATEC:2.1".
		/// </summary>
		private HttpClient buildClient()
		{
			HttpClient response = new HttpClient()
			{
				BaseAddress = new Uri(service)
			};

			response.DefaultRequestHeaders.Add(HEADER_AUTH, compileAuthHeader());
			response.DefaultRequestHeaders.Add(HEADER_HARDWARE, HARDWARENAME);
			response.DefaultRequestHeaders.Add(HEADER_RELEASE, PLATFORMID + "/GARLATEC:" + versionid);

			return response;
		}
		
		private async void PostRequest(string urlpath, String payload, IDataReceiver receiver)
		{
			using (HttpClient client = buildClient())
			{
				client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				//IMPORTANT: This MUST be a plain and simple String
				LFLog.D("LOCATOR/CONNECTOR","PAYLOAD: {0}",payload.Length);
				var content = new StringContent(payload,Encoding.UTF8, "application/json");


				// Exceptions from sending are logged and reported to the receiver as a network
				// error for this path instead of propagating.
				try
				{
					HttpResponseMessage response = await client.PostAsync(urlpath, content);
					HandleResponse(response, receiver);
				}
				catch (Exception e)
				{
					LFLog.D("LOCATOR/CONNECTOR","Could not complete call: {0}",e);
					receiver.HandleNetworkError(urlpath, e);
				}
			}
		}
		
		private async void GetRequest(String urlpath, IDataReceiver receiver)
		{
			using (HttpClient client = buildClient())
			{
				try
				{
					HttpResponseMessage response = await client.GetAsync(urlpath);
					HandleResponse(response, receiver);
				}
				catch (Exception e)
				{
					LFLog.D("LOCATOR/CONNECTOR","Could not complete call: {0}",e);
					receiver.HandleNetworkError(urlpath, e);
				}
			}
		}

		private async void HandleResponse(HttpResponseMessage response, LabsFollowXamarin.Support.IDataReceiver receiver)
		{
			string resString = await response.Content.ReadAsStringAsync();
			// Only a success status leads to parsing. A success body that is not a JSON object
			// still reaches HandleDataError with the status code and the raw text.
			if (response.IsSuccessStatusCode)
			{
				try
				{
					JSONObject data = new JSONObject(resString);
					receiver.ReceiveData(data);
				}
				catch (JSONException e)
				{
					LFLog.D("LOCATOR/CONNECTOR","Could not parse response: {0}",e);
					receiver.HandleDataError((int)response.StatusCode, resString);
				}

			}
			else
			{
				int error = (int)response.StatusCode;
				receiver.HandleDataError(error, resString);
			}
		}
	}
}
