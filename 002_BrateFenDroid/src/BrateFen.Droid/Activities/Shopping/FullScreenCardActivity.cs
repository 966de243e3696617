/*
 * Full-screen portrait view of a barcode image. Without the BarCodeUrl extra it goes back and
 * returns before any layout is set. Otherwise it inflates the card layout and styles the title
 * text. It then rotates the barcode view by 180 degrees and, for a non-empty URL, appends an
 * orientation query before loading the image asynchronously into that view.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Widget;
using Android.Graphics;
using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using Android.Content;
using BrateFen.Utils;

namespace BrateFen.Droid
{
	[Activity(Label = "FullScreenCardActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class FullScreenCardActivity : BaseActivity
	{
		public static string CARD_URL = "CardUrl";
		public static string BARCODE_URL = "BarCodeUrl";

		ImageViewAsync img;
		ImageViewAsync barcode;

		string imgUrl;
		string barcodeUrl;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (Intent.HasExtra(BARCODE_URL))
			{
				barcodeUrl = Intent.GetStringExtra(BARCODE_URL);
			}
			else
			{
				// The return stops OnCreate from inflating the layout and loading the image after
				// leaving.
				OnBackPressed();
				return;
			}

			SetView(Resource.Layout.fullscreen_card, false, true, false, false, false);

			LinearLayout top = FindViewById<LinearLayout>(Resource.Id.captionContainer);

			TextView top_title = FindViewById<TextView>(Resource.Id.top_title);
			top_title.Typeface = FontCache.Instance.HelveticaLight;
			top_title.SetTextColor(Color.White);
			top_title.Text = "ViaMilano Program";

			barcode = FindViewById<ImageViewAsync>(Resource.Id.barcodeImageView);
			barcode.Rotation = 180;

			if (!string.IsNullOrEmpty(barcodeUrl)) {
				// The URL is sent with "?orientation=90" appended, on top of the 180-degree
				// rotation already set on the view.
				barcodeUrl += "?orientation=90";
				loadImage(barcodeUrl, barcode);
			}
		}

		private void loadImage(string url, ImageViewAsync imageContainer)
		{

			// Loads with FFImageLoading, cached for six hours and faded in; a load failure only
			// writes its message to the console.
			ImageService.Instance.LoadUrl(url, TimeSpan.FromHours(6))
			.FadeAnimation(true)
			.Success(() =>
			{
				ImageView loader = FindViewById<ImageView>(Resource.Id.loader);
			})
			.Error(e =>
			{
				Console.WriteLine("Exception while loading image: " + e.Message);
			})
			.Into(imageContainer);
		}

	}
}
