/*
 * Wraps a string ArrayAdapter so a spinner shows a hint row at position 0 until the user picks
 * something. Every later position is shifted down by EXTRA to reach the wrapped adapter; position
 * 0 yields the hint view, a null item and a blank, disabled drop-down row. Data-set observers go
 * straight to the wrapped adapter, so its change notifications refresh the spinner.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;

namespace BrateFen.Droid.Classes.Utils
{
    // A spinner's adapter whose first row is a hint ("choose…") shown while nothing is chosen, not offered in the drop-down;
    // the wrapped adapter's items follow, one position on (position 1 is its item 0).
    public class NothingSelectedSpinnerAdapter : BaseAdapter, ISpinnerAdapter
    {
        const int EXTRA = 1;

        readonly ArrayAdapter<string> adapter;
        readonly Context context;
        readonly int nothingSelectedLayout;
        readonly View nothingSelectedView;

        public NothingSelectedSpinnerAdapter(ArrayAdapter<string> adapter, int nothingSelectedLayout, Context context, View nothingSelectedView)
        {
            this.adapter = adapter;
            this.nothingSelectedLayout = nothingSelectedLayout;
            this.context = context;
            this.nothingSelectedView = nothingSelectedView;
        }

        public override int Count
        {
            get
            {
                int count = adapter.Count;
                // An empty wrapped adapter gives 0 rows, with no hint row; three items give 4.
                return count == 0 ? 0 : count + EXTRA;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position == 0 ? null : adapter.GetItem(position - EXTRA);
        }

        public override long GetItemId(int position)
        {
            // Position 0 gets id 0 - 1 = -1; position 2 gets the wrapped adapter's id for its item
            // 1.
            return position >= EXTRA ? adapter.GetItemId(position - EXTRA) : position - EXTRA;
        }

        public override bool HasStableIds
        {
            get { return adapter.HasStableIds; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
                return nothingSelectedView ?? LayoutInflater.From(context).Inflate(nothingSelectedLayout, parent, false);
            return adapter.GetView(position - EXTRA, null, parent);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
                return new View(context);
            return adapter.GetDropDownView(position - EXTRA, null, parent);
        }

        public override bool IsEnabled(int position)
        {
            // Because AreAllItemsEnabled returns false, the list checks each row here, so the hint
            // row cannot be picked.
            return position != 0;
        }

        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override void RegisterDataSetObserver(DataSetObserver observer)
        {
            adapter.RegisterDataSetObserver(observer);
        }

        public override void UnregisterDataSetObserver(DataSetObserver observer)
        {
            adapter.UnregisterDataSetObserver(observer);
        }
    }
}
