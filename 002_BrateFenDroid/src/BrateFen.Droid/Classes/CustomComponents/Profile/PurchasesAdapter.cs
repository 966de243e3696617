/*
 * A list adapter that renders each Purchase as a row with a type label, a date and a short
 * description, all in the seaBlue colour. GetView reuses the recycled row when one is given, looks
 * up its three text views into fields, styles them, and then calls SetTypeLabel. SetTypeLabel
 * chooses the label and date source from the product type and writes into those same fields.
 * Because of this the two calls must stay in that order.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    public class PurchasesAdapter : BaseAdapter<Purchase>
    {

        /// <summary>
        /// These fields hold only the views of the row most recently bound in GetView. A
        /// SetTypeLabel call from outside writes into that row.
        /// </summary>
        TextView type;
        TextView date;
        TextView description;

        private readonly Activity context;
        /// <summary>
        /// Count and the indexer read this list directly, so they always reflect its current
        /// contents.
        /// </summary>
        private readonly List<Purchase> list;

        public PurchasesAdapter(Activity _context, List<Purchase> _list)
        {
            context = _context;
            list = _list;
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override long GetItemId(int position)
        {
            // The ID is just the position, so it does not follow an item if the list is reordered.
            return position;
        }

        public override Purchase this[int index]
        {
            get { return list[index]; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {

            Android.Views.View mainView = convertView;

            Purchase item = this[position];

            // Inflation happens only when there is no recycled row to reuse.
            if (mainView == null)
            {
                mainView = context.LayoutInflater.Inflate(Resource.Layout.purchases_item, parent, false);
            }

            type = mainView.FindViewById<TextView>(Resource.Id.purchase_item_type);
            date = mainView.FindViewById<TextView>(Resource.Id.purchase_item_date);
            description = mainView.FindViewById<TextView>(Resource.Id.purchase_item_description);

            type.Typeface = FontCache.Instance.HelveticaBoldCn;
            date.Typeface = FontCache.Instance.HelveticaMdCn;
            description.Typeface = FontCache.Instance.HelveticaMdCn;

            Android.Graphics.Color c = new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(parent.Context, Resource.Color.seaBlue));
            type.SetTextColor(c);
            date.SetTextColor(c);
            description.SetTextColor(c);

            // When the product type matches none of the known codes, type and date are not
            // written, so a recycled row keeps the text it had before.
            SetTypeLabel(item.ProductType, item);


            description.Text = item.ShortDescription;
            return mainView;
        }

        /**
         * Verifico la tipologia di acquisto:
         * Parking, Fast track, Vip lounge, luggage wrapping
         */
        public void SetTypeLabel(string str, Purchase item)
        {

            // Codes are compared ordinally and case-insensitively, so "park" and "PARK" both
            // match. The four service types read OrderDate in the yyyy-MM-dd form and show it as
            // dd/MM/yyyy.
            if (str.Equals("PARK", System.StringComparison.OrdinalIgnoreCase))
            {
                type.Text = AppResources.Strings.PARKING;
                date.Text = SharedUtils.ApplyFormatter(item.OrderDate, "yyyy-MM-dd", "dd/MM/yyyy");
            }
            else if (str.Equals("FT", System.StringComparison.OrdinalIgnoreCase))
            {
                type.Text = AppResources.Strings.FAST_TRACK;
                date.Text = SharedUtils.ApplyFormatter(item.OrderDate, "yyyy-MM-dd", "dd/MM/yyyy");
            }
            else if (str.Equals("VL", System.StringComparison.OrdinalIgnoreCase))
            {
                type.Text = AppResources.Strings.VIP_LOUNGE;
                date.Text = SharedUtils.ApplyFormatter(item.OrderDate, "yyyy-MM-dd", "dd/MM/yyyy");
            }
            else if (str.Equals("SB", System.StringComparison.OrdinalIgnoreCase))
            {
                type.Text = AppResources.Strings.LUGGAGE_WRAPPING;
                date.Text = SharedUtils.ApplyFormatter(item.OrderDate, "yyyy-MM-dd", "dd/MM/yyyy");
            }
            else if (str.Equals("COUPON", System.StringComparison.OrdinalIgnoreCase))
            {
                // COUPON and VOUCHER show the code itself, in the casing received, as the label.
                // Their date comes from CheckoutDate in dd/MM/yyyy HH:mm form, and the time part
                // is dropped from the display.
                type.Text = str;
                date.Text = SharedUtils.ApplyFormatter(item.CheckoutDate, "dd/MM/yyyy HH:mm", "dd/MM/yyyy");
            }
            else if (str.Equals("VOUCHER", System.StringComparison.OrdinalIgnoreCase))
            {
                type.Text = str;
                date.Text = SharedUtils.ApplyFormatter(item.CheckoutDate, "dd/MM/yyyy HH:mm", "dd/MM/yyyy");
            }
            else if (str.Equals("MC", System.StringComparison.OrdinalIgnoreCase))
            {
                // MC has its own label but uses the same OrderDate format as the service types.
                type.Text = AppResources.Strings.MILANO_CARD;
                date.Text = SharedUtils.ApplyFormatter(item.OrderDate, "yyyy-MM-dd", "dd/MM/yyyy");
            }
        }
    }
}
