/*
 * Shows a list of FAQ questions that expand to reveal their answers. OnCreate reads a JSON string
 * from the intent extra keyed by PRM_FAQ_CONTENT and deserializes it into the FAQ payload.
 * GetFaqItems then turns each entry into a question group holding a single answer. Those groups
 * feed FaqPrmAdapter, which the ExpandableListView asks for group and child counts and uses to
 * build or refill row views on demand. FaqContactUsAdapter works the same way over the same group
 * model, but inflates different row layouts and uses a different expanded-arrow drawable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    [Activity(Label = "PrmFaqActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PrmFaqActivity : BaseActivity
    {
        /*
               Intent extras 
               */
        public static string PRM_FAQ_CONTENT = "faqPrm";

        /// <summary>
        /// Stays null unless the extra is present; GetFaqItems treats null as the cue to build
        /// placeholder content.
        /// </summary>
        BrateFen.Models.FaqResponse faqList = null;
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.prm_faq_layout);
            TrackPage(AnalyticsCodes.PRM_FAQ.ToString());

            if (Intent.HasExtra(PRM_FAQ_CONTENT))
            {
                string faqs = Intent.GetStringExtra(PRM_FAQ_CONTENT);
                // Parsed before any view is built so that GetFaqItems below sees the payload.
                faqList = JsonConvert.DeserializeObject<BrateFen.Models.FaqResponse>(faqs);
            }



            TextView faqHeader = FindViewById<TextView>(Resource.Id.prm_faq_header);
            faqHeader.Text = AppResources.Strings.FAQ;
            faqHeader.Typeface = FontCache.Instance.HelveticaLight;

            ExpandableListView expandableListView = FindViewById<ExpandableListView>(Resource.Id.prmFaqListView);
            // The payload is converted into question groups before reaching the adapter, which
            // keeps that same list reference rather than a copy.
            FaqPrmAdapter listAdapter = new FaqPrmAdapter(this, GetFaqItems(faqList));
            expandableListView.SetAdapter(listAdapter);

            // A zero divider height removes the separator lines between rows, so spacing comes
            // from the row layouts alone.
            expandableListView.DividerHeight = 0;
          

        }


        /// <summary>
        /// Maps each payload entry, in order, to a group whose only child is its answer; two
        /// entries give two groups with one child each, and an empty faqs list gives an empty list.
        /// A null payload yields one group of dash placeholders instead.
        /// </summary>
        private List<FaqQuestionGroup> GetFaqItems(BrateFen.Models.FaqResponse faqList)
        {
            if (faqList != null)
            {
                List<FaqQuestionGroup> groupList = new List<FaqQuestionGroup>();


                foreach (var faqItem in faqList.faqs)
                {

                    // A fresh list per entry, so no two groups share a Responses collection.
                    List<FaqResponse> answerList = new List<FaqResponse>();

                    FaqQuestionGroup question = new FaqQuestionGroup();
                    FaqResponse answer = new FaqResponse();

                    question.Question = faqItem.question;
                    answer.ResponseText = faqItem.answer;

                    answerList.Add(answer);
                    question.Responses = answerList;

                    groupList.Add(question);
                }
                return groupList;

            }
            else
            {
                //dummy content
                int numberOfGroups = 1;

                List<FaqQuestionGroup> groupList = new List<FaqQuestionGroup>();
                // With numberOfGroups at 1 the loop runs once, producing a single placeholder
                // question with a single placeholder answer.
                for (int i = 0; i < numberOfGroups; i++)
                {

                    List<FaqResponse> answerList = new List<FaqResponse>();

                    FaqQuestionGroup question = new FaqQuestionGroup();
                    FaqResponse answer = new FaqResponse();

                    question.Question = "-----";
                    answer.ResponseText = "------";

                    answerList.Add(answer);
                    question.Responses = answerList;

                    groupList.Add(question);
                }

                return groupList;
            }


        }
    }



    /// <summary>
    /// Expandable adapter over question groups: each group is a question row and each child is an
    /// answer row. It reads the list it was given on every call.
    /// </summary>
    public class FaqContactUsAdapter : BaseExpandableListAdapter
    {
        private Context ctx;
        private List<FaqQuestionGroup> faqQuestionGroups;
        public FaqContactUsAdapter(Context context, List<FaqQuestionGroup> questions)
        {
            ctx = context;
            faqQuestionGroups = questions;
        }

        public override int GroupCount
        {
            get
            {
                return faqQuestionGroups.Count;
            }
        }

        /// <summary>
        /// The ids below are the positions themselves, so they stay valid only while the list keeps
        /// its order and length.
        /// </summary>
        public override bool HasStableIds
        {
            get
            {
                return true;
            }
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Finds the group by position, then the answer by child position within that group's
            // Responses.
            List<FaqResponse> faqResponses = faqQuestionGroups.ElementAt(groupPosition).Responses;
            return faqResponses.ElementAt(childPosition);
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            List<FaqResponse> faqResponses = faqQuestionGroups.ElementAt(groupPosition).Responses;
            return faqResponses.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Cast back from Java.Lang.Object; GetChild returns the FaqResponse stored in the
            // group.
            FaqResponse faqResponse = (FaqResponse)GetChild(groupPosition, childPosition);

            // A recycled row is reused and only its text replaced; a new row is inflated only when
            // the list has none to recycle.
            if (convertView == null)
            {
                LayoutInflater infalInflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);
                // Inflated with a null root, so the row is not attached here; the list view adds
                // it itself.
                convertView = infalInflater.Inflate(Resource.Layout.faq_answer_list_item, null);
            }

            TextView textView = (TextView)convertView.FindViewById(Resource.Id.faqAnswerListItem);
            textView.Text = faqResponse.ResponseText;

            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return faqQuestionGroups.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            FaqQuestionGroup faqQuestionGroup = (FaqQuestionGroup)GetGroup(groupPosition);

            if (convertView == null)
            {
                LayoutInflater infalInflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);
                convertView = infalInflater.Inflate(Resource.Layout.faq_question_list_item, null);
            }

            ImageView imageView = (ImageView)convertView.FindViewById(Resource.Id.groupListArrow);

            // The arrow drawable is set on every bind because a recycled row may still carry the
            // drawable from its other state.
            if (isExpanded)
            {
                imageView.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(ctx, Resource.Drawable.DownArrowFaqPrm);
            }
            else
            {
                imageView.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(ctx, Resource.Drawable.GeneralDropDownArrow);
            }

            TextView textView = (TextView)convertView.FindViewById(Resource.Id.faqQuestionListItem);
            textView.Text = faqQuestionGroup.Question;
            // Capitals are applied by the view; the stored question string is not changed.
            textView.SetAllCaps(true);
            textView.Typeface = FontCache.Instance.HelveticaBoldCn;

            return convertView;

        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }

    /// <summary>
    /// Same structure as FaqContactUsAdapter, but it inflates the prm_ row layouts and ids and uses
    /// DownArrowGeneral for expanded groups; OnCreate above attaches this adapter.
    /// </summary>
    public class FaqPrmAdapter : BaseExpandableListAdapter
    {
        private Context ctx;
        private List<FaqQuestionGroup> faqQuestionGroups;
        public FaqPrmAdapter(Context context, List<FaqQuestionGroup> questions)
        {
            ctx = context;
            faqQuestionGroups = questions;
        }

        public override int GroupCount
        {
            get
            {
                return faqQuestionGroups.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return true;
            }
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            List<FaqResponse> faqResponses = faqQuestionGroups.ElementAt(groupPosition).Responses;
            return faqResponses.ElementAt(childPosition);
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            List<FaqResponse> faqResponses = faqQuestionGroups.ElementAt(groupPosition).Responses;
            return faqResponses.Count;
        }

        /// <summary>
        /// Answer rows only have their text replaced, so every answer row looks alike apart from
        /// its text.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            FaqResponse faqResponse = (FaqResponse)GetChild(groupPosition, childPosition);

            if (convertView == null)
            {
                LayoutInflater infalInflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);
                convertView = infalInflater.Inflate(Resource.Layout.prm_faq_answer_list_item, null);
            }

            TextView textView = (TextView)convertView.FindViewById(Resource.Id.prmFaqAnswerListItem);
            textView.Text = faqResponse.ResponseText;

            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return faqQuestionGroups.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            FaqQuestionGroup faqQuestionGroup = (FaqQuestionGroup)GetGroup(groupPosition);

            if (convertView == null)
            {
                LayoutInflater infalInflater = (LayoutInflater)ctx.GetSystemService(Context.LayoutInflaterService);
                convertView = infalInflater.Inflate(Resource.Layout.prm_faq_question_list_item, null);
            }

            ImageView imageView = (ImageView)convertView.FindViewById(Resource.Id.prmGroupListArrow);

            // Reapplied on each bind for the same recycling reason as in FaqContactUsAdapter.
            if (isExpanded)
            {
                imageView.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(ctx, Resource.Drawable.DownArrowGeneral);
            }
            else
            {
                imageView.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(ctx, Resource.Drawable.GeneralDropDownArrow);
            }

            TextView textView = (TextView)convertView.FindViewById(Resource.Id.prmFaqQuestionListItem);
            textView.Text = faqQuestionGroup.Question;
            textView.SetAllCaps(true);
            textView.Typeface = FontCache.Instance.HelveticaBoldCn;

            return convertView;

        }

        /// <summary>
        /// Returning true lets answer rows take selection and click events.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }

}
