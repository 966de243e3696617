// Stand-in for Mono.Android's Android.Text: text-change event args, editable and spanned text, HTML to plain text.
using System;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }

    public interface IEditable : ISpanned
    {
    }

    public class Editable : Java.Lang.String, IEditable
    {
        public Editable(string text) : base(text) { }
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
    }

    // HTML reduced to its text: tags dropped, <br> and </p> to line breaks, entities decoded.
    public static class Html
    {
        public static ISpanned FromHtml(string source) { return new SpannableString(ToText(source)); }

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
        public enum TruncateAt { Start, Middle, End }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

// Android.Text.Util: the app imports this namespace but takes nothing from it.
namespace Android.Text.Util
{
    internal static class NamespaceAnchor
    {
    }
}

// Android.Text.Style: the app imports this namespace but takes nothing from it.
namespace Android.Text.Style
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        public static bool Is24HourFormat(Android.Content.Context context) { return true; }
    }
}
