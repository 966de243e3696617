/*
 * Holds two spinner adapters. PrmFlightsSpinnerAdapter shows FlightScheduled entries either by
 * flight code or by destination with its time, chosen by a type string. It uses one row layout
 * whose parts are shown or hidden depending on whether the closed spinner or a drop-down row is
 * being drawn. PrmSimpleSpinnerAdapter displays the Value of key/value pairs but hands out the Key
 * as the item, so callers read the key while users see the label.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace BrateFen.Droid
{
    public class PrmFlightsSpinnerAdapter : BaseAdapter<FlightScheduled>
    {
        private Context ctx;
        private List<FlightScheduled> items;
        /// <summary>
        /// Selects what each row shows: "volo" shows flight codes, "destinazione" shows the
        /// destination and time, and any other value leaves rows unfilled. It must not be null,
        /// because Equals is called on it.
        /// </summary>
        private string type;

        public PrmFlightsSpinnerAdapter(Context context, List<FlightScheduled> list, string type)
        {
            ctx = context;
            items = list;
            this.type = type;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override FlightScheduled this[int position]
        {
            get
            {
                return items[position];
            }
        }

        /// <summary>
        /// The position doubles as the item id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent, false);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent, true);
        }

        /// <summary>
        /// Both views share one row layout: the closed spinner shows only the single title, while a
        /// drop-down row shows the double-label block instead. A recycled convertView is reused
        /// rather than inflating a new row.
        /// </summary>
        View GetCustomView(int position, View convertView, ViewGroup parent, bool isDropDown)
        {
            var inflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);

            View row;
            if (convertView == null)
            {
                row = inflater.Inflate(Resource.Layout.PrmFlightDateExtendedSpinnerRow, null);
            }
            else
            {
                row = convertView;
            }

            if(this.type.Equals("volo"))
            {
                row.FindViewById<TextView>(Resource.Id.prm_flight_title).Text = items[position].FlightCode;
                row.FindViewById<TextView>(Resource.Id.prm_flight_label).Text = items[position].FlightCode;
                row.FindViewById<TextView>(Resource.Id.prm_flight_time).Visibility = ViewStates.Gone;

                if (!isDropDown)
                {
                    row.FindViewById<LinearLayout>(Resource.Id.prm_flight_double_label).Visibility = ViewStates.Gone;
                    row.FindViewById<TextView>(Resource.Id.prm_flight_title).Visibility = ViewStates.Visible;
                }
                else
                {
                    row.FindViewById<LinearLayout>(Resource.Id.prm_flight_double_label).Visibility = ViewStates.Visible;
                    row.FindViewById<TextView>(Resource.Id.prm_flight_title).Visibility = ViewStates.Gone;
                }

                return row;
            }
            else if (this.type.Equals("destinazione"))
            {
                row.FindViewById<TextView>(Resource.Id.prm_flight_title).Text = items[position].DestinationLabel;
                row.FindViewById<TextView>(Resource.Id.prm_flight_label).Text = items[position].DestinationLabel;
                // Format "t" is the current culture's short time pattern, for example 14:05 or
                // 2:05 PM.
                row.FindViewById<TextView>(Resource.Id.prm_flight_time).Text = items[position].ScheduleDate.ToString("t");

                if (!isDropDown)
                {
                    row.FindViewById<LinearLayout>(Resource.Id.prm_flight_double_label).Visibility = ViewStates.Gone;
                    row.FindViewById<TextView>(Resource.Id.prm_flight_title).Visibility = ViewStates.Visible;
                }
                else
                {
                    row.FindViewById<LinearLayout>(Resource.Id.prm_flight_double_label).Visibility = ViewStates.Visible;
                    row.FindViewById<TextView>(Resource.Id.prm_flight_title).Visibility = ViewStates.Gone;
                }

                return row;
            }

            // Reached only for an unknown type; the row is returned as inflated or recycled, with
            // no text set.
            return row;
        }
    }

    public class PrmSimpleSpinnerAdapter : BaseAdapter
    {
        Context ctx;
        List<KeyValuePair<string, string>> lista;

        public PrmSimpleSpinnerAdapter(Context context, List<KeyValuePair<string, string>> lista)
        {
            ctx = context;
            this.lista = lista;
        }

        public override int Count
        {
            get
            {
                return lista.Count;
            }
        }

        /// <summary>
        /// Returns the Key rather than the shown label, so Spinner.SelectedItem.ToString() yields
        /// the key; the string is converted implicitly to a Java object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return lista[position].Key;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent, false);
        }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent, true);
        }

        /// <summary>
        /// The closed view and drop-down rows use different layouts, but both must contain a
        /// TextView with id prm_simple_item, which receives the pair's Value.
        /// </summary>
        View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
        {
            var inflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);

            View row;
            int layout;
            if (dropdown)
            {
                layout = Resource.Layout.simple_dropdown_item;
            }
            else
            {
                layout = Resource.Layout.PrmSimpleSpinnerRow;
            }
            if (convertView == null)
            {
                row = inflater.Inflate(layout, null);
            }
            else
            {
                row = convertView;
            }

            var text = row.FindViewById<TextView>(Resource.Id.prm_simple_item);
            text.Text = lista[position].Value;

            return row;
        }
    }
}
