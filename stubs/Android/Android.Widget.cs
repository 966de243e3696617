// Stand-in for Mono.Android's Android.Widget: widgets keep their state and raise their events when the Device acts; adapter views ask their adapter for every item's view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    [Flags]
    public enum ShowDividers { Middle = 2 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum ChoiceMode { None = 0 }

    public enum ScrollState { Idle = 0, TouchScroll = 1 }

    public class TextView : View
    {
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        string text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public virtual string Text
        {
            get { return text; }
            set
            {
                var old = text;
                text = value ?? "";
                if (old != text)
                {
                    // Listeners here run only when the text actually changes; Android's TextView
                    // notifies its text watchers on every SetText, even with the same text.
                    BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, text.Length));
                    TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                    var editable = new Editable(text);
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
                }
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(text); }
            set { Text = value?.ToString(); }
        }

        public string Hint { get; set; }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; }
        public Paint Paint { get; } = new Paint();
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; }
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public int Length() { return text.Length; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        // The keyboard's action key, from the Device.
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            bool handled = false;
            if (EditorAction != null)
            {
                var args = new EditorActionEventArgs(true, action, null);
                EditorAction(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public void SetText(string value, BufferType type) { Text = value; }
        /// <summary>
        /// On Android this colour sets only the text; the hint colour and other colour settings
        /// here are ignored, with empty bodies.
        /// </summary>
        public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }
        public void SetHintTextColor(Color color) { }
        /// <summary>
        /// The unit is ignored and the raw number is stored. On Android the size is converted by
        /// its unit, and TextSize then reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
        /// <summary>
        /// The style argument is ignored. On Android it can pick a bold or italic variant of the
        /// typeface.
        /// </summary>
        public void SetTypeface(Typeface typeface, TypefaceStyle style) { Typeface = typeface; }
        /// <summary>
        /// Single-line, line-count, min and max width and height, font padding, all-caps and
        /// compound drawables do nothing here. On Android each of these changes how the text is
        /// laid out or drawn.
        /// </summary>
        public void SetSingleLine(bool single) { }
        public void SetLines(int lines) { }
        public void SetMaxLines(int lines) { MaxLines = lines; }
        public void SetMinLines(int lines) { }
        /// <summary>
        /// On Android this fixes the text view's minimum and maximum height and leaves its layout
        /// parameters alone. Here it replaces the layout parameters instead.
        /// </summary>
        public void SetHeight(int pixels) { LayoutParameters = new ViewGroup.LayoutParams(LayoutParameters?.Width ?? ViewGroup.LayoutParams.MatchParent, pixels); }
        public void SetMaxWidth(int pixels) { }
        public void SetMinWidth(int pixels) { }
        public void SetMinHeight(int pixels) { }
        public void SetIncludeFontPadding(bool include) { }
        public bool MoveCursorToVisibleOffset() { return true; }
        public void SetAllCaps(bool allCaps) { }
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        public enum BufferType { Normal = 0 }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectionStart { get; private set; }
        public void SetSelection(int index) { SelectionStart = index; }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IListAdapter Adapter { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Clickable = true; }
    }

    public class CompoundButton : Button
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        bool isChecked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual void Toggle() { Checked = !Checked; }

        // A tap toggles, then the click handlers run.
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // A tap checks it; only another button of its group unchecks it.
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    // Checking one of its radio buttons unchecks the others.
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override void OnChildAdded(View child)
        {
            if (child is RadioButton radio)
                radio.CheckedChange += (sender, e) =>
                {
                    if (e.IsChecked)
                        foreach (var other in Children.OfType<RadioButton>().Where(r => r != sender && r.Checked).ToList()) other.Checked = false;
                };
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
        public Drawable TrackDrawable { get; set; } = new ColorDrawable(Color.Gray);
    }

    public class ImageView : View
    {
        public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitXy, FitStart, FitEnd, Matrix }

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        public int ImageResource { get; private set; }
        public Bitmap ImageBitmap { get; private set; }
        public ScaleType ScaleTypeValue { get; private set; }
        public bool AdjustViewBounds { get; set; }
        public bool CropToPadding { get; set; }
        public bool BaselineAlignBottom { get; set; }
        public void SetAdjustViewBounds(bool value) { AdjustViewBounds = value; }
        public Matrix ImageMatrix { get; set; } = new Matrix();

        /// <summary>
        /// Any resource that does not resolve to a TransitionDrawable becomes a blank 1×1 bitmap
        /// drawable here. Android shows the resource's own drawable.
        /// </summary>
        public virtual void SetImageResource(int resId) { ImageResource = resId; Drawable = Resources.GetDrawable(resId) as TransitionDrawable ?? (Drawable)new BitmapDrawable(Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888)); }
        public virtual void SetImageBitmap(Bitmap bitmap) { ImageBitmap = bitmap; Drawable = bitmap == null ? null : new BitmapDrawable(bitmap); }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageBitmap = (drawable as BitmapDrawable)?.Bitmap; }
        public void SetScaleType(ScaleType type) { ScaleTypeValue = type; }
        /// <summary>
        /// Colour filters are ignored here, while Android tints the drawn image.
        /// </summary>
        public void SetColorFilter(Color color) { }
        public void ClearColorFilter() { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }
        public ShowDividers ShowDividers { get; set; }
        /// <summary>
        /// The divider drawable is dropped here. On Android it is drawn between the children where
        /// ShowDividers asks for it.
        /// </summary>
        public void SetDividerDrawable(Drawable divider) { }
        public void SetGravity(GravityFlags gravity) { Gravity = gravity; }
        public GravityFlags Gravity { get; private set; }
    }

    public enum LayoutRules
    {
        AlignParentRight = 11, AlignParentBottom = 12, CenterHorizontal = 14
    }

    public class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) { rules[verb] = True; }
        }

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
    }

    public class FrameLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }

        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool SmoothScrollingEnabled { get; set; }
        /// <summary>
        /// The position is stored as given. Android's ScrollView clamps it to the scrollable range
        /// of its content.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        /// <summary>
        /// This jumps at once, where Android animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) { ScrollTo(x, y); }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
    }

    public class Toast : Java.Lang.Object
    {
        // Toasts on the screen until the Device clears them.
        public static readonly List<Toast> Shown = new List<Toast>();

        public string Text { get; private set; }
        public View View { get; set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { Text = text, Duration = duration }; }
        /// <summary>
        /// Showing only records the toast in Shown, with no timed hiding. On Android the toast is
        /// shown and leaves by itself after its duration.
        /// </summary>
        public void Show() { lock (Shown) Shown.Add(this); }
        public void Cancel() { lock (Shown) Shown.Remove(this); }
    }

    public class PopupWindow : Java.Lang.Object
    {
        // Popups on the screen until dismissed.
        public static readonly List<PopupWindow> Shown = new List<PopupWindow>();

        public View ContentView { get; set; }
        public bool IsShowing { get; private set; }
        public event EventHandler DismissEvent;
        public void Dismiss() { IsShowing = false; lock (Shown) Shown.Remove(this); DismissEvent?.Invoke(this, EventArgs.Empty); }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year { get; private set; } = DateTime.Now.Year;
        public int Month { get; private set; } = DateTime.Now.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Now.Day;
        /// <summary>
        /// MinDate and MaxDate are only stored here. Android keeps the picked date within them.
        /// </summary>
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public event EventHandler<DateChangedEventArgs> DateChanged;
        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(int year, int month, int day) { Year = year; MonthOfYear = month; DayOfMonth = day; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
        }
        public void UpdateDate(int year, int month, int day) { Year = year; Month = month; DayOfMonth = day; DateChanged?.Invoke(this, new DateChangedEventArgs(year, month, day)); }
    }

    public class TimePicker : FrameLayout
    {
        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }

        int hour = DateTime.Now.Hour, minute = DateTime.Now.Minute;

        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        public int Hour { get { return hour; } set { hour = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute)); } }
        public int Minute { get { return minute; } set { minute = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute)); } }
        public Java.Lang.Integer CurrentHour { get { return new Java.Lang.Integer(Hour); } set { Hour = value.IntValue(); } }
        public Java.Lang.Integer CurrentMinute { get { return new Java.Lang.Integer(Minute); } set { Minute = value.IntValue(); } }
    }
}
