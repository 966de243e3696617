/*
 * Shows taxi fares for the selected flight. When the view has been created it loads the taxi list
 * from ControlTaxi into a ListView. It tells the hosting FlightDetailActivity that this step is
 * complete by setting step2_timeValue to 0 only after the list has loaded.
 */
using System;
using Fragment = Android.App.Fragment;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using Android.Support.V7.Widget;
using BrateFen.Droid.Classes.Adapters;
using System.Net.Http;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;
using Android.Views.Animations;
using BrateFen.Droid.Classes.Utils;
using Android.Content.Res;
#pragma warning disable 618
namespace BrateFen.Droid
{
	public class SubFragmentTaxi : Fragment
	{
		private ControlTaxi ctmxp;

		private FlightDetailActivity father;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			ctmxp = ControlTaxi.SharedInstance;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.taxi_fragment, container, false);
			father = (FlightDetailActivity)Activity;

			// Stays at -1 until drawTaxiTable loads the list, so a failed request leaves the step
			// incomplete.
			father.step2_timeValue = -1;

			view.FindViewById<TextView>(Resource.Id.taxiDescription).Text = AppResources.Strings.PERSONALFLYER_TAXI_FARES_LABEL_TEXT;

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			drawTaxiTable();
		}

		/// <summary>
		/// Runs after the view exists because it looks up the list through View. After the await,
		/// it checks that View and Activity are still there before touching them, since the
		/// fragment may have been detached while the request was running.
		/// </summary>
		private async void drawTaxiTable()
		{
			var resp = await ctmxp.GetTaxi();
			if (!resp.Error && View != null && Activity != null)
			{
				ListView list = View.FindViewById<ListView>(Resource.Id.taxiListView);
				list.Adapter = new TaxiAdapter(Activity, resp.Value.Taxis);

				father.step2_timeValue = 0;
			}
		}

		private int px(string dp)
		{
			return BrateFen.Droid.Classes.Utils.DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
		}
	}
}
