/*
 * Shows each taxi in two columns, the name taking the spare width and the phone at its own width;
 * an empty phone collapses its column.
 */
using System;
using System.Collections.Generic;
using Android.App;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.Adapters
{
    // The airport's radio taxis: name and phone number.
    public class TaxiAdapter : RowsAdapter<Taxis>
    {
        public TaxiAdapter(Activity context, List<Taxis> items) : base(context, items, 2)
        {
        }

        protected override string[] Texts(Taxis item)
        {
            return new[] { item.Name, item.Phone };
        }
    }
}
