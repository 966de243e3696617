/*
 * Sets up a portrait chat screen: after base initialisation it inflates the livechat layout
 * through SetView, records a chat page view for analytics, and stores the preferred airport
 * returned by SharedUtils in a field.
 */
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;

namespace BrateFen.Droid
{
	[Activity(Label = "LiveChatActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LiveChatActivity : BaseActivity
	{
		private WebView webView;
		private User user;

		private LinearLayout liveChatLayout;

		private string airport;
      
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

            SetView(Resource.Layout.livechat, false, true, false, false, false);

            TrackPage (AnalyticsCodes.CHAT.ToString ());

			airport = SharedUtils.getPreferredAirport();
		}
	}
}
