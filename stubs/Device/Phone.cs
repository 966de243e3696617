// The Device: the stand-in of the phone. It runs the UI thread (Looper.MainLooper) on a thread of its own, starts the app from its
// launcher (or a given activity and intent), does what a person does with a command (tap, type, pick, back, a dialog's button,
// a notification, a push, a position, a beacon, a Facebook account, the network), waits until the app settles, and tells what
// the screen shows (ScreenText). One phone at a time in a process: the framework stand-in's state is static.

namespace BrateFen.Device
{
    // Inside the namespace, so that these win over names the app declares in its namespace BrateFen.
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using Android.App;
    using Android.Bluetooth;
    using Android.Content;
    using Android.Locations;
    using Android.OS;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using AltBeaconOrg.BoundBeacon.Service.Scanner;
    using Plugin.Connectivity;
    using Plugin.Geolocator;
    using Plugin.Geolocator.Abstractions;
    using Xamarin.Facebook;

    public sealed class Phone : IDisposable
    {
        static readonly SemaphoreSlim inUse = new SemaphoreSlim(1, 1);
        static readonly object gate = new object();
        static Thread uiThread;
        bool disposed;

        // The phone's data folder: the one given, else BRATEFEN_DATA, else a folder under the temp dir.
        static Phone current;
        Exception crash;

        void Crash(Exception e) { crash = e; }

        public Phone(string dataFolder = null)
        {
            if (!inUse.Wait(TimeSpan.FromMinutes(5)))
                throw new InvalidOperationException("Another Phone is still in use in this process: dispose it first.");
            try
            {
                // The phone is in Milan: its clock shows the airports' time zone.
                Environment.SetEnvironmentVariable("TZ", "Europe/Rome");
                // Makes TimeZoneInfo.Local read TZ again. Without this, it keeps the zone it
                // cached before.
                TimeZoneInfo.ClearCachedData();
                DataFolder = dataFolder ?? Environment.GetEnvironmentVariable("BRATEFEN_DATA") ?? Path.Combine(Path.GetTempPath(), "bratefen-device");
                Stubs.DeviceStorage.Folder = DataFolder;
                string here = Path.GetDirectoryName(typeof(Phone).Assembly.Location);
                // The folder next to the assembly is used only when the configured folder does not
                // exist.
                if (!Directory.Exists(Android.Content.Res.Resources.Folder) && Directory.Exists(Path.Combine(here, "Resources")))
                    Android.Content.Res.Resources.Folder = Path.Combine(here, "Resources");
                if (!Directory.Exists(Android.Content.Res.AssetManager.Folder) && Directory.Exists(Path.Combine(here, "Assets")))
                    Android.Content.Res.AssetManager.Folder = Path.Combine(here, "Assets");
                HttpWatch.Start();
                // Set before the UI thread starts, so that a crash reaches this phone. The thread
                // and its Crashed handler are created once per process and then serve every later
                // phone through current.
                current = this;
                lock (gate)
                {
                    if (uiThread == null)
                    {
                        // A background thread, so the endless loop does not keep the process
                        // alive.
                        uiThread = new Thread(Looper.MainLooper.Loop) { Name = "main", IsBackground = true };
                        uiThread.Start();
                        Looper.MainLooper.Crashed += e => current?.Crash(e);
                    }
                }
            }
            catch
            {
                // Without this release, the next Phone would wait 5 minutes and then throw.
                inUse.Release();
                throw;
            }
        }

        public string DataFolder { get; }

        // The app has settled when the UI thread's queue stays empty, with no HTTP request in flight or started, for Quiet; waiting stops at Limit.
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);
        public TimeSpan Limit { get; set; } = TimeSpan.FromSeconds(15);

        // Starts the app from the launcher, or the given activity (with the intent its starter sends), and waits until it settles.
        public void Start(Type activity = null, Intent intent = null)
        {
            if (activity == null && intent == null)
            {
                ActivityThread.Launch(typeof(BrateFen.Droid.SplashScreenActivity).Assembly);
            }
            else
            {
                // A given activity overrides the intent's component. An intent given alone keeps
                // its own component.
                intent = intent ?? new Intent(Application.Context, activity);
                if (activity != null)
                    intent.Component = activity;
                ActivityThread.StartActivity(Application.Context, intent, -1);
                Firebase.Iid.FirebaseInstanceId.AppStarted(Application.Context);
            }
            Settle();
        }

