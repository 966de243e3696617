// Stand-in for Mono.Android's Android.Graphics: colours, bitmaps (their size and pixels in memory), and plain holders for what draws (no drawing here).
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(uint argb) { this.argb = unchecked((int)argb); }
        public Color(int r, int g, int b) : this(255, r, g, b) { }
        public Color(int a, int r, int g, int b) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
        public Color(byte r, byte g, byte b, byte a) : this((int)a, r, g, b) { }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() { return argb; }

        public static readonly Color Transparent = new Color(0);
        public static readonly Color Black = new Color(unchecked((int)0xFF000000));
        public static readonly Color White = new Color(unchecked((int)0xFFFFFFFF));
        public static readonly Color Gray = new Color(unchecked((int)0xFF888888));
        public static readonly Color DarkGray = new Color(unchecked((int)0xFF444444));
        public static readonly Color LightGray = new Color(unchecked((int)0xFFCCCCCC));
        public static readonly Color Red = new Color(unchecked((int)0xFFFF0000));
        public static readonly Color Green = new Color(unchecked((int)0xFF00FF00));
        public static readonly Color Blue = new Color(unchecked((int)0xFF0000FF));
        public static readonly Color Yellow = new Color(unchecked((int)0xFFFFFF00));
        public static readonly Color Orange = new Color(unchecked((int)0xFFFFA500));
        public static readonly Color CadetBlue = new Color(unchecked((int)0xFF5F9EA0));

        public static Color ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            return new Color(unchecked((int)Convert.ToUInt32(hex, 16)));
        }

        public static Color Argb(int a, int r, int g, int b) { return new Color(a, r, g, b); }
        public static Color Rgb(int r, int g, int b) { return new Color(r, g, b); }
        public static int GetAlphaComponent(int color) { return (color >> 24) & 255; }
        public static int GetRedComponent(int color) { return (color >> 16) & 255; }
        public static int GetGreenComponent(int color) { return (color >> 8) & 255; }
        public static int GetBlueComponent(int color) { return color & 255; }

        public static implicit operator int(Color c) { return c.argb; }

        public override string ToString() { return "#" + ((uint)argb).ToString("X8"); }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum Config { Argb8888, Rgb565, Alpha8 }
        public enum CompressFormat { Png, Jpeg, Webp }

        int[] pixels;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] Bytes { get; private set; }
        public bool IsRecycled { get; private set; }
        public int ByteCount => Width * Height * 4;

        public static Bitmap CreateBitmap(int width, int height, Config config) { return new Bitmap { Width = width, Height = height, pixels = new int[Math.Max(1, width * height)] }; }
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) { return CreateBitmap(width, height, Config.Argb8888); }
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) { return CreateBitmap(width, height, Config.Argb8888); }
        public static Bitmap CreateScaledBitmap(Bitmap source, int width, int height, bool filter) { var b = CreateBitmap(width, height, Config.Argb8888); b.Bytes = source?.Bytes; return b; }
        internal static Bitmap FromBytes(byte[] bytes, int width, int height) { var b = CreateBitmap(width, height, Config.Argb8888); b.Bytes = bytes; return b; }

        public int GetPixel(int x, int y) { return pixels[y * Width + x]; }
        public void SetPixel(int x, int y, int color) { pixels[y * Width + x] = color; }
        public void EraseColor(int color) { for (int i = 0; i < pixels.Length; i++) pixels[i] = color; }
        public bool Compress(CompressFormat format, int quality, Stream stream) { var data = Bytes ?? new byte[0]; stream.Write(data, 0, data.Length); return true; }
        public void Recycle() { IsRecycled = true; }
        public Bitmap Copy(Config config, bool mutable) { var b = CreateBitmap(Width, Height, config); b.Bytes = Bytes; return b; }
        public bool HasAlpha => true;
    }

    // Decodes the size of PNG and JPEG data; the bytes are kept.
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize = 1;
            public int OutWidth;
            public int OutHeight;
            public Bitmap.Config InPreferredConfig;
            public bool InMutable;
            public string OutMimeType;
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return DecodeByteArray(data, offset, length, null); }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options options)
        {
            if (data == null || length <= 0) return null;
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            int w, h;
            if (!Size(bytes, out w, out h)) return null;
            if (options != null) { options.OutWidth = w; options.OutHeight = h; if (options.InJustDecodeBounds) return null; }
            int sample = Math.Max(1, options?.InSampleSize ?? 1);
            return Bitmap.FromBytes(bytes, Math.Max(1, w / sample), Math.Max(1, h / sample));
        }

        public static Bitmap DecodeStream(Stream stream) { return DecodeStream(stream, null, null); }

        public static Bitmap DecodeStream(Stream stream, Rect padding, Options options)
        {
            if (stream == null) return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var bytes = ms.ToArray();
            return DecodeByteArray(bytes, 0, bytes.Length, options);
        }

        public static Bitmap DecodeFile(string path) { return File.Exists(path) ? DecodeByteArray(File.ReadAllBytes(path), 0, (int)new FileInfo(path).Length) : null; }

        public static Bitmap DecodeResource(Resources res, int id) { return DecodeResource(res, id, null); }

        public static Bitmap DecodeResource(Resources res, int id, Options options)
        {
            if (options != null) { options.OutWidth = 1; options.OutHeight = 1; if (options.InJustDecodeBounds) return null; }
            return Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
        }

        static bool Size(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return true;
            }
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte marker = b[i + 1];
                    int len = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8]; return true; }
                    i += 2 + len;
                }
                w = h = 1;
                return true;
            }
            if (b.Length > 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') { w = b[6] | b[7] << 8; h = b[8] | b[9] << 8; return true; }
            return false;
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        public string Name { get; private set; }
        public TypefaceStyle Style { get; private set; }

        public static readonly Typeface Default = new Typeface { Name = "default" };
        public static readonly Typeface DefaultBold = new Typeface { Name = "default", Style = TypefaceStyle.Bold };
        public static readonly Typeface SansSerif = new Typeface { Name = "sans-serif" };
        public static readonly Typeface Serif = new Typeface { Name = "serif" };
        public static readonly Typeface Monospace = new Typeface { Name = "monospace" };

        // A font from the app's assets: the file must be there.
        public static Typeface CreateFromAsset(AssetManager assets, string path)
        {
            using (assets.Open(path)) { }
            return new Typeface { Name = path };
        }

        public static Typeface Create(Typeface family, TypefaceStyle style) { return new Typeface { Name = family?.Name, Style = style }; }
        public static Typeface Create(string family, TypefaceStyle style) { return new Typeface { Name = family, Style = style }; }
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16, FakeBoldText = 32 }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Cap { Butt, Round, Square }
        public enum Align { Left, Center, Right }

        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public PaintFlags Flags { get; set; }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public int Alpha { get; set; } = 255;
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; }
        public Typeface Typeface { get; set; }
        public bool FilterBitmap { get; set; }
        public bool Dither { get; set; }
        public void SetStyle(Style style) { }
        public void SetTypeface(Typeface typeface) { Typeface = typeface; }
        public void SetStrokeCap(Cap cap) { }
        public void SetTextAlign(Align align) { }
        public Shader SetShader(Shader shader) { return shader; }
        public ColorFilter SetColorFilter(ColorFilter filter) { return filter; }
        public Xfermode SetXfermode(Xfermode mode) { return mode; }
        public void SetARGB(int a, int r, int g, int b) { Color = new Color(a, r, g, b); }
        public float MeasureText(string text) { return (text ?? "").Length * TextSize * 0.5f; }
        public void GetTextBounds(string text, int start, int end, Rect bounds) { bounds.Set(0, 0, (int)MeasureText(text.Substring(start, end - start)), (int)TextSize); }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public int Width => Bitmap?.Width ?? 0;
        public int Height => Bitmap?.Height ?? 0;
        public void DrawColor(Color color) { }
        public void DrawColor(Color color, PorterDuff.Mode mode) { }
        public void DrawARGB(int a, int r, int g, int b) { }
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawRect(Rect rect, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawRect(float l, float t, float r, float b, Paint paint) { }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public void DrawLine(float x1, float y1, float x2, float y2, Paint paint) { }
        public void DrawText(string text, float x, float y, Paint paint) { }
        public void DrawArc(RectF oval, float start, float sweep, bool useCenter, Paint paint) { }
        public void DrawOval(RectF oval, Paint paint) { }
        public int Save() { return 1; }
        public void Restore() { }
        public void Rotate(float degrees) { }
        public void Rotate(float degrees, float px, float py) { }
        public void Translate(float dx, float dy) { }
        public void Scale(float sx, float sy) { }
        public bool ClipPath(Path path) { return true; }
        public bool ClipRect(Rect rect) { return true; }
    }

    public class Path : Java.Lang.Object
    {
        public enum Direction { Cw, Ccw }
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
        public void Reset() { }
        public void AddCircle(float x, float y, float radius, Direction dir) { }
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }
        public void AddRoundRect(RectF rect, float[] radii, Direction dir) { }
        public void QuadTo(float x1, float y1, float x2, float y2) { }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() { return Right - Left; }
        public int Height() { return Bottom - Top; }
        public int CenterX() { return (Left + Right) / 2; }
        public int CenterY() { return (Top + Bottom) / 2; }
        public bool Contains(int x, int y) { return x >= Left && x < Right && y >= Top && y < Bottom; }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;
        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public float Width() { return Right - Left; }
        public float Height() { return Bottom - Top; }
        public float CenterX() { return (Left + Right) / 2; }
        public float CenterY() { return (Top + Bottom) / 2; }
    }

    public class Point : Java.Lang.Object
    {
        public int X, Y;
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
    }

    public class PointF : Java.Lang.Object
    {
        public float X, Y;
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
    }

    public class Matrix : Java.Lang.Object
    {
        public void PostRotate(float degrees) { }
        public void PostRotate(float degrees, float px, float py) { }
        public void PostScale(float sx, float sy) { }
        public void PostScale(float sx, float sy, float px, float py) { }
        public void SetTranslate(float dx, float dy) { }
        public void SetScale(float sx, float sy) { }
        public void PostTranslate(float dx, float dy) { }
        public void SetRotate(float degrees) { }
        public void Reset() { }
    }

    public class Outline : Java.Lang.Object
    {
        public void SetRoundRect(int l, int t, int r, int b, float radius) { }
        public void SetOval(int l, int t, int r, int b) { }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode { Clamp, Repeat, Mirror }
    }

    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode x, TileMode y) { }
        public void SetLocalMatrix(Matrix matrix) { }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int color0, int color1, TileMode tile) { }
    }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class ColorMatrix : Java.Lang.Object
    {
        public void SetSaturation(float sat) { }
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix) { }
    }

    public class Xfermode : Java.Lang.Object { }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Darken, Lighten, Multiply, Screen, Add, Overlay }
    }
}
