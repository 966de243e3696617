/*
 * Lets the user pick a Malpensa Express departure station and one of three suggested trains for
 * the selected flight, and writes the chosen departure time back to the hosting
 * FlightDetailActivity. Picking a station runs drawTrainTable, which works out when to leave, asks
 * ControlMalpensaExpress for trains and fills the child MxpTrainTable fragment. The three check
 * boxes then act as a single choice through onBtnCheck. TimeToLeave and the dur fields are set by
 * drawTrainTable and read by onBtnCheck, so a train can only be chosen after a table has loaded.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using Fragment = Android.App.Fragment;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using Android.Support.V7.Widget;
using BrateFen.Droid.Classes.Adapters;
using System.Net.Http;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;
using FFImageLoading;
using FFImageLoading.Views;
using Android.Views.Animations;
using Android.Content.Res;
using Android.Support.Annotation;

namespace BrateFen.Droid
{
	public class SubFragmentMxp : Fragment
	{
		private ControlMalpensaExpress ctmxp;
		private MalpensaConnections connMxp;
		private MxpTrainTable table;

		CheckBox cb1;
		CheckBox cb2;
		CheckBox cb3;

		List<CheckBox> cbList;

		private FlightDetailActivity father;

		/// <summary>
		/// Each of these holds the start time of the matching connection row, not its duration, and
		/// is used as the time part of step2_mxpExp_hour.
		/// </summary>
		private string dur1 = "00:00";
		private string dur2 = "00:00";
		private string dur3 = "00:00";

		DateTime TimeToLeave;

		/// <summary>
		/// The last entry is never shown in the dropdown because HintAdapter reports one item
		/// fewer; it is the entry the spinner starts on.
		/// </summary>
		public List<string> listMalpensaExpressStations = new List<string>() {
			"Busto Arsizio Nord",
			"Castellanza",
			"Ferno-Lonate Pozzolo",
			"Milano Centrale",
			"Milano Nord Cadorna",
			"Milano Nord Bovisa",
			"Milano Porta Garibaldi",
			"Rescaldina",
			"Saronno",
			"Milano Nord Cadorna"
		};

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			ctmxp = ControlMalpensaExpress.SharedInstance;
			table = new MxpTrainTable();
			// The train table is created once per fragment and placed in the mxpTrainTable
			// container; drawTrainTable later writes directly into its View.
			ChildFragmentManager.BeginTransaction().Replace(Resource.Id.mxpTrainTable, table).AddToBackStack(null).Commit();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.mxpExp_fragment, container, false);

			father = (FlightDetailActivity)Activity;
			// -1 marks that no train has been chosen yet; onBtnCheck sets it to 0.
			father.step2_timeValue = -1;

			HintAdapter adapter = new HintAdapter(Activity, Resource.Layout.personalFlyer_step1_model, listMalpensaExpressStations);
			Spinner stations = view.FindViewById<Spinner>(Resource.Id.stations_spinner);
			stations.Adapter = adapter;
			// adapter.Count is 9 here, so index 9 selects the hidden last list entry rather than a
			// visible station.
			stations.SetSelection(adapter.Count);

			stations.ItemSelected += drawTrainTable;

			return view;
		}
			
		private async void drawTrainTable(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			try
			{
				string departure = "";
				departure = listMalpensaExpressStations[e.Position];
				father.personal_infos.SelectedTrainDeparture = departure;
				int step1Time = 0;
				switch (father.SelectedFlight.TrafficType)
				{
					case "L": step1Time = 3 * 60 * 60; break;
					case "I": step1Time = 2 * 60 * 60; break;
					case "D": step1Time = 2 * 60 * 60; break;
				}
				if (!father.personal_infos.CheckedBaggage.Value && father.personal_infos.OnlineCheckIn.Value)
				{
					step1Time -= 30 * 60;
				}
				step1Time += 75 * 60;

				DateTime scheduleTime = Convert.ToDateTime(father.SelectedFlight.Schedule);
				int sum = step1Time;
				double timeForAirport = Convert.ToDouble(sum);
				Console.WriteLine(timeForAirport);
				TimeToLeave = scheduleTime.AddSeconds(-timeForAirport);
				Console.WriteLine(TimeToLeave.ToShortTimeString());
				var resp = await ctmxp.GetTrains(departure, TimeToLeave, father.SelectedFlight.Terminal);
				if (!resp.Error)
				{
					connMxp = resp.Value;
					// With fewer than three connections the table is left as it was.
					if (connMxp.Connections.Count >= 3)
					{
						table.View.FindViewById<TextView>(Resource.Id.departure).Text = departure;
						table.View.FindViewById<TextView>(Resource.Id.arrival).Text = AppResources.Strings.PERSONALFLYER_MXPEXP_MXPAIRPORT_LABEL;

						table.View.FindViewById<TextView>(Resource.Id.depTime1).Text = connMxp.Connections[0].StartTime;
						table.View.FindViewById<TextView>(Resource.Id.arrTime1).Text = connMxp.Connections[0].EndTime;
						table.View.FindViewById<TextView>(Resource.Id.dur1).Text = connMxp.Connections[0].Duration;
						dur1 = connMxp.Connections[0].StartTime;

						table.View.FindViewById<TextView>(Resource.Id.depTime2).Text = connMxp.Connections[1].StartTime;
						table.View.FindViewById<TextView>(Resource.Id.arrTime2).Text = connMxp.Connections[1].EndTime;
						table.View.FindViewById<TextView>(Resource.Id.dur2).Text = connMxp.Connections[1].Duration;
						dur2 = connMxp.Connections[1].StartTime;

						table.View.FindViewById<TextView>(Resource.Id.depTime3).Text = connMxp.Connections[2].StartTime;
						table.View.FindViewById<TextView>(Resource.Id.arrTime3).Text = connMxp.Connections[2].EndTime;
						table.View.FindViewById<TextView>(Resource.Id.dur3).Text = connMxp.Connections[2].Duration;
						dur3 = connMxp.Connections[2].StartTime;

						cb1 = table.View.FindViewById<CheckBox>(Resource.Id.chb1);
						cb2 = table.View.FindViewById<CheckBox>(Resource.Id.chb2);
						cb3 = table.View.FindViewById<CheckBox>(Resource.Id.chb3);

						cbList = new List<CheckBox> { cb1, cb2, cb3 };

						// Detaching the handler before clearing stops the reset from running
						// onBtnCheck, and removing before adding keeps a single subscription when
						// a new station is selected again.
						foreach (var cb in cbList)
						{
							cb.CheckedChange -= onBtnCheck;
							cb.Checked = false;
							cb.CheckedChange += onBtnCheck;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("error retrieve trains {0}", ex);
			}
		}

		public override void OnDestroyView()
		{
			ChildFragmentManager.SaveFragmentInstanceState(table);
			base.OnDestroyView();
		}

		/// <summary>
		/// Clears the other two boxes without re-entering this handler. It then stores the sender's
		/// train as "yyyy-MM-dd" of TimeToLeave plus that train's start time. The switch runs on
		/// every change, including when a box is unchecked.
		/// </summary>
		private void onBtnCheck(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			var cbSender = ((CheckBox)sender);

			foreach (var cb in cbList)
			{
				if (cb.Id != cbSender.Id)
				{
					cb.CheckedChange -= onBtnCheck;
					cb.Checked = false;
					cb.CheckedChange += onBtnCheck;
				}
			}

			switch (cbSender.Id)
			{
				case Resource.Id.chb1:
					father.step2_mxpExp_hour = TimeToLeave.ToString("yyyy-MM-dd") + " " + dur1;
					father.step2_timeValue = 0;
					break;
				case Resource.Id.chb2:
					father.step2_mxpExp_hour = TimeToLeave.ToString("yyyy-MM-dd") + " " + dur2;
					father.step2_timeValue = 0;
					break;
				case Resource.Id.chb3:
					father.step2_mxpExp_hour = TimeToLeave.ToString("yyyy-MM-dd") + " " + dur3;
					father.step2_timeValue = 0;
					break;
			}
		}

		private int px(string dp)
		{
			return BrateFen.Droid.Classes.Utils.DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
		}
	}

	/// <summary>
	/// Hides the last list item from the spinner by reporting one item fewer; an empty list still
	/// reports 0.
	/// </summary>
	class HintAdapter : ArrayAdapter<String>
	{
		public HintAdapter(Context theContext, int resId, List<String> objects) : base(theContext, resId, objects)
		{

		}

		public override int Count
		{
			get
			{
				int count = base.Count;
				return count > 0 ? count - 1 : count;
			}
		}
	}

	/// <summary>
	/// Holds the train table layout that SubFragmentMxp fills in once trains are loaded.
	/// </summary>
	public class MxpTrainTable : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.mxExp_trainTable, container, false);

			view.FindViewById<TextView>(Resource.Id.trainTableMsg).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP2_MXPEXP_DURATION_LABEL_TEXT;

			return view;
		}
	}
}
