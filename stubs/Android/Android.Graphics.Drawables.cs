// Stand-in for Mono.Android's Android.Graphics.Drawables: drawables hold their colour, bitmap or resource; nothing is drawn.
using System;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public interface IAnimatable
    {
        void Start();
    }

    public abstract class Drawable : Java.Lang.Object
    {
        public T JavaCast<T>() where T : class { return this as T; }

        public Rect Bounds { get; set; } = new Rect();
        public int Alpha { get; set; } = 255;
        public virtual void SetAlpha(int alpha) { Alpha = alpha; }
        public void SetBounds(int l, int t, int r, int b) { Bounds = new Rect(l, t, r, b); }
        /// <summary>
        /// SetColorFilter and SetTint have empty bodies; on Android they change how the drawable is
        /// drawn.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void SetTint(int color) { }

        public static Drawable CreateFromStream(System.IO.Stream stream, string name)
        {
            var bitmap = BitmapFactory.DecodeStream(stream);
            return bitmap == null ? null : new BitmapDrawable(bitmap);
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }

    // A drawable of the app's resources (Resource.Drawable.*).
    public class ResourceDrawable : Drawable, IAnimatable
    {
        public bool IsRunning { get; private set; }
        public void Start() { IsRunning = true; }

        public ResourceDrawable(int id) { Id = id; }
        public int Id { get; }
    }

    public class LayerDrawable : Drawable
    {
        /// <summary>
        /// The layers are dropped, so none can be read back as they can on Android.
        /// </summary>
        public LayerDrawable(Drawable[] layers) { }
    }

    public class TransitionDrawable : LayerDrawable
    {
        public TransitionDrawable(Drawable[] layers) : base(layers) { }
        public bool CrossFadeEnabled { get; set; }
        public void StartTransition(int duration) { }
        public void ReverseTransition(int duration) { }
    }
}

// Android.Graphics.Drawables.Shapes: the app imports this namespace but takes nothing from it.
namespace Android.Graphics.Drawables.Shapes
{
    internal static class NamespaceAnchor
    {
    }
}
