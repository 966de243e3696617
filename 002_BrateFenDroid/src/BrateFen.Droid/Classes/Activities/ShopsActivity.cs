/*
 * Lists shops or restaurants for the selected airport. OnCreate reads a JSON array of ShopsList
 * from the intent and backs out if it is absent; an optional content type sets the page title. At
 * MXP two terminal tabs decide whether showData displays the first or the second list. A
 * ShopsSearch panel is layered over the container, its results go back through showData, and the
 * top-bar back button closes it before leaving the page. Tapping an item fetches its details from
 * ShopsControl and opens EditorialPageActivity with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.CustomComponents.Shops;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    [Activity(Label = "ShopsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ShopsActivity : BaseActivity
    {
        private const int ANIM_DURATION = 400;
        /// <summary>
        /// Tab labels. showData compares the active tab's text with T1 to choose the list index, so
        /// the button texts must stay equal to these values.
        /// </summary>
        private const string T0 = "T0";
        private const string T1 = "T1";
        private const string T2 = "T2";
        /// <summary>
        /// Intent extra keys: the shop lists as a JSON string, and an optional content type such as
        /// "food".
        /// </summary>
        public static string PAGE_CONTENT = "pageContent";
        public static string PAGE_CONTENT_TYPE = "pageContentType";

        private Color BK_DISABLED_COLOR;
        private Color FONT_DISABLED_COLOR;
        private Color BK_ENABLED_COLOR;
        private Color FONT_ENABLED_COLOR;

        private IList<ShopsList> shopsList;
        private IList<ShopItem> shopItemList;

        private RelativeLayout container;
        private TextView title;
        private TextView terminal1Btn;
        private TextView terminal2Btn;
        private string type;
        private LinearLayout searchBtn;
        private ListView listView;
        private ShopsSearch searchPanel;

        /// <summary>
        /// The terminal tab last passed to enableTerminal. It stays null at Linate, where no tab is
        /// ever activated.
        /// </summary>
        private TextView tabEnabled;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            BK_DISABLED_COLOR = new Color(ContextCompat.GetColor(this, Resource.Color.shops_terminal_btn_disabled));
            BK_ENABLED_COLOR = new Color(ContextCompat.GetColor(this, Resource.Color.shops_terminal_btn_enabled));
            SetView(Resource.Layout.ShopsLayout, false, true);

            if (Intent.HasExtra(PAGE_CONTENT))
            {
                var dataStr = Intent.GetStringExtra(PAGE_CONTENT);
                // Newtonsoft fills an IList<T> target with a List<T>, and the later casts to
                // List<ShopsList> rely on that.
                shopsList = JsonConvert.DeserializeObject<IList<ShopsList>>(dataStr);
            }
            else
            {
                OnBackPressed();
                return;
            }
            if (Intent.HasExtra(PAGE_CONTENT_TYPE))
            {
                type = Intent.GetStringExtra(PAGE_CONTENT_TYPE);
            }

            container = FindViewById<RelativeLayout>(Resource.Id.container);

            LinearLayout topLayout = FindViewById<LinearLayout>(Resource.Id.topLayout);
            title = FindViewById<TextView>(Resource.Id.topLayoutTitle);
            title.Typeface = FontCache.Instance.HelveticaThin;
            title.SetTextColor(Color.White);

            // A type of "food" gives the restaurants title and any other non-empty type gives the
            // shops title. With no type, the title is left as the layout set it and no page is
            // tracked.
            if (!string.IsNullOrEmpty(type))
            {
                if (type.Equals("food"))
                    title.Text = AppResources.Strings.SHOP_LIST_TITLE_RESTAURANTS;
                else
                    title.Text = AppResources.Strings.SHOP_LIST_TITLE_SHOPS;
                TrackPage(AnalyticsCodes.SHOPS.ToString() + " - " + type);
            }

            terminal1Btn = FindViewById<TextView>(Resource.Id.terminal1);
            terminal2Btn = FindViewById<TextView>(Resource.Id.terminal2);

            searchBtn = FindViewById<LinearLayout>(Resource.Id.shops_topLayout_search_btn);
            searchBtn.Visibility = ViewStates.Gone;
            searchBtn.Click += onSearchBtnClicked;
            TextView searchText = FindViewById<TextView>(Resource.Id.shops_topLayout_temp_txt);
            searchText.Typeface = FontCache.Instance.HelveticaBoldCn;
            searchText.Text = AppResources.Strings.SHOP_LIST_SEARCH.ToUpper();

            listView = FindViewById<ListView>(Resource.Id.list);

            // At Malpensa both terminal tabs are shown and wired. T1 is activated before showData
            // runs, so the first list is displayed on entry.
            if (SelectedAirport.Equals(SharedUtils.MXP))
            {
                // MALPENSA AIRPORT
                terminal1Btn.Visibility = ViewStates.Visible;
                terminal2Btn.Visibility = ViewStates.Visible;
                terminal1Btn.Typeface = FontCache.Instance.HelveticaBoldCn;
                terminal2Btn.Typeface = FontCache.Instance.HelveticaBoldCn;

                terminal1Btn.Click += onTerminalBtnClicked;
                terminal2Btn.Click += onTerminalBtnClicked;

                terminal1Btn.Text = T1;
                terminal2Btn.Text = T2;

                setActiveTerminal(terminal1Btn);
            }
            else
            {
                // LINATE AIRPORT
                terminal1Btn.Visibility = ViewStates.Gone;
                terminal2Btn.Visibility = ViewStates.Gone;
                // At Linate the tabs are hidden, so the title drops its padding and fills its
                // parent (-1 is MATCH_PARENT for both sizes) with centered text.
                title.SetPadding(0, 0, 0, 0);
                title.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);
                title.Gravity = GravityFlags.Center;
            }

            TextView noResults = FindViewById<TextView>(Resource.Id.noResultsText);
            noResults.SetText(AppResources.Strings.GENERALE_NO_RESULTS, TextView.BufferType.Normal);
            noResults.Typeface = FontCache.Instance.HelveticaLight;
            noResults.Text = AppResources.Strings.GENERALE_NO_RESULTS;

            showData((List<ShopsList>)shopsList);

            // The search panel gets the same content type and starts hidden. It reports results
            // and loading state through events, and it is added to the root container so it can
            // overlay the list.
            searchPanel = new ShopsSearch(this, type);
            searchPanel.Visibility = ViewStates.Gone;
            searchPanel.SearchResult += onSearchResult;
            searchPanel.Loading += onLoading;
            searchPanel.Loaded += onLoaded;
            container.AddView(searchPanel);
            
            listView.Adapter = new Classes.CustomComponents.Shops.ShopsAdapter(this, shopItemList, T1);
            listView.ItemClick += OnListItemClick;

            // Posting defers this until after layout, when the button's position and height are
            // known, so the panel's top edge sits just under the button.
            searchBtn.Post(() =>
            {
                searchPanel.SetY((float)(searchBtn.GetY() + searchBtn.Height));
                searchPanel.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// This is async void because it is an event handler. The loading indicator is hidden
        /// before the result is checked, so it goes away on both error and success.
        /// </summary>
        private async void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            showLoading();

            // e.Position indexes shopItemList, which is the list the current adapter was built
            // from.
            ShopItem data = shopItemList.ElementAt(e.Position);
            Response<ShopsDetailsResponse> res = await ShopsControl.SharedInstance.RetrieveShopDetails(data.Id.ToString());
            hideLoading();
            if (res.Error)
            {
                // On failure the server's message is shown in an alert with an OK button whose
                // callback does nothing.
                ShowAlert(
                    AppResources.Strings.GENERALE_TEXT_OK,
                    AppResources.Strings.ERR_GENERIC,
                    res.MessageError,
                    (res2) =>
                    {

                    });
                return;
            }

            // A successful response that carries no value opens nothing.
            if (res.Value != null)
            {
                ShopsDetailsResponse detail = res.Value;
                Intent intent = new Intent(this, typeof(EditorialPageActivity));
                // Only the ShopsDetails part is passed on, serialized to JSON under the editorial
                // page's shops key.
                intent.PutExtra(EditorialPageActivity.PAGE_CONTENT_SHOPS, JsonConvert.SerializeObject(detail.ShopsDetails));
                StartActivity(intent);
            }
        }

        private void onSearchBtnClicked(object sender, EventArgs args)
        {
            if (searchPanel.IsOpen)
                searchPanel.hidePanel();
            else
                searchPanel.showPanel();
        }

        /// <summary>
        /// The panel is closed first, then the returned lists go through showData. The active
        /// terminal tab therefore picks which result list is shown, just as it does for the
        /// unfiltered data.
        /// </summary>
        private void onSearchResult(object sender, ShopSearchArgs args)
        {
            searchPanel.hidePanel();
            ShopsList[] clone = new ShopsList[args.Shops.Count];
            args.Shops.CopyTo(clone);
            for (int i = 0; i < args.Shops.Count; i++)
            {
                List<ShopItem> tempList = args.Shops[i].ShopItems;
                for (int f = 0; f < tempList.Count; f++)
                {
                    clone[i].ShopItems.Remove(tempList[f]);
                }
            }

            showData(clone.ToList());
        }

        /// <summary>
        /// Picks the list to display: index 0 when no tab is active or T1 is active, index 1 when
        /// T2 is active. For example, with two lists and T2 active, the second list's items are
        /// shown. With only one list and T2 active, the list view is hidden, and an empty list
        /// hides it too.
        /// </summary>
        private void showData(List<ShopsList> list)
        {
            if (list.Count > 0)
            {
                if (tabEnabled == null || tabEnabled.Text == T1)
                {
                    shopItemList = list[0].ShopItems;
                }
                else
                {
                    if (list.Count > 1)
                    {
                        shopItemList = list[1].ShopItems;
                    }
                    else
                    {
                        listView.Visibility = ViewStates.Gone;
                        return;
                    }
                }
                // The adapter also gets the active tab's text, which is null at Linate.
                listView.Adapter = new ShopsAdapter(this, shopItemList, tabEnabled?.Text);
                listView.Visibility = ViewStates.Visible;
            }
            else
            {
                listView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// While the search panel is open, the first back press only closes it.
        /// </summary>
        protected override void onTopBarBack(object sender, EventArgs args)
        {
            if (searchPanel.IsOpen)
                searchPanel.hidePanel();
            else
                base.onTopBarBack(sender, args);
        }

        /// <summary>
        /// Switching tabs rebuilds the display from the full shopsList received in the intent, not
        /// from any search result.
        /// </summary>
        void onTerminalBtnClicked(object sender, EventArgs args)
        {
            TextView btn = (TextView)sender;

            setActiveTerminal(btn);
            showData((List<ShopsList>)shopsList);
        }

        /// <summary>
        /// Both tabs are reset to the disabled color before the chosen one is highlighted, so only
        /// one ever looks active. enableTerminal also records the chosen tab in tabEnabled.
        /// </summary>
        void setActiveTerminal(TextView terminal)
        {
            disableTerminal(terminal1Btn);
            disableTerminal(terminal2Btn);
            enableTerminal(terminal);
        }

        void disableTerminal(TextView terminal)
        {
            terminal.SetBackgroundColor(BK_DISABLED_COLOR);
        }

        void enableTerminal(TextView terminal)
        {
            tabEnabled = terminal;
            terminal.SetBackgroundColor(BK_ENABLED_COLOR);
        }
    }
}
