/*
 * Shows a non-cancelable, full-screen dialog that ends a flow inside FlightDetailActivity and
 * offers four shop services as tappable rows, plus buttons to leave for home or the profile
 * screen. OnCreateView fills the texts, shows the flights button only for logged-in users, draws
 * all four rows as unselected and wires the click handlers. Tapping a row restyles all four rows
 * so that only it is highlighted, then opens a web page in WebViewCustom whose URL carries that
 * row's code. The row fields are set in OnCreateView and the select handlers rely on them, so the
 * handlers can only run after the view has been created.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BrateFen.Utils;
using FFImageLoading;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    
    /// <summary>
    /// Has to be hosted by a FlightDetailActivity, because OnCreateView casts its activity to that
    /// type.
    /// </summary>
    public class PersonalFlyerFragmentFinal : DialogFragment
    {

        /// <summary>
        /// The four service rows, kept as fields so that each select handler can restyle all of
        /// them, not just the one tapped.
        /// </summary>
        private RelativeLayout line1;
        private RelativeLayout line2;
        private RelativeLayout line3;
        private RelativeLayout line4;
        /// <summary>
        /// Host activity, cast once in OnCreateView and later used as the Context for the shop
        /// Intent.
        /// </summary>
        FlightDetailActivity father;

        /// <summary>
        /// Sets the window to match parent in both directions, so the dialog fills the screen and
        /// does not use the default dialog size.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.personal_flyer_final, container, false);
            // With Cancelable false, back presses and taps outside do not dismiss the dialog; only
            // the close icon and the two navigation buttons leave it.
            Cancelable = false;
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            // This cast throws InvalidCastException if the fragment is shown from any activity
            // other than FlightDetailActivity.
            father = (FlightDetailActivity)this.Activity;
            TextView personalFlyer_finalstep_label = view.FindViewById<TextView>(Resource.Id.PERSONALFLYER_FINALSTEP_LABEL);
            TextView personalFlyer_finalstep_msg = view.FindViewById<TextView>(Resource.Id.PERSONALFLYER_FINALSTEP_MSG);
            TextView personalFlyer_finalstep_eshopmsg = view.FindViewById<TextView>(Resource.Id.PERSONALFLYER_FINALSTEP_ESHOPMSG);


            personalFlyer_finalstep_label.Text = AppResources.Strings.PERSONALFLYER_FINALSTEP_LABEL_TEXT;
            personalFlyer_finalstep_msg.Text = AppResources.Strings.PERSONALFLYER_FINALSTEP_MSG_TEXT;
            personalFlyer_finalstep_eshopmsg.Text = AppResources.Strings.PERSONALFLYER_FINALSTEP_ESHOPMSG_TEXT;
            personalFlyer_finalstep_eshopmsg.Typeface = FontCache.Instance.HelveticaBoldCn;
                        
            Button personalFlyer_Salvato_modal_button_home = view.FindViewById<Button>(Resource.Id.PERSONALFLYER_SALVATO_MODAL_BUTTON_HOME);
            personalFlyer_Salvato_modal_button_home.Text = AppResources.Strings.PERSONALFLYER_SALVATO_MODAL_HOME_BUTTON_TEXT;

            Button personalFlyer_Salvato_modal_button_flights = view.FindViewById<Button>(Resource.Id.PERSONALFLYER_SALVATO_MODAL_BUTTON_FLYGHT);

            // The login flag defaults to false when the preference is unset, so the flights button
            // stays hidden unless it was saved as true.
            if (NewPreferences.GetPreference<bool>("PrefsUserIsLoggedIn", false))
                personalFlyer_Salvato_modal_button_flights.Visibility = ViewStates.Visible;
            else
                personalFlyer_Salvato_modal_button_flights.Visibility = ViewStates.Gone;

            personalFlyer_Salvato_modal_button_flights.Text = AppResources.Strings.PERSONALFLYER_SALVATO_MODAL_ITUOIVOLI_BUTTON_TEXT;

            // Both navigation buttons start a new activity task instead of closing the dialog; see
            // homeClick and flightsClick.
            personalFlyer_Salvato_modal_button_home.Click += homeClick;
            personalFlyer_Salvato_modal_button_flights.Click += flightsClick;

            line1 = view.FindViewById<RelativeLayout>(Resource.Id.line1);
            line2= view.FindViewById<RelativeLayout>(Resource.Id.line2);
            line3 = view.FindViewById<RelativeLayout>(Resource.Id.line3);
            line4 = view.FindViewById<RelativeLayout>(Resource.Id.line4);


            // Each row finds its text by its own id (line1_text to line4_text), which is why the
            // style helpers also need the row number.
            line1.FindViewById<TextView>(Resource.Id.line1_text).Text = AppResources.Strings.PARKING;
            line2.FindViewById<TextView>(Resource.Id.line2_text).Text = AppResources.Strings.FAST_TRACK;
            line3.FindViewById<TextView>(Resource.Id.line3_text).Text = AppResources.Strings.VIP_LOUNGE;
            line4.FindViewById<TextView>(Resource.Id.line4_text).Text = AppResources.Strings.PERSONALFLYER_AVVOLGIBAGAGLI_LABEL_TEXT;


            // All rows start unselected; a row is highlighted only after a tap.
            SetUnSelectedRow(line1, 1);
            SetUnSelectedRow(line2, 2);
            SetUnSelectedRow(line3, 3);
            SetUnSelectedRow(line4, 4);

            line1.Click += select1;
            line2.Click += select2;
            line3.Click += select3;
            line4.Click += select4;

            ImageView cancel = view.FindViewById<ImageView>(Resource.Id.line_header_close_icon);
            // The close icon is the only control that dismisses the dialog itself.
            cancel.Click += delegate { Dismiss(); };

            return view;
        }

        /// <summary>
        /// Highlights one row with a red background, white text and white-tinted icon and arrow.
        /// The rowNum value chooses which child ids to look up; any value other than 1 to 4 matches
        /// no case and leaves the row as it is.
        /// </summary>
        public void SetSelectedRow(RelativeLayout row, int rowNum)
        {
            ImageView icon = null;
            TextView text = null;
            ImageView arrow = null;
            Drawable backgroundDrawable = null;
            Drawable downloadDrawable = null;

            // All four cases do the same work and differ only in the child ids, which are unique
            // per row.
            switch (rowNum)
            {
                case 1:
                    icon = row.FindViewById<ImageView>(Resource.Id.line1_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line1_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line1_arrow);

                    row.SetBackgroundColor(Color.Red);
                    // DrawableCompat.Wrap makes the drawable tintable through the support library,
                    // and the wrapped result is set back on the ImageView so the tint is shown.
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.White);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.White);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.White);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 2:
                    icon = row.FindViewById<ImageView>(Resource.Id.line2_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line2_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line2_arrow);

                    row.SetBackgroundColor(Color.Red);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.White);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.White);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.White);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 3:
                    icon = row.FindViewById<ImageView>(Resource.Id.line3_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line3_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line3_arrow);

                    row.SetBackgroundColor(Color.Red);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.White);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.White);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.White);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 4:
                    icon = row.FindViewById<ImageView>(Resource.Id.line4_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line4_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line4_arrow);

                    row.SetBackgroundColor(Color.Red);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.White);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.White);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.White);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;
            }
        }

        /// <summary>
        /// Opposite of SetSelectedRow: white background, black text and gray tints; like
        /// SetSelectedRow, it ignores row numbers outside 1 to 4.
        /// </summary>
        public void SetUnSelectedRow(RelativeLayout row, int rowNum)
        {
            ImageView icon = null;
            TextView text = null;
            ImageView arrow = null;
            Drawable backgroundDrawable = null;
            Drawable downloadDrawable = null;
            switch (rowNum)
            {
                case 1:
                    icon = row.FindViewById<ImageView>(Resource.Id.line1_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line1_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line1_arrow);

                    row.SetBackgroundColor(Color.White);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    // Row 1 tints its icon LightGray, while rows 2 to 4 use Gray for the icon; all
                    // four arrows use Gray.
                    DrawableCompat.SetTint(backgroundDrawable, Color.LightGray);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.Black);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.Gray);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 2:
                    icon = row.FindViewById<ImageView>(Resource.Id.line2_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line2_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line2_arrow);

                    row.SetBackgroundColor(Color.White);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.Gray);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.Black);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.Gray);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 3:
                    icon = row.FindViewById<ImageView>(Resource.Id.line3_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line3_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line3_arrow);

                    row.SetBackgroundColor(Color.White);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.Gray);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.Black);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.Gray);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;

                case 4:
                    icon = row.FindViewById<ImageView>(Resource.Id.line4_icon);
                    text = row.FindViewById<TextView>(Resource.Id.line4_text);
                    arrow = row.FindViewById<ImageView>(Resource.Id.line4_arrow);

                    row.SetBackgroundColor(Color.White);
                    backgroundDrawable = DrawableCompat.Wrap(icon.Drawable);
                    DrawableCompat.SetTint(backgroundDrawable, Color.Gray);
                    icon.SetImageDrawable(backgroundDrawable);

                    text.SetTextColor(Color.Black);

                    downloadDrawable = DrawableCompat.Wrap(arrow.Drawable);
                    DrawableCompat.SetTint(downloadDrawable, Color.Gray);
                    arrow.SetImageDrawable(downloadDrawable);
                    break;
            }
        }
        /// <summary>
        /// Each select handler resets all four rows, not only the one tapped before, so exactly one
        /// row is highlighted whatever the earlier state was.
        /// </summary>
        void select1(object sender, EventArgs e)
        {
            SetSelectedRow(line1, 1);
            SetUnSelectedRow(line2, 2);
            SetUnSelectedRow(line3, 3);
            SetUnSelectedRow(line4, 4);
            // Row 1, labelled with the PARKING string, passes the code "PARK"; rows 2 to 4 pass
            // "FT", "VL" and "SB".
            this.openShopView("PARK");
        }

        void select2(object sender, EventArgs e)
        {
            SetUnSelectedRow(line1, 1);
            SetSelectedRow(line2, 2);
            SetUnSelectedRow(line3, 3);
            SetUnSelectedRow(line4, 4);
            this.openShopView("FT");
        }

        void select3(object sender, EventArgs e)
        {
            SetUnSelectedRow(line1, 1);
            SetUnSelectedRow(line2, 2);
            SetSelectedRow(line3, 3);
            SetUnSelectedRow(line4, 4);
            this.openShopView("VL");
        }

        void select4(object sender, EventArgs e)
        {
            SetUnSelectedRow(line1, 1);
            SetUnSelectedRow(line2, 2);
            SetUnSelectedRow(line3, 3);
            SetSelectedRow(line4, 4);
            this.openShopView("SB");
        }

        /// <summary>
        /// Starts HomeActivity with NewTask and ClearTask, so the existing task, including
        /// FlightDetailActivity and this dialog, is cleared and home becomes the new root.
        /// </summary>
        void homeClick(object sender, EventArgs e)
        {
            Intent openHome = new Intent(this.Activity, typeof(HomeActivity));
            openHome.AddFlags(ActivityFlags.NewTask);
            openHome.AddFlags(ActivityFlags.ClearTask);
            this.StartActivity(openHome);
        }

        /// <summary>
        /// Works like homeClick but opens ProfileActivity, and is reachable only when the login
        /// preference made the button visible.
        /// </summary>
        void flightsClick(object sender, EventArgs e)
        {
            Intent openFlights = new Intent(this.Activity, typeof(ProfileActivity));
            openFlights.AddFlags(ActivityFlags.NewTask);
            openFlights.AddFlags(ActivityFlags.ClearTask);
            this.StartActivity(openFlights);
        }

        /// <summary>
        /// Builds the shop URL from the header language and the row code and opens it in
        /// WebViewCustom through the "UrlToLoad" extra. Any exception is caught and logged, so a
        /// failure leaves the dialog open with the row still highlighted.
        /// </summary>
        void openShopView(String type)
        {
            try
            {
                string url = "https://www.terminal-store.example/{0}/index.shtml?&what={1}";
                string urlComplete = string.Format(url, SharedUtils.GetHeaderInfo().Language, type);

                Bundle bundle = new Bundle();
                bundle.PutString("UrlToLoad", urlComplete);
                // The Intent is built with the host activity as its Context and is started from
                // the fragment, so it opens above the dialog and the dialog stays open underneath.
                var res = new Intent(father, typeof(WebViewCustom));
                res.PutExtras(bundle);
                this.StartActivity(res);
            }
            catch (Exception ex)
            {
                // Logging is the only handling; the user gets no message when the page cannot be
                // opened.
                Console.WriteLine(ex);
            }
        }
    }
}
