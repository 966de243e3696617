using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace BrateFen.Droid.Classes.Adapters
{
    // The ways to reach the airport (transport codes), by their names.
    public class ServiceGenericAdapter : BaseAdapter<string>
    {
        readonly Activity context;
        readonly List<string> items;

        public ServiceGenericAdapter(Activity context, List<string> items)
        {
            this.context = context;
            this.items = items;
        }

        public override string this[int position]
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
            return RowViews.Bind(convertView, context, 1, Label(items[position]));
        }

        static string Label(string code)
        {
            switch (code)
            {
                case "TRANSPORT_CAR": return AppResources.Strings.TRANSPORTS_CAR_TITLE;
                case "TRANSPORT_TAXI": return AppResources.Strings.TRANSPORTS_TAXI_TITLE;
                case "TRANSPORT_MALPENSA_EXPRESS": return AppResources.Strings.TRANSPORTS_MXPE_TITLE;
                case "TRANSPORT_TRAIN": return AppResources.Strings.TRANSPORTS_TRAINS_TITLE;
                case "TRANSPORT_PULLMAN": return AppResources.Strings.TRANSPORT_PULLMAN_LABEL;
                case "TRANSPORT_BUS_METRO": return AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_LABEL;
                default: return code;
            }
        }
    }
}