        // True when the app settled within Limit.
        public bool Settle()
        {
            // Polls every 10 ms. Any sign of work moves quietSince to now, so the app settles only
            // after a full Quiet of idle polls.
            long start = Environment.TickCount64;
            long quietSince = start;
            while (Environment.TickCount64 - start < Limit.TotalMilliseconds)
            {
                Thread.Sleep(10);
                long now = Environment.TickCount64;
                if (!Looper.MainLooper.IsIdle || HttpWatch.InFlight > 0 || ActivityThread.BackgroundWork > 0)
                    quietSince = now;
                // Catches a request that started and finished between two polls. With Quiet at 300
                // ms, a response at t=1000 delays settling until t=1300.
                quietSince = Math.Max(quietSince, HttpWatch.LastChange);
                if (now - quietSince >= Quiet.TotalMilliseconds)
                    return true;
            }
            return false;
        }

        // The screen as text (toasts and intents for other apps shown are then cleared).
        public string Screen()
        {
            return Screen(null);
        }

        string Screen(string note)
        {
            // A crash is reported once, on the next screen, and then forgotten.
            if (crash != null)
            {
                note = (note == null ? "" : note + "\n") + "(the app stopped: " + crash.GetType().Name + ": " + crash.Message + ")";
                crash = null;
            }
            try
            {
                return OnUi(() => ScreenText.Render(note));
            }
            catch (TimeoutException)
            {
                // OnUi throws this when the UI thread has not run the render within 30 s.
                return (note == null ? "" : note + "\n") + "(the UI thread is busy: no screen)\n";
            }
        }

        // Runs one command and answers with the screen once the app has settled, or a one-line error; a blank line ends it.
        public string Run(string command)
        {
            string line = (command ?? "").Trim();
            int space = line.IndexOf(' ');
            // Only the verb is lowercased; the arguments keep their case.
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string note = null;
            try
            {
                // The answer holds no screen; the blank line alone ends it.
                if (verb == "quit" || verb == "")
                    return "\n";
                Do(verb, rest);
            }
            catch (Refused e)
            {
                // A refused command skips settling and the screen: the caller sees only the
                // message and a blank line.
                return e.Message + "\n\n";
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                // Any other exception still lets the app settle and shows the screen, with the
                // exception as a note.
                note = "the app threw " + e.GetType().FullName + ": " + ScreenText.OneLine(e.Message);
            }
            if (!Settle())
                note = (note == null ? "" : note + "\n") + "(still busy after " + Limit.TotalSeconds + " s)";
            return Screen(note) + "\n";
        }

        void Do(string verb, string rest)
        {
            switch (verb)
            {
                // Nothing to do: Run shows the screen after settling.
                case "screen":
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "enter":
                    Enter(rest);
                    break;
                case "pick":
                    Pick(rest);
                    break;
                case "back":
                    OnUi(Back);
                    break;
                case "dialog":
                    OnUi(() => PressDialog(Unquote(rest)));
                    break;
                case "notification":
                    OnUi(() => OpenNotification(rest));
                    break;
                case "push":
                    Push(rest);
                    break;
                case "location":
                    Location(rest);
                    break;
                case "beacon":
                    Beacon(rest);
                    break;
                case "account":
                    Account(rest);
                    break;
                case "date":
                    OnUi(() => SetDate(rest));
                    break;
                case "time":
                    OnUi(() => SetTime(rest));
                    break;
                case "refresh":
                    OnUi(() => Refresh(Unquote(rest)));
                    break;
                case "swipe":
                    OnUi(() => Swipe(rest));
                    break;
                case "link":
                    OnUi(() => Link(Unquote(rest)));
                    break;
                case "wifi":
                    Wifi(Unquote(rest));
                    break;
                case "finger":
                    if (rest == "enrol")
                    {
                        Plugin.Fingerprint.FingerprintSensor.Enrolled = true;
                        break;
                    }
                    if (rest != "ok" && rest != "fail")
                        throw new Refused("finger: give ok (the enrolled finger), fail, or enrol (set a finger up on the phone)");
                    if (!Plugin.Fingerprint.FingerprintSensor.Touch(rest == "ok"))
                        throw new Refused("finger: no fingerprint prompt is waiting");
                    break;
                case "image":
                    Image(Unquote(rest));
                    break;
                case "wait":
                    double seconds;
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                        throw new Refused("wait: give the seconds, e.g. wait 2");
                    // Sleeps on the caller's thread while the UI thread keeps running.
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    break;
                case "offline":
                case "online":
                    // The state is set before the broadcast, so receivers read the new value.
                    CrossConnectivity.Connected = verb == "online";
                    OnUi(() => ActivityThread.SendBroadcast(Application.Context, new Intent(Android.Net.ConnectivityManager.ConnectivityAction)));
                    break;
                default:
                    throw new Refused("unknown command '" + verb + "' (screen, tap, type, enter, pick, back, dialog, notification, push, location, beacon, account, date, time, refresh, swipe, link, wifi, finger, image, wait, offline, online, quit)");
            }
        }

