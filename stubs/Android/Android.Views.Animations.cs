// Stand-in for Mono.Android's Android.Views.Animations: a view animation ends at once on the UI thread: its final transformation is applied, then its listeners run.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator { }

    public class BaseInterpolator : Java.Lang.Object, IInterpolator
    {
        public virtual float GetInterpolation(float input) { return input; }
    }

    public class LinearInterpolator : BaseInterpolator { }
    public class AccelerateInterpolator : BaseInterpolator { public AccelerateInterpolator() { } public AccelerateInterpolator(float factor) { } }
    public class DecelerateInterpolator : BaseInterpolator { public DecelerateInterpolator() { } public DecelerateInterpolator(float factor) { } }
    public class AccelerateDecelerateInterpolator : BaseInterpolator { }
    public class OvershootInterpolator : BaseInterpolator { public OvershootInterpolator() { } public OvershootInterpolator(float tension) { } }
    public class BounceInterpolator : BaseInterpolator { }
    public class AnticipateInterpolator : BaseInterpolator { }

    public class Transformation : Java.Lang.Object
    {
        public float Alpha { get; set; } = 1f;
        public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix();
    }

    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

    public enum RepeatMode { Restart = 1, Reverse = 2 }

    public abstract class Animation : Java.Lang.Object
    {
        public interface IAnimationListener
        {
            void OnAnimationStart(Animation animation);
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
        }

        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
        public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }

        IAnimationListener listener;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public bool FillBefore { get; set; }
        public bool FillEnabled { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; }
        public IInterpolator Interpolator { get; set; }
        public bool HasEnded { get; private set; }

        public void SetAnimationListener(IAnimationListener l) { listener = l; }
        public void SetInterpolator(Context context, int resId) { }
        public void Start() { }
        public void Cancel() { }
        public void Reset() { HasEnded = false; }

        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
        public virtual bool WillChangeBounds() { return false; }

        internal virtual void RunOn(View view)
        {
            Looper.MainLooper.Post(() =>
            {
                if (view.Animation != this) return;
                listener?.OnAnimationStart(this);
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
                Initialize(view.Width, view.Height, (view.Parent as View)?.Width ?? 0, (view.Parent as View)?.Height ?? 0);
                var t = new Transformation();
                ApplyTransformation(1f, t);
                ApplyEnd(view, t);
                HasEnded = true;
                listener?.OnAnimationEnd(this);
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
            });
        }

        internal virtual void ApplyEnd(View view, Transformation t) { }
    }

    public class AlphaAnimation : Animation
    {
        readonly float to;
        public AlphaAnimation(float fromAlpha, float toAlpha) { to = toAlpha; }
        internal override void ApplyEnd(View view, Transformation t) { if (FillAfter) view.Alpha = to; }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromX, float toX, float fromY, float toY) { }
        public TranslateAnimation(Dimension fromXType, float fromX, Dimension toXType, float toX, Dimension fromYType, float fromY, Dimension toYType, float toY) { }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotX, Dimension pivotYType, float pivotY) { }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { }
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotX, Dimension pivotYType, float pivotY) { }
    }

    public class AnimationSet : Animation
    {
        readonly List<Animation> animations = new List<Animation>();
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) { animations.Add(a); }
        internal override void ApplyEnd(View view, Transformation t) { foreach (var a in animations) a.ApplyEnd(view, t); }
    }

    public static class AnimationUtils
    {
        public static IInterpolator LoadInterpolator(Context context, int id) { return new DecelerateInterpolator(); }
        public static Animation LoadAnimation(Context context, int id) { return new AlphaAnimation(1, 1); }
        public static long CurrentAnimationTimeMillis() { return SystemClock.UptimeMillis(); }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeNull = 0 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }

    // The soft keyboard: shown or hidden, nothing else.
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsShown { get; private set; }
        public bool HideSoftInputFromWindow(IBinder token, HideSoftInputFlags flags) { IsShown = false; return true; }
        public bool ShowSoftInput(View view, ShowFlags flags) { IsShown = true; return true; }
        public bool ShowSoftInput(View view, ShowSoftInputFlags flags) { IsShown = true; return true; }
        public void ToggleSoftInput(ShowFlags show, HideSoftInputFlags hide) { IsShown = !IsShown; }
        public bool IsActive => IsShown;
        public bool IsAcceptingText => IsShown;
    }
}
