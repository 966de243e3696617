// Stand-in for Mono.Android's Android.Graphics: colours, bitmaps (their size and bytes), and plain holders for what draws (no drawing here).
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public int ToArgb() { return argb; }

        public static readonly Color Transparent = new Color(0);
        public static readonly Color Black = new Color(unchecked((int)0xFF000000));
        public static readonly Color White = new Color(unchecked((int)0xFFFFFFFF));
        public static readonly Color Gray = new Color(unchecked((int)0xFF888888));
        public static readonly Color DarkGray = new Color(unchecked((int)0xFF444444));
        public static readonly Color LightGray = new Color(unchecked((int)0xFFCCCCCC));
        public static readonly Color Red = new Color(unchecked((int)0xFFFF0000));
        public static readonly Color Blue = new Color(unchecked((int)0xFF0000FF));
        public static readonly Color CadetBlue = new Color(unchecked((int)0xFF5F9EA0));

        public static Color ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            // Only hex text is understood, and bad text throws FormatException; Android also
            // accepts colour names and throws IllegalArgumentException.
            return new Color(unchecked((int)Convert.ToUInt32(hex, 16)));
        }

        public static implicit operator int(Color c) { return c.argb; }

        public override string ToString() { return "#" + ((uint)argb).ToString("X8"); }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum Config { Argb8888 }
        public enum CompressFormat { Png }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] Bytes { get; private set; }
        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config) { return new Bitmap { Width = width, Height = height }; }
        /// <summary>
        /// The source pixels, the matrix and the filter are ignored, and the result has no bytes.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) { return CreateBitmap(width, height, Config.Argb8888); }
        /// <summary>
        /// The source's bytes are kept unchanged, so only the stated size is scaled.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap source, int width, int height, bool filter) { var b = CreateBitmap(width, height, Config.Argb8888); b.Bytes = source?.Bytes; return b; }
        internal static Bitmap FromBytes(byte[] bytes, int width, int height) { var b = CreateBitmap(width, height, Config.Argb8888); b.Bytes = bytes; return b; }

        /// <summary>
        /// Format and quality are ignored, and the kept bytes are written as they are, or nothing
        /// when there are none.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream) { var data = Bytes ?? new byte[0]; stream.Write(data, 0, data.Length); return true; }
        public void Recycle() { IsRecycled = true; }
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

        public static Bitmap DecodeResource(Resources res, int id) { return DecodeResource(res, id, null); }

        public static Bitmap DecodeResource(Resources res, int id, Options options)
        {
            // Every resource decodes to a 1 by 1 bitmap, whatever its image.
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

    public enum TypefaceStyle { Italic = 2 }

    public class Typeface : Java.Lang.Object
    {
        public string Name { get; private set; }

        // A font from the app's assets: the file must be there.
        public static Typeface CreateFromAsset(AssetManager assets, string path)
        {
            using (assets.Open(path)) { }
            return new Typeface { Name = path };
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public float TextSize { get; set; }
        public Shader SetShader(Shader shader) { return shader; }
        /// <summary>
        /// Width is half the text size per character, where Android measures with the font.
        /// </summary>
        public float MeasureText(string text) { return (text ?? "").Length * TextSize * 0.5f; }
        public void GetTextBounds(string text, int start, int end, Rect bounds) { bounds.Set(0, 0, (int)MeasureText(text.Substring(start, end - start)), (int)TextSize); }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawRect(Rect rect, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
    }

    public class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() { return Right - Left; }
    }

    public class Matrix : Java.Lang.Object
    {
        public void PostRotate(float degrees) { }
        public void PostScale(float sx, float sy, float px, float py) { }
        public void SetTranslate(float dx, float dy) { }
        public void PostTranslate(float dx, float dy) { }
        public void Reset() { }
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

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop }
    }
}
