/*
 * Two Android list adapters. DirectionAdapterTransport shows route steps from its own Step list:
 * Count and GetView both read that list, while the string storage of the ArrayAdapter base stays
 * empty. HintAdapterTransp wraps a string list and reports one item fewer, so the last string, the
 * hint, is left out.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace BrateFen.Droid
{
    /// <summary>
    /// Implements the adapter for the direction list.
    /// </summary>
    public class DirectionAdapterTransport : ArrayAdapter<string>
    {
        private int resId;
        private List<Step> items;
        Context context;

        /// <summary>
        /// The base constructor gets no objects, so the row count and row content depend entirely
        /// on the overrides below that read items.
        /// </summary>
        public DirectionAdapterTransport(Context context, int resId, List<Step> items)
            : base(context, resId)
        {
            this.context = context;
            this.items = items;
            this.resId = resId;
        }

        #region implemented abstract members of ArrayAdapter

        public override long GetItemId(int position)
        {
            return position;
        }

        #endregion

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }
        /// <summary>
        /// Reuses convertView when Android passes a recycled row; otherwise it inflates resId with
        /// no parent. Either way the view must be a RelativeLayout, or the cast throws.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            var item = items[position];


            var view = (RelativeLayout)convertView;

            if (view == null)
                view = (RelativeLayout)inflater.Inflate(resId, null);

            var clickable = view.FindViewById<TextView>(Resource.Id.descriptionDirection);

            // Without LinkMovementMethod, links in the HTML instructions would appear but would
            // not respond to taps.
            clickable.MovementMethod = LinkMovementMethod.Instance;
            
            clickable.TextFormatted = Android.Text.Html.FromHtml(item.html_instructions);

            var distanceModified = view.FindViewById<TextView>(Resource.Id.distanceDirection);

            distanceModified.Text = item.distance.text;


            // The first step stands out in bold 14 text; every later step uses light 12 text.
            // Setting both branches resets recycled rows.
            if (position == 0)
            {
                clickable.Typeface = FontCache.Instance.HelveticaBoldCn;
                clickable.TextSize = 14f;
            }
            else
            {
                clickable.Typeface = FontCache.Instance.HelveticaLight;
                clickable.TextSize = 12f;
            }
            distanceModified.Typeface = FontCache.Instance.HelveticaLight;
            distanceModified.TextSize = 12f;


            return view;
        }

    }
    public class HintAdapterTransp : ArrayAdapter<string>
    {
        public HintAdapterTransp(
                             Context theContext,
                             int resId,
                             List<string> objects)
                             : base(theContext, resId, objects)
        {}

        public override int Count
        {
            get
            {
                // With 4 strings this returns 3. With 0 strings it stays 0, not -1.
                int count = base.Count;
                //return the count - 1 to ignore the
                //last item, which is the hint
                return count > 0 ? count - 1 : count;
            }
        }
    }

}
