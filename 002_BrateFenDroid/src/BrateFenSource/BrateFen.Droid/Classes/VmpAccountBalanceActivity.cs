/*
 * Shows the logged-in user's credit movements in a list, starting from a response that an earlier
 * screen placed in IntentArgs. The user can narrow the list to a date range or reset it to all
 * movements. The From and To fields are text views that open date pickers, and the chosen dates
 * are written into them as text. Search parses that text back into DateTime values before
 * requesting movements in that range. Search and Reset each fetch from ControlVMP, replace the
 * list's adapter with a new one, and show a not-found label when the response reports zero
 * elements.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Views.Animations;
using Android.Widget;
using Android.OS;
using BrateFen.Services.MyVMPService;
using BrateFen.Utils;
using BrateFen.Droid.Classes;
using BrateFen.Models;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid{
	[Activity(Label = "VmpAccountBalanceActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustNothing)]
	public class VmpAccountBalanceActivity : BaseActivity
	{
		ListView listMovements;
		System.Collections.Generic.List<VMPCreditMovement> list;
		/// <summary>
		/// From and to hold either a caption or a picked date as text, and that text is the only
		/// place the chosen range is kept.
		/// </summary>
		TextView from;
		TextView to;
		TextView notfound;

		protected override void OnCreate(Bundle savedInstanceState){
			base.OnCreate (savedInstanceState);

			TrackPage (AnalyticsCodes.VMP_ACTIVITY.ToString());

			// Without a stored response, no layout is set and no field or handler is assigned, so
			// the screen stays empty.
			if (IntentArgs.Instance.VMPCreditMovementsResponse != null) {

				SetView(Resource.Layout.vmp_account_balance_activity_layout, showTopBarWithBack: false, showTopBarWithAirports: true, showTopBarWithSettings: false, showQuickMenu: false, hideTopBarUser: false, showHomeButton: false);
				list = IntentArgs.Instance.VMPCreditMovementsResponse.VMPCreditMovements.Movements;

				TextView tv_account_balance_label = FindViewById<TextView>(Resource.Id.tv_account_balance_label);
				tv_account_balance_label.Typeface = FontCache.Instance.HelveticaBold;
				tv_account_balance_label.Text = AppResources.Strings.VMP_CREDIT_REPORT_TITLE_LABEL;


				TextView tv_account_balance_description = FindViewById<TextView>(Resource.Id.tv_account_balance_description);
				tv_account_balance_description.Typeface = FontCache.Instance.HelveticaMdCn;
				tv_account_balance_description.Text = AppResources.Strings.VMP_CREDIT_REPORT_DESCRIPTION_LABEL;

				Button btn_search_account_balance = FindViewById<Button> (Resource.Id.btn_search_account_balance);
				btn_search_account_balance.Typeface = FontCache.Instance.HelveticaBold;
				btn_search_account_balance.Text = AppResources.Strings.SEARCH_LABEL;
				btn_search_account_balance.Click += Search_Click;

			
				Button btn_acc_balance_reset = FindViewById<Button> (Resource.Id.btn_acc_balance_reset);
				btn_acc_balance_reset.Typeface = FontCache.Instance.HelveticaBold;
				btn_acc_balance_reset.Text = AppResources.Strings.RESET;
				btn_acc_balance_reset.Click += Reset_Click;

				TextView fromTV = FindViewById<TextView> (Resource.Id.tv_spinner_account_balance_from1);
				from = fromTV;
				fromTV.Typeface = FontCache.Instance.HelveticaMdCn;
				fromTV.Text = AppResources.Strings.FROM;
				fromTV.Click += From_Click;

				TextView toTV = FindViewById<TextView> (Resource.Id.tv_spinner_account_balance_to1);
				to = toTV;
				toTV.Typeface = FontCache.Instance.HelveticaMdCn;
				toTV.Text = AppResources.Strings.TO;
				toTV.Click += To_Click;

				listMovements = FindViewById<ListView> (Resource.Id.list_account_balance);

				notfound = FindViewById<TextView> (Resource.Id.tv_vmp_account_balance_notfound1);
				notfound.Typeface = FontCache.Instance.HelveticaMdCn;
				notfound.Text = AppResources.Strings.VMP_MOVEMENTS_NOT_FOUND;
				notfound.Visibility = Android.Views.ViewStates.Gone;
				// The not-found label follows the response's Elements count, not the length of the
				// movements list.
				if (IntentArgs.Instance.VMPCreditMovementsResponse.VMPCreditMovements.Elements == 0)
				{
					notfound.Visibility = Android.Views.ViewStates.Visible;
				}
				else
				{
					notfound.Visibility = Android.Views.ViewStates.Gone;
				}

				listMovements.Adapter = new AccountBalanceListAdapter (this, list, LoggedUser );
			}
		}



		async void Search_Click (object sender, EventArgs args)
		{
			try {
				
				// Parse throws when either field holds text that is not a date, and the catch
				// turns that into the pick-two-dates warning instead of a search.
				DateTime todate = DateTime.Parse (to.Text);
				DateTime fromdate = DateTime.Parse (from.Text);

				// This call is not awaited: LoadCreditMovementsByRange is async void, so this
				// handler returns as soon as the request has started.
				LoadCreditMovementsByRange (fromdate, todate);

			} catch (Exception) {
				ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, AppResources.Strings.WARNING_YOU_SHOULD_PICK_TWO_DATES,async (r) =>
				{
				});
			} 

		}

		async void Reset_Click (object sender, EventArgs args)
		{
			showLoading();
			// Both fields go back to their captions because the list reloaded below covers all
			// movements, not a range.
			from.Text = AppResources.Strings.FROM;
			to.Text = AppResources.Strings.TO;
			var result = await ControlVMP.SharedInstance.RetrieveVMPCreditMovementsAll (LoggedUser);

			hideLoading();
			if (result.Error)  {
				ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.ERR_GENERIC, result.MessageError,async (r) =>
				{
				});
				return;
			} else {
				listMovements.Adapter = new AccountBalanceListAdapter (this, result.Value.VMPCreditMovements.Movements, LoggedUser );
				if (result.Value.VMPCreditMovements.Elements == 0)
				{
					notfound.Visibility = Android.Views.ViewStates.Visible;
				}
				else
				{
					notfound.Visibility = Android.Views.ViewStates.Gone;
				}
			}
		}


		void From_Click (object sender, EventArgs args)
		{
			DatePickerFragment frag = new DatePickerFragment (true);
			frag.DateSelected += this.onFromDateSelected;
			frag.Show (FragmentManager, "datePicker");
		}

		async void onFromDateSelected (object sender, DatePickerArgs args)
		{
			DateTime dataFrom = args.Date;
            // The date is written as day, full month name and four-digit year, a form that
            // DateTime.Parse reads back under the same culture in Search and in the range checks.
            from.Text = args.Date.ToString("dd MMMMM yyyy");
			Console.WriteLine (from.Text);
			try {
				DateTime todate = DateTime.Parse (to.Text);
				// If the new From date is later than To, the alert's callback resets From to its
				// caption; when To holds no date yet, Parse throws and the check is skipped.
				if (dataFrom.CompareTo (todate) > 0)
				{
					ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, AppResources.Strings.ERROR_RANGE_DATES_FROM_GREATER_THAN_TO, (r) =>
					{
						from.Text = AppResources.Strings.FROM;
					});
				}

			} catch (Exception) {
				Console.WriteLine ("debug parse error");
			}
		}


		void To_Click (object sender, EventArgs args)
		{
			DatePickerFragment frag = new DatePickerFragment (true);
			frag.DateSelected += this.onToDateSelected;
			frag.Show (FragmentManager, "datePicker");
		}

		async void onToDateSelected (object sender, DatePickerArgs args)
		{
			DateTime dataTo = args.Date;
            to.Text = args.Date.ToString("dd MMMMM yyyy");
			Console.WriteLine (from.Text);
			try {
				DateTime from_date = DateTime.Parse (from.Text);
				// This mirrors the From check: a To date earlier than From is rejected and To is
				// reset, and equal dates pass both checks.
				if (dataTo.CompareTo (from_date) == -1)
				{
					ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, AppResources.Strings.ERROR_RANGE_DATES_FROM_GREATER_THAN_TO, (r) =>
					{
						to.Text = AppResources.Strings.TO;
					});
				}

			} catch (Exception) {
				Console.WriteLine ("debug parse error");
			}
		}

		/// <summary>
		/// Fetches movements between the two days for the logged-in user. On error it shows the
		/// service's message and keeps the current list; otherwise it swaps in a new adapter and
		/// updates the not-found label.
		/// </summary>
		async void LoadCreditMovementsByRange (DateTime dayFrom, DateTime dayTo)
		{
			showLoading ();
			Response<VMPCreditMovementsResponse> res = await ControlVMP.SharedInstance.RetrieveVMPCreditMovementsByRange (this.LoggedUser, dayFrom, dayTo);
			hideLoading ();
			if (res.Error)
			{
				ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.ERR_GENERIC, res.MessageError, (r) =>
				{
				});
				return;
			} else {
				VMPCreditMovementsResponse model = res.Value;
				listMovements.Adapter = new AccountBalanceListAdapter (this, model.VMPCreditMovements.Movements, LoggedUser);
				if (model.VMPCreditMovements.Elements == 0)
				{
					notfound.Visibility = Android.Views.ViewStates.Visible;
				}
				else
				{
					notfound.Visibility = Android.Views.ViewStates.Gone;
				}
			}
		}
	}
}
