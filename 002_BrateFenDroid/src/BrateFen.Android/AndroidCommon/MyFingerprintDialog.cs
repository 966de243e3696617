/*
 * Restyles the fingerprint plugin's dialog after the base class has built its view. The status
 * title becomes a centered white heading with swipe instructions, the fingerprint_cancel button is
 * hidden, and btnSkip becomes a black, relabelled cancel button, all on a dark gray background.
 */
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.Fingerprint.Dialog;

namespace BrateFen.Droid
{
    public class MyFingerprintDialog : FingerprintDialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            view.SetPadding(8, 8, 8, 8);

            var titleText = view.FindViewById<TextView>(Resource.Id.fingerprint_status);
            // The cast assumes the status text's root view is a LinearLayout; any other root type
            // throws InvalidCastException here.
            LinearLayout layout = (LinearLayout)titleText.RootView;
            layout.SetGravity(GravityFlags.Center);
            titleText.SetTextColor(Color.White);
            titleText.SetPadding(0, 20, 0, 20);
            titleText.Typeface = FontCache.Instance.HelveticaMd;
            titleText.SetTextSize(ComplexUnitType.Sp, 18);
            titleText.Gravity = GravityFlags.Center;
            titleText.Text = AppResources.Strings.FINGERPRINT_SWIPE;

            // Despite its variable name this is the button with id fingerprint_cancel; Gone
            // removes it from layout as well as from view, so it takes no space.
            var sensorImageView = view.FindViewById<Button>(Resource.Id.fingerprint_cancel);
            sensorImageView.Visibility = ViewStates.Gone;

            var cancelText = view.FindViewById<Button>(Resource.Id.btnSkip);
            cancelText.SetBackgroundColor(Color.Black);
            cancelText.SetAllCaps(true);
            cancelText.Text = AppResources.Strings.GENERALE_TEXT_CANCEL;
            cancelText.SetTextSize(ComplexUnitType.Sp, 20);
            cancelText.SetTextColor(Color.White);
            cancelText.SetPadding(20, 10, 20, 10);
            cancelText.Typeface = FontCache.Instance.HelveticaBoldCn;
            cancelText.Gravity = GravityFlags.Center;
            view.Background = new Android.Graphics.Drawables.ColorDrawable(Color.DarkGray);

            return view;
        }
    }
}
