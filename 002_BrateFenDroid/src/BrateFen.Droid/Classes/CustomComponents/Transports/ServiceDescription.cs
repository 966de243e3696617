/*
 * Fragment that builds a transport service card. OnCreateView styles the texts and icons and fills
 * the airport contact block from SelectedAirport. It then chooses the title and HTML description
 * from the host TransportActivity's SectionService. The description starts limited to
 * MAX_LINE_COUNT lines with an ellipsis. Each tap on the "more" bar flips isExpanded, remeasures
 * the text under the new line limit and animates the height difference with HeightAnimation. A
 * description that ends up empty hides both the text and the bar.
 */
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.OS;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Content;
using Android.Text;
using Android.App;

namespace BrateFen.Droid.Classes.CustomComponents.Transports
{
    public class ServiceDescription: Fragment
    {
        /// <summary>
        /// Collapsed line limit, applied at creation and again each time the text collapses.
        /// </summary>
        const int MAX_LINE_COUNT = 6;
        private TransportActivity currentActivity;
        private LinearLayout moreBar;
        private TextView desc;
        private TextView more;
        private ImageView moreImg;
        private LinearLayout view;
        /// <summary>
        /// Read and then flipped by every click on the more bar, so the two branches alternate.
        /// </summary>
        bool isExpanded = false;

        /// <summary>
        /// OnCreate
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = (LinearLayout)inflater.Inflate(Resource.Layout.service_description_widget, container, false);
            TextView title = view.FindViewById<TextView>(Resource.Id.description_title);
            desc = view.FindViewById<TextView>(Resource.Id.description_text);
            more = view.FindViewById<TextView>(Resource.Id.moreText);
            ImageView moreBtn = view.FindViewById<ImageView>(Resource.Id.moreDown);
            moreImg = view.FindViewById<ImageView>(Resource.Id.moreChevron);
            ImageView more_Info_Icon = view.FindViewById<ImageView>(Resource.Id.more_info_Icon);
            moreBar = view.FindViewById<LinearLayout>(Resource.Id.moreBar);
            // Wired before the switch; hiding the bar later only stops taps, the handler stays
            // attached.
            moreBar.Click += onMoreClicked;
            // The host must be a TransportActivity or this cast throws; its SectionService drives
            // the switch below.
            currentActivity = (TransportActivity)Activity;

            title.Typeface = FontCache.Instance.HelveticaMdCn;
            title.SetTextColor(Color.White);
            desc.Typeface = FontCache.Instance.HelveticaLight;
            desc.SetTextColor(Color.Black);
            desc.SetMaxLines(MAX_LINE_COUNT);
            // Together with the line limit, this makes overflowing text end in an ellipsis instead
            // of being clipped.
            desc.Ellipsize = TextUtils.TruncateAt.End;
            more.Typeface = FontCache.Instance.HelveticaMdCn;
            more.SetTextColor(Color.Black);
            more.Text = AppResources.Strings.TRANSPORTS_MORE.ToUpper();

            // Wrapped through DrawableCompat so the tint works on older API levels; the wrapped
            // drawable is set back on the view.
            Drawable myIcon = DrawableCompat.Wrap(moreImg.Drawable);
            DrawableCompat.SetTint(myIcon, (int)Color.Black);
            moreImg.SetImageDrawable(myIcon);

            myIcon = DrawableCompat.Wrap(more_Info_Icon.Drawable);
            DrawableCompat.SetTint(myIcon, (int)Color.ParseColor("#e72d32"));
            more_Info_Icon.SetImageDrawable(myIcon);

            TextView malpensaTitle = view.FindViewById<TextView>(Resource.Id.malpensaTitle);
            malpensaTitle.Typeface = FontCache.Instance.HelveticaMdCn;
            TextView malpensaAddress = view.FindViewById<TextView>(Resource.Id.malpensaAddress);
            malpensaAddress.Typeface = FontCache.Instance.HelveticaMdCn;
            TextView malpensaPhone = view.FindViewById<TextView>(Resource.Id.malpensaPhone);
            malpensaPhone.Typeface = FontCache.Instance.HelveticaMdCn;

