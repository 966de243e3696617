/*
 * A fragment that builds a three-tab TabLayout, one tab each for purchases, card and flights, and
 * reports the user's choice as a TabSelected event. Each tab carries one of the section constants
 * as its tag and shows its text in a custom view. An ITabCLick listener turns selections and
 * reselections into ProfileTabArgs holding that tag, and this class forwards them as TabSelected.
 * The listener also switches label fonts, bold when selected and light when unselected. selectTab
 * lets the host choose a tab by constant, using positions that must match the order in which the
 * tabs are added.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.App;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    public class Tabs : Fragment
    {
        public event EventHandler<ProfileTabArgs> TabSelected;
        /// <summary>
        /// The three section constants serve both as tab tags and as the labels carried by
        /// TabSelected.
        /// </summary>
        public const string PURCHASE_SECTION = "purchaseSection";
        public const string CARD_SECTION = "cardSection";
        public const string FLIGHTS_SECTION = "flightsSection";

        TabLayout tabContainer;
        TabLayout.Tab vmp;
        TabLayout.Tab shop;
        TabLayout.Tab flights;

        ITabCLick listener;
      

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            LinearLayout view = (LinearLayout)inflater.Inflate(Resource.Layout.profile_tabs, container, false);
            tabContainer = view.FindViewById<TabLayout>(Resource.Id.tabContainer);
            // Text is set on the tab and also on the custom view's label, because the custom view
            // is what actually shows.
            vmp = tabContainer.NewTab();
            vmp.SetTag(CARD_SECTION);
            vmp.SetText(AppResources.Strings.VMP_CARD);
            vmp.SetCustomView(Resource.Layout.custom_tab);
            vmp.CustomView.FindViewById<TextView>(Resource.Id.custom_label).Text = AppResources.Strings.VMP_CARD;

            shop = tabContainer.NewTab();
            shop.SetTag(PURCHASE_SECTION);
            shop.SetText(AppResources.Strings.MY_PURCHASES);
            shop.SetCustomView(Resource.Layout.custom_tab);
            shop.CustomView.FindViewById<TextView>(Resource.Id.custom_label).Text = AppResources.Strings.MY_PURCHASES;

            flights = tabContainer.NewTab();
            flights.SetTag(FLIGHTS_SECTION);
            flights.SetText(AppResources.Strings.MY_FLIGHTS);
            flights.SetCustomView(Resource.Layout.custom_tab);
            flights.CustomView.FindViewById<TextView>(Resource.Id.custom_label).Text = AppResources.Strings.MY_FLIGHTS;
            // The order added fixes the indices used by selectTab: 0 is purchases, 1 is card, 2 is
            // flights.
            tabContainer.AddTab(shop);
            tabContainer.AddTab(vmp);
            tabContainer.AddTab(flights);

            // The listener is attached after the tabs are added, so TabLayout's automatic
            // selection of the first added tab raises no event and does not restyle that tab's
            // label.
            listener = new ITabCLick();
            tabContainer.AddOnTabSelectedListener(listener);
            listener.ClickedTab += Listener_ClickedTab;
            return view;
        }

        /// <summary>
        /// Only the three known constants pass through; any other label is sent as an empty string,
        /// and TabSelected is still raised.
        /// </summary>
        void dispatchTabClicked(string btnClickedlabel)
        {
            string tab = "";
            switch (btnClickedlabel)
            {
                case PURCHASE_SECTION:
                    tab = PURCHASE_SECTION;
                    break;
                case CARD_SECTION:
                    tab = CARD_SECTION;
                    break;
                case FLIGHTS_SECTION:
                    tab = FLIGHTS_SECTION;
                    break;
                default:
                    break;
            }
            if (TabSelected != null)
            {
                TabSelected(this, new ProfileTabArgs(tab));
            }
        }

        void Listener_ClickedTab(object sender, ProfileTabArgs e)
        {
            dispatchTabClicked(e.TabLabel);
        }

        /// <summary>
        /// Unknown labels are ignored. This only works after OnCreateView has set tabContainer.
        /// Choosing the tab that is already selected triggers the reselect callback, which raises
        /// the event as well.
        /// </summary>
        public void selectTab(string sectionLabel)
        {

            switch (sectionLabel)
            {
                case PURCHASE_SECTION:
                    tabContainer.GetTabAt(0).Select();
                    break;
                case CARD_SECTION:
                    tabContainer.GetTabAt(1).Select();
                    break;
                case FLIGHTS_SECTION:
                    tabContainer.GetTabAt(2).Select();
                    break;

                default:
                    break;

            }

        }
    }

    /// <summary>
    /// Extends Java.Lang.Object so it can be registered as an Android listener. Every tab must have
    /// a custom view containing custom_label and a non-null tag.
    /// </summary>
    public class ITabCLick : Java.Lang.Object, TabLayout.IOnTabSelectedListener
    {
        public event EventHandler<ProfileTabArgs> ClickedTab;

        public void OnTabReselected(TabLayout.Tab tab)
        {
			TextView label = tab.CustomView.FindViewById<TextView>(Resource.Id.custom_label);
			label.Typeface = FontCache.Instance.HelveticaBold;
            
            if (ClickedTab != null)
            {
                ClickedTab(this, new ProfileTabArgs(tab.Tag.ToString()));
            }
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            TextView label = tab.CustomView.FindViewById<TextView>(Resource.Id.custom_label);
            label.Typeface = FontCache.Instance.HelveticaBold;

			if (ClickedTab != null)
            {
                ClickedTab(this, new ProfileTabArgs(tab.Tag.ToString()));
            }
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
            // Unselecting only restyles the label and raises no event.
            TextView label = tab.CustomView.FindViewById<TextView>(Resource.Id.custom_label);

            label.Typeface = FontCache.Instance.HelveticaLight;
        }
    }

    /// <summary>
    /// The label is set once in the constructor and cannot be changed from outside.
    /// </summary>
    public class ProfileTabArgs : EventArgs
    {
        public string TabLabel { get; private set; }

        public ProfileTabArgs(string label)
        {
            TabLabel = label;
        }

    }
}
