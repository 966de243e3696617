/*
 * Builds the rows of simple text lists in code. Subclasses of RowsAdapter<T> give a column count
 * and, through Texts, one string per column, and GetView hands both to RowViews.Bind, which reuses
 * or builds the row and fills it. A null list becomes an empty one, so such an adapter shows
 * nothing instead of failing.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid.Classes.Adapters
{
    // The rows of the app's plain lists: a line of texts, the first one wide.
    internal static class RowViews
    {
        const string ROW_PADDING = "12dp";
        const string TEXT_COLOR = "#3d3d3d";

        internal static LinearLayout CreateRow(Context context, int columns)
        {
            var row = new LinearLayout(context);
            row.Orientation = Orientation.Horizontal;
            row.SetGravity(GravityFlags.CenterVertical);
            int padding = DimensionConverter.stringToDimensionPixelSize(ROW_PADDING, context.Resources.DisplayMetrics);
            row.SetPadding(padding, padding, padding, padding);
            for (int i = 0; i < columns; i++)
            {
                var text = new TextView(context);
                text.SetTextColor(Color.ParseColor(TEXT_COLOR));
                text.TextSize = i == 0 ? 15f : 13f;
                text.Typeface = i == 0 ? FontCache.Instance.HelveticaBold : FontCache.Instance.HelveticaLight;
                text.SetPadding(0, 0, padding, 0);
                // A zero width with weight 1 makes the first column take all the width the others
                // leave, so the wrapping columns sit together at the right end.
                text.LayoutParameters = i == 0
                    ? new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f)
                    : new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                row.AddView(text);
            }
            return row;
        }

        internal static LinearLayout Bind(View convertView, Context context, int columns, params string[] texts)
        {
            var row = convertView as LinearLayout;
            // A recycled row is used only if it is a LinearLayout with the same number of
            // children, so a row with another column count is rebuilt; the cast below relies on
            // those children having come from CreateRow.
            if (row == null || row.ChildCount != columns)
                row = CreateRow(context, columns);
            for (int i = 0; i < columns; i++)
            {
                var text = (TextView)row.GetChildAt(i);
                text.Text = i < texts.Length ? texts[i] : "";
                // Empty texts after the first collapse, so their right padding takes no room; a
                // parking with no places, for example, gives an empty third text and that column
                // disappears. The first column always stays, and setting Visible again undoes a
                // hide left on a recycled row.
                text.Visibility = String.IsNullOrEmpty(text.Text) && i > 0 ? ViewStates.Gone : ViewStates.Visible;
            }
            return row;
        }
    }

    // A plain list: each item a row of texts.
    public abstract class RowsAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly List<T> items;
        readonly int columns;

        protected RowsAdapter(Context context, List<T> items, int columns)
        {
            this.context = context;
            this.items = items ?? new List<T>();
            this.columns = columns;
        }

        public override T this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return RowViews.Bind(convertView, context, columns, Texts(items[position]));
        }

        protected abstract string[] Texts(T item);
    }
}
