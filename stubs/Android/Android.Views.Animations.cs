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
        /// <summary>
        /// Every interpolator here returns its input unchanged, so the decelerate and
        /// accelerate-decelerate curves are linear, unlike Android.
        /// </summary>
        public virtual float GetInterpolation(float input) { return input; }
    }

    public class LinearInterpolator : BaseInterpolator { }
    public class DecelerateInterpolator : BaseInterpolator { public DecelerateInterpolator() { } }
    public class AccelerateDecelerateInterpolator : BaseInterpolator { }

    public class Transformation : Java.Lang.Object
    {
    }

    public abstract class Animation : Java.Lang.Object
    {
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public long Duration { get; set; }
        public IInterpolator Interpolator { get; set; }
        public bool HasEnded { get; private set; }

        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
        public virtual bool WillChangeBounds() { return false; }

        internal virtual void RunOn(View view)
        {
            Looper.MainLooper.Post(() =>
            {
                if (view.Animation != this) return;
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
                Initialize(view.Width, view.Height, (view.Parent as View)?.Width ?? 0, (view.Parent as View)?.Height ?? 0);
                var t = new Transformation();
                ApplyTransformation(1f, t);
                ApplyEnd(view, t);
                HasEnded = true;
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
            });
        }

        internal virtual void ApplyEnd(View view, Transformation t) { }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and a DecelerateInterpolator always comes back; Android loads the
        /// interpolator the resource names.
        /// </summary>
        public static IInterpolator LoadInterpolator(Context context, int id) { return new DecelerateInterpolator(); }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, Done = 6 }

    [Flags]
    public enum HideSoftInputFlags { None = 0 }

    [Flags]
    public enum ShowFlags { Implicit = 1 }

    // The soft keyboard: shown or hidden, nothing else.
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsShown { get; private set; }
        public bool HideSoftInputFromWindow(IBinder token, HideSoftInputFlags flags) { IsShown = false; return true; }
        public bool ShowSoftInput(View view, ShowFlags flags) { IsShown = true; return true; }
    }
}
