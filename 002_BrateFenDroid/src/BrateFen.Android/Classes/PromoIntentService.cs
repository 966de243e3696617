/*
 * Handles a tapped promo notification: it reads a URL and a notification id from the extras,
 * routes the URL, and then cancels that notification. URLs starting with "sea:" name a generic
 * page that is fetched and handed to WebDetailActivity as JSON. E-shop URLs are resolved to a
 * runtime address and opened through a view intent, and any other URL loads in WebViewCustom.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace BrateFen.Droid
{
    [Service]
    public class PromoIntentService : IntentService
    {
        /// <summary>
        /// Extra keys shared with whatever code builds the intent for this service.
        /// </summary>
        public const string PROMOURL = "promourl";
        public const string PROMOID = "promoid";

        protected override void OnHandleIntent(Intent intent)
        {
            try {
                // Missing extras leave b null; the resulting exception lands in the outer catch,
                // which also skips cancelling the notification.
                Bundle b = intent.Extras;
                string url = b.GetString(PROMOURL, "");
                int promoId = b.GetInt(PROMOID, -1);
                if (url.StartsWith("sea:", StringComparison.InvariantCultureIgnoreCase))
                {
                    string urlPart = url.Substring(6);
                    string[] stringArr = urlPart.Split('/');
                    if (stringArr.Length == 2)
                    {
                        string pageId = stringArr[1];

                        // Null or error responses are dropped without feedback; NewTask is set
                        // because the activity is started from a service context.
                        BrateFen.Services.GenericPageService.ControlGenericPage.SharedInstance.RetrievePageAsync(pageId, delegate (BrateFen.Models.Response<BrateFen.Models.GenericPage> resPage) {
                            if (resPage != null)
                            {
                                if (resPage.Error)
                                {
                                }
                                else
                                {
                                    Intent newIntent = new Intent(this,typeof(WebDetailActivity));

                                    newIntent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject(resPage.Value));
                                    newIntent.SetFlags(ActivityFlags.NewTask);
                                    this.StartActivity(newIntent);

                                }

                            }
                        });
                    }
                    else if (stringArr.Length == 3)
                    {
                        string lang = stringArr[1];
                        string pageId = stringArr[2];

                        BrateFen.Services.GenericPageService.ControlGenericPage.SharedInstance.RetrievePageWithLangAsync(pageId, lang, delegate (BrateFen.Models.Response<BrateFen.Models.GenericPage> resPage) {
                            if (resPage != null)
                            {
                                if (resPage.Error)
                                {
                                }
                                else
                                {
                                    Intent newIntent = new Intent(this, typeof(WebDetailActivity));

                                    newIntent.PutExtra(WebDetailActivity.EXTRA_WEBVIEW_CONTENT, Newtonsoft.Json.JsonConvert.SerializeObject(resPage.Value));
                                    newIntent.SetFlags(ActivityFlags.NewTask);
                                    this.StartActivity(newIntent);

                                 
                                }

                            }
                        });
                    }

                }
                else
                {
                    try {
                        // Either the helper's check or a plain "torvitor" substring sends the URL
                        // down the e-shop path.
                        if (BrateFen.Utils.SharedUtils.shouldOpenEShopWebview(url) || url.Contains("torvitor"))
                        {

                            string eshopRuntimeUrl = EshopTokenManager.getEshopUrl(url);
                            Intent resultIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(eshopRuntimeUrl));
                            StartActivity(resultIntent);

                        }
                        else
                        {

                            Bundle webViewBundle = new Bundle();
                            webViewBundle.PutString("UrlToLoad", url);
                            Intent newIntent = new Intent(this, typeof(WebViewCustom));

                            newIntent.PutExtras(webViewBundle);
                            newIntent.SetFlags(ActivityFlags.NewTask);
                            this.StartActivity(newIntent);

                        }


                    }
                    catch (Exception e)
                    {
                        // This inner catch keeps a routing failure from skipping the notification
                        // cancel below.
                        System.Console.WriteLine(e);
                    }
                }

                // remove notification from bar
                NotificationManager nMgr = (NotificationManager)GetSystemService(NotificationService);
                // promoId defaults to -1 when the extra is absent, in which case this cancels id
                // -1.
                nMgr.Cancel(promoId);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            
        }
    }
}
