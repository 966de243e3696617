// Stand-in for Mono.Android's Android.Text: text watchers and their event args, editable text, HTML to plain text, input types.
using System;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public interface ISpanned : Java.Lang.ICharSequence { }

    public interface IEditable : ISpanned
    {
        void Clear();
        IEditable Append(string text);
    }

    public class Editable : Java.Lang.String, IEditable
    {
        public Editable(string text) : base(text) { }
        public void Clear() { }
        public IEditable Append(string text) { return new Editable(ToString() + text); }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public System.Collections.Generic.IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public class SpannableString : Java.Lang.String, ISpanned
    {
        public SpannableString(string text) : base(text) { }
        public SpannableString(Java.Lang.ICharSequence text) : base(text?.ToString()) { }
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
    }

    public class SpannableStringBuilder : Java.Lang.String, IEditable
    {
        string text;
        public SpannableStringBuilder() : base("") { text = ""; }
        public SpannableStringBuilder(string text) : base(text) { this.text = text; }
        public void Clear() { text = ""; }
        public IEditable Append(string more) { text += more; return this; }
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
        public override string ToString() { return text; }
    }

    [Flags]
    public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17, ExclusiveInclusive = 34, InclusiveInclusive = 18 }

    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextVariationEmailAddress = 32,
        TextFlagNoSuggestions = 524288, TextFlagCapWords = 8192, TextFlagMultiLine = 131072, NumberFlagDecimal = 8192
    }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    // HTML reduced to its text: tags dropped, <br> and </p> to line breaks, entities decoded.
    public static class Html
    {
        public static ISpanned FromHtml(string source) { return new SpannableString(ToText(source)); }
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) { return FromHtml(source); }

        static string ToText(string html)
        {
            if (html == null) return "";
            var text = Regex.Replace(html, @"<\s*br\s*/?>|</\s*(p|li|div|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }
    }

    public static class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee }
        public static bool IsEmpty(string s) { return string.IsNullOrEmpty(s); }
        public static bool IsEmpty(Java.Lang.ICharSequence s) { return s == null || s.ToString().Length == 0; }
        public static string Join(string delimiter, System.Collections.Generic.IEnumerable<string> items) { return string.Join(delimiter, items); }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }
    public interface ITransformationMethod { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }

    public static class Linkify
    {
        public static bool AddLinks(Android.Widget.TextView text, MatchOptions mask) { return true; }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object { public ForegroundColorSpan(Android.Graphics.Color color) { } }
    public class StyleSpan : Java.Lang.Object { public StyleSpan(Android.Graphics.TypefaceStyle style) { } }
    public class UnderlineSpan : Java.Lang.Object { }
    public class RelativeSizeSpan : Java.Lang.Object { public RelativeSizeSpan(float proportion) { } }
    public class AbsoluteSizeSpan : Java.Lang.Object { public AbsoluteSizeSpan(int size, bool dip) { } }
    public abstract class ClickableSpan : Java.Lang.Object { public abstract void OnClick(Android.Views.View widget); }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        public static bool Is24HourFormat(Android.Content.Context context) { return true; }
    }
}
