// The Device (the stand-in of the phone): what its screen shows, as text. The top activity, then every visible view of its
// content (and of open dialogs and popups) with its id name, type and text, indented under the views that are printed;
// a view with no id and no text is left out and its children take its place, unless it takes taps or touches: then it shows a
// handle @n that `tap @n` takes (a list with no id too: `tap @n <row>`). Then toasts, intents for other apps and notifications. Runs on the UI thread.

namespace BrateFen.Device
{
    // Inside the namespace, so that these win over names the app declares in its namespace BrateFen.
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Android.App;
    using Android.Views;
    using Android.Webkit;
    using Android.Widget;

    static class ScreenText
    {
        static Dictionary<int, string> idNames;
        static List<View> unnamed = new List<View>();

        // The views a person can touch that have no id name: lists, and views with no text in them; in the order of their handles @0, @1...
        public static List<View> Unnamed()
        {
            return Roots().SelectMany(Visible).Where(v => IdName(v.Id) == null && !(v.Parent is AdapterView)
                && (v is AdapterView || ((v.HasClickHandler || v.HasTouchHandler) && Visible(v).All(c => TextOf(c) == null)))).ToList();
        }

        // The name of an id in the app's Resource.Id (else the framework's), or null.
        public static string IdName(int id)
        {
            if (id == -1 || id == 0)
                return null;
            if (idNames == null)
            {
                var names = new Dictionary<int, string>();
                foreach (Assembly assembly in new[] { typeof(BrateFen.Droid.SplashScreenActivity).Assembly, typeof(View).Assembly })
                {
                    foreach (Type type in assembly.GetTypes().Where(t => t.Name == "Id" && t.DeclaringType != null && t.DeclaringType.Name == "Resource"))
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            names.TryAdd((int)field.GetValue(null), field.Name);
                    }
                }
                idNames = names;
            }
            string name;
            return idNames.TryGetValue(id, out name) ? name : null;
        }

        // What a person can touch, the top first: popups, then the top dialog (which keeps the touches from what is under it), else the activity.
        public static List<View> Roots()
        {
            var roots = new List<View>();
            lock (PopupWindow.Shown)
                roots.AddRange(PopupWindow.Shown.AsEnumerable().Reverse().Select(p => p.ContentView));
            Dialog dialog;
            lock (Dialog.Shown)
                dialog = Dialog.Shown.LastOrDefault();
            roots.Add(dialog != null ? dialog.ContentView : ActivityThread.Top?.ContentView);
            return roots.Where(r => r != null).ToList();
        }

