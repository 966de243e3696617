/*
 * Shows the contact screen's FAQ entries in an expandable list, with the entries read from the
 * hosting ContactUsActivity. OnCreate turns the activity's faq data into question groups, and
 * OnCreateView then hands that list to a FaqContactUsAdapter, so the list has to be built before
 * the view is created. The host must be a ContactUsActivity, or the cast in GetFaqItems throws an
 * InvalidCastException.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Services;
using System.Collections.Generic;
using System.Linq;
using BrateFen.Models;


namespace BrateFen.Droid
{
    /// <summary>
    /// A simple Fragment containnig an expnadablr list view to show faq.
    /// </summary>
    public class FaqFragment : Fragment
    {
        #region *** Properties ***
        FaqContactUsAdapter exAdapt;
        List<FaqQuestionGroup> exListItems;
        ExpandableListView exView;
        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Runs before OnCreateView, which gives this list to the adapter; if it ran later, the
            // adapter would get a null field.
            exListItems = GetFaqItems();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.activity_contact_us_faqs, container, false);

            exView = rootView.FindViewById<ExpandableListView>(Resource.Id.expandableListView1);
            exAdapt = new FaqContactUsAdapter(this.Activity, exListItems);
            exView.SetAdapter(exAdapt);
            // A height of zero removes the divider lines between rows.
            exView.DividerHeight = 0;
            return rootView;
        }
        //get Faq values from API response
        private List<FaqQuestionGroup> GetFaqItems()
        {
            ContactUsActivity father = (ContactUsActivity)Activity;
            if (father.FaqTypesProp != null)
            {
                List<BrateFen.Models.Faq> tmp = father.FaqTypesProp.faqs;
                List<FaqQuestionGroup> r = new List<FaqQuestionGroup>();
                // Each Faq becomes one group with exactly one response, which holds its answer:
                // three faqs give three groups of one child each.
                foreach (BrateFen.Models.Faq item in tmp)
                {
                    List<FaqResponse> faqR = new List<FaqResponse>();
                    FaqQuestionGroup faqL = new FaqQuestionGroup();
                    FaqResponse resp = new FaqResponse();
                    faqL.Question = item.question;
                    resp.ResponseText = item.answer;
                    faqR.Add(resp);
                    faqL.Responses = faqR;
                    r.Add(faqL);
                }
                return r;
            }
            else
            { 
                // With no faq data the loop runs once, so the list holds a single group whose
                // question and answer are dash strings and is never empty.
                int a = 1; List<FaqQuestionGroup> result = new List<FaqQuestionGroup>();
                for (int i=0; i<a;i++)
                {
                    List<FaqResponse> faqR = new List<FaqResponse>();
                    FaqQuestionGroup faqL = new FaqQuestionGroup();
                    FaqResponse resp = new FaqResponse();
                    faqL.Question = "-----";
                    resp.ResponseText = "------";
                    faqR.Add(resp);
                    faqL.Responses = faqR;
                    result.Add(faqL);
                }
                return result;
            }
        }
    }
}