        // tap <id name or text>: a dialog's button or item, else the visible view by id name, else by its text (exact, then partial);
        // tap <list id> <n>: the list's item n; tap <list id> <n> <id or text>: that view inside item n;
        // tap @<n>: the touchable view with no id and no text that the screen shows as @n.
        void Tap(string rest)
        {
            string what = Unquote(rest);
            if (what.Length == 0)
                throw new Refused("tap: give an id name or a text");
            OnUi(() =>
            {
                // An open alert takes the whole text first, ahead of any list or view lookup.
                if (Dialog.Shown.LastOrDefault() is AlertDialog alert && alert.Press(what))
                    return;
                List<string> parts = Split(rest, 3);
                int index;
                // The list form applies only when the first word names a list and n is within its
                // shown rows. Otherwise the whole text is looked up as an id or text.
                if (parts.Count >= 2 && int.TryParse(parts[1], out index) && FindNamed(parts[0]) is AdapterView list && index >= 0 && index < list.ChildCount)
                {
                    View row = list.GetChildAt(index);
                    View inRow = parts.Count == 3 ? Find(parts[2], true, null, row) : row;
                    if (inRow == null)
                        throw new Refused("tap: item " + index + " of '" + parts[0] + "' holds nothing called '" + parts[2] + "'");
                    Touch(inRow);
                    return;
                }
                View view = what.StartsWith("@") ? FindNamed(what) : Find(what, true);
                if (view == null)
                    throw new Refused("tap: nothing called '" + what + "' on the screen" + (Dialog.Shown.Count > 0 ? " (a dialog is open)" : ""));
                Touch(view);
            });
        }

