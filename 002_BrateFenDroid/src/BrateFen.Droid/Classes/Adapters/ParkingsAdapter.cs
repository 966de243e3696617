using System;
using System.Collections.Generic;
using Android.App;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The airport's car parks: name, covered or not, places, distance from the terminal.
    public class ParkingsAdapter : RowsAdapter<Parking>
    {
        public ParkingsAdapter(Activity context, Parkings parkings) : base(context, parkings != null ? parkings.ParkingList : null, 4)
        {
        }

        protected override string[] Texts(Parking item)
        {
            return new[] { item.Name, item.Covered, item.Places > 0 ? item.Places.ToString() : "", item.Distance };
        }
    }
}
