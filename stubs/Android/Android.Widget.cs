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
    public enum ShowDividers { None = 0, Beginning = 1, Middle = 2, End = 4 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public enum FocusSearchDirection { Down = 130, Up = 33 }

    public enum SpinnerMode { Dialog = 0, Dropdown = 1 }

    public class TextView : View
    {
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public interface IOnEditorActionListener { bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e); }

        string text = "";
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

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
                    BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, text.Length));
                    TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                    foreach (var w in watchers.ToList()) w.OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
                    var editable = new Editable(text);
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
                    foreach (var w in watchers.ToList()) w.AfterTextChanged(editable);
                }
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(text); }
            set { Text = value?.ToString(); }
        }

        public string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted { get { return new Java.Lang.String(Hint); } set { Hint = value?.ToString(); } }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; }
        public PaintFlags PaintFlags { get; set; }
        public Paint Paint { get; } = new Paint();
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; }
        public int LineCount => text.Split('\n').Length;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public InputTypes InputType { get; set; }
        public bool LinksClickable { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public int Length() { return text.Length; }
        public ITextWatcher[] Watchers => watchers.ToArray();

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        IOnEditorActionListener editorListener;

        // The keyboard's action key, from the Device.
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            bool handled = editorListener != null && editorListener.OnEditorAction(this, action, null);
            if (EditorAction != null)
            {
                var args = new EditorActionEventArgs(true, action, null);
                EditorAction(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public void SetText(string value, BufferType type) { Text = value; }
        public void SetText(Java.Lang.ICharSequence value, BufferType type) { Text = value?.ToString(); }
        public void SetText(int resId) { Text = Resources.GetString(resId); }
        public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }
        public void SetTextColor(Android.Content.Res.ColorStateList colors) { }
        public void SetHintTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
        public void SetTypeface(Typeface typeface, TypefaceStyle style) { Typeface = typeface; }
        public void SetSingleLine(bool single) { }
        public void SetSingleLine() { }
        public void SetLines(int lines) { }
        public void SetMaxLines(int lines) { MaxLines = lines; }
        public void SetMinLines(int lines) { }
        public void SetHeight(int pixels) { LayoutParameters = new ViewGroup.LayoutParams(LayoutParameters?.Width ?? ViewGroup.LayoutParams.MatchParent, pixels); }
        public void SetWidth(int pixels) { LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent); }
        public void SetMaxWidth(int pixels) { }
        public void SetMinWidth(int pixels) { }
        public void SetMinHeight(int pixels) { }
        public void SetIncludeFontPadding(bool include) { }
        public bool MoveCursorToVisibleOffset() { return true; }
        public void SetAllCaps(bool allCaps) { }
        public void SetTextIsSelectable(bool selectable) { }
        public void SetLineSpacing(float add, float mult) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetOnEditorActionListener(IOnEditorActionListener listener) { editorListener = listener; }
        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }
        public void RemoveTextChangedListener(ITextWatcher watcher) { watchers.Remove(watcher); }
        public void SetHorizontallyScrolling(bool value) { }
        public void SetTextAppearance(Context context, int resId) { }
        public void SetTextAppearance(int resId) { }
        public void Append(string more) { Text = text + more; }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public int SelectionStart { get; private set; }
        public void SetSelection(int index) { SelectionStart = index; }
        public void SelectAll() { }
        public IEditable EditableText => new Editable(Text);
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IListAdapter Adapter { get; set; }
        public int Threshold { get; set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public void ShowDropDown() { }
        public void DismissDropDown() { }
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

        public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }

        bool isChecked;
        IOnCheckedChangeListener listener;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public Drawable ButtonDrawable { get; set; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void Toggle() { Checked = !Checked; }
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) { listener = l; }
        public void SetButtonDrawable(int resId) { }
        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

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
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
        public Drawable TrackDrawable { get; set; } = new ColorDrawable(Color.Gray);
        public Drawable ThumbDrawable { get; set; } = new ColorDrawable(Color.White);
        public Android.Content.Res.ColorStateList ThumbTintList { get; set; }
        public Android.Content.Res.ColorStateList TrackTintList { get; set; }
    }

    public class ImageView : View
    {
        public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitXy, FitStart, FitEnd, Matrix }

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public Drawable Drawable { get; private set; }
        public int ImageResource { get; private set; }
        public Bitmap ImageBitmap { get; private set; }
        public ScaleType ScaleTypeValue { get; private set; }
        public bool AdjustViewBounds { get; set; }
        public bool CropToPadding { get; set; }
        public bool BaselineAlignBottom { get; set; }
        public void SetAdjustViewBounds(bool value) { AdjustViewBounds = value; }
        public Android.Content.Res.ColorStateList ImageTintList { get; set; }
        public Matrix ImageMatrix { get; set; } = new Matrix();

        public virtual void SetImageResource(int resId) { ImageResource = resId; Drawable = new BitmapDrawable(Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888)); }
        public virtual void SetImageBitmap(Bitmap bitmap) { ImageBitmap = bitmap; Drawable = bitmap == null ? null : new BitmapDrawable(bitmap); }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageBitmap = (drawable as BitmapDrawable)?.Bitmap; }
        public void SetImageURI(Android.Net.Uri uri) { }
        public void SetScaleType(ScaleType type) { ScaleTypeValue = type; }
        public void SetColorFilter(Color color) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void SetColorFilter(ColorFilter filter) { }
        public void ClearColorFilter() { }
        public void SetImageAlpha(int alpha) { }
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
        public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public Drawable IndeterminateDrawable { get; set; } = new ColorDrawable(Color.Gray);
        public Drawable ProgressDrawable { get; set; } = new ColorDrawable(Color.Gray);
    }

    public class RatingBar : ProgressBar
    {
        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(float rating, bool fromUser) { Rating = rating; FromUser = fromUser; }
            public float Rating { get; }
            public bool FromUser { get; }
        }

        float rating;
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int NumStars { get; set; } = 5;
        public float StepSize { get; set; } = 1;
        public float Rating { get { return rating; } set { rating = value; RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(value, true)); } }
        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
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
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context context, IAttributeSet attrs) : base(MatchParent, WrapContent) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected LinearLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }
        public ShowDividers ShowDividers { get; set; }
        public void SetDividerDrawable(Drawable divider) { }
        public void SetGravity(GravityFlags gravity) { Gravity = gravity; }
        public GravityFlags Gravity { get; private set; }
        public void SetHorizontalGravity(GravityFlags gravity) { }
        public void SetVerticalGravity(GravityFlags gravity) { }
    }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14,
        CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21
    }

    public class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context context, IAttributeSet attrs) : base(MatchParent, WrapContent) { }
            public void AddRule(LayoutRules verb) { rules[verb] = True; }
            public void AddRule(LayoutRules verb, int anchor) { rules[verb] = anchor; }
            public void RemoveRule(LayoutRules verb) { rules.Remove(verb); }
        }

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public void SetGravity(GravityFlags gravity) { }
    }

    public class FrameLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public GravityFlags Gravity { get; set; }
        }

        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public bool FillViewport { get; set; }
        public bool SmoothScrollingEnabled { get; set; }
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public void SmoothScrollTo(int x, int y) { ScrollTo(x, y); }
        public void SmoothScrollBy(int dx, int dy) { ScrollTo(ScrollX + dx, ScrollY + dy); }
        public bool FullScroll(FocusSearchDirection direction) { return true; }
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;
    }

    public class ScrollChangeEventArgs : EventArgs { }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public void SmoothScrollTo(int x, int y) { ScrollTo(x, y); }
        public bool FullScroll(FocusSearchDirection direction) { return true; }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toast : Java.Lang.Object
    {
        // Toasts on the screen until the Device clears them.
        public static readonly List<Toast> Shown = new List<Toast>();

        public string Text { get; private set; }
        public View View { get; set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { Text = text, Duration = duration }; }
        public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast { Text = context.Resources.GetString(resId), Duration = duration }; }
        public void Show() { lock (Shown) Shown.Add(this); }
        public void Cancel() { lock (Shown) Shown.Remove(this); }
        public void SetGravity(GravityFlags gravity, int x, int y) { }
    }

    public class PopupWindow : Java.Lang.Object
    {
        // Popups on the screen until dismissed.
        public static readonly List<PopupWindow> Shown = new List<PopupWindow>();

        public PopupWindow() { }
        public PopupWindow(Context context) { }
        public PopupWindow(View contentView, int width, int height) { ContentView = contentView; }
        public PopupWindow(View contentView, int width, int height, bool focusable) { ContentView = contentView; Focusable = focusable; }
        public View ContentView { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int AnimationStyle { get; set; }
        public bool IsShowing { get; private set; }
        public float Elevation { get; set; }
        public event EventHandler DismissEvent;
        public void SetBackgroundDrawable(Drawable drawable) { }
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { IsShowing = true; lock (Shown) Shown.Add(this); }
        public void ShowAsDropDown(View anchor) { ShowAtLocation(anchor, GravityFlags.NoGravity, 0, 0); }
        public void ShowAsDropDown(View anchor, int x, int y) { ShowAtLocation(anchor, GravityFlags.NoGravity, x, y); }
        public void Update() { }
        public void Dismiss() { IsShowing = false; lock (Shown) Shown.Remove(this); DismissEvent?.Invoke(this, EventArgs.Empty); }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year { get; private set; } = DateTime.Now.Year;
        public int Month { get; private set; } = DateTime.Now.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Now.Day;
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
        public void Init(int year, int month, int day, IOnDateChangedListener listener) { UpdateDate(year, month, day); }
        public interface IOnDateChangedListener { }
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
        public void SetIs24HourView(Java.Lang.Boolean is24) { }
    }

    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int Value { get; set; }
        public string[] GetDisplayedValues() { return null; }
        public void SetDisplayedValues(string[] values) { }
    }

    public class ViewFlipper : FrameLayout
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int DisplayedChild { get; set; }
        public void ShowNext() { DisplayedChild = (DisplayedChild + 1) % Math.Max(1, ChildCount); }
        public void ShowPrevious() { DisplayedChild = (DisplayedChild + Math.Max(1, ChildCount) - 1) % Math.Max(1, ChildCount); }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
