/*
 * Lists the card prizes already redeemed. They are read from the prizes response held in
 * IntentArgs.Instance, not from the intent. A missing response or prize list counts as empty,
 * which shows the no-results text above an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Models.VMP;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    // The ViaMilano card's prizes already redeemed (loaded by CardTab into IntentArgs): description, date, points.
    [Activity(Label = "VmpMyBenefitsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VmpMyBenefitsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.vmp_my_benefits_layout, false, true, false, false, true);
            TrackPage(AnalyticsCodes.VMP_CATALOGUE);

            var response = IntentArgs.Instance.VmpPrizesResponse;
            List<VmpPrize> prizes = response != null && response.VmpPrizes != null ? response.VmpPrizes : new List<VmpPrize>();

            var list = FindViewById<ListView>(Resource.Id.vmpMyBenefitsList);
            var empty = FindViewById<TextView>(Resource.Id.vmpMyBenefitsEmpty);
            empty.Text = AppResources.Strings.GENERALE_NO_RESULTS;
            empty.Visibility = prizes.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            // Each prize becomes one two-line row: the description, then the date and points with
            // "pt". For example, 500 points ends the row with "500 pt".
            list.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1,
                prizes.Select(p => string.Format("{0}\n{1}  {2} pt", p.Description, p.Date, p.Points)).ToList());
        }
    }
}
