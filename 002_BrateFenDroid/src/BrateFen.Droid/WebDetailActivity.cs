/*
 * Shows a generic content page passed as JSON in EXTRA_WEBVIEW_CONTENT. OnCreate binds the views
 * first; LoadIntentData then deserializes the GenericPage, tracks the page view, fills the title
 * and HTML body, and hands off to CreateButton. When the page carries a call to action,
 * CreateButton shows a styled button. Its click handler routes by the flow's Type and Value to
 * native screens, a background service or a URL web view.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Content.PM;
using BrateFen.Utils;
using BrateFen.Utils.PRM;
using BrateFen.Services.PropertiesServices;
using Com.Adobe.Mobile;
using BrateFen.Models.PRM;

namespace BrateFen.Droid {
    [Activity(Label = "WebDetailActivity")]
    public class WebDetailActivity : BaseActivity {

        /// <summary>
        /// This extra holds the GenericPage JSON; without it nothing beyond the layout is filled
        /// in.
        /// </summary>
        public static readonly string EXTRA_WEBVIEW_CONTENT = "EXTRA_WEBVIEW_CONTENT";

		WebView DetailWebView;
        TextView TitleTextView;
        Button CallToActionButton;

        /// <summary>
        /// Shared by the ProfileActivity and PRM gate branches of the click handler.
        /// </summary>
        Android.Content.Intent intent;
        string content;
        Models.GenericPage details;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);

            SetView(Resource.Layout.content_webdetail,false,true,false,false,true);

            SetupViews ();
            LoadIntentData ();
        }

        void SetupViews () {
            DetailWebView = FindViewById<WebView>(Resource.Id.detailContent);
            DetailWebView.Settings.JavaScriptEnabled = true;
            // Every request from this WebView carries " maas" appended to the platform's default
            // user agent.
            DetailWebView.Settings.UserAgentString += " maas";

            TitleTextView = FindViewById<TextView>(Resource.Id.webDetailTitle);
            TitleTextView.Typeface = FontCache.Instance.HelveticaMdCn;

            CallToActionButton = FindViewById<Button>(Resource.Id.CallToActionButton);
        }

        void LoadIntentData () {
            if(Intent.HasExtra(EXTRA_WEBVIEW_CONTENT)){
                content = Intent.GetStringExtra(EXTRA_WEBVIEW_CONTENT);
                details = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.GenericPage>(content);

                // The analytics name is GENERIC_PAGE followed by the upper-cased title, so a title
                // of "Parking" is tracked as GENERIC_PAGE plus "PARKING". Pages with no title are
                // not tracked.
                if (details != null && !string.IsNullOrEmpty (details.Title))
                    TrackPage (AnalyticsCodes.GENERIC_PAGE + details.Title.ToUpper ());

                TitleTextView.Text = details.Title;
                // The body HTML comes straight from the JSON Text field and is loaded with a null
                // encoding.
                DetailWebView.LoadData(details.Text,"text/html",null);

                CreateButton();
            }        
        }

        void CreateButton () {
            // Without a call to action the button keeps the state the layout gives it.
            if (details.CallToAction == null) return;

            // One Bundle is created per CreateButton call and shared by every click, so keys
            // written on earlier clicks stay in it.
            Bundle extra = new Bundle ();

            CallToActionButton.Visibility = ViewStates.Visible;
            CallToActionButton.Text = details.CallToAction.Title;
            // The Color field is the key into GP_BTN_COLORS_ANDROID, and the resulting colour
            // string goes through Color.ParseColor.
            CallToActionButton.SetBackgroundColor(Android.Graphics.Color.ParseColor(Constant.GP_BTN_COLORS_ANDROID[details.CallToAction.Color]));
            CallToActionButton.Typeface = FontCache.Instance.HelveticaBold;
            CallToActionButton.SetTextColor(Android.Graphics.Color.White);
			CallToActionButton.Click += async (sender, e) => {
                // Any exception in the handler, including one from the awaited network calls, is
                // caught and dropped.
                try {
                    // NATIVE flows dispatch on Value here; the Type switch below still runs
                    // afterwards but has no NATIVE case.
                    if(details.CallToAction.Flow.Type.Equals ("NATIVE"))
                        switch(details.CallToAction.Flow.Value){
                            case "VMP_SIGN_UP":
                                extra.PutString(ProfileActivity.SECTION, "cardSection");
                                intent = new Intent (this, typeof (ProfileActivity));
                                intent.PutExtras (extra);
                                this.StartActivity (intent);
                                break;
                            case "SIGN_UP":
                                Intent i = new Intent(this, typeof(LoginActivity));
                                this.StartActivity(i);
                                break;
                            case "GATE_APP":

                                // Both gate lookups are awaited in order before the prefixes
                                // request is made.
                                var response = await PRMGateAppointmentManager.GetGateAppointmentResponse();
                                var recall_request = await PRMGateAppointmentManager.GetRecallRequest();

                                // The recall request is stored only when the response is non-null,
                                // while the response itself is stored even when null.
                                if (response != null) {
                                    IntentArgs.Instance.PRMRecallRequest = recall_request;
                                }
                                IntentArgs.Instance.PRMGateAppointmentResponse = response;

                                var prefixesResp = await ControlProperties.SharedInstance.GetPrefixes();

                                // A failed prefixes call shows an alert with no follow-up. On
                                // success, the gate screen opens only when the prefixes are
                                // non-null, and they are passed to it as JSON.
                                if (prefixesResp.Error)
                                {

                                    ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, "", AppResources.Strings.PRM_GATE_ERROR_REQ,
                                              res =>
                                              {
                                              });
                                }
                                else {
                                    intent = new Intent(this, typeof(PrmGateActivity));
                                    var prefixes = prefixesResp.Value;
                                    if(prefixes != null){
                                     intent.PutExtra(PrmGateActivity.PRM_GATE_BUNDLE, Newtonsoft.Json.JsonConvert.SerializeObject(prefixes));
                                     this.StartActivity(intent);
                                    }

                                }

                                break;

                        }
                    
                    // GENERIC_PAGE passes the value to PromoIntentService as promourl, and URL
                    // opens WebViewCustom with it as UrlToLoad. Any other type does nothing here.
                    switch(details.CallToAction.Flow.Type){
                        case "GENERIC_PAGE":
                            extra.PutString ("promourl", details.CallToAction.Flow.Value);
                            Intent i = new Intent (this, typeof (PromoIntentService));
                            i.PutExtras (extra);
                            this.StartService (i);
                            break;
                        case "URL":
                            extra.PutString ("UrlToLoad", details.CallToAction.Flow.Value);
                            Intent intentWeb = new Intent (this, typeof (WebViewCustom));
                            intentWeb.PutExtras (extra);
                            this.StartActivity (intentWeb);
                            break;
                    }
                } catch (System.Exception) {
                }
			};
        }
    }
}
