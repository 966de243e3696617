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
        public event EventHandler AnimationCancel;

        public long Duration { get; protected set; }
        public long StartDelay { get; set; }
        public bool IsRunning { get; private set; }

        internal void PrimeRunning() { IsRunning = true; }
        public bool IsStarted => IsRunning;
        public ITimeInterpolator Interpolator { get; protected set; }

        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        public void SetInterpolator(ITimeInterpolator interpolator) { Interpolator = interpolator; }
        public void AddListener(IAnimatorListener listener) { listeners.Add(listener); }
        public void RemoveListener(IAnimatorListener listener) { listeners.Remove(listener); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public virtual void SetTarget(Java.Lang.Object target) { }

        public virtual void Start()
        {
            IsRunning = true;
            Looper.MainLooper.Post(Run);
        }

        internal void Run()
        {
            if (!IsRunning) return;
            foreach (var l in listeners.ToList()) l.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            Finish();
            IsRunning = false;
            foreach (var l in listeners.ToList()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void Finish();

        public virtual void Cancel()
        {
            if (!IsRunning) return;
            IsRunning = false;
            foreach (var l in listeners.ToList()) l.OnAnimationCancel(this);
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            foreach (var l in listeners.ToList()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public void End() { if (IsRunning) Run(); }
    }

    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        public virtual void OnAnimationStart(Animator animation) { }
        public virtual void OnAnimationEnd(Animator animation) { }
        public virtual void OnAnimationCancel(Animator animation) { }
        public virtual void OnAnimationRepeat(Animator animation) { }
    }

    public class ValueAnimator : Animator
    {
        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }

        public interface IAnimatorUpdateListener { void OnAnimationUpdate(ValueAnimator animation); }

        readonly List<IAnimatorUpdateListener> updateListeners = new List<IAnimatorUpdateListener>();
        protected float[] floatValues;
        protected int[] intValues;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public int RepeatCount { get; set; }
        public int RepeatMode { get; set; }
        public Java.Lang.Object AnimatedValue { get; private set; }
        public float AnimatedFraction { get; private set; }

        public static ValueAnimator OfFloat(params float[] values) { return new ValueAnimator { floatValues = values }; }
        public static ValueAnimator OfInt(params int[] values) { return new ValueAnimator { intValues = values }; }

        public void SetFloatValues(params float[] values) { floatValues = values; }
        public void SetIntValues(params int[] values) { intValues = values; }
        public override Animator SetDuration(long duration) { Duration = duration; return this; }
        public void AddUpdateListener(IAnimatorUpdateListener listener) { updateListeners.Add(listener); }

        protected override void Finish()
        {
            AnimatedFraction = 1f;
            if (floatValues != null && floatValues.Length > 0) AnimatedValue = new Java.Lang.Float(floatValues[floatValues.Length - 1]);
            else if (intValues != null && intValues.Length > 0) AnimatedValue = new Java.Lang.Integer(intValues[intValues.Length - 1]);
            Apply();
            foreach (var l in updateListeners.ToList()) l.OnAnimationUpdate(this);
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
        public static ObjectAnimator OfInt(Java.Lang.Object target, string property, params int[] values) { return new ObjectAnimator { target = target, property = property, intValues = values }; }

        public override void SetTarget(Java.Lang.Object target) { this.target = target; }
        public string PropertyName { get { return property; } set { property = value; } }
        public override Animator SetDuration(long duration) { Duration = duration; return this; }

        protected override void Apply()
        {
            if (target == null || property == null) return;
            var name = char.ToUpperInvariant(property[0]) + property.Substring(1);
            var prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (prop == null || !prop.CanWrite) return;
            if (floatValues != null && floatValues.Length > 0 && prop.PropertyType == typeof(float)) prop.SetValue(target, floatValues[floatValues.Length - 1]);
            else if (intValues != null && intValues.Length > 0 && prop.PropertyType == typeof(int)) prop.SetValue(target, intValues[intValues.Length - 1]);
        }
    }

    public class AnimatorSet : Animator
    {
        public class Builder : Java.Lang.Object
        {
            readonly AnimatorSet set;
            internal Builder(AnimatorSet set, Animator first) { this.set = set; set.children.Add(first); }
            public Builder With(Animator other) { set.children.Add(other); return this; }
            public Builder Before(Animator other) { set.children.Add(other); return this; }
            public Builder After(Animator other) { set.children.Insert(0, other); return this; }
            public Builder After(long delay) { return this; }
        }

        readonly List<Animator> children = new List<Animator>();

        public void PlayTogether(params Animator[] items) { children.AddRange(items); }
        public void PlayTogether(ICollection<Animator> items) { children.AddRange(items); }
        public void PlaySequentially(params Animator[] items) { children.AddRange(items); }
        public Builder Play(Animator anim) { return new Builder(this, anim); }
        public IList<Animator> ChildAnimations => children;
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

    public class LayoutTransition : Java.Lang.Object
    {
        public void EnableTransitionType(LayoutTransitionType type) { }
    }

    public enum LayoutTransitionType { Changing = 4 }

    public class TimeInterpolator : Java.Lang.Object, ITimeInterpolator
    {
        public virtual float GetInterpolation(float input) { return input; }
    }
}
