/*
 * A search panel, built as a RelativeLayout, for shops of the type given at construction, with a
 * name field, a position spinner and a checkbox. Submitting raises Loading, awaits
 * ShopsControl.RetrieveShopsList, and raises Loaded. It then shows an alert on error, or raises
 * SearchResult with the shops and the code mapped from the spinner's selection. showPanel and
 * hidePanel slide the form in from above and back out, with IsOpen tracking the state. A tap on
 * the panel's own area outside the form hides it. Every event is raised only when a handler is
 * attached.
 */
using System;
using System.Collections.Generic;

using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Shops
{
    public class ShopsSearch : RelativeLayout
    {
        const string BTN_TEXT_COLOR = "#ffffff";

        const string TEXT_COLOR = "#3d3d3d";
        /// <summary>
        /// TEXT_SIZE and TEXT_COLOR style the labels made by GetViewLabel, and TEXT_SIZE_BTN sets
        /// the submit button's text size.
        /// </summary>
        const float TEXT_SIZE = 14f;
        const float TEXT_SIZE_BTN = 18f;

        const string DATE_FORMAT = "{0:dd/MM/yy}";
        const int DATE_DAYS_NUMBER = 5; //counting today
        const int DATE_DAYS_BEFORE_TODAY = 2;

        const int ANIM_DURATION = 300;

        EditText shopName;
        Spinner shopPosition;
        CheckBox viaMilanoCheckBox;

        /// <summary>
        /// Maps each spinner label to a position code: "all" is -1, "free" is 0 and "departures" is
        /// 2. Dictionary.Add throws on a repeated key, so these localised labels must be distinct.
        /// </summary>
        Dictionary<string, int> shopPermits;

        public event EventHandler<EventArgs> SlideUpEnd;
        public event EventHandler<EventArgs> Loading;
        public event EventHandler<EventArgs> Loaded;
        public event EventHandler<ShopSearchArgs> SearchResult;

        string type;

        public bool IsOpen
        {
            get;
			private set;
        }

        Button submit;

        LinearLayout formContainer;

        public ShopsSearch(Context context,string shopsType) : base(context)
        {
			// The type must be set before Initialize, and it is passed unchanged to every search.
			type = shopsType;
            Initialize();
        }

        void Initialize()
        {
            Inflate(Context, Resource.Layout.shops_search, this);

            // Making the panel clickable lets taps on its background reach onExternalClick.
            this.Clickable = true;

            shopName =  FindViewById<EditText>(Resource.Id.shop_search_name);
            shopPosition =  FindViewById<Spinner>(Resource.Id.shop_search_position);
            viaMilanoCheckBox = FindViewById<CheckBox>(Resource.Id.shop_search_vmp_checkbox);
            viaMilanoCheckBox.Typeface = FontCache.Instance.HelveticaMdCn;
            viaMilanoCheckBox.Text = AppResources.Strings.SHOP_LIST_SEARCH_VMP;

            submit = FindViewById<Button>(Resource.Id.advance_search_action);
            submit.SetText(AppResources.Strings.ADVANCEDSEARCH_SUBMIT_LABEL,TextView.BufferType.Normal);
            formContainer = FindViewById<LinearLayout>(Resource.Id.advance_search_form);

            submit.SetTextColor(Color.ParseColor(BTN_TEXT_COLOR));
            submit.Typeface = FontCache.Instance.HelveticaBoldCn;
            submit.SetTextSize(ComplexUnitType.Sp,TEXT_SIZE_BTN);
            submit.Text = AppResources.Strings.SHOP_LIST_SEARCH_BTN;
            submit.Click += onSubmit;
            this.Click += onExternalClick;

            // Spinner position


            string[] tempshopPermits = new string[] { AppResources.Strings.SHOP_DETAIL_PERMITS_FREE, AppResources.Strings.SHOP_DETAIL_PERMITS_ARRIVALS, AppResources.Strings.SHOP_DETAIL_PERMITS_DEPARTURES, AppResources.Strings.SHOP_DETAIL_PERMITS_TRANSIT };
            shopPermits = new Dictionary<string, int>();
            shopPermits.Add(AppResources.Strings.SHOP_DETAIL_PERMITS_ALL, -1);
            shopPermits.Add(AppResources.Strings.SHOP_DETAIL_PERMITS_FREE, 0);
            shopPermits.Add(AppResources.Strings.SHOP_DETAIL_PERMITS_DEPARTURES, 2);

            // The spinner shows the dictionary keys, so the selected item's text can be looked up
            // back in shopPermits.
            ArrayAdapter<string> lang_adapter = new ArrayAdapter<string>(Context, Resource.Layout.spinner_custom, new List<string>(shopPermits.Keys)) ;
            shopPosition.Adapter = lang_adapter;
			
        }

        /// <summary>
        /// Raises SlideUpEnd and nothing more; no animation runs.
        /// </summary>
        public void ScrollUp()
        {
            if (SlideUpEnd != null)
            {
                SlideUpEnd(this, null);
            }
        }

        void onSubmit(object sender, EventArgs args)
        {
            SearchShops();
        }

        void onExternalClick(object sender, EventArgs args)
        {
            hidePanel();
        }
          
        protected async void SearchShops()
        {
            dispatchLoading();

            // Empty text is sent as null, not as an empty string.
            string name = string.IsNullOrEmpty(shopName.Text) ? null : shopName.Text;
            // With nothing selected the code is 0; selecting the departures label gives 2. The
            // service call passes -1, so pos only reaches the caller through ShopSearchArgs.Type.
            int pos = shopPosition.SelectedItem != null ?  shopPermits[shopPosition.SelectedItem.ToString()] : 0;
            bool vmp = viaMilanoCheckBox.Checked;

            Response<ShopsListResponse> responseShops = await ShopsControl.SharedInstance.RetrieveShopsList(type, -1, name, vmp);


            // Loaded is raised before the outcome is checked, so listeners can end their loading
            // state on both success and error.
            dispatchLoaded();

            if (responseShops.Error)
            {
                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(Context, AppResources.Strings.GENERALE_TEXT_OK, responseShops.MessageError, "", (res) => { });
            }
            else
            {
                // Results are not stored; without a SearchResult handler they are dropped.
                if (SearchResult != null)
                {
                	ShopSearchArgs args = new ShopSearchArgs();
                    args.Shops = responseShops.Value.ShopsList;
                    args.Type = pos;
                    SearchResult(this, args);
                }

            }         
        }

        /// <summary>
        /// Builds a label with a down-arrow background, 8dp left padding and a freshly generated
        /// view ID.
        /// </summary>
        TextView GetViewLabel(string label)
        {

            TextView result = new TextView(Context);


            Drawable darr = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.down_arrow_black, null);
            result.Background = darr;
            result.SetPadding(px("8dp"), 0, 0, 0);
            result.SetTextColor(Color.ParseColor(TEXT_COLOR));
            result.Text = label;
            result.Gravity = GravityFlags.CenterVertical;
            result.TextSize = TEXT_SIZE;
            result.Typeface = FontCache.Instance.HelveticaLight;

            result.Id = View.GenerateViewId();
            return result;
        }

        void dispatchLoading()
        {
            
            if (Loading != null)
            {
                Loading(this, null);
            }
        }

        void dispatchLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, null);
            }
        }

        public void showPanel()
        {
            // If the form still sits at y 0, it is first moved up by its own height so the slide
            // starts from above.
            if (!IsOpen)
            {
                IsOpen = true;

                if (formContainer.GetY() == 0)
                    formContainer.SetY(-formContainer.Height);

                Visibility = ViewStates.Visible;

                // Clearing the listener keeps the hide listener from a previous run from firing
                // onPanelHided at the end of this animation.
                formContainer.Animate().TranslationY(0).SetDuration(ANIM_DURATION).SetListener(null).Start();
            }
        }

        public void hidePanel()
        {
            // IsOpen stays true until the slide-out finishes, so a showPanel call during that
            // animation does nothing, and the end handler then hides the panel anyway.
            if (IsOpen)
            {
                AnimatorListener listener = new AnimatorListener(Context);
                listener.AnimationEnd += onPanelHided;
                formContainer.Animate().TranslationY(-formContainer.Height).SetDuration(ANIM_DURATION).SetListener(listener).Start();
            }
        }

        /// <summary>
        /// Runs when the hide animation ends; hiding the whole panel with Gone also removes its tap
        /// area.
        /// </summary>
        void onPanelHided(object sender, EventArgs args)
        {
            IsOpen = false;
            Visibility = ViewStates.Gone;
        }

        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }
    }

    /// <summary>
    /// Carries a list position as ItemPos.
    /// </summary>
    public class FlightsListArgs : EventArgs
    {
        public FlightsListArgs(int position)
        {
            ItemPos = position;
        }

        public int ItemPos { get; private set; }
    }

    /// <summary>
    /// Shops holds the returned list, and Type holds the position code mapped from the spinner.
    /// </summary>
    public class ShopSearchArgs : EventArgs
    {
        public List<ShopsList> Shops { get; set; }
        public int Type { get; set; }
    }
}
