// Stand-in for Mono.Android's Android.Animation: animators end at once on the UI thread, with their final values set and their update and end listeners called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.OS;

namespace Android.Animation
{
    public interface ITimeInterpolator { float GetInterpolation(float input); }

    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener
        {
            void OnAnimationStart(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationCancel(Animator animation);
            void OnAnimationRepeat(Animator animation);
        }

        readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;

        public long Duration { get; protected set; }
        public bool IsRunning { get; private set; }

        internal void PrimeRunning() { IsRunning = true; }
        public ITimeInterpolator Interpolator { get; protected set; }

        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        public void SetInterpolator(ITimeInterpolator interpolator) { Interpolator = interpolator; }
        public void AddListener(IAnimatorListener listener) { listeners.Add(listener); }

        public virtual void Start()
        {
            IsRunning = true;
            Looper.MainLooper.Post(Run);
        }

        internal void Run()
        {
            if (!IsRunning) return;
            // OnAnimationCancel and OnAnimationRepeat are never called in this stub, since it has
            // no Cancel or repeat count. Android calls them when an animation is cancelled or
            // repeats.
            foreach (var l in listeners.ToList()) l.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            Finish();
            IsRunning = false;
            foreach (var l in listeners.ToList()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void Finish();
    }

    public class ValueAnimator : Animator
    {
        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }

        protected float[] floatValues;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }
        public float AnimatedFraction { get; private set; }

        /// <summary>
        /// Only one update is raised here, at fraction 1 with the last value. Android raises one
        /// per frame over the duration, starting from the first value.
        /// </summary>
        protected override void Finish()
        {
            AnimatedFraction = 1f;
            if (floatValues != null && floatValues.Length > 0) AnimatedValue = new Java.Lang.Float(floatValues[floatValues.Length - 1]);
            Apply();
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        protected virtual void Apply() { }
    }

    // Sets the named property of its target (a view's Alpha, TranslationX, ...) to the last value.
    public class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object target;
        string property;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string property, params float[] values) { return new ObjectAnimator { target = target, property = property, floatValues = values }; }

        protected override void Apply()
        {
            if (target == null || property == null) return;
            var name = char.ToUpperInvariant(property[0]) + property.Substring(1);
            var prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (prop == null || !prop.CanWrite) return;
            if (floatValues != null && floatValues.Length > 0 && prop.PropertyType == typeof(float)) prop.SetValue(target, floatValues[floatValues.Length - 1]);
        }
    }

    public class AnimatorSet : Animator
    {
        public class Builder : Java.Lang.Object
        {
            readonly AnimatorSet set;
            internal Builder(AnimatorSet set, Animator first) { this.set = set; set.children.Add(first); }
            public Builder With(Animator other) { set.children.Add(other); return this; }
        }

        readonly List<Animator> children = new List<Animator>();

        public Builder Play(Animator anim) { return new Builder(this, anim); }
        /// <summary>
        /// In this stub only the set's own Duration changes. Android's AnimatorSet.SetDuration also
        /// sets the duration of every child animation.
        /// </summary>
        public override Animator SetDuration(long duration) { Duration = duration; return this; }

        protected override void Finish()
        {
            foreach (var child in children) child.Run();
        }

        public override void Start()
        {
            foreach (var child in children) child.PrimeRunning();
            base.Start();
        }
    }
}
