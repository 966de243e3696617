/*
 * Bounds are computed in the constructors and saved into Arguments as ticks. A fragment that
 * Android recreates through the parameterless constructor can still read them back there.
 * OnCreateDialog opens on today clamped into the range and sets the picker's limits. OnDateSet
 * raises DateSelected with the chosen date and its dd/MM/yyyy text.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;

namespace BrateFen.Droid
{
    public class DatePickerArgs : EventArgs
    {
        public DateTime Date { get; set; }
        public string DateString { get; set; }
    }

    // The date dialog. new DatePickerFragment(true): a day up to today (a past period, e.g. the card's movements);
    // new DatePickerFragment(fromDays, forMonths): a day from today + fromDays to fromDays + forMonths months on (a trip to plan).
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        const string DATE_FORMAT = "dd/MM/yyyy";

        readonly DateTime minDate;
        readonly DateTime maxDate;

        public event EventHandler<DatePickerArgs> DateSelected;

        public DatePickerFragment()
        {
        }

        /// <summary>
        /// true gives the ten years up to today; false gives today through ten years ahead.
        /// </summary>
        public DatePickerFragment(bool pastOnly)
        {
            minDate = pastOnly ? DateTime.Today.AddYears(-10) : DateTime.Today;
            maxDate = pastOnly ? DateTime.Today : DateTime.Today.AddYears(10);
            SaveBounds();
        }

        /// <summary>
        /// For example, fromDays 1 and forMonths 3 allow tomorrow through three months after
        /// tomorrow.
        /// </summary>
        public DatePickerFragment(int fromDays, int forMonths)
        {
            minDate = DateTime.Today.AddDays(fromDays);
            maxDate = minDate.AddMonths(forMonths);
            SaveBounds();
        }

        void SaveBounds()
        {
            var args = new Bundle();
            args.PutLong("minDate", minDate.Ticks);
            args.PutLong("maxDate", maxDate.Ticks);
            Arguments = args;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Values saved in Arguments take precedence; the fields are used only when no
            // Arguments exist.
            DateTime min = Arguments != null ? new DateTime(Arguments.GetLong("minDate", minDate.Ticks)) : minDate;
            DateTime max = Arguments != null ? new DateTime(Arguments.GetLong("maxDate", maxDate.Ticks)) : maxDate;
            // Today is clamped into the range. With fromDays 2, today is before min, so the dialog
            // opens on min.
            DateTime start = DateTime.Today < min ? min : (DateTime.Today > max ? max : DateTime.Today);
            // Android's picker counts months from 0, hence the minus one here and the plus one in
            // OnDateSet.
            var dialog = new DatePickerDialog(Activity, this, start.Year, start.Month - 1, start.Day);
            dialog.DatePicker.MinDate = ToMillis(min);
            dialog.DatePicker.MaxDate = ToMillis(max);
            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            var date = new DateTime(year, month + 1, dayOfMonth);
            DateSelected?.Invoke(this, new DatePickerArgs { Date = date, DateString = date.ToString(DATE_FORMAT) });
        }

        static long ToMillis(DateTime date)
        {
            // The picker's MinDate and MaxDate take milliseconds since the Unix epoch in UTC; the
            // local day is converted to UTC first.
            return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
