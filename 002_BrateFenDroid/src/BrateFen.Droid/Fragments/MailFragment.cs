/*
 * Drives the contact-us mail screen hosted by ContactUsActivity. It fills three spinners from the
 * host's loaded type, area and subject lists, and records the picked label and code for each.
 * Buttons toggle between the first screen and the mail form, and open a chat link. On send, the
 * picks and body text are copied into a MailRequest and passed to ControlContactUs, with the
 * host's loading overlay and alerts around the call. A successful send resets the form, the
 * spinners and their skip flags together.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;
using System.Linq;

namespace BrateFen.Droid
{
    //Fragment for mail forms
    public class MailFragment : Fragment
    {
        #region *** Properties ***
        /// <summary>
        /// Host activity, set once in OnCreate. Every handler reads the option lists and calls
        /// loading and alert helpers through it.
        /// </summary>
        ContactUsActivity father;
        LinearLayout mailForm;
        ImageView closeButton;
        TextView objText;
        Spinner typeSpin, areaSpin, subjectSpin;
        TextView contentText;
        EditText bodyMailTxt;
        Button sendServiceMailBttn;
        RelativeLayout firstScreen;
        Button chatBttn;
        TextView chatText;
        Button sendMailBttn;
        TextView sendMailText;

        const string TEXT_COLOR = "#3d3d3d";
        const float TEXT_SIZE = 14f;
        /// <summary>
        /// Selections captured by the spinner handlers and copied into mail only when sending.
        /// Codes come from each option's Value.
        /// </summary>
        string mailType, mailArea, mailSubj, mailSubjCode, mailAreaCode;
        /// <summary>
        /// Each flag is true until its spinner's first ItemSelected event, which is then ignored.
        /// firstSpinOne guards the subject spinner, firstSpinTwo the area spinner and
        /// firstSpinThree the type spinner.
        /// </summary>
        bool firstSpinOne, firstSpinTwo, firstSpinThree;
        public MailRequest mail;

        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The cast throws InvalidCastException if the fragment is attached to any other
            // activity type, so this fragment can only be hosted by ContactUsActivity.
            father = (ContactUsActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.activity_contact_us_mail_form, container, false);
            // Flags are re-armed on every view creation, so each recreated view again skips the
            // first selection event per spinner.
            firstSpinOne = true; firstSpinTwo = true; firstSpinThree = true;
            mail = new MailRequest();

            mailForm = rootView.FindViewById<LinearLayout>(Resource.Id.mailForm);
            closeButton = rootView.FindViewById<ImageView>(Resource.Id.closeBtnn);
            objText = rootView.FindViewById<TextView>(Resource.Id.objText);
            typeSpin = rootView.FindViewById<Spinner>(Resource.Id.spinner1);
            areaSpin = rootView.FindViewById<Spinner>(Resource.Id.areaSpin);
            subjectSpin = rootView.FindViewById<Spinner>(Resource.Id.subSpin);
            contentText = rootView.FindViewById<TextView>(Resource.Id.contentTxt);
            bodyMailTxt = rootView.FindViewById<EditText>(Resource.Id.bodyEmail);
            sendServiceMailBttn = rootView.FindViewById<Button>(Resource.Id.sendServiceMail);
            firstScreen = rootView.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout02);
            chatBttn = rootView.FindViewById<Button>(Resource.Id.chatBttn);
            chatText = rootView.FindViewById<TextView>(Resource.Id.chatText);
            sendMailBttn = rootView.FindViewById<Button>(Resource.Id.sendMail);
            sendMailText = rootView.FindViewById<TextView>(Resource.Id.sendMailText);

            objText.Text = AppResources.Strings.MES_EMAIL_OBJ;
            objText.Typeface = FontCache.Instance.HelveticaBold;

            contentText.Text = AppResources.Strings.MES_BODY;
            contentText.Typeface = FontCache.Instance.HelveticaBold;

            sendServiceMailBttn.Text = AppResources.Strings.TEL_LATER_SEND;
            sendServiceMailBttn.Typeface = FontCache.Instance.HelveticaBoldCn;

            chatText.Text = AppResources.Strings.MES_LIVE_CHAT;
            chatText.Typeface = FontCache.Instance.HelveticaBoldCn;

            sendMailBttn.Text = AppResources.Strings.MES_WRITE;
            sendMailBttn.Typeface = FontCache.Instance.HelveticaBoldCn;

            sendMailText.Text = AppResources.Strings.MES_EMAIL;
            sendMailText.Typeface = FontCache.Instance.HelveticaBoldCn;

            chatBttn.Text = AppResources.Strings.GO;
            chatBttn.Typeface = FontCache.Instance.HelveticaBoldCn;

            initSpinners();
            // Handlers are attached through Post, so they run after the spinners have been queued
            // for layout. Any selection event that is still raised is absorbed by the firstSpin
            // flags.
            typeSpin.Post(() => { typeSpin.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(TypeSelectedMethod); });
            areaSpin.Post(() => { areaSpin.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(AreaSelectedMethod); });
            subjectSpin.Post(() => { subjectSpin.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(SubjectSelectedMethod); });

            chatBttn.Click += OpenLiveChat;
            sendMailBttn.Click += OpenMailForm;
            closeButton.Click += CloseMailForm;
            sendServiceMailBttn.Click += SendRequestMail;

            return rootView;
        }
        //init the mail spinners from the API response
        private void initSpinners()
        {
            TextView typeLabel = GetViewLabel(AppResources.Strings.MES_OBJ_HINT);
            if (father.MailTypesProp != null)
            {
                // ConvertAll keeps the host's list order, so a label's adapter index matches its
                // index in MailTypesProp. The selection handlers rely on this.
                var tmpl = father.MailTypesProp.ConvertAll(obj => obj.Label);
                ArrayAdapter<string> typeAdapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.simple_spinner_list, tmpl);
                // When a list is null, this spinner's adapter is left unchanged, and OpenMailForm
                // will not show the form anyway.
                typeSpin.Adapter = new NothingSelectedSpinnerAdapter(typeAdapter, Resource.Layout.simple_spinner_list, this.Activity, typeLabel);
            }

            TextView areaLabel = GetViewLabel(AppResources.Strings.MES_OBJ_AREA_HINT);
            if (father.MailAreasProp != null)
            {
                var tmpll = father.MailAreasProp.ConvertAll(objj => objj.Label);
                ArrayAdapter<string> areaAdapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.simple_spinner_list, tmpll);
                areaSpin.Adapter = new NothingSelectedSpinnerAdapter(areaAdapter, Resource.Layout.simple_spinner_list, this.Activity, areaLabel);
            }

            TextView subjLabel = GetViewLabel(AppResources.Strings.MES_OBJ_SERVICE_HINT);
            if (father.SubjectProp != null)
            {
                var tmpp = father.SubjectProp.ConvertAll(obj => obj.Label);
                ArrayAdapter<string> subjAdapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.simple_spinner_list, tmpp);
                subjectSpin.Adapter = new NothingSelectedSpinnerAdapter(subjAdapter, Resource.Layout.simple_spinner_list, this.Activity, subjLabel);
            }
        }

        private void SubjectSelectedMethod(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (!firstSpinOne)
            {
                // The index is the spinner position minus one. Position 1 maps to element 0 of
                // SubjectProp, and position 3 to element 2, so the adapter's rows are offset by
                // one from the list.
                mailSubj =  father.SubjectProp.ElementAt(e.Position - 1).Label;
                mailSubjCode= father.SubjectProp.ElementAt(e.Position - 1).Value;
            }
            firstSpinOne = false;
        }

        private void AreaSelectedMethod(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (!firstSpinTwo)
            {
                // Same minus-one mapping as the subject spinner. Both the label and the code are
                // kept, and both are sent.
                mailArea = father.MailAreasProp.ElementAt(e.Position - 1).Label;
                mailAreaCode = father.MailAreasProp.ElementAt(e.Position - 1).Value;
            }
            firstSpinTwo = false;
        }

        private void TypeSelectedMethod(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if(!firstSpinThree)
                mailType = father.MailTypesProp.ElementAt(e.Position - 1).Value;
            firstSpinThree = false;
        }

        private void OpenLiveChat(object sender, System.EventArgs e)
        {
            Intent msgIntent;
            try
            {
                //try to open fb messenger app
                msgIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("fb-messenger://user/000000000000000"));
                // StartActivity throws ActivityNotFoundException when no installed app handles
                // this URI scheme. That exception selects the fallback below.
                StartActivity(msgIntent);
            }
            catch (ActivityNotFoundException exc)
            {
                //if not present open web link
                msgIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://m.me/examplehub?ref=SOURCE=MOBILE_APP_REFERRAL"));
                // The https fallback is normally handled by a browser. If nothing can open it,
                // this second StartActivity is not guarded.
                StartActivity(msgIntent);
            }
        }

        #region Request
        private async void SendRequestMail(object sender, System.EventArgs e)
        {
            // Only type, area, subject and body are checked. The two codes are sent as they are,
            // even if empty.
            if(!string.IsNullOrEmpty(mailType) && !string.IsNullOrEmpty(mailArea) && !string.IsNullOrEmpty(mailSubj) && !string.IsNullOrEmpty(bodyMailTxt.Text))
            {
                // The overlay is shown before the await and hidden after it on both the error and
                // success paths. An exception from SendMailRequest would skip hideLoading and
                // escape this async void handler.
                father.showLoading();
                mail.type = mailType;
                mail.area = mailArea;
                mail.subject = mailSubj;
                mail.areaCode = mailAreaCode;
                mail.subjectCode = mailSubjCode;
                mail.text = bodyMailTxt.Text;
                // The fields of the shared mail instance are overwritten on each attempt. After an
                // error they keep the last values until a new send or a success reset.
                Response<GenericResponse> resp = await ControlContactUs.SharedInstance.SendMailRequest(mail);
                father.hideLoading();
                if (resp.Error)
                    father.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, resp.MessageError, r => { });
                else
                {
                    //reset form
                    mail = new MailRequest();
                    // Fields are cleared to "" rather than null. The IsNullOrEmpty checks treat
                    // both the same, so the next send is blocked until new picks are made.
                    mailAreaCode = ""; mailSubjCode = ""; mailType = ""; mailArea = ""; mailSubj = "";
                    bodyMailTxt.Text = "";
                    // Flags are re-armed before initSpinners installs fresh adapters, so the
                    // selection event after the reset is not mapped to an option.
                    firstSpinThree = true; firstSpinOne = true; firstSpinTwo = true;
                    initSpinners();
                    father.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.MAIL_OK_SENT, resp.Message, r => { });
                }
            }
            else
            {
                father.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.LOGIN_ERROR_FILL_ALL_FIELDS, r => { });
            }
        }
        #endregion

        #region UIUtils
        private void CloseMailForm(object sender, System.EventArgs e)
        {
            // layer3 lives in the host's layout, not in this fragment's view. Closing the form
            // restores it together with the first screen.
            father.FindViewById(Resource.Id.layer3).Visibility = ViewStates.Visible;
            firstScreen.Visibility = ViewStates.Visible;
            mailForm.Visibility = ViewStates.Gone;
        }

        private void OpenMailForm(object sender, System.EventArgs e)
        {
            bool isLoggedIn = SharedUtils.IsLoggedIn();
            
            // The form opens only for a logged-in user whose host has loaded all three lists. This
            // keeps the selection handlers from indexing into a null list.
            if (isLoggedIn && father.MailAreasProp != null && father.MailTypesProp != null && father.SubjectProp != null)
            {
                father.FindViewById(Resource.Id.layer3).Visibility = ViewStates.Gone;
                firstScreen.Visibility = ViewStates.Gone;
                mailForm.Visibility = ViewStates.Visible;
            }
            else
            {
                // Login is checked first, so a logged-out user sees the login alert even when
                // lists are missing. Otherwise a generic error is shown.
                if (!isLoggedIn)
                    father.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_TITLE, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_MSG, r => { });
                else father.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.ERR_GENERIC, AppResources.Strings.ERR_GENERIC, r => { });
            }
        }
        private TextView GetViewLabel(string label)
        {
            // Builds the hint view that each spinner adapter receives along with its labels. One
            // new instance is made per spinner on every initSpinners call.
            TextView tv = new TextView(Activity);
            tv.Background = ContextCompat.GetDrawable(Activity, Resource.Drawable.main_btn_selector);
            // Only the left edge is padded, by 8dp converted to pixels for the current screen
            // density.
            tv.SetPadding(px("8dp"), 0, 0, 0);
            tv.SetTextColor(Color.ParseColor(TEXT_COLOR));
            tv.Text = label;
            tv.Gravity = GravityFlags.CenterVertical;
            tv.TextSize = TEXT_SIZE;
            tv.Typeface = FontCache.Instance.HelveticaLight;
            // GenerateViewId gives each label an id that does not collide with ids generated
            // earlier in the process.
            tv.Id = View.GenerateViewId();
            return tv;
        }

        private int px(string dp)
        {
            // Uses this fragment's Resources, so it needs the fragment to be attached. It is
            // called only while building labels during view setup or after a send.
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
        #endregion
    }
}
