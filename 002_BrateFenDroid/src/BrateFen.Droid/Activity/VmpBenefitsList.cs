/*
 * Builds a benefits screen from the response held in IntentArgs. For each catalogue item it adds a
 * bold title, a subtitle and one inflated row per description to a linear layout. Below these it
 * places a ListView of benefits driven by a BenefitsListAdapter. If IntentArgs has no benefit
 * response, only the base layout and its title are left as laid out.
 */
using Android.App;
using Android.OS;
using BrateFen.Services;
using BrateFen.Utils;
using System.Collections.Generic;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Content.PM;
using Android.Views;
using Android.Support.V7.AppCompat;
using Android.Support.V4.View;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Content;
using FFImageLoading.Views;
using FFImageLoading;
using Android.Net;
using Android.Support.Design.Widget;
using BrateFen.Models.VMP;
using AppResources;

namespace BrateFen.Droid
{
    [Activity(Label = "BenefitsList", WindowSoftInputMode = SoftInput.AdjustNothing | SoftInput.StateHidden,  ScreenOrientation = ScreenOrientation.Portrait)]
    public class VmpBenefitsList : BaseActivity
    {
        ListView listViewBenefits;
        private List<VmpBenefit> benefitsList;
        private List<VmpCatalogueItem> benefitsCatalogueList; 

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.VmpBenefitList, false, true, false, false, true);
            TrackPage(AnalyticsCodes.VMP_CATALOGUE.ToString());

            if (IntentArgs.Instance.VmpBenefitResponse != null)
            {
                this.benefitsCatalogueList = IntentArgs.Instance.VmpBenefitResponse.VmpCatalogueItems;
                this.benefitsList = IntentArgs.Instance.VmpBenefitResponse.VmpBenefits;
                TextView CatalogueLabel = FindViewById<TextView>(Resource.Id.vmpcatalogue_title);
                CatalogueLabel.Text = Strings.VMP_CATALOG;


                LinearLayout layout = FindViewById<LinearLayout>(Resource.Id.inner_vmpcatalogue);

                // Views are appended in order, so each item shows its title, then its subtitle,
                // then all of its descriptions before the next item starts.
                foreach (VmpCatalogueItem item in this.benefitsCatalogueList)
                {

                    TextView catalogueItemTitle = new TextView(this);
                    catalogueItemTitle.Typeface = FontCache.Instance.HelveticaBold;
                    catalogueItemTitle.TextSize = 21;
                    catalogueItemTitle.SetTextColor(Android.Graphics.Color.Black);
                    catalogueItemTitle.Text = item.title;
                    catalogueItemTitle.SetPadding(8, 12, 0, 10);
                    layout.AddView(catalogueItemTitle);

                    TextView catalogueItemSubTitle = new TextView(this);
                    catalogueItemSubTitle.Typeface = FontCache.Instance.HelveticaLight;
                    catalogueItemSubTitle.Text = item.subtitle;
                    catalogueItemSubTitle.TextSize = 17;
                    catalogueItemSubTitle.SetTextColor(Android.Graphics.Color.Black);
                    catalogueItemSubTitle.SetPadding(8, 0, 0, 10);
                    layout.AddView(catalogueItemSubTitle);


                    foreach (VmpCatalogueItemDescription o in item.VmpCatalogueItemDescriptions)
                    {
                        // Inflating with the layout as parent but attachToRoot false gives the row
                        // the parent's layout parameters without attaching it; it is added
                        // explicitly below.
                        View v = this.LayoutInflater.Inflate(Resource.Layout.VmpCatalogueDescriptionList, layout, false);
                        {
                            TextView catalogueItemDescription = v.FindViewById<TextView>(Resource.Id.vmpCatalogueDescriptionText);
                            catalogueItemDescription.Typeface = FontCache.Instance.HelveticaBoldCn;
                            catalogueItemDescription.Text = o.description;
                            catalogueItemDescription.TextSize = 17;
                            catalogueItemDescription.SetTextColor(Android.Graphics.Color.Black);
                            catalogueItemDescription.SetPadding(8, 0, 0, 6);
                            layout.AddView(v);
                        }

                    }
                }

                TextView benefitReward = FindViewById<TextView>(Resource.Id.benefitReward_title);
                benefitReward.Typeface = FontCache.Instance.HelveticaBold;
                benefitReward.TextSize = 19;
                benefitReward.SetTextColor(Android.Graphics.Color.Black);
                benefitReward.Text = Strings.VMP_REWARD_LABEL;

                RelativeLayout layoutVmpBenefit = FindViewById<RelativeLayout>(Resource.Id.inner_vmprewardlist);
                // The list gets a fixed height of 100dp per benefit, which px turns into pixels.
                // For example, 4 benefits give "400dp", and an empty list gives "0dp", so the
                // height tracks the row count rather than the list's content.
                var height = benefitsList.Count * 100;
                var heightStr = height.ToString() + "dp";
                listViewBenefits = new ListView(this);
                var layoutP = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, px(heightStr));
                listViewBenefits.LayoutParameters = layoutP;
                // The adapter also receives LoggedUser from the base activity.
                listViewBenefits.Adapter = new BenefitsListAdapter(this, benefitsList, LoggedUser);
                layoutVmpBenefit.AddView(listViewBenefits);

                ScrollView scrollView = FindViewById<ScrollView>(Resource.Id.scroll_view_benefits);
                scrollView.SmoothScrollingEnabled = true;
                // Scrolls back to the top once all the dynamic views are in place.
                scrollView.SmoothScrollTo(0, 0);
            }
        }
    }
}
