/*
 * Shows each flight in four columns in this order: airport (the wide first column, with the stop
 * after a dash when Via is set), time, code and status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The list of flights ("elenco voli"): time, flight number, airport (and stop), status.
    public class VoliElencoAdapter : RowsAdapter<Flight>
    {
        public VoliElencoAdapter(Activity context, List<Flight> items) : base(context, items, 4)
        {
        }

        protected override string[] Texts(Flight item)
        {
            string airport = String.IsNullOrEmpty(item.Via) ? item.Airport : item.Airport + " - " + item.Via;
            return new[] { airport, Time(item.ScheduleDate), item.Code, item.Status };
        }

        /// <summary>
        /// A schedule that parses with the invariant culture becomes a 24-hour time such as 07:45;
        /// a string that does not parse, null included, is passed through unchanged.
        /// </summary>
        static string Time(string schedule)
        {
            DateTime date;
            if (DateTime.TryParse(schedule, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString("HH:mm");
            return schedule;
        }
    }
}
