/*
 * Shows the logged-in user's purchases in a fragment with two tabs, Active and History, switched
 * by two buttons. OnCreateView inflates the layout, styles the buttons, selects Active and starts
 * a first load with caching allowed; pull-to-refresh reloads with useCache false. The loaded
 * MyPurchases is kept in purchases, and updateView uses selectedButton to choose which list to
 * bind and whether to show the empty-result label. Tapping a row serializes that purchase and
 * raises StartNewActivity. The host activity must be both a BaseActivity and a ProfileActivity,
 * because GetData casts to each.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.MyPurchasesService;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    public class PurchasesTab : Fragment
    {
        private const int BTN_FONT_SIZE = 16;
        /// <summary>
        /// These colors are set in OnCreateView because resolving them needs the attached Activity.
        /// </summary>
        Color BK_DISABLED_COLOR;
        Color FONT_DISABLED_COLOR;
        Color BK_ENABLED_COLOR;
        Color FONT_ENABLED_COLOR;
        Button activeBtn;
        Button historyBtn;
        /// <summary>
        /// Set only by enableBtn; updateView and onItemClick read it to choose between the Active
        /// and History lists.
        /// </summary>
        Button selectedButton;
        TextView noResultLbl;
        ControlMyPurchases cp;
        /// <summary>
        /// Null until the first successful load, and onBtnClick ignores taps while it is null.
        /// </summary>
        MyPurchases purchases;
        ListView list;
        RelativeLayout view;

        SwipeRefreshLayout refresher;

        public event EventHandler<StartNewActivityArgs> StartNewActivity;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_purchases_tab, container, false);

            //color text active e inactive btn
            FONT_ENABLED_COLOR = Color.White;
            // Both text colors are white, so the selected tab differs from the other only by its
            // background.
            FONT_DISABLED_COLOR = Color.White;

            BK_DISABLED_COLOR = new Color(ContextCompat.GetColor(Activity, Resource.Color.bkgnd3));
            BK_ENABLED_COLOR = new Color(ContextCompat.GetColor(Activity, Resource.Color.bkgnd2));

            refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresher);

            noResultLbl = view.FindViewById<TextView>(Resource.Id.noPurchasesTextView);
            noResultLbl.Typeface = FontCache.Instance.HelveticaLight;
            noResultLbl.SetTextColor(BK_DISABLED_COLOR);
            noResultLbl.Text = AppResources.Strings.NO_PURCHASES;
            list = view.FindViewById<ListView>(Resource.Id.purchasesListView);
            list.ItemClick += onItemClick;

            activeBtn = (Button)view.FindViewById(Resource.Id.purchasesActiveBtn);
            activeBtn.Text = AppResources.Strings.ACTIVE;
            skinBtn(activeBtn);
            // enableBtn also sets selectedButton, so the first load displays the Active list.
            enableBtn(activeBtn);

            historyBtn = view.FindViewById<Button>(Resource.Id.purchasesHistoryBtn);
            historyBtn.Text = AppResources.Strings.CRONOLOGY;
            skinBtn(historyBtn);
            disableBtn(historyBtn);

            // Not awaited: OnCreateView returns the view at once and the list fills in when the
            // data arrives.
            GetData(true);

            refresher.SetColorSchemeColors(Android.Graphics.Color.Red, Android.Graphics.Color.Black, Android.Graphics.Color.CadetBlue);
            refresher.Refresh += async (sender, e) => 
            {
                // The swipe spinner is stopped at once; progress is then shown by
                // ProfileActivity's showLoading inside GetData.
                refresher.Refreshing = false;
                // Passes useCache as false, whereas the first load in OnCreateView passes true.
                await GetData(false);
            };

            return view;
        }

        void skinBtn(Button btn)
        {
            btn.SetTextSize(Android.Util.ComplexUnitType.Sp, BTN_FONT_SIZE);
            btn.Typeface = FontCache.Instance.HelveticaBoldCn;
            // skinBtn also subscribes the click handler, so each button gets one subscription per
            // OnCreateView call.
            btn.Click += onBtnClick;
        }

        private void onBtnClick(object sender, EventArgs args)
        {
            Button btn = (Button)sender;
            if (purchases != null)
            {
                // Any sender other than activeBtn is treated as the History button.
                if (btn == activeBtn)
                {
                    enableBtn(activeBtn);
                    disableBtn(historyBtn);
                }
                else
                {
                    enableBtn(historyBtn);
                    disableBtn(activeBtn);
                }
                updateView();
            }
        }

        void disableBtn(Button btn)
        {
            btn.SetBackgroundColor(BK_DISABLED_COLOR);
            btn.SetTextColor(FONT_DISABLED_COLOR);
        }

        void enableBtn(Button btn)
        {
            selectedButton = btn;
            btn.SetBackgroundColor(BK_ENABLED_COLOR);
            btn.SetTextColor(FONT_ENABLED_COLOR);
        }

        /// <summary>
        /// A new adapter is bound on each call; an empty list hides the ListView and shows the
        /// label, and a non-empty one does the opposite.
        /// </summary>
        void updateView()
        {
            if (selectedButton == activeBtn)
            {
                list.Adapter = new PurchasesAdapter(Activity, purchases.Active);
                noResultLbl.Visibility = (purchases.Active.Count > 0) ? ViewStates.Gone : ViewStates.Visible;
                list.Visibility = (purchases.Active.Count > 0) ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                list.Adapter = new PurchasesAdapter(Activity, purchases.History);
                noResultLbl.Visibility = (purchases.History.Count > 0) ? ViewStates.Gone : ViewStates.Visible;
                list.Visibility = (purchases.History.Count > 0) ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private void onItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            Purchase p;
            // The row position indexes whichever list selectedButton names, and updateView binds
            // that same list, so the two stay aligned.
            if (selectedButton == activeBtn)
            {
                p = purchases.Active[args.Position];
            }
            else
            {
                p = purchases.History[args.Position];
            }

            Intent intent = new Intent(Activity.ApplicationContext, typeof(PurchaseDetailActivity));
            var bundle = new Bundle();
            // The purchase travels as JSON under the "purchaseExtra" key, so the receiving
            // activity has to read that key.
            bundle.PutString("purchaseExtra", Newtonsoft.Json.JsonConvert.SerializeObject(p));
            intent.PutExtras(bundle);

            if (intent != null) StartNewActivity?.Invoke(this, new StartNewActivityArgs(intent));
        }

        async Task GetData(bool useCache)
        {
            // With no logged user nothing loads, purchases stays null and the tab buttons do
            // nothing.
            if (((BaseActivity)Activity).LoggedUser != null)
            {
                if (cp == null)
                {
                    cp = ControlMyPurchases.SharedInstance;
                }

                ((ProfileActivity)Activity).showLoading();
                var res = await cp.RetrievePurchases(((BaseActivity)Activity).LoggedUser, useCache);
                ((ProfileActivity)Activity).hideLoading();

                // On error an alert is shown and purchases keeps any previously loaded value.
                if (res.Error)
                {
                    MyAlert alert = new MyAlert();
                    alert.Alert1B(Activity, AppResources.Strings.GENERALE_TEXT_OK, res.MessageError, "", (rest) =>
                    {

                    });
                }
                else
                {
                    purchases = res.Value;
                    updateView();
                }
            }
        }
    }


}
