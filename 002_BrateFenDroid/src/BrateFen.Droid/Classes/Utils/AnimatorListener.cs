/*
 * Adapts Android's animator callbacks to a C# event. Of the four IAnimatorListener callbacks, only
 * the end one does anything: it raises AnimationEnd with the finished Animator wrapped in
 * AnimatorEventArgs. Handlers that subscribe before the animation runs learn when it ends.
 */
using System;
using Android.Animation;
using Android.Content;

namespace BrateFen.Droid.Classes.Utils
{
    public class AnimatorEventArgs : EventArgs
    {
        public Animator Animation { get; private set; }

        public AnimatorEventArgs(Animator animation)
        {
            Animation = animation;
        }
    }

    // An animator's listener that raises events, for the view animations (View.Animate().SetListener).
    public class AnimatorListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        readonly Context context;

        public event EventHandler<AnimatorEventArgs> AnimationEnd;

        public AnimatorListener(Context context)
        {
            this.context = context;
        }

        public void OnAnimationStart(Animator animation)
        {
        }

        public void OnAnimationEnd(Animator animation)
        {
            // The null-conditional invoke makes an end with no subscribers a no-op.
            AnimationEnd?.Invoke(this, new AnimatorEventArgs(animation));
        }

        public void OnAnimationCancel(Animator animation)
        {
        }

        public void OnAnimationRepeat(Animator animation)
        {
        }
    }
}
