// Stand-in for Mono.Android's Android.Graphics.Drawables: drawables hold their colour, bitmap or resource; nothing is drawn.
using System;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public interface IAnimatable
    {
        void Start();
        void Stop();
        bool IsRunning { get; }
    }

    public abstract class Drawable : Java.Lang.Object
    {
        public T JavaCast<T>() where T : class { return this as T; }

        public Rect Bounds { get; set; } = new Rect();
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public int Alpha { get; set; } = 255;
        public virtual void SetAlpha(int alpha) { Alpha = alpha; }
        public void SetBounds(int l, int t, int r, int b) { Bounds = new Rect(l, t, r, b); }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void SetColorFilter(ColorFilter filter) { }
        public void ClearColorFilter() { }
        public void SetTint(int color) { }
        public void SetTintList(ColorStateList tint) { }
        public virtual void Draw(Canvas canvas) { }
        public Drawable Mutate() { return this; }
        public Drawable Current => this;

        public static Drawable CreateFromStream(System.IO.Stream stream, string name)
        {
            var bitmap = BitmapFactory.DecodeStream(stream);
            return bitmap == null ? null : new BitmapDrawable(bitmap);
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    // A drawable of the app's resources (Resource.Drawable.*).
    public class ResourceDrawable : Drawable, IAnimatable
    {
        public bool IsRunning { get; private set; }
        public void Start() { IsRunning = true; }
        public void Stop() { IsRunning = false; }

        public ResourceDrawable(int id) { Id = id; }
        public int Id { get; }
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { TopBottom, BottomTop, LeftRight, RightLeft, TlBr, BrTl, TrBl, BlTr }

        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[] colors) { }
        public float CornerRadius { get; set; }
        public void SetColor(int color) { Color = new Color(color); }
        public void SetColor(ColorStateList colors) { }
        public Color Color { get; private set; }
        public void SetStroke(int width, Color color) { }
        public void SetStroke(int width, int color) { }
        public void SetCornerRadius(float radius) { CornerRadius = radius; }
        public void SetCornerRadii(float[] radii) { }
        public void SetShape(ShapeType shape) { }
        public void SetSize(int w, int h) { }
    }

    public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }
        public ShapeDrawable(Shapes.Shape shape) { Shape = shape; }
        public Shapes.Shape Shape { get; set; }
        public Paint Paint { get; } = new Paint();
    }

    public class LayerDrawable : Drawable
    {
        readonly Drawable[] layers;
        public LayerDrawable(Drawable[] layers) { this.layers = layers; }
        public Drawable GetDrawable(int index) { return layers[index]; }
        public Drawable FindDrawableByLayerId(int id) { return layers.Length > 0 ? layers[0] : null; }
        public int NumberOfLayers => layers.Length;
    }

    public class StateListDrawable : Drawable
    {
        public void AddState(int[] stateSet, Drawable drawable) { }
    }

    public class AnimationDrawable : Drawable, IAnimatable
    {
        public bool IsRunning { get; private set; }
        public bool OneShot { get; set; }
        public void AddFrame(Drawable frame, int duration) { }
        public void Start() { IsRunning = true; }
        public void Stop() { IsRunning = false; }
    }

    public class TransitionDrawable : LayerDrawable
    {
        public TransitionDrawable(Drawable[] layers) : base(layers) { }
        public bool CrossFadeEnabled { get; set; }
        public void StartTransition(int duration) { }
        public void ReverseTransition(int duration) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
        public virtual void Draw(Canvas canvas, Paint paint) { }
    }

    public class OvalShape : Shape { }

    public class RectShape : Shape { }

    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) { }
    }

    public class PathShape : Shape
    {
        public PathShape(Path path, float stdWidth, float stdHeight) { }
    }
}
