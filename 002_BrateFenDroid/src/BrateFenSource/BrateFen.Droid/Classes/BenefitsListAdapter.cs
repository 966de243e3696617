/*
 * Adapts a list of benefits to ListView rows, each with the benefit's name and a request button
 * that is active only when the user may request that benefit. Tapping an active button opens an
 * OK/Cancel confirmation, and OK runs requestBenefit, which calls the benefit request service and
 * reports the outcome. After a successful request, CreateBenefitListIntent fetches the benefits
 * again and stores them in the shared IntentArgs singleton. The hosting activity is then finished
 * and a VmpBenefitsList activity is started in its place.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Models.VMP;
using BrateFen.Services.MyVMPService;
using BrateFen.Droid.Classes;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    public class BenefitsListAdapter : BaseAdapter<VmpBenefit>
    {

        BaseActivity context;
        List<VmpBenefit> list;
        User currentUser;
        /// <summary>
        /// Remembers the click handler attached to each request button, so a recycled row can have
        /// its old handler removed before a new one is added.
        /// </summary>
        Dictionary<TextView, EventHandler> requestHandlers = new Dictionary<TextView, EventHandler>();
        public BenefitsListAdapter(BaseActivity _context, List<VmpBenefit> _list, User currentUserParam)
        {
            context = _context;
            list = _list;
            currentUser = currentUserParam;
        }

        public override int Count => list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override VmpBenefit this[int position] => list[position];

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
			View row = convertView;
			if (row == null)
			{
				row = context.LayoutInflater.Inflate(Resource.Layout.VmpPrizeRowLayout, parent, false);
			}

			VmpBenefit item = null;
			item = this[position];

			TextView tvName = row.FindViewById<TextView>(Resource.Id.rowVmpPrizeName);
			tvName.Typeface = FontCache.Instance.HelveticaBoldCn;
			tvName.Text = item.name;

			TextView tvRequestPrize = row.FindViewById<TextView>(Resource.Id.rowVmpRequestPrize);
			tvRequestPrize.Text = AppResources.Strings.VMP_REQUEST_PRIZE_LABEL.ToUpper();
			tvRequestPrize.Typeface = FontCache.Instance.HelveticaBoldCn;
			EventHandler oldHandler;
			// Rows are recycled, so without this removal a reused button would keep the handler of
			// the benefit it showed before, and one tap could fire requests for several items.
			if (requestHandlers.TryGetValue(tvRequestPrize, out oldHandler))
			{
				tvRequestPrize.Click -= oldHandler;
				requestHandlers.Remove(tvRequestPrize);
			}
			if (item.userCanRequestBenefit)
			{
				tvRequestPrize.SetTextColor(Color.Black);
				// The closure captures this row's position and item, so the confirmation text and
				// the later request refer to the benefit shown when the handler was attached.
				EventHandler handler = (sender, ea) =>
				{
					string msg = String.Format(AppResources.Strings.VMP_REQUEST_PRIZE_ALERT_MSG, item.name);

					new MyAlert().Alert2B(context, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_CANCEL, AppResources.Strings.VMP_REQUEST_PRIZE_ALERT_TITLE, msg, async (obj) =>
					{
						Result res = obj;
						switch (res)
						{
							case Result.Ok:
								await requestBenefit(position, item);
								break;
							case Result.Canceled:
								break;
							default:
								break;
						}
					});
				};
				tvRequestPrize.Click += handler;
				requestHandlers[tvRequestPrize] = handler;
			}
			else
			{
				// Disabled benefits get no handler, because the old one was removed above, so taps
				// do nothing; the tint and grey text only signal that state.
				tvRequestPrize.Background.SetColorFilter(Color.Black, PorterDuff.Mode.SrcAtop);
				tvRequestPrize.Background.SetAlpha(10);
				tvRequestPrize.SetTextColor(Color.LightGray);
			}

			return row ;
        }

        public async Task<Intent> CreateBenefitListIntent(User currentUser)
        {
            Intent intent = new Intent(context, typeof(VmpBenefitsList));

            Response<VmpBenefitsResponse> result = await ControlVMP.SharedInstance.RetrieveVMPBenefits(currentUser);

            // Only a successful, non-empty response is passed on; an error or an empty list sets
            // the slot to null, so no earlier response is left in it.
            if (!result.Error && result.Value != null && result.Value.VmpBenefits != null && result.Value.VmpBenefits.Count > 0)
            {               
                IntentArgs.Instance.VmpBenefitResponse = result.Value;
            }
            else
            {
                IntentArgs.Instance.VmpBenefitResponse = null;
            }
            return intent;
        }

        public async Task requestBenefit(int position,VmpBenefit item)
        {

            context.showLoading();

            var item_tmp = this[position];
            // The item is looked up again by position, and its two codes are unwrapped with
            // .Value, so both must be set for the call to go ahead.
            var result = await ControlVMP.SharedInstance.VmpBenefitRequestService(item_tmp.loyaltyBouquetCode.Value, item_tmp.loyaltyPolicyCode.Value);

            // Title and message switch on the same Error flag: an error shows the generic error
            // text in both places, while success shows the prize title and a sent confirmation.
            var title = result.Error ? AppResources.Strings.GENERALE_TEXT_ERROR : AppResources.Strings.VMP_REQUEST_PRIZE_ALERT_TITLE;
            var msg = result.Error ? AppResources.Strings.GENERALE_TEXT_ERROR : AppResources.Strings.REQUEST_OK_SENT;

            context.hideLoading();

			context.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, title, msg, async (r) =>
            {
                // The list is refreshed only on success, by finishing the current activity and
                // starting a new benefits list built from a fresh fetch.
                if (!result.Error)
                {
                    context.showLoading();
                    Intent intent = await CreateBenefitListIntent(currentUser);
                    context.hideLoading();
                    context.Finish();
                    context.StartActivity(intent);
                }
            });
        }
    }
}