        // A touch on the view, as a phone delivers it: to the first of the view and its parents that takes it (a touch handler, a click
        // handler), else to the list whose row it is (an item click; a group's or child's of an expandable list; a spinner's pick);
        // a clickable view (a button, a text field) with no handler takes it and nothing happens.
        static void Touch(View target)
        {
            for (View v = target; v != null; v = v.Parent as View)
            {
                // A touched text field takes focus even when a parent handles the touch.
                if (v is EditText)
                    v.RequestFocus();
                // Up is sent only when the view took Down, as a touch stream goes only to the view
                // that consumed Down.
                if (v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0)))
                {
                    v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));
                    return;
                }
                // A CompoundButton toggles on PerformClick, even with no click handler.
                if (v.HasClickHandler || v is CompoundButton)
                {
                    v.PerformClick();
                    return;
                }
                if (v.Parent is AdapterView list)
                {
                    int position = list.IndexOfChild(v);
                    List<string> labels = list is ExpandableListView ? ScreenText.ExpandableLabels((ExpandableListView)list) : null;
                    if (list is ExpandableListView expandable && position < labels.Count)
                    {
                        // Labels are "g" for a group and "g.c" for a child, e.g. "2.1" is child 1
                        // of group 2.
                        string[] label = labels[position].Split('.');
                        if (label.Length == 1)
                            expandable.PerformGroupClick(int.Parse(label[0]));
                        else
                            expandable.PerformChildClick(int.Parse(label[0]), int.Parse(label[1]));
                    }
                    else if (list is Spinner)
                        list.SetSelection(position);
                    else
                        list.PerformItemClick(v, position, list.GetItemIdAtPosition(position));
                    return;
                }
                // The touch stops here, so no parent or list receives it.
                if (v.Clickable || v is EditText || v is AdapterView)
                    return;
            }
        }

        // The visible view by id name, else (when byText) by text or hint: exact, then partial; the top window first (or only within a view).
        static View Find(string what, bool byText, Func<View, bool> kind = null, View within = null)
        {
            List<View> views = (within == null ? ScreenText.Roots().SelectMany(ScreenText.Visible) : ScreenText.Visible(within)).ToList();
            // An id match wins over any text match and ignores kind; kind filters only text
            // matches.
            View found = views.FirstOrDefault(v => ScreenText.IdName(v.Id) == what);
            if (found != null || !byText)
                return found;
            views = views.Where(kind ?? (v => true)).ToList();
            return views.FirstOrDefault(v => string.Equals(ScreenText.TextOf(v)?.Trim(), what, StringComparison.OrdinalIgnoreCase))
                ?? views.FirstOrDefault(v => ScreenText.TextOf(v)?.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // The visible view by id name, or by the handle @n the screen shows on a view with no id.
        static View FindNamed(string what)
        {
            int handle;
            // @n indexes ScreenText.Unnamed(); an n past the end gives null. A name without @
            // matches ids only, never text.
            return what.StartsWith("@") && int.TryParse(what.Substring(1), out handle) ? ScreenText.Unnamed().ElementAtOrDefault(handle) : Find(what, false);
        }

        // A text field by id name, else by its hint or text.
        static TextView FindText(string what, string command)
        {
            View view = Find(what, true, v => v is EditText);
            if (view == null)
                throw new Refused(command + ": no text field '" + what + "' on the screen");
            var text = view as TextView;
            // An id match can be any view. A plain TextView passes, and any other view is refused.
            if (text == null)
                throw new Refused(command + ": '" + what + "' is a " + view.GetType().Name + ", not a text field");
            return text;
        }

        // type <id> <text>: the person taps the field and types the text (the keyboard's action key is `enter`).
        void TypeText(string rest)
        {
            List<string> parts = Split(rest, 2);
            if (parts.Count < 1)
                throw new Refused("type: give the field's id name and the text");
            // With no text, the field is cleared.
            string value = parts.Count > 1 ? parts[1] : "";
            OnUi(() =>
            {
                TextView text = FindText(parts[0], "type");
                text.RequestFocus();
                // The field's whole text is replaced at once.
                text.Text = value;
            });
        }

        // enter <id>: the keyboard's action key on the field (its IME action, else Done).
        void Enter(string rest)
        {
            OnUi(() =>
            {
                TextView text = FindText(Unquote(rest), "enter");
                text.OnEditorAction(text.ImeOptions == ImeAction.Unspecified ? ImeAction.Done : text.ImeOptions);
            });
        }

        // pick <id> <index or item text>: the choice of an item of a spinner or list.
        void Pick(string rest)
        {
            List<string> parts = Split(rest, 2);
            if (parts.Count < 2)
                throw new Refused("pick: give the id name and the item's index");
            OnUi(() =>
            {
                var list = Find(parts[0], true) as AdapterView;
                if (list == null)
                    throw new Refused("pick: no list or spinner '" + parts[0] + "' on the screen");
                int index;
                if (!int.TryParse(parts[1], out index))
                {
                    // A text match looks only at the shown rows. A numeric index is checked
                    // against list.Count, the adapter's items.
                    List<string> rows = Enumerable.Range(0, list.ChildCount).Select(i => ScreenText.RowText(list.GetChildAt(i))).ToList();
                    index = rows.FindIndex(r => string.Equals(r, parts[1], StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                        index = rows.FindIndex(r => r.IndexOf(parts[1], StringComparison.OrdinalIgnoreCase) >= 0);
                }
                if (index < 0 || index >= list.Count)
                    throw new Refused("pick: '" + parts[0] + "' has no item " + parts[1] + " (" + list.Count + " items)");
                list.SetSelection(index);
            });
        }

        // The back key: the top popup, else the top dialog, else the activity's key handling.
        static void Back()
        {
            PopupWindow popup;
            lock (PopupWindow.Shown)
                popup = PopupWindow.Shown.LastOrDefault();
            // Back dismisses only the top popup; any dialog underneath stays open.
            if (popup != null)
                popup.Dismiss();
            else if (Dialog.Shown.Count > 0 || ActivityThread.Top == null)
                ActivityThread.Back();
            else
                ActivityThread.Top.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
        }

        // dialog <button>: an alert's button or item, else a button of the app's own dialog, by its text or id name.
        static void PressDialog(string text)
        {
            Dialog top = Dialog.Shown.LastOrDefault();
            if (top == null)
                throw new Refused("dialog: no dialog is open");
            var alert = top as AlertDialog;
            if (alert != null && alert.Press(text))
                return;
            List<Button> buttons = ScreenText.Visible(top.ContentView).OfType<Button>().ToList();
            Button button = buttons.FirstOrDefault(b => ScreenText.IdName(b.Id) == text || string.Equals(b.Text?.Trim(), text, StringComparison.OrdinalIgnoreCase))
                ?? buttons.FirstOrDefault(b => b.Text?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (button == null)
                throw new Refused("dialog: no button '" + text + "' (" + string.Join(", ", (alert == null ? new string[0] : alert.ButtonTexts.Concat(alert.Items ?? new string[0])).Concat(buttons.Select(b => b.Text))) + ")");
            Touch(button);
        }

        // The open date or time picker: the top dialog's, else one on the screen.
        static T OpenPicker<T>(Func<Dialog, T> ofDialog, string command) where T : View
        {
            Dialog top = Dialog.Shown.LastOrDefault();
            // If the top dialog is not a picker dialog, it gives null, and the search moves on to
            // the screen.
            T picker = (top == null ? null : ofDialog(top)) ?? ScreenText.Roots().SelectMany(ScreenText.Visible).OfType<T>().FirstOrDefault();
            if (picker == null)
                throw new Refused(command + ": no " + typeof(T).Name + " is open");
            return picker;
        }

        // date <yyyy-mm-dd>: the day turned to on the open date picker, within its first and last day.
        static void SetDate(string rest)
        {
            DateTime date;
            if (!DateTime.TryParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                throw new Refused("date: give the day as yyyy-mm-dd, e.g. date 2026-12-24");
            DatePicker picker = OpenPicker(d => (d as DatePickerDialog)?.DatePicker, "date");
            // The parsed date has no kind, so the local offset applies: midnight in Europe/Rome,
            // the zone set in the constructor.
            long millis = new DateTimeOffset(date).ToUnixTimeMilliseconds();
            // A MinDate or MaxDate of 0 is taken as no bound.
            if ((picker.MinDate != 0 && millis < picker.MinDate) || (picker.MaxDate != 0 && millis > picker.MaxDate))
                throw new Refused("date: " + rest + " is outside the picker's days");
            // The picker counts months from 0: 2026-12-24 becomes UpdateDate(2026, 11, 24).
            picker.UpdateDate(date.Year, date.Month - 1, date.Day);
        }

        // time <HH:mm>: the hour and minute turned to on the open time picker.
        static void SetTime(string rest)
        {
            DateTime time;
            // "H:mm" accepts both 7:30 and 07:30; hours run from 0 to 23.
            if (!DateTime.TryParseExact(rest, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                throw new Refused("time: give the time as HH:mm, e.g. time 07:30");
            TimePicker picker = OpenPicker(d => (d as TimePickerDialog)?.TimePicker, "time");
            picker.Hour = time.Hour;
            picker.Minute = time.Minute;
        }

        // refresh <id>: the person pulls the list down.
        static void Refresh(string what)
        {
            var layout = Find(what, false) as Android.Support.V4.Widget.SwipeRefreshLayout;
            if (layout == null)
                throw new Refused("refresh: no pull-to-refresh layout '" + what + "' on the screen");
            layout.Pull();
        }

        // swipe <list id> <n> left|right: the finger moves across row n, 300 pixels: to the first of the row's views and its parents that takes touches.
        static void Swipe(string rest)
        {
            List<string> parts = Split(rest, 3);
            int index;
            if (parts.Count < 3 || !int.TryParse(parts[1], out index) || (parts[2] != "left" && parts[2] != "right"))
                throw new Refused("swipe: give the list's id name, the row and left or right, e.g. swipe flightsList 0 left");
            var list = FindNamed(parts[0]) as AdapterView;
            if (list == null || index < 0 || index >= list.ChildCount)
                throw new Refused("swipe: no row " + parts[1] + " in a list '" + parts[0] + "' on the screen");
            // The finger runs at y=100 from x=600 to x=300 (left) or x=900 (right), with one Move
            // at the midpoint (450 or 750).
            float from = 600, to = parts[2] == "left" ? 300 : 900;
            // Stops below the list itself. If no view takes Down, nothing happens and no error is
            // raised.
            for (View v = list.GetChildAt(index); v != null && v != list; v = v.Parent as View)
            {
                if (v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, from, 100)))
                {
                    v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, (from + to) / 2, 100));
                    v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, to, 100));
                    return;
                }
            }
        }

        // link <url>: the person follows a link in the page shown.
        static void Link(string url)
        {
            var web = ScreenText.Roots().SelectMany(ScreenText.Visible).OfType<Android.Webkit.WebView>().FirstOrDefault();
            if (web == null)
                throw new Refused("link: no page on the screen");
            if (url.Length == 0)
                throw new Refused("link: give the link's address");
            web.FollowLink(url);
        }

        // wifi <ssid>: the phone joins the network (`wifi` alone: leaves it), and sends the broadcasts of the change.
        void Wifi(string ssid)
        {
            // An empty SSID means disconnected. It is set before the broadcasts, so receivers read
            // the new network.
            Android.Net.Wifi.WifiManager.ConnectedSsid = ssid.Length == 0 ? null : ssid;
            OnUi(() =>
            {
                ActivityThread.SendBroadcast(Application.Context, new Intent(Android.Net.Wifi.WifiManager.NetworkStateChangedAction));
                ActivityThread.SendBroadcast(Application.Context, new Intent(Android.Net.ConnectivityManager.ConnectivityAction));
            });
        }

        // image <file>: the picture chosen in the chooser the app opened, handed back as its result.
        void Image(string file)
        {
            string path = file.Length == 0 ? null : Path.GetFullPath(file);
            if (path == null || !File.Exists(path))
                throw new Refused("image: give a picture file that exists");
            var data = new Intent();
            data.SetData(Android.Net.Uri.Parse("file://" + path));
            if (!ActivityThread.AnswerOutside(i => i.Action == Intent.ActionGetContent, Android.App.Result.Ok, data))
                throw new Refused("image: no picture chooser is open");
        }

        // notification <n>: the person taps the n-th notification: its content intent runs and it goes.
        static void OpenNotification(string rest)
        {
            int index;
            KeyValuePair<int, Notification> posted;
            lock (NotificationManager.Posted)
            {
                if (!int.TryParse(rest, out index) || index < 0 || index >= NotificationManager.Posted.Count)
                    throw new Refused("notification: no notification " + rest + " (" + NotificationManager.Posted.Count + " posted)");
                // n counts in Posted's enumeration order, the order the screen lists them.
                posted = NotificationManager.Posted.ElementAt(index);
            }
            // Cancelled before the intent is sent, so the notification is gone even if sending
            // throws. With no content intent, the tap only removes it.
            NotificationManager.Instance.Cancel(posted.Key);
            posted.Value.ContentIntent?.Send();
        }

        // push <json>: the broadcast a push arrives with, to the app's PushReceiver (its [IntentFilter] action), the JSON as the
        // "message" extra it hands to PushIntentService; waits up to 5 s for the notification the service posts.
        void Push(string json)
        {
            if (json.Length == 0)
                throw new Refused("push: give the push's JSON");
            // Taken from the receiver's attribute, so the action follows any change to
            // PushReceiver.
            string action = typeof(BrateFen.Droid.PushReceiver).GetCustomAttribute<IntentFilterAttribute>().Actions[0];
            var intent = new Intent(action);
            intent.PutExtra("message", json);
            // The snapshot is taken before the broadcast, so a notification posted at once still
            // counts as a change.
            string before = Notifications();
            OnUi(() => ActivityThread.SendBroadcast(Application.Context, intent));
            // Polls every 20 ms for up to 5 s. If nothing is posted, it returns without an error.
            for (int waited = 0; waited < 5000 && Notifications() == before; waited += 20)
                Thread.Sleep(20);
        }

        static string Notifications()
        {
            lock (NotificationManager.Posted)
                return string.Join("\n", NotificationManager.Posted.Select(n => n.Key + " " + n.Value.GetHashCode()));
        }

        // location <lat> <lon>: the phone's position, to the Geolocator plugin and to the location manager's listeners.
        void Location(string rest)
        {
            List<string> parts = Split(rest, 2);
            double latitude = 0, longitude = 0;
            if (parts.Count < 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                throw new Refused("location: give the latitude and longitude, e.g. location 45.6301 8.7231");
            OnUi(() =>
            {
                CrossGeolocator.CurrentPosition = new Position(latitude, longitude);
                var manager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
                manager.Deliver(new Android.Locations.Location(LocationManager.GpsProvider)
                {
                    Latitude = latitude,
                    Longitude = longitude,
                    Accuracy = 5,
                    Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                });
            });
        }

        // beacon <uuid> <major> <minor> [rssi]: a beacon in range. To the AltBeacon manager (ranging) as a beacon of those three
        // identifiers, and to the started BLE scanners as an Eddystone-UID advertisement: namespace the UUID elided (its first 4
        // and last 6 bytes, as Eddystone's spec converts an iBeacon UUID), instance major, 0000, minor (2 bytes each).
        void Beacon(string rest)
        {
            List<string> parts = Split(rest, 4);
            Guid uuid;
            // The RSSI is -60 when not given.
            int major = 0, minor = 0, rssi = -60;
            if (parts.Count < 3 || !Guid.TryParse(parts[0], out uuid) || !int.TryParse(parts[1], out major) || !int.TryParse(parts[2], out minor)
                || major < 0 || major > 0xFFFF || minor < 0 || minor > 0xFFFF || (parts.Count > 3 && !int.TryParse(parts[3], out rssi)))
                throw new Refused("beacon: give the UUID, major and minor (0-65535), and the RSSI if wanted, e.g. beacon f7826da6-4fa2-4e98-8024-bc5b71e0893e 1 2");

            AltBeaconOrg.BoundBeacon.Beacon beacon = new AltBeaconOrg.BoundBeacon.AltBeacon.Builder().SetId1(uuid.ToString())
                .SetId2(major.ToString(CultureInfo.InvariantCulture)).SetId3(minor.ToString(CultureInfo.InvariantCulture)).Build();
            // Waits at most 5 s for the manager to take the beacon, then goes on to the scanner.
            AltBeaconOrg.BoundBeacon.BeaconManager.GetInstanceForApplication(Application.Context).HandBeacons(new[] { beacon }).Wait(TimeSpan.FromSeconds(5));

            // Guid.ToByteArray stores the first three fields little-endian. The three reversals
            // give the UUID's written byte order.
            byte[] id = uuid.ToByteArray();
            byte[] big = new byte[16];
            Array.Copy(id, big, 16);
            Array.Reverse(big, 0, 4);
            Array.Reverse(big, 4, 2);
            Array.Reverse(big, 6, 2);
            // 10 bytes: big[0..3] and big[10..15].
            byte[] ns = big.Take(4).Concat(big.Skip(10)).ToArray();
            byte[] instanceId = { (byte)(major >> 8), (byte)major, 0, 0, (byte)(minor >> 8), (byte)minor };
            // 0xAA 0xFE is the Eddystone service UUID 0xFEAA, low byte first. 0x00 marks a UID
            // frame, and the last byte is the signed Tx power at 0 m.
            var frame = new List<byte> { 0xAA, 0xFE, 0x00, unchecked((byte)(sbyte)-18) };
            frame.AddRange(ns);
            frame.AddRange(instanceId);
            // The frame's two reserved bytes. The frame totals 4 + 10 + 6 + 2 = 22 bytes.
            frame.AddRange(new byte[] { 0, 0 });
            // Two AD structures: the 16-bit service UUID list (length 3, type 0x03), then service
            // data (type 0x16) with length 23. The record is 28 bytes.
            var record = new List<byte> { 3, 0x03, 0xAA, 0xFE, (byte)(frame.Count + 1), 0x16 };
            record.AddRange(frame);
            // The address comes from the instance bytes: major 1, minor 2 gives 00:01:00:00:00:02.
            // Beacons that differ only by UUID share an address.
            string address = string.Join(":", instanceId.Select(x => x.ToString("X2")));
            CycledLeScanner.HandScan(new BluetoothDevice(address, "beacon " + major + "." + minor), rssi, record.ToArray());
        }

        // account <email> <name>: the Facebook account signed in on the phone; `account` alone signs it out.
        void Account(string rest)
        {
            List<string> parts = Split(rest, 2);
            // With only an email, the name is the email.
            FacebookAccount.SignedIn = parts.Count == 0 ? null : new FacebookAccount(parts[0], parts.Count > 1 ? parts[1] : parts[0]);
        }

        // Runs the function on the UI thread and waits for it (30 s at most); its exception comes back here.
        static T OnUi<T>(Func<T> function)
        {
            // Run directly on the UI thread: posting and then waiting there would block on itself
            // until the timeout.
            if (Looper.MyLooper() == Looper.MainLooper)
                return function();
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        // Captured so that a rethrow keeps the original stack. A Refused thrown on
                        // the UI thread reaches Run as Refused.
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromSeconds(30)))
                    throw new TimeoutException("The UI thread is busy.");
            }
            error?.Throw();
            return result;
        }

        static void OnUi(Action action)
        {
            OnUi(() =>
            {
                action();
                return true;
            });
        }

        // Up to count arguments: words (or "quoted words"), the last one the rest of the line.
        static List<string> Split(string rest, int count)
        {
            var parts = new List<string>();
            string s = rest.Trim();
            // Every argument but the last ends at a space or a closing quote. Example: Split("list
            // 2 \"Milan Malpensa\"", 3) gives list, 2, Milan Malpensa.
            while (s.Length > 0 && parts.Count < count - 1)
            {
                // A quote that is never closed runs to the end of the line.
                int end = s[0] == '"' ? s.IndexOf('"', 1) : s.IndexOf(' ');
                if (end < 0)
                    end = s.Length;
                parts.Add(s[0] == '"' ? s.Substring(1, Math.Max(0, end - 1)) : s.Substring(0, end));
                s = end + 1 < s.Length ? s.Substring(end + 1).TrimStart() : "";
            }
            if (s.Length > 0)
                parts.Add(Unquote(s));
            return parts;
        }

        static string Unquote(string s)
        {
            s = s.Trim();
            // Only a matching pair at both ends is removed; a lone quote stays.
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        // Closes the app (activities destroyed, dialogs, toasts, notifications and alarms gone) and frees the phone for the next.
        public void Dispose()
        {
            // Dispose runs once, so the semaphore is never released twice.
            if (disposed)
                return;
            disposed = true;
            try
            {
                OnUi(() =>
                {
                    foreach (Android.App.Activity activity in ActivityThread.Stack)
                        ActivityThread.Finish(activity);
                    foreach (Dialog dialog in Dialog.Shown.ToList())
                        dialog.Dismiss();
                    foreach (PopupWindow popup in PopupWindow.Shown.ToList())
                        popup.Dismiss();
                });
                // Lets the destroy and dismiss callbacks run before the state is reset.
                Settle();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                // The reset runs even if the UI work failed or timed out. Queued messages are
                // dropped first, so none runs against the next phone.
                new Handler(Looper.MainLooper).RemoveCallbacksAndMessages(null);
                lock (Toast.Shown)
                    Toast.Shown.Clear();
                lock (NotificationManager.Posted)
                    NotificationManager.Posted.Clear();
                lock (AlarmManager.Scheduled)
                    AlarmManager.Scheduled.Clear();
                ActivityThread.Clear();
                CrossConnectivity.Connected = true;
                Android.Net.Wifi.WifiManager.ConnectedSsid = null;
                Plugin.Fingerprint.FingerprintSensor.Stop();
                CrossGeolocator.CurrentPosition = null;
                FacebookAccount.SignedIn = null;
                // Released last, so the next Phone starts only after all static state is reset.
                inUse.Release();
            }
        }

        /// <summary>
        /// A user-facing refusal: Run shows only its message, with no screen.
        /// </summary>
        sealed class Refused : Exception
        {
            public Refused(string message) : base(message) { }
        }

        // Counts the HTTP requests in flight, from the runtime's diagnostics of HttpClient (which HttpWebRequest, and so RestSharp 106, runs on).
        static class HttpWatch
        {
            static int started;
            static int inFlight;
            static long lastChange;

            public static int InFlight => Volatile.Read(ref inFlight);
            public static long LastChange => Interlocked.Read(ref lastChange);

            public static void Start()
            {
                // Subscribes once per process; later phones share the same counters.
                if (Interlocked.Exchange(ref started, 1) == 0)
                    DiagnosticListener.AllListeners.Subscribe(new Listeners());
            }

            sealed class Listeners : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
            {
                public void OnNext(DiagnosticListener listener)
                {
                    // HttpClient's diagnostics handler publishes under this name. The filter lets
                    // only Request and Response through.
                    if (listener.Name == "HttpHandlerDiagnosticListener")
                        listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
                }

                public void OnNext(KeyValuePair<string, object> e)
                {
                    if (e.Key == "System.Net.Http.Request")
                        Interlocked.Increment(ref inFlight);
                    else if (Interlocked.Decrement(ref inFlight) < 0)
                        Interlocked.Exchange(ref inFlight, 0);
                    // Every start and finish is stamped, for Settle's quiet period.
                    Interlocked.Exchange(ref lastChange, Environment.TickCount64);
                }

                public void OnError(Exception error) { }

                public void OnCompleted() { }
            }
        }
    }
}
