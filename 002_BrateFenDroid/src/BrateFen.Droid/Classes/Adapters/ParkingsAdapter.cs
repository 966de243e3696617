using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The airport's car parks: name, covered or not, places, distance from the terminal.
    public class ParkingsAdapter : BaseAdapter<Parking>
    {
        readonly Activity context;
        readonly List<Parking> items;

        public ParkingsAdapter(Activity context, Parkings parkings)
        {
            this.context = context;
            items = parkings != null && parkings.ParkingList != null ? parkings.ParkingList : new List<Parking>();
        }

        public override Parking this[int position]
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
            var parking = items[position];
            return RowViews.Bind(convertView, context, 4, parking.Name, parking.Covered,
                                 parking.Places > 0 ? parking.Places.ToString() : "", parking.Distance);
        }
    }
}
