/*
 * Binds a list of credit movements to ListView rows, one movement per row. The activity passes the
 * list in through the constructor. Android then calls Count, the indexer and GetView as rows
 * scroll into view. Each row shows four fixed captions beside the movement's name, total, date and
 * points.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;

using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrateFen.Services.MyVMPService;
using BrateFen.Droid.Classes;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid
{
	public class AccountBalanceListAdapter : BaseAdapter<VMPCreditMovement>
	{

		readonly BaseActivity context;
		List<VMPCreditMovement> list;
		User currentUser;
		/// <summary>
		/// Keeps a reference to the caller's list, so Count and the indexer read that same list;
		/// the activity builds a new adapter each time it loads fresh movements.
		/// </summary>
		public AccountBalanceListAdapter ( BaseActivity _context, List<VMPCreditMovement> _list, User currentUserParam )
		{
			context = _context;
			list = _list;
			currentUser = currentUserParam;
		}

		public override int Count => list.Count;

		/// <summary>
		/// The row id is just the position, so ids stay stable only while the list is unchanged.
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		public override VMPCreditMovement this [int position] => list[position];

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// A recycled row offered by the ListView is reused as is, and a new one is inflated
			// only when none is offered. Every field below is rewritten, so no text from the row's
			// previous movement remains.
			var row = convertView;
			if (row == null) {
				row = context.LayoutInflater.Inflate (Resource.Layout.vmp_account_balance_row_layout, parent, false);
			}

			VMPCreditMovement item = null;
			item = this [position];

			TextView tv_name_label = row.FindViewById<TextView> (Resource.Id.tv_name_account_balance1);
			TextView tv_total_label = row.FindViewById<TextView> (Resource.Id.tv_miles_account_balance2);
			TextView tv_points_label = row.FindViewById<TextView> (Resource.Id.point_label);
			TextView tv_date_label = row.FindViewById<TextView> (Resource.Id.tv_date_account_balance3);

			tv_name_label.Text = AppResources.Strings.DESCRIPTION;
			tv_total_label.Text = AppResources.Strings.TOTAL;
			tv_points_label.Text = AppResources.Strings.POINTS;
			tv_date_label.Text = AppResources.Strings.DATE;

			TextView tv_name = row.FindViewById<TextView> (Resource.Id.value_name_account_balance1);
			TextView tv_total = row.FindViewById<TextView> (Resource.Id.value_miles_account_balance2);
			TextView tv_date = row.FindViewById<TextView> (Resource.Id.value_date_account_balance3);
			TextView tv_points = row.FindViewById<TextView> (Resource.Id.point_value);

			tv_name.Typeface = FontCache.Instance.HelveticaBold;
			tv_total.Typeface = FontCache.Instance.HelveticaBold;
			tv_date.Typeface = FontCache.Instance.HelveticaBold;
			tv_points.Typeface = FontCache.Instance.HelveticaBold;

			tv_name.Text = item.Name;
			tv_total.Text = item.Total.ToString() ?? "";
			tv_date.Text = item.Date;
			tv_points.Text = item.Points.ToString() ?? "";


			return row;
		}
	}
}
