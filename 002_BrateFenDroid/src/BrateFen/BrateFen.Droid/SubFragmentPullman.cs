/*
 * Shows coach options on the flight detail screen. The fragment reads a JSON list of Pullman
 * entries from its arguments and fills a spinner with their Ids, plus a trailing hint label.
 * Picking a real entry lists that entry's CompanyTravel rows in a ListView through PullmanAdapter.
 * HintAdapterPullman hides the last string from the dropdown count, so the hint can be the initial
 * selection without being offered as a choice. A button opens WebViewCustom with a directions page
 * chosen by the shared language setting.
 */
using System;
using System.Collections.Generic;
using Fragment = Android.App.Fragment;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Droid.Classes.Adapters;
using System.Net.Http;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;
using Android.Views.Animations;
using Newtonsoft.Json;
using Android.Content.Res;
#pragma warning disable 618

namespace BrateFen.Droid
{
	public class PullmanAdapter : BaseAdapter<CompanyTravel>
	{
		Android.App.Activity context;
		List<CompanyTravel> list;

		public PullmanAdapter(Android.App.Activity _context, List<CompanyTravel> _list)
		{
			context = _context;
			list = _list;
		}

		public override int Count
		{
			get { return list.Count;  }
		}
			
		public override long GetItemId(int position)
		{
			return position;
		}

		public override CompanyTravel this[int index]
		{
			get { return list[index]; }
		}

		/// <summary>
		/// Reuses convertView when Android supplies one, otherwise inflates pullmanRow without
		/// attaching it to parent. Every call rebinds all three text views from the item at
		/// position, so recycled rows never keep stale text.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;

			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.pullmanRow, parent, false);
			}

			// Get corresponding model
			CompanyTravel item = this[position];

			TextView name = view.FindViewById<TextView>(Resource.Id.pullmanCompany);
			TextView time = view.FindViewById<TextView>(Resource.Id.pullmanTimeValue);
			TextView site = view.FindViewById<TextView>(Resource.Id.pullmanAddress);

			name.Text = item.Name.ToUpper();
			time.Text = item.TravelTime;
			site.Text = item.Site;

			return view;
		}

	}


	public class SubFragmentPullman : Fragment
	{
		public const string COACH_SERIALIZED_DATA = "coachSerializedData";

		public List<string> listPullman;

		private List<Pullman> coachList;

		private List<CompanyTravel> selCT;

		//wrapper for safety access to the FlightDetailActivity
		private FlightDetailActivity father;

		public override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			//safety access to the FlightDetailActivity
			if (Activity is FlightDetailActivity)
			{
				father = (FlightDetailActivity)Activity;
				father.step2_timeValue = -1;
			}

			//enable the "Avanti" button
			if(father!=null) father.step2_timeValue = 0;
		}

		bool isLangIt()
		{
			if (WSHeaderInfo.SharedInstance.Language == "it")
			{
				return true;
			}
			else return false;
		}
		void OnPullmanDirectionsClick(object sender, EventArgs args)
		{
			var bundle = new Bundle();
			// Uses the Italian page only when the shared language is exactly "it", otherwise the
			// English one. The result of ServerAddress travels under the "UrlToLoad" key.
			bundle.PutString("UrlToLoad", BrateFen.Constants.ServerAddress(isLangIt() ? "https://www.travel-portal.example/it/i-nostri-aeroporti/come-raggiungerci" : "https://www.travel-portal.example/en/our-airports/how-to-reach-the-airports"));
			var intent = new Intent(Activity, typeof(WebViewCustom));
			intent.PutExtras(bundle);
			StartActivity(intent);
		}


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (Arguments != null)
			{
				string str = Arguments.GetString(COACH_SERIALIZED_DATA);
				if (!string.IsNullOrEmpty(str))
				{
					// listPullman keeps the Ids in coachList order so a spinner position doubles
					// as a coachList index. The hint label is appended last: with 3 coaches,
					// positions 0–2 are coaches and 3 is the hint.
					coachList = JsonConvert.DeserializeObject<List<Pullman>>(str);
					listPullman = new List<string>();
					foreach (Pullman p in coachList)
					{
						listPullman.Add(p.Id);
					}
					listPullman.Add(AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP2_INSERT_STATION_LABEL_TEXT);
				}
			}

			var view = inflater.Inflate(Resource.Layout.pullman_fragment, container, false);

			TextView directionsLabel = view.FindViewById<TextView>(Resource.Id.pullmanLabelDirections);
			directionsLabel.Text = AppResources.Strings.TRANSPORT_PULLMAN_DEPARTURE_POINT_LABEL;
			directionsLabel.Typeface = FontCache.Instance.HelveticaBold;

			// Without argument data no spinner adapter or selection handler is set, so the
			// companies list stays empty.
			if (listPullman != null && listPullman.Count > 0)
			{
				HintAdapterPullman adapter = new HintAdapterPullman(Activity, Resource.Layout.personalFlyer_step1_model, listPullman);
				Spinner stations = view.FindViewById<Spinner>(Resource.Id.stationsPullman_spinner);
				stations.Adapter = adapter;
				// Deferred with Post, then the initial selection is set to the hint index
				// (adapter.Count, one past the visible items). ItemSelected is subscribed only
				// after that.
				stations.Post(() =>
				{
					stations.SetSelection(adapter.Count);
					stations.ItemSelected += drawPullmanTable;
				});
			}

			RelativeLayout directionsPullmanButton = view.FindViewById<RelativeLayout>(Resource.Id.directionsPullmanButton);
			TextView directionsText = view.FindViewById<TextView>(Resource.Id.pullmanDirectionsText);
			directionsText.Typeface = FontCache.Instance.HelveticaMdCn;
			directionsText.Text = AppResources.Strings.TRANSPORTS_DIRECTIONS_BUTTON.ToUpper();
			directionsPullmanButton.Click += this.OnPullmanDirectionsClick;

			return view;
		}


		private async void drawPullmanTable(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Positions at or beyond coachList.Count are the hint row; selecting it leaves the
			// previously drawn list unchanged.
			if (e.Position < coachList.Count)
			{
				selCT = coachList[e.Position].CompanyTravel;
				ListView list = View.FindViewById<ListView>(Resource.Id.pullmanCompaniesList);
				list.Adapter = new PullmanAdapter(Activity, selCT);
			}
		}

		/// <summary>
		/// Converts a dimension string to pixels using this fragment's display metrics.
		/// </summary>
		private int px(string dp)
		{
			return BrateFen.Droid.Classes.Utils.DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
		}
	}

	public class HintAdapterPullman : ArrayAdapter<String>
	{
		public HintAdapterPullman(Context theContext, int resId, List<String> objects) : base(theContext, resId, objects)
		{

		}

		public override int Count
		{
			get
			{
				int count = base.Count;
				// Reports one fewer item than stored, so the last string (the hint) is left out of
				// the dropdown but still reachable by index. For example, 4 strings report 3, and
				// an empty list stays 0 instead of -1.
				return count > 0 ? count - 1 : count;
			}
		}
	}
}
