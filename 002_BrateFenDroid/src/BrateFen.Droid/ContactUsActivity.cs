/*
 * Contact us screen. It builds a tab strip, shows a loading view while it awaits all the lists the
 * tabs use, and then opens the FAQ tab. The lists are exposed through properties that only this
 * activity sets. Each tab tap swaps a fresh fragment into a single container and keeps a reference
 * to it. A granted phone permission is handed back to that fragment if it is the phone tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.PropertiesServices;

namespace BrateFen.Droid
{
    // Contact us: four tabs (FAQ, e-mail, phone call-back, Twitter), whose lists are loaded here once for all.
    [Activity(Label = "ContactUsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ContactUsActivity : BaseActivity
    {
        /// <summary>
        /// Only a permission result carrying this request code can start the call in
        /// OnRequestPermissionsResult.
        /// </summary>
        const int CALL_PHONE_REQUEST = 124;

        public BrateFen.Models.FaqResponse FaqTypesProp { get; private set; }
        public List<AppProperties> MailTypesProp { get; private set; }
        public List<AppProperties> MailAreasProp { get; private set; }
        public List<Properties> SubjectProp { get; private set; }
        public List<Properties> PrefixProperties { get; private set; }

        // The time slots of the call-back.
        public List<string> PickerHoursList { get; private set; }

        TextView tabFaq, tabMail, tabPhone, tabTwitter;
        Fragment currentFragment;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.activity_contact_us, false, true, false, false, false, false);

            PickerHoursList = new List<string> { "09:00 - 11:00", "11:00 - 13:00", "14:00 - 16:00", "16:00 - 18:00" };

            tabFaq = FindViewById<TextView>(Resource.Id.contact_tab_faq);
            tabMail = FindViewById<TextView>(Resource.Id.contact_tab_mail);
            tabPhone = FindViewById<TextView>(Resource.Id.contact_tab_phone);
            tabTwitter = FindViewById<TextView>(Resource.Id.contact_tab_twitter);

            tabFaq.Text = AppResources.Strings.FAQ;
            tabMail.Text = AppResources.Strings.MES_EMAIL;
            tabPhone.Text = AppResources.Strings.TELEFONO;
            tabTwitter.Text = "Twitter";

            // A tab tap always creates a new fragment, so nothing typed in a tab survives
            // switching away and back. The handlers are attached before the lists load, so a tab
            // opened during loading would find the properties still null.
            tabFaq.Click += (sender, e) => ShowTab(new FaqFragment(), tabFaq);
            tabMail.Click += (sender, e) => ShowTab(new MailFragment(), tabMail);
            tabPhone.Click += (sender, e) => ShowTab(new PhoneFragment(), tabPhone);
            tabTwitter.Click += (sender, e) => ShowTab(new TwitterFragment(), tabTwitter);

            // OnCreate is async void. The await hands control back to Android, and the FAQ tab
            // appears only after every list has been awaited.
            showLoading();
            await LoadProperties();
            hideLoading();

            ShowTab(new FaqFragment(), tabFaq);
        }

        /// <summary>
        /// All five requests are started before the first await, so they run at the same time and
        /// are then collected in order. A failed request leaves its property null, except the
        /// prefixes, which fall back to an empty list.
        /// </summary>
        async Task LoadProperties()
        {
            var faqs = ControlFaq.SharedInstance.GetFaqs();
            var mailTypes = ControlAppProperties.SharedInstance.GetMailTypes();
            var mailAreas = ControlAppProperties.SharedInstance.GetMailAreas();
            var subjects = ControlProperties.SharedInstance.GetSubjects();
            var prefixes = ControlProperties.SharedInstance.GetPrefixes();

            FaqTypesProp = ValueOf(await faqs);
            MailTypesProp = ValueOf(await mailTypes);
            MailAreasProp = ValueOf(await mailAreas);
            SubjectProp = ValueOf(await subjects);
            PrefixProperties = ValueOf(await prefixes) ?? new List<Properties>();
        }

        /// <summary>
        /// Returns null both for a missing response and for one with Error set. Otherwise it
        /// returns the response's Value.
        /// </summary>
        static T ValueOf<T>(Response<T> response) where T : class
        {
            return response != null && !response.Error ? response.Value : null;
        }

        void ShowTab(Fragment fragment, TextView tab)
        {
            // Only the tapped tab is selected and bold; each of the other three is reset to light.
            foreach (var t in new[] { tabFaq, tabMail, tabPhone, tabTwitter })
            {
                t.Selected = t == tab;
                t.Typeface = t == tab ? FontCache.Instance.HelveticaBold : FontCache.Instance.HelveticaLight;
            }
            FindViewById(Resource.Id.layer3).Visibility = ViewStates.Gone;
            currentFragment = fragment;
            // Replace leaves one fragment in the container. currentFragment follows it so the
            // permission result can reach the tab on screen.
            FragmentManager.BeginTransaction().Replace(Resource.Id.contact_us_container, fragment).Commit();
        }

        // "Call now" asks for the phone permission through this activity: once given, the call starts.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The grant array is empty when the request is interrupted, hence the length check. If
            // the user has left the phone tab by now, the cast gives null and no call starts.
            if (requestCode == CALL_PHONE_REQUEST && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                (currentFragment as PhoneFragment)?.CallNowAction();
            }
        }
    }
}
