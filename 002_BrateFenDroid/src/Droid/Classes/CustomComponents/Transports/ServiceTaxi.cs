/*
 * Shows a taxi table loaded asynchronously, plus a directions button that opens a
 * language-dependent web page. OnCreate caches ControlTaxi.SharedInstance in ctmxp, and
 * OnViewCreated, which the fragment lifecycle calls after OnCreate, starts drawTaxiTable.
 * drawTaxiTable fills the list in the inflated layout once data arrives.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceTaxi : Fragment
    {
        /// <summary>
        /// Assigned in OnCreate, which runs before OnViewCreated, so drawTaxiTable finds it set.
        /// </summary>
        ControlTaxi ctmxp;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ctmxp = ControlTaxi.SharedInstance;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.service_table, container, false);
            TextView TaxiHeadingLabel = view.FindViewById<TextView>(Resource.Id.taxi_table_heading_label);
            RelativeLayout btnDirections = view.FindViewById<RelativeLayout>(Resource.Id.btnDirections);

            TaxiHeadingLabel.Typeface = FontCache.Instance.HelveticaMdCn;
            TaxiHeadingLabel.Text = AppResources.Strings.TRANSPORTS_DIRECTIONS_BUTTON.ToUpper();

            btnDirections.Click += onTaxiDirectionsClick;

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Started here rather than in OnCreateView so that the View property is already set
            // when the list is looked up. The call is not awaited.
            drawTaxiTable();
        }

		async void drawTaxiTable()
		{
			var resp = await ctmxp.GetTaxi();
            // The fragment may have been destroyed during the await, so View and Activity are
            // checked again. On an error the list keeps no adapter and no message is shown.
            if (!resp.Error && View != null && Activity != null)
			{
				ListView list = View.FindViewById<ListView>(Resource.Id.service_list);
				list.Adapter = new TaxiAdapter(Activity, resp.Value.Taxis);
			}
		}

        /// <summary>
        /// Delegates the conversion to DimensionConverter using this fragment's display metrics.
        /// </summary>
        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Exact, case-sensitive match on "it". Every other language selects the English page.
        /// </summary>
        bool isLangIt()
        {
            if (WSHeaderInfo.SharedInstance.Language == "it")
            {
                return true;
            }
            else
                return false;
        }

        private void onTaxiDirectionsClick(object sender, EventArgs args)
        {
            var bundle = new Bundle();
            // Same language choice and ServerAddress wrapping as the directions buttons on the car
            // and train screens.
            bundle.PutString("UrlToLoad", BrateFen.Constants.ServerAddress(isLangIt() ? "https://www.transit-hub.example/it/come-raggiungerci" : "https://www.transit-hub.example/en/how-to-reach"));

            Intent myIntent = new Intent(this.Activity, typeof(WebViewCustom));
            myIntent.PutExtras(bundle);

            StartActivity(myIntent);
        }
    }
}
