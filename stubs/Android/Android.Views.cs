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
        Left = 3, Right = 5,
        CenterVertical = 16, CenterHorizontal = 1, Center = 17
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Mask = 255 }

    public enum Keycode { Back = 4, Enter = 66 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    [Flags]
    public enum WindowManagerFlags { }

    [Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    public enum WindowFeatures { NoTitle = 1 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; ActionMasked = action; RawX = x; RawY = y; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked { get; }
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() { return RawX; }
        public float GetY() { return RawY; }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public interface IViewParent { IViewParent Parent { get; } }

    public class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs { }

        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

        public static class MeasureSpec
        {
            /// <summary>
            /// The mode is dropped and only the size comes back; Android packs the mode into the
            /// top two bits.
            /// </summary>
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return size; }
        }

        ViewStates visibility;
        ViewGroup.LayoutParams layoutParameters;
        IOnTouchListener touchListener;
        ViewPropertyAnimator animator;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = -1;
        public object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public Resources Resources => Context?.Resources ?? new Resources();

        public virtual ViewStates Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Rotation { get; set; }
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool Selected { get; set; }
        public bool HasFocus { get; private set; }
        public string ContentDescription { get; set; }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Drawable Background { get; set; }
        public int BackgroundColor { get; private set; }
        public int BackgroundResource { get; private set; }
        public Animations.Animation Animation { get; set; }
        public float X { get { return Left + TranslationX; } set { TranslationX = value - Left; } }
        public float Y { get { return Top + TranslationY; } set { TranslationY = value - Top; } }
        public float GetX() { return X; }
        public float GetY() { return Y; }
        public void SetX(float x) { X = x; }
        public void SetY(float y) { Y = y; }
        /// <summary>
        /// Left and Top stay 0 unless set, since no layout pass positions views; on Android, layout
        /// assigns them.
        /// </summary>
        public int Left { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// Setting Bottom does nothing; on Android it moves the bottom edge and so changes the
        /// height.
        /// </summary>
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
            // Missing layout parameters count as match_parent, and wrap_content gives 0 below,
            // since nothing is measured; Android's AddView supplies default parameters and
            // measures wrap_content from the content.
            int value = lp == null ? ViewGroup.LayoutParams.MatchParent : (horizontal ? lp.Width : lp.Height);
            if (value >= 0) return value;
            if (value == ViewGroup.LayoutParams.MatchParent)
                return Parent is View parent ? parent.Size(horizontal) : (horizontal ? DisplayMetrics.Screen.WidthPixels : DisplayMetrics.Screen.HeightPixels);
            return 0;
        }

        public View RootView => Parent is View parent ? parent.RootView : this;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public bool HasClickHandler => Click != null;
        public bool HasTouchHandler => Touch != null || touchListener != null;

        public virtual bool PerformClick()
        {
            // A disabled view ignores the click here; Android's PerformClick runs the click
            // listener whether the view is enabled or not.
            if (!Enabled) return false;
            bool handled = false;
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        // A touch from the Device: the touch listener and Touch handlers first, then OnTouchEvent.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The listener runs even on a disabled view; Android calls it only while the view is
            // enabled.
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false and never clicks; Android's base OnTouchEvent consumes touches on a
        /// clickable view and performs the click on release.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }

        public void SetOnTouchListener(IOnTouchListener listener) { touchListener = listener; }

        public virtual void SetBackgroundColor(Color color) { BackgroundColor = color.ToArgb(); Background = new ColorDrawable(color); }
        public virtual void SetBackgroundResource(int resId) { BackgroundResource = resId; Background = Resources.GetDrawable(resId); }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetPaddingRelative(int start, int top, int end, int bottom) { SetPadding(start, top, end, bottom); }
        public void SetWillNotDraw(bool willNotDraw) { }

        /// <summary>
        /// Always succeeds, without checking Focusable or taking focus from another view as Android
        /// does.
        /// </summary>
        public bool RequestFocus() { HasFocus = true; FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }
        public virtual void RequestLayout() { }
        public virtual void Invalidate() { }
        public void BringToFront() { }
        /// <summary>
        /// Does nothing: measured sizes come from the layout parameters instead.
        /// </summary>
        public void Measure(int widthSpec, int heightSpec) { }
        public void BuildDrawingCache(bool autoScale) { }
        /// <summary>
        /// A blank bitmap of the view's size, at least 1x1; nothing of the view is drawn into it.
        /// </summary>
        public Bitmap GetDrawingCache(bool autoScale) { return Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Bitmap.Config.Argb8888); }
        /// <summary>
        /// Only the view's own X and Y; Android adds the offsets of its parents and window.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { location[0] = (int)X; location[1] = (int)Y; }

        protected virtual void OnDraw(Canvas canvas) { }
        public virtual void Draw(Canvas canvas) { OnDraw(canvas); }

        // Posted work runs on the UI thread.
        public bool Post(Action action) { Looper.MainLooper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.PostDelayed(action, delayMillis); return true; }

        static int nextId = 1;
        public static int GenerateViewId() { return System.Threading.Interlocked.Increment(ref nextId); }
        /// <summary>
        /// A new Binder on every read and never null; Android gives the window's one token, or null
        /// for a detached view.
        /// </summary>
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

        public virtual View FindViewById(int id)
        {
            // An id of -1 matches any view still without an id; Android returns null for that id.
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        // This view and all under it.
        public virtual IEnumerable<View> Walk() { yield return this; }

        public static View Inflate(Context context, int resource, ViewGroup root) { return LayoutInflater.From(context).Inflate(resource, root); }

        public override string ToString() { return GetType().Name + (Id != -1 ? "#" + Id : ""); }
    }

    public enum MeasureSpecMode { Unspecified = 0, AtMost = -2147483648 }

    // Animations end at once: the final values are set, then the end listeners and actions run on the UI thread.
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> changes = new List<Action>();
        Android.Animation.Animator.IAnimatorListener listener;
        Action endAction, startAction;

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
        public ViewPropertyAnimator Y(float value) { return Change(() => view.Y = value); }
        public ViewPropertyAnimator ScaleX(float value) { return Change(() => view.ScaleX = value); }
        public ViewPropertyAnimator ScaleY(float value) { return Change(() => view.ScaleY = value); }
        public ViewPropertyAnimator Rotation(float value) { return Change(() => view.Rotation = value); }
        public ViewPropertyAnimator SetDuration(long duration) { ScheduleStart(); return this; }
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) { return this; }
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener) { this.listener = listener; ScheduleStart(); return this; }
        public ViewPropertyAnimator WithEndAction(Action action) { endAction = action; ScheduleStart(); return this; }
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable action) { return WithEndAction(action.Run); }

        public void Start()
        {
            scheduled = false;
            var todo = changes.ToList();
            changes.Clear();
            var l = listener; var end = endAction; var start = startAction;
            endAction = null; startAction = null;
            start?.Invoke();
            // The listener gets null for the animator, where Android passes the running animator.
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
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
            public virtual bool OnSingleTapConfirmed(MotionEvent e) { return false; }
        }

        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        // A down then an up at the same place is a tap; elsewhere a fling.
        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) { down = e; return listener.OnDown(e); }
            if (e.Action != MotionEventActions.Up || down == null) return false;
            var first = down; down = null;
            // Within 10 pixels on both axes counts as a tap, with no time limit; Android uses the
            // touch slop and timeouts.
            if (Math.Abs(first.RawX - e.RawX) < 10 && Math.Abs(first.RawY - e.RawY) < 10)
            {
                bool handled = listener.OnSingleTapUp(e);
                // Confirmed at once; Android first waits out the double-tap timeout.
                if (listener is SimpleOnGestureListener simple) handled |= simple.OnSingleTapConfirmed(e);
                return handled;
            }
            // Velocity is the distance times 10, not a measured speed; Android also calls OnFling
            // only above a minimum velocity.
            return listener.OnFling(first, e, (e.RawX - first.RawX) * 10, (e.RawY - first.RawY) * 10);
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener
        {
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
        }

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { }
        public float ScaleFactor => 1f;
        public float FocusX => 0;
        public float FocusY => 0;
        public bool IsInProgress => false;
        /// <summary>
        /// Never detects a scale gesture: OnScale is never called and ScaleFactor stays 1.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e) { return false; }
    }

    public abstract class ContextThemeWrapper : Context { }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics metrics) { metrics.CopyFrom(DisplayMetrics.Screen); }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        /// <summary>
        /// Returns 0 rather than Android's mask of the fields that changed.
        /// </summary>
        public int CopyFrom(WindowManagerLayoutParams other) { ScreenBrightness = other.ScreenBrightness; Flags = other.Flags; DimAmount = other.DimAmount; Gravity = other.Gravity; Width = other.Width; Height = other.Height; return 0; }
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
        public void SetLayout(int width, int height) { }
        public void RequestFeature(WindowFeatures feature) { }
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
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }
        public int IndexOfChild(View child) { return children.IndexOf(child); }

        public virtual void AddView(View child) { AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here; Android throws instead.
            if (child.Parent is ViewGroup old) old.children.Remove(child);
            child.Parent = this;
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            OnChildAdded(child);
        }

        protected virtual void OnChildAdded(View child) { }

        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }
        public void RemoveAllViewsInLayout() { RemoveAllViews(); }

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