        // The view and those under it that are visible.
        public static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                foreach (View child in group.Children.ToList())
                {
                    foreach (View v in Visible(child))
                        yield return v;
                }
            }
        }

        // The texts a person reads on the view itself: its text, else its hint; a description of an image.
        public static string TextOf(View view)
        {
            var text = view as TextView;
            if (text != null && !string.IsNullOrEmpty(text.Text))
                return text.Text;
            if (text != null && !string.IsNullOrEmpty(text.Hint))
                return text.Hint;
            return string.IsNullOrEmpty(view.ContentDescription) ? null : view.ContentDescription;
        }

        // A row of a list: the texts in it, a check box as [x] or [ ].
        public static string RowText(View row)
        {
            var parts = new List<string>();
            foreach (View v in Visible(row))
            {
                string text = TextOf(v);
                if (v is CompoundButton box)
                    parts.Add((box.Checked ? "[x]" : "[ ]") + (string.IsNullOrEmpty(text) ? "" : " " + OneLine(text)));
                else if (!string.IsNullOrEmpty(text))
                    parts.Add(OneLine(text));
            }
            return parts.Count == 0 ? "(" + row.GetType().Name + ")" : string.Join(" | ", parts);
        }

        // The rows of an expandable list: "g" for a group, "g.c" for a child of an expanded group.
        public static List<string> ExpandableLabels(ExpandableListView list)
        {
            var labels = new List<string>();
            var adapter = list.ExpandableListAdapter as BaseExpandableListAdapter;
            if (adapter == null)
                return labels;
            for (int g = 0; g < adapter.GroupCount; g++)
            {
                labels.Add(g.ToString(CultureInfo.InvariantCulture));
                if (list.IsGroupExpanded(g))
                {
                    for (int c = 0; c < adapter.GetChildrenCount(g); c++)
                        labels.Add(g + "." + c);
                }
            }
            return labels;
        }

        public static string Render(string note)
        {
            var text = new StringBuilder();
            unnamed = Unnamed();
            if (note != null)
                text.Append(note).Append('\n');
            Activity top = ActivityThread.Top;
            text.Append("== ").Append(top == null ? "(no activity: the app is closed)" : top.GetType().Name).Append(" ==\n");
            if (top != null)
                Append(text, top.ContentView, 1);

            List<Dialog> dialogs;
            lock (Dialog.Shown)
                dialogs = Dialog.Shown.ToList();
            foreach (Dialog dialog in dialogs)
            {
                text.Append("-- dialog").Append(string.IsNullOrEmpty(dialog.Title) ? "" : " " + Quote(dialog.Title)).Append(" --\n");
                if (dialog is AlertDialog alert)
                {
                    if (!string.IsNullOrEmpty(alert.Message))
                        text.Append("  message ").Append(Quote(alert.Message)).Append('\n');
                    if (alert.Items != null && alert.Items.Length > 0)
                        text.Append("  items ").Append(string.Join(" ", alert.Items.Select(i => "[" + i + "]"))).Append('\n');
                    if (alert.ButtonTexts.Any())
                        text.Append("  buttons ").Append(string.Join(" ", alert.ButtonTexts.Select(b => "[" + b + "]"))).Append('\n');
                }
                if (dialog is DatePickerDialog date)
                    text.Append("  date ").Append(date.DatePicker.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append('\n');
                if (dialog is TimePickerDialog time)
                    text.Append("  time ").Append(time.TimePicker.Hour.ToString("00")).Append(':').Append(time.TimePicker.Minute.ToString("00")).Append('\n');
                Append(text, dialog.ContentView, 1);
            }

            List<PopupWindow> popups;
            lock (PopupWindow.Shown)
                popups = PopupWindow.Shown.ToList();
            foreach (PopupWindow popup in popups)
            {
                text.Append("-- popup --\n");
                Append(text, popup.ContentView, 1);
            }

            List<Toast> toasts;
            lock (Toast.Shown)
            {
                toasts = Toast.Shown.ToList();
                Toast.Shown.Clear();
            }
            foreach (Toast toast in toasts)
                text.Append("toast ").Append(Quote(toast.Text ?? (toast.View == null ? "" : RowText(toast.View)))).Append('\n');

            List<Android.Content.Intent> outside;
            lock (ActivityThread.OutsideIntents)
            {
                outside = ActivityThread.OutsideIntents.ToList();
                ActivityThread.OutsideIntents.Clear();
            }
            foreach (Android.Content.Intent intent in outside)
                text.Append("outside ").Append(intent).Append('\n');

            List<Notification> notifications;
            lock (NotificationManager.Posted)
                notifications = NotificationManager.Posted.Values.ToList();
            for (int i = 0; i < notifications.Count; i++)
                text.Append("notification ").Append(i).Append(' ').Append(Quote(notifications[i].Title ?? "")).Append(' ').Append(Quote(notifications[i].Text ?? "")).Append('\n');
            return text.ToString();
        }

        // One view's line, then those under it; nothing for a view with no id, no text and nothing shown under it.
        static void Append(StringBuilder text, View view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            string line = Describe(view);
            int inner = line == null ? depth : depth + 1;
            var under = new StringBuilder();
            if (view is ExpandableListView expandable)
            {
                List<string> labels = ExpandableLabels(expandable);
                for (int i = 0; i < expandable.ChildCount; i++)
                {
                    View row = expandable.GetChildAt(i);
                    if (row.Visibility == ViewStates.Visible)
                    {
                        string label = i < labels.Count ? labels[i] : i.ToString(CultureInfo.InvariantCulture);
                        under.Append(Indent(inner + (label.Contains('.') ? 1 : 0))).Append('[').Append(label).Append("] ").Append(RowText(row)).Append('\n');
                    }
                }
            }
            else if (view is Spinner)
            {
                // its items are on its line
            }
            else if (view is AdapterView list)
            {
                for (int i = 0; i < list.ChildCount; i++)
                {
                    View row = list.GetChildAt(i);
                    if (row.Visibility == ViewStates.Visible)
                        under.Append(Indent(inner)).Append('[').Append(i).Append("] ").Append(RowText(row)).Append('\n');
                }
            }
            else if (view is WebView)
            {
                // its page is on its line
            }
            else if (view is ViewGroup group)
            {
                foreach (View child in group.Children.ToList())
                    Append(under, child, inner);
            }
            AppendMap(under, view, inner);

            if (line == null)
            {
                text.Append(under);
                return;
            }
            text.Append(Indent(depth)).Append(line).Append('\n').Append(under);
        }

        // "Type #id_name" and what the view shows; null when it has no id name and shows no text.
        static string Describe(View view)
        {
            string id = IdName(view.Id);
            var line = new StringBuilder(view.GetType().Name);
            if (id != null)
                line.Append(" #").Append(id);
            int handle = unnamed.IndexOf(view);
            if (handle >= 0)
                line.Append(" @").Append(handle);
            int length = handle >= 0 ? 0 : line.Length;
            if (view is CompoundButton box)
                line.Append(box.Checked ? " [x]" : " [ ]");
            if (view is TextView text)
            {
                if (!string.IsNullOrEmpty(text.Text))
                    line.Append(' ').Append(Quote(text.Text));
                else if (!string.IsNullOrEmpty(text.Hint))
                    line.Append(" hint ").Append(Quote(text.Hint));
            }
            else if (view is Spinner spinner)
            {
                int selected = spinner.SelectedItemPosition;
                View row = selected >= 0 ? spinner.GetChildAt(selected) : null;
                line.Append(" = ").Append(row != null ? Quote(RowText(row)) : selected >= 0 ? Quote(spinner.SelectedItem?.ToString() ?? "") : "(none)");
                var items = new List<string>();
                for (int i = 0; i < spinner.ChildCount; i++)
                    items.Add(RowText(spinner.GetChildAt(i)));
                line.Append(" (").Append(items.Count).Append(" items: ").Append(string.Join(" | ", items)).Append(')');
            }
            else if (view is ExpandableListView expandable)
            {
                line.Append(" (").Append((expandable.ExpandableListAdapter as BaseExpandableListAdapter)?.GroupCount ?? 0).Append(" groups)");
            }
            else if (view is AdapterView list)
            {
                line.Append(" (").Append(list.Count).Append(" items)");
            }
            else if (view is WebView web)
            {
                line.Append(" url ").Append(web.Url ?? "(none)");
                if (!string.IsNullOrEmpty(web.Title))
                    line.Append(" title ").Append(Quote(web.Title));
                if (!string.IsNullOrWhiteSpace(web.PageText))
                    line.Append(" text ").Append(Quote(Shorten(web.PageText, 300)));
                if (web.Scripts.Count > 0)
                    line.Append(" script ").Append(Quote(Shorten(web.Scripts[web.Scripts.Count - 1], 200)));
            }
            else if (view is DatePicker date)
            {
                line.Append(' ').Append(date.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
            else if (view is TimePicker time)
            {
                line.Append(' ').Append(time.Hour.ToString("00")).Append(':').Append(time.Minute.ToString("00"));
            }
            else if (view is ImageView image && image.ImageBitmap != null && image.ImageBitmap.Bytes != null)
            {
                // a picture loaded from its bytes (an address, a file): its size
                line.Append(" image ").Append(image.ImageBitmap.Width).Append('x').Append(image.ImageBitmap.Height);
            }
            else if (!string.IsNullOrEmpty(view.ContentDescription))
            {
                line.Append(' ').Append(Quote(view.ContentDescription));
            }
            if (id == null && line.Length == length && !(view is AdapterView) && !(view is WebView))
                return null;
            if (!view.Enabled)
                line.Append(" (disabled)");
            return line.ToString();
        }

        // A map's contents, when the view (or its Map) has public Markers or Polylines, as the Google Maps stand-in's map has.
        static void AppendMap(StringBuilder text, View view, int depth)
        {
            object map = HasMapContents(view) ? view : view.GetType().GetProperty("Map")?.GetValue(view);
            if (map == null || !HasMapContents(map))
                return;
            object camera = map.GetType().GetProperty("CameraPosition")?.GetValue(map);
            if (camera != null)
                text.Append(Indent(depth)).Append("camera ").Append(camera).Append('\n');
            foreach (string property in new[] { "Markers", "Polylines" })
            {
                var items = map.GetType().GetProperty(property)?.GetValue(map) as IEnumerable;
                if (items == null)
                    continue;
                foreach (object item in items)
                    text.Append(Indent(depth)).Append(Shorten(item.ToString(), 200)).Append('\n');
            }
        }

        static bool HasMapContents(object o)
        {
            return o.GetType().GetProperty("Markers") != null || o.GetType().GetProperty("Polylines") != null;
        }

        static string Indent(int depth)
        {
            return new string(' ', 2 * depth);
        }

        public static string OneLine(string text)
        {
            return text.Replace("\r", "").Replace("\n", "\\n");
        }

        static string Quote(string text)
        {
            return "\"" + OneLine(text) + "\"";
        }

        static string Shorten(string text, int length)
        {
            string flat = string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            return flat.Length <= length ? flat : flat.Substring(0, length) + "…";
        }
    }
}
