using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Views;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The list of flights ("elenco voli"): time, flight number, airport (and stop), status.
    public class VoliElencoAdapter : BaseAdapter<Flight>
    {
        readonly Activity context;
        readonly List<Flight> items;

        public VoliElencoAdapter(Activity context, List<Flight> items)
        {
            this.context = context;
            this.items = items ?? new List<Flight>();
        }

        public override Flight this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var flight = items[position];
            string airport = String.IsNullOrEmpty(flight.Via) ? flight.Airport : flight.Airport + " - " + flight.Via;
            return RowViews.Bind(convertView, context, 4, airport, Time(flight.ScheduleDate), flight.FlightNumber, flight.Status);
        }

        static string Time(string schedule)
        {
            DateTime date;
            if (DateTime.TryParse(schedule, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString("HH:mm");
            return schedule;
        }
    }
}
