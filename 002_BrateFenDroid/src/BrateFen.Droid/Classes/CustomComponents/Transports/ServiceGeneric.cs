/*
 * Shows the transport options for the preferred airport as a list, and sends each tap to the
 * screen for that option. OnCreateView fills TableItems and binds it to the adapter; OnItemClick
 * then reads the tapped entry back from the same list by position. Most entries open
 * TransportActivity at once. The coach entry first fetches its data in GetBusTable, and the bus
 * and metro entry opens a web page in WebViewCustom.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Models;
using BrateFen.Services.UtilsServices;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceGeneric : Fragment
    {
        /// <summary>
        /// Shared between OnCreateView and OnItemClick, so list positions match the rows the
        /// adapter shows.
        /// </summary>
        private List<string> TableItems;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.service_generic, container, false);

            var list = (ListView)view;

            string airport = SharedUtils.getPreferredAirport();

            TableItems = new List<string>();
            // Only the exact code "LIN" selects DirectionsLIN. Any other value falls through to
            // DirectionsMXP.
            if (airport.Equals("LIN"))
                TableItems = Constant.DirectionsLIN;
            else
                TableItems = Constant.DirectionsMXP;
            
            var mAdapter = new ServiceGenericAdapter(Activity, TableItems);

            list.Adapter = mAdapter;
            // OnItemClick indexes TableItems with args.Position, which relies on the adapter
            // having been built from this same list.
            list.ItemClick += OnItemClick;

            return view;
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            string data = TableItems[args.Position];

			Intent myIntent = null;

			// Entries that match no case leave myIntent null, so the tap does nothing.
			switch (data)
			{
				case "TRANSPORT_CAR":
				case "TRANSPORT_TAXI":
				case "TRANSPORT_MALPENSA_EXPRESS":
				case "TRANSPORT_TRAIN":
					myIntent = new Intent(Activity, typeof(TransportActivity));
					myIntent.PutExtra("serviceType", data);
					break;

				case "TRANSPORT_PULLMAN":
					// GetBusTable is fire-and-forget and starts its own activity once the data
					// arrives, which is why myIntent stays null here.
					GetBusTable();
					break;

				case "TRANSPORT_BUS_METRO":
					string lang = WSHeaderInfo.SharedInstance.Language;
					string url = "";

					url = BrateFen.Constants.ServerAddress(string.Format("http://www1.transit-info.example/e015/metro.html?lang={0}&airport={1}", lang, ((BaseActivity)Activity).SelectedAirport));

					var bundle = new Bundle();
					bundle.PutString("UrlToLoad", url);

					myIntent = new Intent(this.Activity, typeof(WebViewCustom));
					myIntent.PutExtras(bundle);
					break;

					default:
					break;
			}

			if (myIntent != null)
			{
				StartActivity(myIntent);
			}

        }

		/// <summary>
		/// After the await, the fragment may have been detached, so a null Activity ends the method
		/// before an Intent or alert is built. On success the coach list travels as JSON in
		/// "coachData". On failure a one-button alert shows resp.MessageError.
		/// </summary>
		async void GetBusTable()
		{
			var resp = await PullmanControl.SharedInstance.RetrievePullman();
			if (Activity == null)
				return;
			if (!resp.Error)
			{
				var intent = new Intent(Activity, typeof(TransportActivity));
				intent.PutExtra("serviceType", "TRANSPORT_PULLMAN");
				intent.PutExtra("coachData", JsonConvert.SerializeObject(resp.Value.Pullman));
				StartActivity(intent);
			}
			else
			{
				MyAlert myAlert = new MyAlert();
				myAlert.Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK,
					resp.MessageError, "", (res) => { });
			}
		}

	}
}
