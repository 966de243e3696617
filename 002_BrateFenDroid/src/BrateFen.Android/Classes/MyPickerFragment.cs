/*
 * Full-screen dialog fragment where the user picks a day and time for a flight reminder. It must
 * be hosted by FlightDetailActivity, whose selected flight supplies the reminder's title and
 * three-line body. On OK it schedules an exact wake-up alarm that broadcasts the text to
 * LocalNotificationReceiver, which then posts the notification. Hour and minute are kept in fields
 * that the time picker's change event updates, while the date is read from the date picker only
 * when OK is pressed.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    public class MyPickerFragment : DialogFragment
    {
        private DatePicker dayPicker;
        private TimePicker hourPicker;
        private Button okBttn;
        private Button cancelBttn;
        private int hourSelected;
        private int minuteSelected;
        private DateTime dateSelected;
        private FlightDetailActivity flightDetail;

        public override void OnStart()
        {
            base.OnStart();
            // -1 is MatchParent for both dimensions, making the dialog fill the screen.
            Dialog.Window.SetLayout(-1, -1);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                         Bundle savedInstanceState) {

			var view = inflater.Inflate(Resource.Layout.flight_timePicker, container, false);

			// RequestFeature has to run before the dialog receives its content, which is why it is
			// called here rather than in OnStart.
			Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

			// Any other host activity makes this cast throw InvalidCastException.
			flightDetail = (FlightDetailActivity)Activity;

			dayPicker = view.FindViewById<DatePicker>(Resource.Id.datePicker);
            hourPicker = view.FindViewById<TimePicker>(Resource.Id.timePicker);
            hourPicker.TimeChanged += OnHourChange;

            // On API 23 and later (above LollipopMr1) the Hour and Minute properties are used;
            // older versions read CurrentHour and CurrentMinute, which are cast to int.
            if (Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                hourSelected = hourPicker.Hour;
                minuteSelected = hourPicker.Minute;
            }
            else
            {
                hourSelected = (int)hourPicker.CurrentHour;
                minuteSelected = (int)hourPicker.CurrentMinute;
            }

            okBttn = view.FindViewById<Button>(Resource.Id.okBttn);
            cancelBttn = view.FindViewById<Button>(Resource.Id.cancelBttn);
            okBttn.Text = AppResources.Strings.GENERALE_TEXT_OK;
            okBttn.Typeface = FontCache.Instance.HelveticaBoldCn;
            cancelBttn.Typeface = FontCache.Instance.HelveticaBoldCn;
            cancelBttn.Text = AppResources.Strings.GENERALE_TEXT_CANCEL;

            okBttn.Click += SetNotification;
            cancelBttn.Click += CancelAction;

			return view;
		}

        private void OnHourChange(object sender, TimePicker.TimeChangedEventArgs e)
        {
            if(Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                hourSelected = hourPicker.Hour;
                minuteSelected = hourPicker.Minute;
            }
            else
            {
                hourSelected = (int)hourPicker.CurrentHour;
                minuteSelected = (int)hourPicker.CurrentMinute;
            }
        }

        private void CancelAction(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void SetNotification(object sender, EventArgs e)
        {
            dateSelected = dayPicker.DateTime;

            // Combines the picked date with the stored time and zero seconds: a picked day with
            // 14:30 on the picker gives that day at 14:30:00.
            var calculatedDate = new DateTime(dateSelected.Year, dateSelected.Month, dateSelected.Day, hourSelected, minuteSelected, 0);

            var title = string.Format(AppResources.Strings.F_EVENT_TITLE, flightDetail.SelectedFlight.FlightCode);
            var description1 = string.Format(AppResources.Strings.F_EVENT_DESCRIPTION_1, flightDetail.SelectedFlight.FlightCode);
            var description2 = string.Format(AppResources.Strings.F_EVENT_DESCRIPTION_2, flightDetail.SelectedFlight.Provenance, flightDetail.SelectedFlight.Destination);
            // Schedule is a string in yyyy-MM-dd HH:mm form; it is reformatted once as HH:mm and
            // once as dd/MM/yyyy.
            var description3 = string.Format(AppResources.Strings.F_EVENT_DESCRIPTION_3,
                                             flightDetail.SelectedFlight.Schedule.ApplyFormatter("yyyy-MM-dd HH:mm", "HH:mm"),
                                             flightDetail.SelectedFlight.Schedule.ApplyFormatter("yyyy-MM-dd HH:mm", "dd/MM/yyyy"));
            
            try
            {
				var myIntent = new Intent(Activity, typeof(LocalNotificationReceiver));
                // This action and the "push" bundle key must match LocalNotificationReceiver's
                // intent filter and lookup.
                myIntent.SetAction("com.melvibex.malpensa.LOCAL_NOTIFIER");
				var messageBundle = new Bundle();
				messageBundle.PutString("title", title);
				messageBundle.PutString("body", description1 + "\n" + description2 + "\n" + description3);
				myIntent.PutExtra("push", messageBundle);

                var randomInt = new Java.Util.Random();
                // A random code in 1000..9998 keeps separate reminders as separate pending
                // intents. On a repeated code, UpdateCurrent swaps the extras into the existing
                // intent and the new alarm replaces the old one.
                int requestCode = randomInt.NextInt(8999) + 1000;
                
                var pendingIntent = PendingIntent.GetBroadcast(Activity, requestCode, myIntent, PendingIntentFlags.UpdateCurrent);

                var alarmManager = (AlarmManager)Activity.GetSystemService(Context.AlarmService);
                // RtcWakeup takes wall-clock milliseconds and wakes the device at that time.
                alarmManager.SetExact(AlarmType.RtcWakeup, GetDateTimeMS(calculatedDate), pendingIntent);

            } catch(Exception ex)
            {
                // Failures are only logged; the dialog is dismissed either way.
                Console.WriteLine("errore Notification " + ex?.ToString());
            }

            Dismiss();
        }

        /// <summary>
        /// Same conversion as in LocalNotificationReceiver: seconds and milliseconds keep the
        /// current time's values, so the alarm can fire up to a minute after the chosen minute.
        /// </summary>
        private long GetDateTimeMS(DateTime dt)
        {
            int year = dt.Year;
            int month = dt.Month - 1; // Java.Util.Calendar months start at 0
            int day = dt.Day;
            int hour = dt.Hour;
            int minute = dt.Minute;


            var calendar = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            calendar.Set(Java.Util.CalendarField.DayOfMonth, day);
            calendar.Set(Java.Util.CalendarField.HourOfDay, hour);
            calendar.Set(Java.Util.CalendarField.Minute, minute);
            calendar.Set(Java.Util.CalendarField.Month, month);
            calendar.Set(Java.Util.CalendarField.Year, year);

            return calendar.TimeInMillis;
        } 
    }
}
