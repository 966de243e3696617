/*
 * Builds the top bar in code as a vertical layout: a coloured row with a back or menu button, the
 * airport button taking the spare width and the user button, and below it a hidden list of the two
 * airports. Refresh rereads the airport and the signed-in user and updates the texts. Choosing an
 * airport in the list saves it, refreshes and raises SelectedAirport. Activities listen to Back,
 * OpenQuickLauncher and SelectedAirport, and can call Refresh and closeWidget from outside.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents
{
    /// <summary>
    /// Carries the code of the airport just chosen, SharedUtils.MXP or SharedUtils.LIN.
    /// </summary>
    public class TobBarEventArgs : EventArgs
    {
        public string Airport { get; private set; }

        public TobBarEventArgs(string airport)
        {
            Airport = airport;
        }
    }

    // The bar on top of the screens: back (or the quick launcher's menu), the airport the app shows (a tap opens the
    // choice between Malpensa and Linate), and the user (profile, or login when nobody is signed in).
    public class TopBar : LinearLayout
    {
        const string BAR_HEIGHT = "56dp";
        const string PADDING = "12dp";
        const string BAR_COLOR = "#003C7E";
        const string LIST_COLOR = "#00295A";

        readonly Activity activity;
        readonly bool withBack;
        readonly bool withSettings;
        readonly bool hideUser;
        User user;
        string airport;

        LinearLayout bar;
        TextView backBtn, menuBtn, airportBtn, userBtn;
        LinearLayout airportList;

        /// <summary>
        /// True while the airport list is unfolded; set only by openWidget and closeWidget.
        /// </summary>
        public bool isOpen { get; private set; }

        public event EventHandler Back;
        public event EventHandler<TobBarEventArgs> SelectedAirport;
        public event EventHandler OpenQuickLauncher;

        public TopBar(Activity activity, User user, string airport, bool back, bool settings, bool hideUser) : base(activity)
        {
            this.activity = activity;
            this.user = user;
            this.airport = airport;
            this.withBack = back;
            this.withSettings = settings;
            this.hideUser = hideUser;

            Orientation = Orientation.Vertical;
            LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            bar = new LinearLayout(activity);
            bar.Orientation = Orientation.Horizontal;
            bar.SetGravity(GravityFlags.CenterVertical);
            bar.SetBackgroundColor(Color.ParseColor(BAR_COLOR));
            bar.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, px(BAR_HEIGHT));
            AddView(bar);

            if (withBack)
            {
                backBtn = CreateButton("<");
                backBtn.Click += (sender, e) => Back?.Invoke(this, EventArgs.Empty);
                bar.AddView(backBtn);
            }
            else
            {
                // Without a back button the bar shows the menu glyph U+2261 instead, which raises
                // OpenQuickLauncher.
                menuBtn = CreateButton("\u2261");
                menuBtn.Click += (sender, e) => OpenQuickLauncher?.Invoke(this, EventArgs.Empty);
                bar.AddView(menuBtn);
            }

            airportBtn = CreateButton("");
            // Width 0 with weight 1 lets the airport name take all the room the two side buttons
            // leave.
            airportBtn.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);
            airportBtn.Gravity = GravityFlags.Center;
            bar.AddView(airportBtn);

            userBtn = CreateButton("");
            userBtn.Click += onUserClick;
            bar.AddView(userBtn);

            airportList = new LinearLayout(activity);
            airportList.Orientation = Orientation.Vertical;
            airportList.SetBackgroundColor(Color.ParseColor(LIST_COLOR));
            airportList.Visibility = ViewStates.Gone;
            airportList.AddView(CreateAirportLine(SharedUtils.MXP, AppResources.Strings.INTRO_MALPENSA_AIRPORT));
            airportList.AddView(CreateAirportLine(SharedUtils.LIN, AppResources.Strings.INTRO_LINATE_AIRPORT));
            AddView(airportList);

            Refresh();
        }

        // The user and airport of the moment (after a login, a logout or a choice of airport on another screen).
        public void Refresh()
        {
            // An airport given as null at construction stays null, so that bar never shows an
            // airport name or a list; otherwise the current preferred airport replaces the one it
            // held.
            if (airport != null)
                airport = SharedUtils.getPreferredAirport();
            user = SharedUtils.IsLoggedIn() ? SharedUtils.RetrieveSavedUserProfile() : null;

            if (airport != null)
            {
                airportBtn.Text = AirportName(airport) + (withBack ? "" : "  \u25BE");
                // The handler is removed before being added back, so repeated Refresh calls leave
                // at most one; two would open and at once close the list on a single tap. With a
                // back button the airport is only a label, without the down-arrow glyph.
                airportBtn.Click -= onAirportClick;
                if (!withBack)
                    airportBtn.Click += onAirportClick;
            }
            else
            {
                airportBtn.Text = "";
            }

            userBtn.Visibility = hideUser ? ViewStates.Gone : ViewStates.Visible;
            // Nobody signed in, or a user without a first name, shows the login text.
            userBtn.Text = user != null && !String.IsNullOrEmpty(user.FirstName) ? user.FirstName : AppResources.Strings.LOGIN_TEXT;
        }

        public void closeWidget()
        {
            isOpen = false;
            airportList.Visibility = ViewStates.Gone;
        }

        void openWidget()
        {
            isOpen = true;
            airportList.Visibility = ViewStates.Visible;
        }

        void onAirportClick(object sender, EventArgs e)
        {
            if (isOpen)
                closeWidget();
            else
                openWidget();
        }

        void onAirportSelected(string code)
        {
            closeWidget();
            // Picking the airport already shown only folds the list: no preference is written and
            // no event is raised.
            if (code.Equals(airport))
                return;

            airport = code;
            // The choice is stored under UserAirport before Refresh reads the preferred airport
            // again and before listeners are told.
            NewPreferences.SetPreference<string>("UserAirport", code);
            Refresh();
            SelectedAirport?.Invoke(this, new TobBarEventArgs(code));
        }

        void onUserClick(object sender, EventArgs e)
        {
            // Login state is checked at tap time, not from the cached user, so the screen opened
            // matches the state even if Refresh has not run since a login or logout.
            Intent intent = SharedUtils.IsLoggedIn() ? new Intent(activity, typeof(ProfileActivity)) : new Intent(activity, typeof(LoginActivity));
            activity.StartActivity(intent);
        }

        TextView CreateAirportLine(string code, string name)
        {
            var line = CreateButton(name);
            line.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, px(BAR_HEIGHT));
            line.Click += (sender, e) => onAirportSelected(code);
            return line;
        }

        TextView CreateButton(string text)
        {
            var button = new TextView(activity);
            button.Text = text;
            button.SetTextColor(Color.White);
            button.TextSize = 16f;
            button.Typeface = FontCache.Instance.HelveticaBold;
            button.Gravity = GravityFlags.CenterVertical;
            button.SetPadding(px(PADDING), 0, px(PADDING), 0);
            button.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            return button;
        }

        static string AirportName(string code)
        {
            // Any code other than LIN, null included, is named Malpensa.
            return SharedUtils.LIN.Equals(code) ? AppResources.Strings.INTRO_LINATE_AIRPORT : AppResources.Strings.INTRO_MALPENSA_AIRPORT;
        }

        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
    }
}
