/*
 * Shows one purchase passed as JSON in the intent extra: its description, order date, stay period,
 * code with PIN, and a barcode image fetched by URL. If the extra is missing or deserializes to
 * null, the activity finishes before any layout is set. The period and code lines are built by
 * JoinNotEmpty, so a missing half leaves no stray separator.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Utils;
using FFImageLoading;
using FFImageLoading.Views;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    // One purchase of the e-shop (extra "purchaseExtra"): what, when, its code and PIN, and its barcode to show at the airport.
    [Activity(Label = "PurchaseDetailActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PurchaseDetailActivity : BaseActivity
    {
        public const string PURCHASE_EXTRA = "purchaseExtra";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Purchase purchase = Intent.HasExtra(PURCHASE_EXTRA) ? JsonConvert.DeserializeObject<Purchase>(Intent.GetStringExtra(PURCHASE_EXTRA)) : null;
            if (purchase == null)
            {
                Finish();
                return;
            }

            SetView(Resource.Layout.purchase_detail, false, true, false, false, true);

            FindViewById<TextView>(Resource.Id.purchase_description).Text = String.IsNullOrEmpty(purchase.Description) ? purchase.ShortDescription : purchase.Description;
            // A value that is not in yyyy-MM-dd is shown unchanged, and an empty one becomes an
            // empty string.
            FindViewById<TextView>(Resource.Id.purchase_date).Text = purchase.OrderDate.ApplyFormatter("yyyy-MM-dd", "dd/MM/yyyy");
            FindViewById<TextView>(Resource.Id.purchase_period).Text = JoinNotEmpty(" - ", purchase.CheckinDate, purchase.CheckoutDate);
            FindViewById<TextView>(Resource.Id.purchase_code).Text = JoinNotEmpty("  PIN ", purchase.Code, purchase.Pin);

            var barcode = FindViewById<ImageViewAsync>(Resource.Id.purchase_barcode);
            // With no barcode URL the image view is removed from the layout. Otherwise
            // FFImageLoading loads the image into it with a 12-hour cache duration.
            if (String.IsNullOrEmpty(purchase.BarcodeUrl))
                barcode.Visibility = ViewStates.Gone;
            else
                ImageService.Instance.LoadUrl(purchase.BarcodeUrl, TimeSpan.FromHours(12)).Into(barcode);
        }

        /// <summary>
        /// For example, ("  PIN ", "AB12", "") gives "AB12", (sep, "", "1234") gives "1234", and
        /// two nulls give "".
        /// </summary>
        static string JoinNotEmpty(string separator, string first, string second)
        {
            if (String.IsNullOrEmpty(second))
                return first ?? "";
            if (String.IsNullOrEmpty(first))
                return second;
            return first + separator + second;
        }
    }
}