            // Only "MXP" gets the Malpensa contact strings; every other airport value falls to the
            // Linate strings.
            if (((BaseActivity)Activity).SelectedAirport.Equals("MXP"))
            {
                malpensaTitle.Text = AppResources.Strings.TRANSPORTS_MALPENSA_TITLE.ToUpper();
                malpensaAddress.Text = AppResources.Strings.TRANSPORTS_MALPENSA_ADDRESS;
                malpensaPhone.Text = AppResources.Strings.TRANSPORTS_MALPENSA_PHONE;
            }
            else
            {
                malpensaTitle.Text = AppResources.Strings.TRANSPORTS_LINATE_TITLE.ToUpper();
                malpensaAddress.Text = AppResources.Strings.TRANSPORTS_LINATE_ADDRESS;
                malpensaPhone.Text = AppResources.Strings.TRANSPORTS_LINATE_PHONE;
            }
            
            // Hidden by default; only the "serviceGeneric" case turns it back on.
            moreBtn.Visibility = ViewStates.Gone;
            // Picks the LIN or MXP variant of each description below.
            var airportIsLIN = ((BaseActivity)Activity).SelectedAirport.Equals("LIN");

            // An unmatched SectionService leaves the title and description as the layout's
            // defaults, and the empty check below then decides visibility.
            switch (currentActivity.SectionService)
            {
                case "TRANSPORT_CAR":
                    {
                        title.Text = AppResources.Strings.TRANSPORTS_CAR_TITLE;
                        if (airportIsLIN)
                        {
                            var text = AppResources.Strings.TRANSPORTS_CAR_DESCRIPTION;
                            // Html.FromHtml treats raw newlines as plain whitespace, so each "\n"
                            // becomes <br/> to keep the line breaks.
                            var finalText = text.Replace("\n", "<br/>");
                            desc.TextFormatted = Android.Text.Html.FromHtml(finalText);
                        }
                        else
                        {
                            var text = AppResources.Strings.TRANSPORTS_CAR_DESCRIPTION_MXP;
                            var finalText = text.Replace("\n", "<br/>");
                            desc.TextFormatted = Android.Text.Html.FromHtml(finalText);
                        }
                        break;
                    }
                case "TRANSPORT_TAXI":
                    {
                        title.Text = AppResources.Strings.TRANSPORTS_TAXI_TITLE;
                        if (airportIsLIN)
                            desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_TAXI_DESCRIPTION.Replace("\n", "<br/>"));
                        else
                            desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_TAXI_DESCRIPTION_MXP.Replace("\n", "<br/>"));
                        break;
                    }
                case "TRANSPORT_MALPENSA_EXPRESS":
                    {
                        title.Text = AppResources.Strings.TRANSPORTS_MXPE_TITLE;
                        desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_MXPE_DESCRIPTION.Replace("\n", "<br/>"));
                        // Cases that hide the linatePhoneBook block do not show the airport
                        // contact details.
                        view.FindViewById<RelativeLayout>(Resource.Id.linatePhoneBook).Visibility = ViewStates.Gone;
                        break;
                    }
                case "TRANSPORT_TRAIN":
                    {
                        title.Text = AppResources.Strings.TRANSPORTS_MXPE_TITLE;
                        desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_MXPE_DESCRIPTION.Replace("\n", "<br/>"));
                        view.FindViewById<RelativeLayout>(Resource.Id.linatePhoneBook).Visibility = ViewStates.Gone;
                        break;
                    }
                case "TRANSPORT_PULLMAN":
                    {
                        title.Text = AppResources.Strings.TRANSPORT_PULLMAN_LABEL;
                        if (airportIsLIN)
                            desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_PULLMAN_DESCRIPTION.Replace("\n", "<br/>"));
                        else
                        {
                            // For MXP the coach text follows the MXPE description in one string,
                            // so both go through the same newline conversion.
                            string s = AppResources.Strings.TRANSPORTS_MXPE_DESCRIPTION + "    " + AppResources.Strings.TRANSPORTS_PULLMAN_DESCRIPTION_MXP;
                            desc.TextFormatted = Android.Text.Html.FromHtml(s.Replace("\n", "<br/>"));
                        }
                        view.FindViewById<RelativeLayout>(Resource.Id.linatePhoneBook).Visibility = ViewStates.Gone;
                        break;
                    }
                case "TRANSPORT_BUS_METRO":
                    {
                        title.Text = AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_LABEL;
                        view.FindViewById<RelativeLayout>(Resource.Id.linatePhoneBook).Visibility = ViewStates.Gone;
                        if (airportIsLIN)
                            desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION.Replace("\n", "<br/>"));
                        else
                            desc.TextFormatted = Android.Text.Html.FromHtml(AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION_MXP.Replace("\n", "<br/>"));
                        break;
                    }
                // Generic card: no description, more bar or info icon; the more button shows and
                // the phone book gets padding converted from dp.
                case "serviceGeneric":
                    {
                        title.Text = AppResources.Strings.HOMEPAGE_MENU_TRASPORT;
                        moreBtn.Visibility = ViewStates.Visible;
                        desc.Visibility = ViewStates.Gone;
                        view.FindViewById<LinearLayout>(Resource.Id.moreBar).Visibility = ViewStates.Gone;
                        view.FindViewById<ImageView>(Resource.Id.more_info_Icon).Visibility = ViewStates.Gone;
                        view.FindViewById<RelativeLayout>(Resource.Id.linatePhoneBook).SetPadding(px("5dp"), px("10dp"), 0, px("10dp"));
                        break;
                    }
            }
            //Se è passata una stringa vuota nasconde la descrizione
            if (string.IsNullOrEmpty(desc.Text))
            {
                // Hiding the bar too means an empty description can never be expanded.
                desc.Visibility = ViewStates.Gone;
                moreBar.Visibility = ViewStates.Gone;
            }
            return view;
        }

        /// <summary>
        /// OnMoreClick: animation open description animation 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onMoreClicked(object sender, EventArgs args)
        {

            if (!isExpanded)
            {

                // The current collapsed height is the start. Lifting the line limit and
                // remeasuring at the same width with unbounded height gives the full height. For
                // example, 120 px collapsed and 300 px full gives a delta of 180.
                var finalHeight = desc.MeasuredHeight;
                desc.SetMaxLines(int.MaxValue);
                desc.Measure(View.MeasureSpec.MakeMeasureSpec(desc.Width, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                var deltaHeight = desc.MeasuredHeight - finalHeight;

                var anim = new HeightAnimation(desc, deltaHeight, finalHeight);
                anim.Duration = 200;
                desc.StartAnimation(anim);
                // Split(null) splits on whitespace, so only the first word of the uppercased CLOSE
                // text is shown, plus two spaces.
                more.Text = AppResources.Strings.CLOSE.ToUpper().Split(null)[0] + "  ";
                // Turns the chevron over to show the text can be collapsed; the else branch resets
                // it to 0.
                moreImg.Rotation = 180f;
            }
            else
            {
                // Reverse of expansion: start from the full height and remeasure at the collapsed
                // limit. For example, 300 px down to 120 px gives a delta of -180.
                var finalHeight = desc.MeasuredHeight;
                desc.SetMaxLines(MAX_LINE_COUNT);
                desc.Measure(View.MeasureSpec.MakeMeasureSpec(desc.Width, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                var deltaHeight = desc.MeasuredHeight - finalHeight;

                var anim = new HeightAnimation(desc, deltaHeight, finalHeight);
                anim.Duration = 200;
                more.Text = AppResources.Strings.TRANSPORTS_MORE.ToUpper();
                moreImg.Rotation = 0;
                desc.StartAnimation(anim);
            }

            // Flipped after either branch, so the next tap runs the opposite one.
            isExpanded = !isExpanded;
        }

        /*
         * Method to translate dimension for Android
         */
        private int px(string dp) {
            // Converts strings such as "10dp" to pixels with the display metrics of view, so it
            // needs view to be inflated first.
            return DimensionConverter.stringToDimensionPixelSize(dp, this.view.Resources.DisplayMetrics);
        }
    }
}
