/*
 * Binds a list of train connections to list rows, filling each row's departure, arrival and
 * duration text views with one connection's StartTime, EndTime and Duration. The list can be
 * replaced through setNewValue, which redraws the attached list view. Rows handed back for reuse
 * are refilled rather than inflated again.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class MXPExpressAdapter : BaseAdapter<Connection>
    {
        /// <summary>
        /// Reassigned on every GetView call to the views of the row being filled, so they only ever
        /// hold the last row drawn.
        /// </summary>
        TextView depTime;
        TextView arrTime;
        TextView duration;

        Android.App.Activity context;
        List<Connection> list;

        public MXPExpressAdapter(Android.App.Activity _context, List<Connection> _list)
        {
            context = _context;
            list = _list;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Connection this[int index]
        {
            get
            {
                return list[index];
            }
        }

        /// <summary>
        /// Swaps in the given list and notifies the attached list view. The caller may pass the
        /// same list instance after appending to it, and the redraw still picks up the new count.
        /// </summary>
        public void setNewValue(List<Connection> newValue)
        {
            list = newValue;
            this.NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            var data = this[position];

            // A null convertView means no recycled row is available. Otherwise the passed row is
            // reused, and its font, colour and texts are all overwritten below.
            if (row == null)
            {
                row = context.LayoutInflater.Inflate(Resource.Layout.list_item_mxpexpress, parent, false);
            }

            depTime = row.FindViewById<TextView>(Resource.Id.departure);
            arrTime = row.FindViewById<TextView>(Resource.Id.arrival);
            duration = row.FindViewById<TextView>(Resource.Id.duration);

            depTime.Typeface = FontCache.Instance.HelveticaMdCn;
            arrTime.Typeface = FontCache.Instance.HelveticaMdCn;
            duration.Typeface = FontCache.Instance.HelveticaMdCn;

            depTime.SetTextColor(Android.Graphics.Color.Black);
            arrTime.SetTextColor(Android.Graphics.Color.Black);
            duration.SetTextColor(Android.Graphics.Color.Black);

            depTime.Text = data.StartTime;
            arrTime.Text = data.EndTime;
            duration.Text = data.Duration;

            return row;
        }

    }
}
