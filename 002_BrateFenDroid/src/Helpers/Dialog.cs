/*
 * Shows modal alert dialogs with either two buttons or one, built from one shared layout and
 * styled with fonts from the FontCache singleton, and reports the user's choice through a
 * callback. Both methods create a Dialog on the given context and remove its title. They turn off
 * back-key and outside-touch cancelling, so the user leaves only through a button. They show the
 * dialog only if the current top activity is not finishing.
 */
using System;
using Plugin.CurrentActivity;
using Android.App;
using Android.Content;
using Android.Widget;

namespace BrateFen.Droid
{
	public class MyAlert
	{
		public void Alert2B (Context ctx, String btn1, String btn2, String title, String msg, Action<Android.App.Result> callback)
		{
			// The finishing check at the end uses this current activity from the plugin, not ctx,
			// so the two can differ.
			var top = CrossCurrentActivity.Current;

			var dlg = new Dialog (ctx);
			// Android requires window features to be requested before SetContentView, so this call
			// must stay above it.
			dlg.Window.RequestFeature (Android.Views.WindowFeatures.NoTitle);
			dlg.SetCancelable (false);
			dlg.SetCanceledOnTouchOutside (false);
			dlg.SetContentView (Resource.Layout.SEAGenericDialog);
			var dlgMainText = (TextView)dlg.FindViewById (Resource.Id.dlg_title);
			var dlgSubtext = (TextView)dlg.FindViewById (Resource.Id.dlg_message);
			var dlgBtn1 = (Button)dlg.FindViewById (Resource.Id.dlg_btn_1);
			var dlgBtn2 = (Button)dlg.FindViewById (Resource.Id.dlg_btn_2);

			dlgMainText.Text = title;
			dlgMainText.Typeface = m.HelveticaBold;
			dlgSubtext.Text = msg;
			dlgSubtext.Typeface = m.HelveticaLight;

			dlgBtn1.Text = btn1;
			dlgBtn1.Typeface = m.HelveticaBold;
			dlgBtn2.Text = btn2;
			dlgBtn2.Typeface = m.HelveticaBold;
			// Each button closes the dialog and then invokes the callback: button 1 reports Ok and
			// button 2 reports Canceled. The callback must be non-null or the click throws.
			dlgBtn1.Click += delegate {
				dlg.Dismiss ();
				callback (Android.App.Result.Ok);
			};
			dlgBtn2.Click += delegate {
				dlg.Dismiss ();
				callback (Android.App.Result.Canceled);
			};
			// When the activity is finishing, the dialog is never shown, so neither button can
			// fire and the callback is never called.
			if (!top.Activity.IsFinishing) { 
				dlg.Show ();
			}
		}

		public void Alert1B (Context ctx, String btn1,String title, String msg, Action<Android.App.Result> callback)
		{
			var top = CrossCurrentActivity.Current;

			var dlg = new Dialog (ctx);
			dlg.Window.RequestFeature (Android.Views.WindowFeatures.NoTitle);
			dlg.SetCancelable (false);
			dlg.SetCanceledOnTouchOutside (false);
			dlg.SetContentView (Resource.Layout.SEAGenericDialog);
			var dlgMainText = (TextView)dlg.FindViewById (Resource.Id.dlg_title);
			var dlgSubtext = (TextView)dlg.FindViewById (Resource.Id.dlg_message);
			var dlgBtn1 = (Button)dlg.FindViewById (Resource.Id.dlg_btn_1);
			var dlgBtn2 = (Button)dlg.FindViewById (Resource.Id.dlg_btn_2);
			var dlgSpace = (Space)dlg.FindViewById (Resource.Id.dlg_space);



			dlgMainText.Text = title;
			dlgMainText.Typeface = m.HelveticaBold;
			dlgSubtext.Text = msg;
			dlgSubtext.Typeface = m.HelveticaLight;

			dlgBtn1.Text = btn1;
			dlgBtn1.Typeface = m.HelveticaBold;
			// Gone rather than Invisible removes the second button and its spacer from the layout,
			// so the remaining button takes their space.
			dlgBtn2.Visibility = Android.Views.ViewStates.Gone;
			dlgSpace.Visibility = Android.Views.ViewStates.Gone;
			dlgBtn1.Click += delegate {
				// This variant closes with Cancel instead of Dismiss. No cancel listener is
				// registered here, so the visible effect is the same.
				dlg.Cancel ();
				callback (Android.App.Result.Ok);
			};
			if (!top.Activity.IsFinishing) { 
				dlg.Show ();
			}
		}

		FontCache m = FontCache.Instance;

	}
}
