using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The airport's radio taxis: name and phone number.
    public class TaxiAdapter : BaseAdapter<Taxis>
    {
        readonly Activity context;
        readonly List<Taxis> items;

        public TaxiAdapter(Activity context, List<Taxis> items)
        {
            this.context = context;
            this.items = items ?? new List<Taxis>();
        }

        public override Taxis this[int position]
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
            var taxi = items[position];
            return RowViews.Bind(convertView, context, 2, taxi.Name, taxi.Phone);
        }
    }
}
