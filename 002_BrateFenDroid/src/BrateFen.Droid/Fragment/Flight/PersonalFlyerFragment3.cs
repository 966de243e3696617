/*
 * Shows the third step of a personal flyer setup as a dialog. It works out when the user should
 * leave for the airport from data held on the hosting FlightDetailActivity, shows that time in a
 * message that depends on the chosen transport, and offers buttons to set an alarm through a
 * picker fragment or to add a calendar event. The computed TimeToLeave is kept in a field for
 * StartCalendar and is also written back into the activity's personal_infos. Back and save are not
 * handled here; they are raised as events for the host to handle.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content;
using AppResources;
using BrateFen.Droid.Classes.Utils;

using Android.Provider;
using Android.App;
using Android.Content.PM;
using Plugin.DeviceInfo;
using BrateFen.Utils;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Plugin.Geolocator.Abstractions;
using Fragment = Android.Support.V4.App.Fragment;

namespace BrateFen.Droid
{
    public class PersonalFlyerFragment3 : Android.App.DialogFragment
    {
        /// <summary>
        /// Hosting activity, cast in OnCreateView. It supplies the flight, the transport choice and
        /// the step 2 values, and it receives the computed trip time.
        /// </summary>
        FlightDetailActivity father;
        TextView greenBall;
        string greenLabel = "";
        /// <summary>
        /// Stays default(DateTime) if CalcolaPercorsoPersonale throws before assigning it, and
        /// StartCalendar would then use that default.
        /// </summary>
        DateTime TimeToLeave;
        TextView currentConditionSnip;
        MyPickerFragment pickers;
        public override void OnStart()
        {
            base.OnStart();
            // A width of -1 equals MatchParent, so the dialog spans the screen width while its
            // height wraps the content. This is set in OnStart because the dialog window is sized
            // by then.
            Dialog.Window.SetLayout(-1, ViewGroup.LayoutParams.WrapContent);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.step3, container, false);
            // Back presses and outside touches no longer dismiss the dialog. Only the close image,
            // or a host reacting to the back and save events, ends it.
            Cancelable = false;
            // A window feature must be requested before the dialog's content is set, which is why
            // this happens here and not in OnStart.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            // Throws InvalidCastException if the dialog is shown from any other activity type.
            father = (FlightDetailActivity)Activity;

            TextView title = rootView.FindViewById<TextView>(Resource.Id.title);
            title.Text = Strings.PERSONALFLYER_CONFIGURATION_TITLE_LABEL_TEXT;
            title.Typeface = FontCache.Instance.HelveticaMd;

            TextView textView = rootView.FindViewById<TextView>(Resource.Id.textView);
            textView.Text = Strings.PERSONALFLYER_CONFIGURATION_STEP3_LABEL_TEXT;
            textView.Typeface = FontCache.Instance.HelveticaBold;

            TextView textView2 = rootView.FindViewById<TextView>(Resource.Id.textView2);
            textView2.Text = Strings.PERSONALFLYER_CONFIGURATION_STEP3_MESSAGE_LABEL_TEXT;

            greenBall = rootView.FindViewById<TextView>(Resource.Id.textView3);

            currentConditionSnip = rootView.FindViewById<TextView>(Resource.Id.currentConditionSnip);
            currentConditionSnip.Text = Strings.PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_CURRENT_CONDITIONS_LABEL_TEXT;

            TextView titleAlarmLabel = rootView.FindViewById<TextView>(Resource.Id.titleAlarmLabel);
            TextView subtitleAlarmLabel = rootView.FindViewById<TextView>(Resource.Id.subtitleAlarmLabel);
            titleAlarmLabel.Text = Strings.PERSONALFLYER_STEP3_ALARMCLOCK_TITLE_LABEL_TEXT;
            subtitleAlarmLabel.Text = Strings.PERSONALFLYER_STEP3_ALARMCLOCK_SUBTITLE_LABEL_TEXT;
            Button button = rootView.FindViewById<Button>(Resource.Id.button);
            button.Text = Strings.PERSONALFLYER_STEP3_SET_BUTTON_TEXT;
            button.Click += delegate
            {
                btn1_Click();
            };

            // Must run after greenBall and currentConditionSnip are looked up above, because it
            // writes into both.
            CalcolaPercorsoPersonale();

            TextView titleCalendarLabel = rootView.FindViewById<TextView>(Resource.Id.titleCalendarLabel);
            TextView subtitleCalendarLabel = rootView.FindViewById<TextView>(Resource.Id.subtitleCalendarLabel);
            titleCalendarLabel.Text = Strings.PERSONALFLYER_STEP3_CALENDAR_TITLE_LABEL_TEXT;
            subtitleCalendarLabel.Text = Strings.PERSONALFLYER_STEP3_CALENDAR_SUBTITLE_LABEL_TEXT;
            Button mySchedule = rootView.FindViewById<Button>(Resource.Id.mySchedule);

            mySchedule.Text = Strings.PERSONALFLYER_STEP3_SET_BUTTON_TEXT;
            mySchedule.Click += delegate
            {
                btn2_Click();
            };

            Button backButton = rootView.FindViewById<Button>(Resource.Id.backButton);
            Button homeButton = rootView.FindViewById<Button>(Resource.Id.homeButton);

            backButton.Text = Strings.PERSONALFLYER_CONFIGURATION_BACK_BUTTON_TEXT;
            backButton.Typeface = FontCache.Instance.HelveticaBold;
            homeButton.Text = Strings.PERSONALFLYER_STEP3_SAVEANDCLOSE_BUTTON_TEXT;
            homeButton.Typeface = FontCache.Instance.HelveticaBold;

            backButton.Click += BackButtonClick;
            homeButton.Click += SaveButtonClick;

            // Dismisses without raising either PersonalFlyerBack3 or PersonalFlyerSave3.
            rootView.FindViewById<ImageView>(Resource.Id.closeDialogButton).Click += delegate
            {
                Dismiss();
            };


            return rootView;
        }

        /// <summary>
        /// Contains no await, so it runs synchronously and only shows the picker with an empty tag.
        /// </summary>
        async void btn1_Click()
        {
            pickers = new MyPickerFragment();

            pickers.Show(FragmentManager, "");
        }

        async void btn2_Click()
        {
            // If WriteCalendar is already granted, the calendar opens at once. Otherwise the
            // system asks the user, and the answer arrives in OnRequestPermissionsResult under
            // request code 711.
            bool esito = new BrateFen.Droid.Classes.Utils.PermissionManager(father).CheckPermission(Android.Manifest.Permission.WriteCalendar);
            if (esito)
            {

                StartCalendar();

            }
            else
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.WriteCalendar }, 711);
            }
        }

        public event EventHandler<EventArgs> PersonalFlyerBack3;
        public event EventHandler<EventArgs> PersonalFlyerSave3;

        void BackButtonClick(object sender, EventArgs e)
        {
            PersonalFlyerBack3?.Invoke(this, null);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Neither requestCode nor permissions is inspected, and only the first result counts.
            // Any grant routed to this fragment therefore opens the calendar, and a denial is only
            // logged.
            if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
            { // Permission Granted
                StartCalendar();

            }
            else
            {
                System.Console.WriteLine("Unable to get location");
            }
        }

        void StartCalendar()
        {
            // The insert intent opens the calendar app's new-event screen with these values
            // prefilled, and the user confirms the event there.
            Intent calloutIntent = new Intent(Intent.ActionInsert);
            calloutIntent.SetData(CalendarContract.Events.ContentUri);//content://com.android.calendar/events
            calloutIntent.PutExtra("title", "---");
            calloutIntent.PutExtra("description", "---");
            // Month - 1 is needed because Java Calendar months are zero-based, so March (3) is
            // passed as 2. The end time is one hour after the start.
            calloutIntent.PutExtra("beginTime", GetDateTimeMS(TimeToLeave.Year, TimeToLeave.Month - 1, TimeToLeave.Day, TimeToLeave.Hour, TimeToLeave.Minute));
            DateTime endT = TimeToLeave.AddHours(1);
            calloutIntent.PutExtra("endTime", GetDateTimeMS(endT.Year, endT.Month - 1, endT.Day, endT.Hour, endT.Minute));

            StartActivity(calloutIntent); ;
        }

        void SaveButtonClick(object sender, EventArgs e)
        {
            PersonalFlyerSave3?.Invoke(this, null);
        }

        long GetDateTimeMS(int yr, int month, int day, int hr, int min)
        {
            // Starts from the current moment in the default time zone and overwrites only the
            // date, hour and minute. The current seconds and milliseconds therefore carry into the
            // result.
            Java.Util.Calendar c = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);

            c.Set(Java.Util.CalendarField.DayOfMonth, day);
            c.Set(Java.Util.CalendarField.HourOfDay, hr);
            c.Set(Java.Util.CalendarField.Minute, min);
            c.Set(Java.Util.CalendarField.Month, month);
            c.Set(Java.Util.CalendarField.Year, yr);

            return c.TimeInMillis;
        }

        //Definisci il percorso e l'orario di partenza di default
        void CalcolaPercorsoPersonale()
        {
            // Any failure leaves greenBall empty. Failures include an unparsable schedule or train
            // time, a missing flight, or a null CheckedBaggage or OnlineCheckIn value, since
            // .Value throws InvalidOperationException.
            try
            {
                greenLabel = Strings.PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_LABEL_TEXT;


                // Treated as seconds, since it is added to minTime and passed to AddSeconds.
                int travelTimeFromPP = father.step2_timeValue;
                int minTime = 0;

                if (father.personal_infos.SelectedTransport.Equals("MXP_EXP"))
                {
                    // For the express train, the leave time is the train departure chosen in step
                    // 2, used as is with no airport buffer added.
                    TimeToLeave = father.step2_mxpExp_hour.StringToDate("yyyy-MM-dd HH:mm");

                }
                else
                {

                    // Buffer in seconds before the scheduled departure: 3 hours for "L" and 2
                    // hours for "I" or "D". Any other traffic type adds no buffer, so only the
                    // travel time is subtracted.
                    switch (father.SelectedFlight.TrafficType)
                    {
                        case "L":
                            minTime = 10800;
                            break;
                        case "I":
                        case "D":
                            minTime = 7200;
                            break;
                    }

                    // Passengers with no checked baggage who checked in online get 30 minutes
                    // less. Example: an "I" flight at 10:00 with 2700 s of travel gives 7200 −
                    // 1800 + 2700 = 8100 s, so the leave time is 07:45.
                    if (!father.personal_infos.CheckedBaggage.Value && father.personal_infos.OnlineCheckIn.Value)
                    {
                        minTime -= 1800;
                    }

                    // Parsed with the current culture, so the Schedule string must match the
                    // device's date format.
                    DateTime orario_partenza = Convert.ToDateTime(father.SelectedFlight.Schedule);

                    double time = Convert.ToDouble(minTime + travelTimeFromPP);

                    Console.WriteLine(time);
                    TimeToLeave = orario_partenza.AddSeconds(-time);


                }


                Console.WriteLine(TimeToLeave.ToShortTimeString());
                // TripTime uses the culture's short date and time formats, while the messages
                // below use fixed HH:mm and dd/MM.
                father.personal_infos.TripTime = TimeToLeave.ToShortDateString() + " " + TimeToLeave.ToShortTimeString();
                father.personal_infos.EstimatedDepartureTime = TimeToLeave;

                // CAR and TRANSPORT share one message with different labels and keep the
                // current-conditions note visible; the other cases hide it. An unlisted transport
                // leaves greenBall with its layout text.
                switch (father.personal_infos.SelectedTransport)
                {
                    case "CAR":

                        greenBall.Text = string.Format(Strings.FLIGHT_PLANNER_CAR_PUBLIC, Strings.PERSONALFLYER_CAR_LABEL, TimeToLeave.ToString("HH:mm"), TimeToLeave.ToString("dd/MM"));
                        break;

                    case "MXP_EXP":

                        greenBall.Text = string.Format(Strings.FLIGHT_PLANNER_MXPEXP, father.personal_infos.SelectedTrainDeparture, TimeToLeave.ToString("HH:mm"), TimeToLeave.ToString("dd/MM"));
                        currentConditionSnip.Visibility = ViewStates.Gone;
                        break;

                    case "PULLMAN":

                        greenBall.Text = string.Format(Strings.FLIGHT_PLANNER_COACH, TimeToLeave.ToString("HH:mm"), TimeToLeave.ToString("dd/MM"));
                        currentConditionSnip.Visibility = ViewStates.Gone;
                        break;

                    case "TAXY":

                        greenBall.Text = string.Format(Strings.FLIGHT_PLANNER_TAXI, TimeToLeave.ToString("HH:mm"), TimeToLeave.ToString("dd/MM"));
                        currentConditionSnip.Visibility = ViewStates.Gone;
                        break;

                    case "TRANSPORT":

                        greenBall.Text = string.Format(Strings.FLIGHT_PLANNER_CAR_PUBLIC, Strings.PERSONALFLYER_PUB_TRANSPORT_LABEL, TimeToLeave.ToString("HH:mm"), TimeToLeave.ToString("dd/MM"));

                        break;
                }

            }
            catch (Exception)
            {
                // Clearing the text keeps a partial or previous time from being displayed.
                Console.WriteLine("Exception insert TripTime");
                greenBall.Text = "";
            }
        }
    }
}
