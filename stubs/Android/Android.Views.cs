// Stand-in for Mono.Android's Android.Views: views keep their properties and raise their events when the Device acts; the inflater reads the app's layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, Start = 8388611, End = 8388613,
        CenterVertical = 16, CenterHorizontal = 1, Center = 17, FillVertical = 112, FillHorizontal = 7, Fill = 119
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255 }

    public enum LayerType { None = 0, Software = 1, Hardware = 2 }

    public enum Keycode { Back = 4, Enter = 66, Search = 84, Del = 67 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LightStatusBar = 8192, Fullscreen = 4, LayoutStable = 256, LayoutFullscreen = 1024 }

    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024, TranslucentStatus = 67108864, TranslucentNavigation = 134217728, DrawsSystemBarBackgrounds = -2147483648, KeepScreenOn = 128, LayoutNoLimits = 512 }

    [Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

    [Flags]
    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; ActionMasked = action; RawX = x; RawY = y; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked { get; }
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() { return RawX; }
        public float GetY() { return RawY; }
        public int PointerCount => 1;
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) { return new MotionEvent(action, x, y); }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public interface IViewParent { IViewParent Parent { get; } }

    public interface IMenuItem { int ItemId { get; } }

    public interface IMenu { }

    public class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; } = true;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode code, KeyEvent e) { Handled = handled; KeyCode = code; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public class LayoutChangeEventArgs : EventArgs { }

        public interface IOnClickListener { void OnClick(View v); }
        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }
        public interface IOnLongClickListener { bool OnLongClick(View v); }
        public interface IOnLayoutChangeListener { }

        public static class MeasureSpec
        {
            public const int Unspecified = 0;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return size; }
            public static int GetSize(int spec) { return spec; }
        }

        ViewStates visibility;
        ViewGroup.LayoutParams layoutParameters;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        ViewPropertyAnimator animator;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = -1;
        public object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public Resources Resources => Context?.Resources ?? new Resources();
        public Handler Handler => new Handler(Looper.MainLooper);

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        // Visible on the screen: itself and every parent.
        public bool IsShown => visibility == ViewStates.Visible && (!(Parent is View) || ((View)Parent).IsShown);

        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float TranslationZ { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Rotation { get; set; }
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public float Elevation { get; set; }
        public float CameraDistance { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        public bool Activated { get; set; }
        public bool Pressed { get; set; }
        public bool HapticFeedbackEnabled { get; set; }
        public bool SoundEffectsEnabled { get; set; }
        public bool ClipToOutline { get; set; }
        public bool DrawingCacheEnabled { get; set; }
        public bool HasFocus { get; private set; }
        public bool IsFocused => HasFocus;
        public string ContentDescription { get; set; }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart => PaddingLeft;
        public int PaddingEnd => PaddingRight;
        public int SystemUiVisibility { get; set; }
        public Drawable Background { get; set; }
        public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }
        public int BackgroundColor { get; private set; }
        public int BackgroundResource { get; private set; }
        public Animations.Animation Animation { get; set; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public float X { get { return Left + TranslationX; } set { TranslationX = value - Left; } }
        public float Y { get { return Top + TranslationY; } set { TranslationY = value - Top; } }
        public float GetX() { return X; }
        public float GetY() { return Y; }
        public void SetX(float x) { X = x; }
        public void SetY(float y) { Y = y; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom { get { return Top + Height; } set { } }

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get { return layoutParameters; }
            set { layoutParameters = value; }
        }

        // Sizes come from layout parameters: px, or the parent's for match_parent; the screen is 1080x1920.
        public int Width => Size(true);
        public int Height => Size(false);
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;

        int Size(bool horizontal)
        {
            var lp = layoutParameters;
            int value = lp == null ? ViewGroup.LayoutParams.MatchParent : (horizontal ? lp.Width : lp.Height);
            if (value >= 0) return value;
            if (value == ViewGroup.LayoutParams.MatchParent)
                return Parent is View parent ? parent.Size(horizontal) : (horizontal ? DisplayMetrics.Screen.WidthPixels : DisplayMetrics.Screen.HeightPixels);
            return 0;
        }

        public View RootView => Parent is View parent ? parent.RootView : this;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public bool HasClickHandler => Click != null || clickListener != null;

        public virtual bool PerformClick()
        {
            if (!Enabled) return false;
            bool handled = false;
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs();
            LongClick?.Invoke(this, args);
            return LongClick != null;
        }

        // A touch from the Device: the touch listener and Touch handlers first, then OnTouchEvent.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) { return false; }

        public void SetOnClickListener(IOnClickListener listener) { clickListener = listener; Clickable = true; }
        public void SetOnTouchListener(IOnTouchListener listener) { touchListener = listener; }
        public void SetOnLongClickListener(IOnLongClickListener listener) { }
        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) { }

        public virtual void SetBackgroundColor(Color color) { BackgroundColor = color.ToArgb(); Background = new ColorDrawable(color); }
        public virtual void SetBackgroundResource(int resId) { BackgroundResource = resId; }
        public void SetBackgroundDrawable(Drawable drawable) { Background = drawable; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetPaddingRelative(int start, int top, int end, int bottom) { SetPadding(start, top, end, bottom); }
        public void SetLayerType(LayerType type, Paint paint) { }
        public void SetWillNotDraw(bool willNotDraw) { }
        public void SetMinimumHeight(int height) { }
        public void SetMinimumWidth(int width) { }
        public void SetOutlineProvider(ViewOutlineProvider provider) { }

        public bool RequestFocus() { HasFocus = true; FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }
        public void ClearFocus() { if (HasFocus) { HasFocus = false; FocusChange?.Invoke(this, new FocusChangeEventArgs(false)); } }
        public virtual void RequestLayout() { }
        public virtual void Invalidate() { }
        public void PostInvalidate() { }
        public void ForceLayout() { }
        public void BringToFront() { }
        public void Measure(int widthSpec, int heightSpec) { }
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; }
        public void BuildDrawingCache() { }
        public void BuildDrawingCache(bool autoScale) { }
        public void DestroyDrawingCache() { }
        public Bitmap GetDrawingCache(bool autoScale) { return Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Bitmap.Config.Argb8888); }
        public Bitmap DrawingCache => GetDrawingCache(false);
        public void GetLocationOnScreen(int[] location) { location[0] = (int)X; location[1] = (int)Y; }
        public void GetLocationInWindow(int[] location) { GetLocationOnScreen(location); }
        public bool GetGlobalVisibleRect(Rect r) { r.Set((int)X, (int)Y, (int)X + Width, (int)Y + Height); return IsShown; }
        public void GetHitRect(Rect r) { r.Set((int)X, (int)Y, (int)X + Width, (int)Y + Height); }
        public void PerformHapticFeedback(FeedbackConstants feedback) { }
        public void SetTag(int key, Java.Lang.Object value) { tags[key] = value; }
        public Java.Lang.Object GetTag(int key) { return tags.TryGetValue(key, out var v) ? v : null; }
        readonly Dictionary<int, Java.Lang.Object> tags = new Dictionary<int, Java.Lang.Object>();

        protected virtual void OnDraw(Canvas canvas) { }
        public virtual void Draw(Canvas canvas) { OnDraw(canvas); }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected void SetMeasuredDimension(int w, int h) { }

        // Posted work runs on the UI thread.
        public bool Post(Action action) { Looper.MainLooper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.PostDelayed(action, delayMillis); return true; }
        public bool RemoveCallbacks(Action action) { return true; }
        public bool Post(Java.Lang.IRunnable action) { return Post(action.Run); }
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) { return PostDelayed(action.Run, delayMillis); }

        static int nextId = 1;
        public static int GenerateViewId() { return System.Threading.Interlocked.Increment(ref nextId); }
        public IBinder WindowToken => new Binder();
        public Display Display => new Display();
        public int MeasuredWidthAndState => MeasuredWidth;
        public int MeasuredHeightAndState => MeasuredHeight;
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool ScrollbarFadingEnabled { get; set; }
        public int ScrollBarFadeDuration { get; set; }
        public void SetClipChildren(bool clip) { }

        public ViewPropertyAnimator Animate() { return animator ?? (animator = new ViewPropertyAnimator(this)); }
        public void StartAnimation(Animations.Animation animation) { Animation = animation; animation?.RunOn(this); }
        public void ClearAnimation() { Animation = null; }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public View FindViewWithTag(Java.Lang.Object tag) { return Walk().FirstOrDefault(v => Equals(v.Tag, tag)); }

        // This view and all under it.
        public virtual IEnumerable<View> Walk() { yield return this; }

        public static View Inflate(Context context, int resource, ViewGroup root) { return LayoutInflater.From(context).Inflate(resource, root); }

        public override string ToString() { return GetType().Name + (Id != -1 ? "#" + Id : ""); }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public enum FeedbackConstants { VirtualKey = 1, LongPress = 0, KeyboardTap = 3 }

    public abstract class ViewOutlineProvider : Java.Lang.Object
    {
        public abstract void GetOutline(View view, Outline outline);
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
        public interface IOnPreDrawListener { bool OnPreDraw(); }

        // The layout is final as soon as a view is on the screen: listeners run on the next turn of the UI thread.
        public event EventHandler GlobalLayout
        {
            add { Looper.MainLooper.Post(() => value(this, EventArgs.Empty)); }
            remove { }
        }

        public event EventHandler<PreDrawEventArgs> PreDraw
        {
            add { Looper.MainLooper.Post(() => value(this, new PreDrawEventArgs())); }
            remove { }
        }

        public class PreDrawEventArgs : EventArgs { public bool Handled { get; set; } = true; }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { Looper.MainLooper.Post(listener.OnGlobalLayout); }
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { }
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener listener) { }
        public void AddOnPreDrawListener(IOnPreDrawListener listener) { Looper.MainLooper.Post(() => listener.OnPreDraw()); }
        public void RemoveOnPreDrawListener(IOnPreDrawListener listener) { }
        public bool IsAlive => true;
    }

    // Animations end at once: the final values are set, then the end listeners and actions run on the UI thread.
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> changes = new List<Action>();
        Android.Animation.Animator.IAnimatorListener listener;
        Action endAction, startAction;
        ValueAnimatorUpdate update;

        public delegate void ValueAnimatorUpdate();

        internal ViewPropertyAnimator(View view) { this.view = view; }

        ViewPropertyAnimator Change(Action change) { changes.Add(change); ScheduleStart(); return this; }

        bool scheduled;
        void ScheduleStart()
        {
            if (scheduled) return;
            scheduled = true;
            Looper.MainLooper.Post(Start);
        }

        public ViewPropertyAnimator Alpha(float value) { return Change(() => view.Alpha = value); }
        public ViewPropertyAnimator AlphaBy(float value) { return Change(() => view.Alpha += value); }
        public ViewPropertyAnimator TranslationX(float value) { return Change(() => view.TranslationX = value); }
        public ViewPropertyAnimator TranslationY(float value) { return Change(() => view.TranslationY = value); }
        public ViewPropertyAnimator TranslationXBy(float value) { return Change(() => view.TranslationX += value); }
        public ViewPropertyAnimator TranslationYBy(float value) { return Change(() => view.TranslationY += value); }
        public ViewPropertyAnimator X(float value) { return Change(() => view.X = value); }
        public ViewPropertyAnimator Y(float value) { return Change(() => view.Y = value); }
        public ViewPropertyAnimator ScaleX(float value) { return Change(() => view.ScaleX = value); }
        public ViewPropertyAnimator ScaleY(float value) { return Change(() => view.ScaleY = value); }
        public ViewPropertyAnimator Rotation(float value) { return Change(() => view.Rotation = value); }
        public ViewPropertyAnimator RotationBy(float value) { return Change(() => view.Rotation += value); }
        public ViewPropertyAnimator SetDuration(long duration) { ScheduleStart(); return this; }
        public ViewPropertyAnimator SetStartDelay(long delay) { return this; }
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) { return this; }
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener) { this.listener = listener; ScheduleStart(); return this; }
        public ViewPropertyAnimator WithEndAction(Action action) { endAction = action; ScheduleStart(); return this; }
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable action) { return WithEndAction(action.Run); }
        public ViewPropertyAnimator WithStartAction(Action action) { startAction = action; ScheduleStart(); return this; }
        public ViewPropertyAnimator WithLayer() { return this; }
        public void Cancel() { changes.Clear(); }

        public void Start()
        {
            scheduled = false;
            var todo = changes.ToList();
            changes.Clear();
            var l = listener; var end = endAction; var start = startAction;
            endAction = null; startAction = null;
            start?.Invoke();
            l?.OnAnimationStart(null);
            foreach (var change in todo) change();
            l?.OnAnimationEnd(null);
            end?.Invoke();
        }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
            public virtual bool OnSingleTapConfirmed(MotionEvent e) { return false; }
            public virtual bool OnDoubleTap(MotionEvent e) { return false; }
        }

        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        // A down then an up at the same place is a tap; elsewhere a fling.
        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) { down = e; return listener.OnDown(e); }
            if (e.Action != MotionEventActions.Up || down == null) return false;
            var first = down; down = null;
            if (Math.Abs(first.RawX - e.RawX) < 10 && Math.Abs(first.RawY - e.RawY) < 10)
            {
                bool handled = listener.OnSingleTapUp(e);
                if (listener is SimpleOnGestureListener simple) handled |= simple.OnSingleTapConfirmed(e);
                return handled;
            }
            return listener.OnFling(first, e, (e.RawX - first.RawX) * 10, (e.RawY - first.RawY) * 10);
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) { return true; }
            public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
        }

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { }
        public float ScaleFactor => 1f;
        public float FocusX => 0;
        public float FocusY => 0;
        public bool IsInProgress => false;
        public bool OnTouchEvent(MotionEvent e) { return false; }
    }

    public abstract class ContextThemeWrapper : Context { }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics metrics) { metrics.CopyFrom(DisplayMetrics.Screen); }
        public void GetSize(Point size) { size.X = DisplayMetrics.Screen.WidthPixels; size.Y = DisplayMetrics.Screen.HeightPixels; }
        public int Width => DisplayMetrics.Screen.WidthPixels;
        public int Height => DisplayMetrics.Screen.HeightPixels;
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public int CopyFrom(WindowManagerLayoutParams other) { ScreenBrightness = other.ScreenBrightness; Flags = other.Flags; DimAmount = other.DimAmount; Gravity = other.Gravity; Width = other.Width; Height = other.Height; return 0; }
        public int X { get; set; }
        public int Y { get; set; }
        public float ScreenBrightness { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public float DimAmount { get; set; }
        public GravityFlags Gravity { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        internal readonly Context context;
        public Window(Context context) { this.context = context; }
        public View DecorView { get; internal set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public void AddFlags(WindowManagerFlags flags) { Attributes.Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Attributes.Flags &= ~flags; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Attributes.Flags = (Attributes.Flags & ~mask) | flags; }
        public void SetStatusBarColor(Color color) { StatusBarColor = color; }
        public Color StatusBarColor { get; set; }
        public void SetNavigationBarColor(Color color) { }
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetBackgroundDrawable(Drawable drawable) { }
        public void SetBackgroundDrawableResource(int resId) { }
        public void SetLayout(int width, int height) { }
        public void SetGravity(GravityFlags gravity) { }
        public void RequestFeature(WindowFeatures feature) { }
        public void SetDimAmount(float amount) { }
        public View CurrentFocus => null;
        public IWindowManager WindowManager => Android.App.DeviceWindowManager.Instance;
    }

    // Reads Resources/layout/<name>.xml and makes each view by its tag.
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public Context Context => context;

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return LayoutXml.Inflate(context, resource, root, attachToRoot);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public LayoutParams(Context context, IAttributeSet attrs) : this(MatchParent, WrapContent) { }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get { return LeftMargin; } set { LeftMargin = value; } }
            public int MarginEnd { get { return RightMargin; } set { RightMargin = value; } }

            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ViewGroup(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public int ChildCount => children.Count;
        public bool ClipChildren { get; set; }
        public bool ClipToPadding { get; set; }
        public DescendantFocusability DescendantFocusability { get; set; }
        public Android.Animation.LayoutTransition LayoutTransition { get; set; }

        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }
        public int IndexOfChild(View child) { return children.IndexOf(child); }

        public virtual void AddView(View child) { AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            if (child.Parent is ViewGroup old) old.children.Remove(child);
            child.Parent = this;
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            OnChildAdded(child);
        }
        public virtual void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, -1); }
        public virtual void AddView(View child, int index, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, index); }
        public virtual void AddView(View child, int width, int height) { AddView(child, new LayoutParams(width, height)); }

        protected virtual void OnChildAdded(View child) { }

        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
        public virtual void RemoveViewAt(int index) { if (index >= 0 && index < children.Count) RemoveView(children[index]); }
        public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }
        public void RemoveAllViewsInLayout() { RemoveAllViews(); }

        public virtual bool OnInterceptTouchEvent(MotionEvent e) { return false; }
        public void RequestDisallowInterceptTouchEvent(bool disallow) { }

        public override View FindViewById(int id)
        {
            if (Id == id) return this;
            foreach (var child in children.ToList())
            {
                var found = child.FindViewById(id);
                if (found != null) return found;
            }
            return null;
        }

        public override IEnumerable<View> Walk()
        {
            yield return this;
            foreach (var child in children.ToList())
                foreach (var v in child.Walk()) yield return v;
        }

        public IReadOnlyList<View> Children => children;
    }
}

