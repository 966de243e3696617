/*
 * Opens a system time picker at the current hour and minute, following the device's 12/24-hour
 * setting. The choice is reported through TimeSelected as an hour, a minute and a zero-padded
 * "HH:mm" string.
 */
using System;
using Android.App;
using Android.OS;
using Android.Text.Format;
using Android.Widget;

namespace BrateFen.Droid
{
    public class TimePickerArgs : EventArgs
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
        public string TimeString { get; set; }
    }

    // The time dialog, starting from the time now.
    public class TimePickerFragment : DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        public event EventHandler<TimePickerArgs> TimeSelected;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            DateTime now = DateTime.Now;
            return new TimePickerDialog(Activity, this, now.Hour, now.Minute, DateFormat.Is24HourFormat(Activity));
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // Example: 9 and 5 give TimeString "09:05". If nothing is subscribed, nothing is
            // raised.
            TimeSelected?.Invoke(this, new TimePickerArgs { Hour = hourOfDay, Minute = minute, TimeString = string.Format("{0:00}:{1:00}", hourOfDay, minute) });
        }
    }
}
