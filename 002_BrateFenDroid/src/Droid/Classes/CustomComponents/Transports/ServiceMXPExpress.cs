/*
 * Drives a train timetable search screen. Two spinners pick the departure and destination
 * stations, two pickers set the day and time, and a search button asks ControlMalpensaExpress for
 * connections and shows them through MXPExpressAdapter. Picking a departure reloads the
 * destination spinner with the stations returned for it and resets its choice. The chosen date and
 * time are merged into currentDate, which both the first search and the footer's load-more request
 * use. The footer appends later connections to the same list the adapter shows, starting one
 * minute after the last one loaded.
 */
using System;
using Android.OS;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics.Drawables;
using System.Linq;
using System.Collections.Generic;
using Android.Support.V4.Content.Res;
using Android.Support.V4.Graphics.Drawable;
using Android.Graphics.Drawables.Shapes;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Droid.Classes.Utils;
using Android.Util;
using Android.Graphics;
using BrateFen.Droid.Classes.CustomComponents;
using Android.Content;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceMXPExpress : Fragment
    {
        const string TEXT_COLOR = "#3d3d3d";
        const float TEXT_SIZE = 14f;

        /// <summary>
        /// Kept so that a date picked after the time still carries the chosen hour and minute. Both
        /// stay 0 until a time is picked.
        /// </summary>
        int selHour = 0;
        int selMinute = 0;

        /// <summary>
        /// Holds the text of the row last selected in the destination spinner, which is sent as-is
        /// to both timetable requests.
        /// </summary>
        string destination = "";
        TextView date, hour, resultsLabel, showMoreTxt;

        LinearLayout listLabel;
        DateTime currentDate;

        Spinner dep, dest;
        ListView list;
        View footer;

        ArrayAdapter<string> depArrayAdapter;
        ArrayAdapter<string> arrArrayAdapter;

		/// <summary>
		/// The list the adapter shows, which loadMore appends to. It stays null until a search
		/// succeeds.
		/// </summary>
		List<Connection> fullList;
        List<string> arrivalStations;
		MXPExpressAdapter adapter;
        NothingSelectedSpinnerAdapter toSpinAdapt;

        TextView labelView2;
 
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Until the user picks a date or time, searches use the moment the fragment was
            // created.
            currentDate = DateTime.Now;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.service_mxpexpress, container, false);
            dep = view.FindViewById<Spinner>(Resource.Id.dep);

            var labelView = GetViewLabel(AppResources.Strings.TRANSPORTS_MXPE_SEL_DEPARTURE);

            depArrayAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.spinner_layout, Constant.listMalpensaExpressStations);
            // The wrapper shows labelView as its first row. The code treats position 0 as no
            // choice and subtracts 1 from later positions to index the station list.
            dep.Adapter = new NothingSelectedSpinnerAdapter(depArrayAdapter, Resource.Layout.spinner_layout, Activity, labelView);

            dep.ItemSelected += onItemSelected;

            dest = view.FindViewById<Spinner>(Resource.Id.dest);
            
            labelView2 = GetViewLabel(AppResources.Strings.TRANSPORTS_MXPE_SEL_DESTINATION);


            arrivalStations = Constant.listMalpensaExpressStations;
            arrArrayAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.spinner_layout, arrivalStations);
            toSpinAdapt = new NothingSelectedSpinnerAdapter(arrArrayAdapter, Resource.Layout.spinner_layout, Activity, labelView2);
            dest.Adapter = toSpinAdapt;
            dest.ItemSelected += Dest_ItemSelected;


            date = view.FindViewById<TextView>(Resource.Id.date);
            date.Text = AppResources.Strings.TRANSPORTS_MXPE_SEL_DATE; 
            date.Click += onDateClick;
            date.SetTextColor(Color.ParseColor(TEXT_COLOR));

            hour = view.FindViewById<TextView>(Resource.Id.hour);
            hour.Text = AppResources.Strings.TRANSPORTS_MXPE_SEL_HOUR;
            hour.Click += onHourClick;
            hour.SetTextColor(Color.ParseColor(TEXT_COLOR));

            TextView search = view.FindViewById<TextView>(Resource.Id.searchBtn);
            search.Text = AppResources.Strings.SEARCH_LABEL;
            search.Click += onSearch;

            resultsLabel = view.FindViewById<TextView>(Resource.Id.resultsLabel);
            resultsLabel.Visibility = ViewStates.Gone;
            resultsLabel.Text = AppResources.Strings.MXP_EXP_RESULTS_LABEL;

            listLabel = view.FindViewById<LinearLayout>(Resource.Id.labelTable);
            listLabel.Visibility = ViewStates.Gone;

            TextView labDep = view.FindViewById<TextView>(Resource.Id.labDep);
            labDep.Text = AppResources.Strings.DEPARTURE_LABEL;

            TextView labArr = view.FindViewById<TextView>(Resource.Id.labArr);
            labArr.Text = AppResources.Strings.ARRIVAL_LABEL;

            TextView labDep2 = view.FindViewById<TextView>(Resource.Id.labDep2);
            labDep2.Text = AppResources.Strings.DURATION_LABEL;

            list = view.FindViewById<ListView>(Resource.Id.listMXPExpress);

            // Added as a list footer. Clicking it runs loadMore for the currently shown results.
            footer = inflater.Inflate(Resource.Layout.list_footer, null, false);
            showMoreTxt = footer.FindViewById<TextView>(Resource.Id.loadMoreText);
            showMoreTxt.Text = AppResources.Strings.MXP_SHOWMORE_TIMETABLE;

            footer.Click += loadMore;
            list.AddFooterView(footer);

            return view;

        }


        /// <summary>
        /// Requests the next batch of connections after the last one shown and appends them.
        /// Example: if the last loaded train starts at 08:25 on the chosen day, the request asks
        /// from 08:26. Any exception just hides the loading indicator and leaves the list
        /// unchanged.
        /// </summary>
        async void loadMore(object sender, EventArgs e)
        {
			try
			{
				((TransportActivity)Activity).showLoading();

				if (fullList != null)
				{
					var item = fullList.Last();

					string day = currentDate.ToString("dd/MM/yyyy");

					string lastHour = item.StartTime;
					var newTime = SharedUtils.StringToDate(day + " " + lastHour, "dd/MM/yyyy HH:mm").AddMinutes(1);

					if (item != null)
					{
						var result = await ControlMalpensaExpress.SharedInstance.GetDailyTrains(Constant.listMalpensaExpressStations[dep.SelectedItemPosition - 1],
																								destination,
																								newTime);
						fullList.AddRange(result.Value.Connections);
						// fullList is the adapter's own list instance, so passing it back mainly
						// triggers the redraw.
						adapter.setNewValue(fullList);

                        // A batch of fewer than 6 connections is taken as the end of the
                        // timetable, so the footer is hidden. A new successful search shows it
                        // again.
                        if (result.Value.Connections.Count < 6)
                        {
                            footer.Visibility = ViewStates.Invisible;
                        }

					}
				}

				((TransportActivity)Activity).hideLoading();
			}
			catch (Exception)
			{
				((TransportActivity)Activity).hideLoading();
			}

        }


        TextView GetViewLabel(string label)
        {
            TextView myTextView = new TextView(Activity);
            myTextView.Background = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.On_Click_Drawables, null);
            myTextView.SetPadding(px("8dp"), 0, 0, 0);
            myTextView.SetTextColor(Color.ParseColor(TEXT_COLOR));
            myTextView.Text = label;
            myTextView.Gravity = GravityFlags.CenterVertical;
            myTextView.TextSize = TEXT_SIZE;
            myTextView.Typeface = FontCache.Instance.HelveticaLight;

            return myTextView;
        }

        

        void onDateClick(object sender, EventArgs args)
        {
            int dia = 0;
            int mese = 1;
            DialogFragment f = new DatePickerFragment(dia, mese);
            ((DatePickerFragment)f).DateSelected += onDateSelected;
            f.Show(FragmentManager, "datePicker");
        }

        void onHourClick(object sender, EventArgs args)
        {
            DialogFragment f = new TimePickerFragment();
            ((TimePickerFragment)f).TimeSelected += onTimeSelected;
            f.Show(FragmentManager, "timePicker");
        }

        /// <summary>
        /// Runs on every departure change, including a change back to the placeholder. A real
        /// station, for example at position 2, maps to index 1, and the destination list is
        /// replaced with SharedUtils.GetArrivalList for that station. The destination spinner is
        /// then always reset to its placeholder, so an old destination cannot outlive a new
        /// departure.
        /// </summary>
        void onItemSelected(object sender, EventArgs args)
        {
            
            int selected = 0;
            if (dep.SelectedItemPosition > 0)
            {
                if (dep.SelectedItemPosition <= Constant.listMalpensaExpressStations.Count)
                    selected = dep.SelectedItemPosition - 1;

                var newArrList = SharedUtils.GetArrivalList(Constant.listMalpensaExpressStations[selected]);

                arrArrayAdapter.Clear();
                arrArrayAdapter.AddAll(newArrList);
                arrArrayAdapter.NotifyDataSetChanged();
            }
            dest.SetSelection(0);

            

        }

        /// <summary>
        /// Keeps only the calendar day of the picked date and adds the stored hour and minute.
        /// Picking time then date, or date then time, therefore yields the same currentDate.
        /// </summary>
        void onDateSelected(object sender, DatePickerArgs args)
        {
            currentDate = args.Date;

            var timeSpan = new TimeSpan(selHour, selMinute, 0);
            currentDate = currentDate.Date + timeSpan;
            
            date.Text = args.DateString;
        }

        void onTimeSelected(object sender, TimePickerArgs args)
        {
            hour.Text = args.TimeString;
            selHour = args.Hour;
            selMinute = args.Minute;

            var timeSpan = new TimeSpan(selHour, selMinute, 0);
            currentDate = currentDate.Date + timeSpan;
        }

        void Dest_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Reads the label shown in the selected row instead of indexing a list, since the
            // destination list changes with each departure.
            TextView myView = (TextView)e.View;
            destination = myView.Text;
        }

        /// <summary>
        /// Searches only when both spinners are past their placeholder row. Otherwise it warns the
        /// user and hides the result headers.
        /// </summary>
        void onSearch(object sender, EventArgs args)
        {
            if (dep.SelectedItemPosition > 0 && dest.SelectedItemPosition > 0)
            {
                GetMalpensaExpressTimetable();
            } else
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(Activity, AppResources.Strings.ERR_GENERIC,
                                 AppResources.Strings.ERR_GENERIC,
                                 AppResources.Strings.TRANSPORTS_MXPE_SEL_DEPARTURE + " " + AppResources.Strings.TRANSPORTS_MXPE_SEL_DESTINATION,
                                 (res) =>
                {
                });

                resultsLabel.Visibility = ViewStates.Gone;
                listLabel.Visibility = ViewStates.Gone;
            }


        }

        /// <summary>
        /// Loads the first page for the chosen stations and currentDate, replacing any previous
        /// results with a new adapter. If the result is flagged as an error, it shows the returned
        /// message and leaves the old list in place.
        /// </summary>
        async void GetMalpensaExpressTimetable()
        {

            ((TransportActivity)Activity).showLoading();

            var result = await ControlMalpensaExpress.SharedInstance.GetTrains(Constant.listMalpensaExpressStations[dep.SelectedItemPosition - 1],
                                                                               destination,
                                                                               currentDate);

            if (!result.Error)
            {
                footer.Visibility = ViewStates.Visible;

                resultsLabel.Visibility = ViewStates.Visible;
                listLabel.Visibility = ViewStates.Visible;

                fullList = result.Value.Connections;

                adapter = new MXPExpressAdapter(Activity, result.Value.Connections);
                list.Adapter = adapter;
            }
            else
            {

                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(Activity, AppResources.Strings.ERR_GENERIC,
                                AppResources.Strings.ERR_GENERIC, result.MessageError, (res) => { });

            }

            ((TransportActivity)Activity).hideLoading();

        }

        /// <summary>
        /// Converts a dimension string such as 8dp to pixels for the current screen density.
        /// </summary>
        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }

    }
}
