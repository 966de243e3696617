/*
 * Shows promotions as cards built wholly in code. OnCreateViewHolder makes a fixed-width vertical
 * card with three white labels and wires its tap once, and OnBindViewHolder fills those labels
 * from the HomePromotion at each position. The list is the caller's own reference, read afresh by
 * ItemCount and at tap time, so a caller that changes it must notify the adapter. Taps go through
 * OnClick, which turns the card's current position into an ItemClick carrying that item's Url.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    /// <summary>
    /// Carries the tapped position and the Url read from the list at that position when the tap
    /// happens.
    /// </summary>
    public class PromoListAdapterClickEventArgs : EventArgs
    {
        public int Position { get; set; }
        public string Url { get; set; }
    }

    // The home's horizontal list of promotions: a card each (labels and discount); a tap hands its address on.
    public class PromoListAdapter : RecyclerView.Adapter
    {
        const string CARD_WIDTH = "220dp";
        const string CARD_MARGIN = "6dp";
        const string CARD_PADDING = "10dp";
        /// <summary>
        /// Eight hex digits, so the first pair is the alpha and the card is partly see-through over
        /// whatever lies behind the list.
        /// </summary>
        const string CARD_COLOR = "#CC003C7E";

        readonly Context context;
        readonly List<HomePromotion> items;

        public event EventHandler<PromoListAdapterClickEventArgs> ItemClick;

        public PromoListAdapter(Context context, List<HomePromotion> items)
        {
            this.context = context;
            this.items = items;
        }

        public override int ItemCount
        {
            get { return items.Count; }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var card = new LinearLayout(context);
            card.Orientation = Orientation.Vertical;
            card.SetBackgroundColor(Color.ParseColor(CARD_COLOR));
            card.SetPadding(px(CARD_PADDING), px(CARD_PADDING), px(CARD_PADDING), px(CARD_PADDING));
            var lp = new RecyclerView.LayoutParams(px(CARD_WIDTH), ViewGroup.LayoutParams.WrapContent);
            lp.SetMargins(px(CARD_MARGIN), 0, px(CARD_MARGIN), 0);
            card.LayoutParameters = lp;

            var holder = new PromoViewHolder(card, CreateLabel(16f, true), CreateLabel(13f, false), CreateLabel(18f, true));
            card.AddView(holder.LabelUp);
            card.AddView(holder.LabelDown);
            card.AddView(holder.Discount);
            // The handler is attached once per card and reads AdapterPosition at tap time, because
            // a recycled card shows other positions later and a position captured here would go
            // stale.
            card.Click += (sender, e) => OnClick(holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = (PromoViewHolder)viewHolder;
            var item = items[position];
            holder.LabelUp.Text = item.LabelUp;
            holder.LabelDown.Text = item.LabelDown;
            holder.Discount.Text = item.DiscountLabel;
            // Visibility is set both ways because a recycled card may have hidden its discount for
            // an earlier item; an empty label collapses, so the card gets shorter.
            holder.Discount.Visibility = String.IsNullOrEmpty(item.DiscountLabel) ? ViewStates.Gone : ViewStates.Visible;
        }

        void OnClick(int position)
        {
            // AdapterPosition is -1 while the item is being removed or is not yet laid out, so
            // such taps are dropped instead of indexing the list.
            if (position < 0 || position >= items.Count)
                return;
            ItemClick?.Invoke(this, new PromoListAdapterClickEventArgs { Position = position, Url = items[position].Url });
        }

        TextView CreateLabel(float size, bool bold)
        {
            var label = new TextView(context);
            label.TextSize = size;
            label.SetTextColor(Color.White);
            label.Typeface = bold ? FontCache.Instance.HelveticaBold : FontCache.Instance.HelveticaLight;
            return label;
        }

        /// <summary>
        /// Turns a dimension string such as CARD_WIDTH into pixels at this screen's density.
        /// </summary>
        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, context.Resources.DisplayMetrics);
        }

        class PromoViewHolder : RecyclerView.ViewHolder
        {
            public TextView LabelUp { get; private set; }
            public TextView LabelDown { get; private set; }
            public TextView Discount { get; private set; }

            public PromoViewHolder(View itemView, TextView labelUp, TextView labelDown, TextView discount) : base(itemView)
            {
                LabelUp = labelUp;
                LabelDown = labelDown;
                Discount = discount;
            }
        }
    }
}
