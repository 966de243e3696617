/*
 * Fills the social tab of the contact screen. It inflates the layout and sets four text views: two
 * translated messages in the bold condensed font, and a fixed profile handle and fixed hashtags in
 * the light font. It holds no state and registers no handlers, so the view only displays text.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace BrateFen.Droid
{
    /// <summary>
    /// A simple Fragment created to show the social profile and hashtags to the user.
    /// </summary>
    public class TwitterFragment : Fragment
    {

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.activity_contact_us_twitter, container, false);
            TextView instProfText = rootView.FindViewById<TextView>(Resource.Id.instProfMsg);
            TextView twitterProf = rootView.FindViewById<TextView>(Resource.Id.twitterProfile);
            TextView twitterSugTxt = rootView.FindViewById<TextView>(Resource.Id.twitterMsg);
            TextView twitterHashTag = rootView.FindViewById<TextView>(Resource.Id.hashtagTxt);


            instProfText.Text = AppResources.Strings.TWITTER_PROFILE_MSG;
            instProfText.Typeface = FontCache.Instance.HelveticaBoldCn;

            // The profile handle is a literal and does not come from AppResources, so it stays the
            // same in every language.
            twitterProf.Text = "@ExampleHub";
            twitterProf.Typeface = FontCache.Instance.HelveticaLight;

            twitterSugTxt.Text = AppResources.Strings.TWITTER_HASHTAG_MSG;
            twitterSugTxt.Typeface = FontCache.Instance.HelveticaBoldCn;

            // Both hashtags sit in one comma-separated string in a single text view.
            twitterHashTag.Text = "#AskExampleNorth , #AskExampleSouth";
            twitterHashTag.Typeface = FontCache.Instance.HelveticaLight;

            return rootView;
        }
    }
}
