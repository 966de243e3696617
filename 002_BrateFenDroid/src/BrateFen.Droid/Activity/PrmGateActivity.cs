/*
 * Runs a two-step screen for requesting a gate appointment: the first step collects a phone
 * prefix, a phone number, a file code and a consent tick, and the second step confirms the request
 * and offers a single recall. OnCreate binds the views and fills the prefix spinner from a JSON
 * list passed in the intent. It jumps straight to the second step when IntentArgs already holds an
 * appointment response. SendButton_Click validates the input, calls PRMController and, on success,
 * switches to the second step and stores the request and response through
 * PRMGateAppointmentManager. RecallButton_Click reads that stored request back rather than the
 * form, so it needs a previously saved appointment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Services;
using BrateFen.Utils;
using BrateFen.Utils.PRM;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Services.PRMService;
using AppResources;

namespace BrateFen.Droid
{
    [Activity(Label="PrmGateActivity", ScreenOrientation = ScreenOrientation.Portrait,
              WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class PrmGateActivity : BaseActivity
    {
        /// <summary>
        /// Intent extra key whose value is a JSON array of Properties used as phone prefixes;
        /// without it the spinner is left with no adapter.
        /// </summary>
        public static string PRM_GATE_BUNDLE = "prm_gate";

        IList<Properties> prefixes;
        Spinner prefixSpinner;
        PrmSimpleSpinnerAdapter prefxAdapter;

        /// <summary>
        /// Maps each prefix's Value to its Label; the Value becomes the spinner item that is
        /// prepended to the phone number on send.
        /// </summary>
        Dictionary<string, string> prefixesDict;

        LinearLayout firstStep;
        LinearLayout secondStep;

        TextView infoMain;
        TextView insertText;
        EditText phoneNumber;
        TextView infoPratica;
        EditText codicePratica;
        TextView sendButton;
        TextView recallButton;

        CheckBox privacyCB;
        TextView privacyText;
        ImageView privacyInfo;

        /// <summary>
        /// Set only from IntentArgs in OnCreate; when it is non-null, ShowRecallView hides the
        /// recall button and shows the already-sent text.
        /// </summary>
        PRMRecallRequest recall_request;
        PRMGateAppointmentRequest reqSent;

        TextView subs1;
        TextView subs2;
        TextView tnksbttn;

        /// <summary>
        /// Holds the last appointment response, taken either from IntentArgs or from a successful
        /// send.
        /// </summary>
        BrateFen.Models.PRM.PRMGateAppointmentResponse responseObtained = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.PrmGateLayout, false, true, false, true);

            TrackPage(AnalyticsCodes.PRM_GATE.ToString());

            TextView TitleLabel;
            BrateFen.Models.PRM.PRMGateAppointmentResponse responseBundle;

            // The prefixes list stays null when the extra is missing, which skips the spinner
            // setup further down.
            if (Intent.HasExtra(PRM_GATE_BUNDLE))
            {
                string json = Intent.Extras.GetString(PRM_GATE_BUNDLE);
                this.prefixes = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<Properties>>(json); 
            }

            firstStep = FindViewById<LinearLayout>(Resource.Id.prm_gate_first_step);
            secondStep = FindViewById<LinearLayout>(Resource.Id.prm_gate_second_step);

            TitleLabel = FindViewById<TextView>(Resource.Id.prm_gate_title);
            TitleLabel.Typeface = FontCache.Instance.HelveticaLight;
            TitleLabel.Text = Strings.PRM_GATE_TITLE;

            infoMain = FindViewById<TextView>(Resource.Id.prm_gate_info_main);
            infoMain.Text = Strings.PRM_GATE_MAIN;
            infoMain.Typeface = FontCache.Instance.HelveticaLight;

            insertText = FindViewById<TextView>(Resource.Id.prm_gate_number_info);
            insertText.Text = Strings.PRM_GATE_NUM_INFO;
            insertText.Typeface = FontCache.Instance.HelveticaBold;

            phoneNumber = FindViewById<EditText>(Resource.Id.prm_gate_number_insert_field);
            phoneNumber.Hint = Strings.PRM_GATE_NUM_PHOLDER;

            infoPratica = FindViewById<TextView>(Resource.Id.prm_gate_code_info);
            infoPratica.Text = Strings.PRM_GATE_CODE_INFO;
            infoPratica.Typeface = FontCache.Instance.HelveticaBold;

            codicePratica = FindViewById<EditText>(Resource.Id.prm_gate_code_insert_field);
            codicePratica.Hint = Strings.PRM_GATE_CODE_PHOLDER;

            sendButton = FindViewById<TextView>(Resource.Id.prm_gate_button);
            sendButton.Text = Strings.SEND.ToUpper();
            sendButton.Typeface = FontCache.Instance.HelveticaBold;

            privacyCB = FindViewById<CheckBox>(Resource.Id.prm_gate_consensi_checkbox);
            privacyText = FindViewById<TextView>(Resource.Id.prm_gate_consensi_label);
            privacyText.Text = Strings.PRM_CONSENSO;

            privacyInfo = FindViewById<ImageView>(Resource.Id.prm_gate_consensi_info);
            privacyInfo.SetColorFilter(Color.Black);
            // Opens the consent document for the current header language: "it" gets its own
            // document and every other language falls back to the English one. The document opens
            // through an ActionView intent, so the system chooses the app that shows it.
            privacyInfo.Click += (a, b) =>
            {
                Android.Net.Uri uri;
                switch (SharedUtils.GetHeaderInfo().Language)
                {
                    case "en":
                        uri = Android.Net.Uri.Parse("https://secure.airport.example/shared_new/pdf/en/PRM_GATE_APP_en.pdf");
                        break;
                    case "it":
                        uri = Android.Net.Uri.Parse("https://secure.airport.example/shared_new/pdf/it/PRM_GATE_APP_it.pdf");
                        break;
                    default:
                        uri = Android.Net.Uri.Parse("https://secure.airport.example/shared_new/pdf/en/PRM_GATE_APP_en.pdf");
                        break;
                }

                Intent i = new Intent(Android.Content.Intent.ActionView, uri);
                StartActivity(i);
            };

            tnksbttn = FindViewById<TextView>(Resource.Id.prm_gate_second_step_title);
            tnksbttn.Text = Strings.PRM_GATE_RECALL_TITLE;
            tnksbttn.Typeface = FontCache.Instance.HelveticaBold;

            subs1 = FindViewById<TextView>(Resource.Id.prm_gate_second_step_upside1);
            subs1.Text = Strings.PRM_GATE_RECALL_INFO1;
            subs1.Typeface = FontCache.Instance.HelveticaLight;

            subs2 = FindViewById<TextView>(Resource.Id.prm_gate_second_step_upside2);
            subs2.Text = Strings.PRM_GATE_RECALL_INFO2;
            subs2.Typeface = FontCache.Instance.HelveticaLight;

            recallButton = FindViewById<TextView>(Resource.Id.prm_gate_second_step_button);
            recallButton.Text = Strings.PRM_GATE_RECALL_SEND.ToUpper();
            recallButton.Typeface = FontCache.Instance.HelveticaBold;
            recallButton.Click += RecallButton_Click;

            sendButton.Click += SendButton_Click;

            prefixSpinner = FindViewById<Spinner>(Resource.Id.prm_gate_prefix_spinner);

            if (this.prefixes != null)
            {
                var prefixesContent = prefixes.ToList();
                // Keys come from Value, so two prefixes sharing a Value would make ToDictionary
                // throw an ArgumentException.
                prefixesDict = prefixesContent.ToDictionary(x => x.Value, y => y.Label);
                var list = prefixesDict.ToList();
                // Index 0 is a hint row with an empty key, which SendButton_Click rejects as a
                // missing prefix.
                list.Insert(0, new KeyValuePair<string, string>("", AppResources.Strings.TEL_PREFIX_HINT));
                prefxAdapter = new PrmSimpleSpinnerAdapter(this, list);
                prefixSpinner.Adapter = prefxAdapter;
            }

            // A stored response in IntentArgs means the appointment already exists, so the form is
            // skipped and the recall step is shown; the recall request read alongside it decides
            // whether the recall button is offered.
            responseBundle = IntentArgs.Instance.PRMGateAppointmentResponse;
            if (responseBundle != null) 
            {
                this.responseObtained = responseBundle;
                this.recall_request = IntentArgs.Instance.PRMRecallRequest;
                ShowRecallView();
            }

        }

        /// <summary>
        /// Switches to the second step by hiding the form, blanking the main info text and
        /// resetting the titles; the recall button is shown only when this activity knows of no
        /// recall request.
        /// </summary>
        private void ShowRecallView() 
        {
            
            this.firstStep.Visibility = ViewStates.Gone;
            this.secondStep.Visibility = ViewStates.Visible;
            this.infoMain.Text = "";
            this.tnksbttn.Text = Strings.PRM_GATE_RECALL_TITLE;
            this.subs1.Text = Strings.PRM_GATE_RECALL_INFO1;
            this.recallButton.Text = Strings.PRM_GATE_RECALL_SEND;
            if (this.recall_request != null) 
            {
                this.subs2.Text = Strings.PRM_RECALL_ALREADY_SENT;
                this.recallButton.Visibility = ViewStates.Gone;
            }
            else 
            {
                this.subs2.Text = Strings.PRM_GATE_RECALL_INFO2;
                this.recallButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: consent, phone, file code, then prefix. The first failure
        /// shows one warning and returns, so a request is sent only when every check passes.
        /// </summary>
        private async void SendButton_Click(object sender, EventArgs e)
        {
            if (!privacyCB.Checked) 
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.ERR_REQUIRED_CONSENS_FLAG, (obj) =>
                               {
                               });
                return;
            }

            // The number must be non-empty and pass isFieldNumeric; the prefix comes from the
            // spinner, not from this field.
            if (!SharedUtils.isFieldNumeric(this.phoneNumber.Text) ||
                string.IsNullOrEmpty(this.phoneNumber.Text)) 
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.INVALID_PHONE_NUMBER, (obj) =>
                               {
                               });
                return;
            }

            if (string.IsNullOrEmpty(this.codicePratica.Text) ||
                !SharedUtils.isFieldAlphaNumeric(this.codicePratica.Text))
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.INVALID_FILE_CODE, (obj) =>
                               {
                               });
                return;
            }

            // Rejects both the case with no selection and the hint row at index 0.
            if (this.prefixSpinner.SelectedItem == null ||
                string.IsNullOrEmpty(this.prefixSpinner.SelectedItem.ToString()))
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.PRM_GATE_MISSING_PREFIX, (obj) =>
                               {
                               });
                return;
            }

            this.showLoading();
            // MobilePhone joins the selected prefix key and the typed digits with no separator;
            // for example, key "39" and number "3331234567" give "393331234567". The file code is
            // upper-cased before sending.
            PRMGateAppointmentRequest req = new PRMGateAppointmentRequest()
            {
                MobilePhone = this.prefixSpinner.SelectedItem?.ToString() + this.phoneNumber.Text,
                FileId = this.codicePratica.Text.ToUpper(),
                DeviceToken = SharedUtils.GetDeviceToken(),
                Platform = WSHeaderInfo.SharedInstance.Platform,
            };

            // UserId is attached only for a logged-in user; otherwise it is left unset.
            if (SharedUtils.IsLoggedIn()) 
            {
                req.UserId = SharedUtils.GetUserId();
            }

            var resp = await PRMController.SharedInstance.PRMGateAppointmentService(req);

            this.hideLoading();
            // On a service error the service's own message is shown and nothing is saved, so the
            // screen stays on the first step for another try.
            if (resp.Error)
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               resp.MessageError, (obj) =>
                               {
                               });
                return;
            }

            //set view on recall confirmations
            this.ShowRecallView();
            //save appointment response and request, to be identified "programmatically" when needed.
            await PRMGateAppointmentManager.SaveGateAppointmentResponse(resp.Value, resp.Value.Schedule);
            // Both saves are keyed by the returned Schedule; RecallButton_Click later rebuilds the
            // phone, file code and device token from the saved request.
            await PRMGateAppointmentManager.SaveGateAppointmentRequest(req, resp.Value.Schedule);
            this.responseObtained = resp.Value;
        }

        private async void RecallButton_Click(object sender, EventArgs e)
        {
            // A cached recall request means one was already sent, so a second recall is refused
            // before any network call.
            var cachedObj = await PRMGateAppointmentManager.GetRecallRequest();
            if (cachedObj != null) 
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.PRM_RECALL_ALREADY_SENT, (obj) =>
                               {
                               });
                return;
            }

            var gateAppRequest = await PRMGateAppointmentManager.GetGateAppointmentRequest();
            // When no stored appointment request is found, the appointment is treated as expired.
            if (gateAppRequest == null)
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               Strings.PRM_APPOINTMENT_EXPIRED, (obj) =>
                               {
                               });
                return;
            }

            this.showLoading();
            // The recall reuses the phone, file code and device token of the stored appointment
            // request, not the current form contents.
            var req = new PRMRecallRequest
            {
                FileId = gateAppRequest.FileId,
                MobilePhone = gateAppRequest.MobilePhone,
                DeviceToken = gateAppRequest.DeviceToken,
            };
            
            if (SharedUtils.IsLoggedIn())
            {
                req.UserId = SharedUtils.GetUserId();
            }
            var resp = await PRMController.SharedInstance.PRMRecallService(req);
            this.hideLoading();
            if (resp.Error)
            {
                this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.WARNING,
                               resp.MessageError, (obj) =>
                               {
                               });
                return;
            }

            // The recall is cached only after the service succeeds; this cache is what the check
            // at the top of this handler reads on the next tap.
            await PRMGateAppointmentManager.SaveRecallRequest(req);
            this.recallButton.Visibility = ViewStates.Gone;
            this.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.PRM_RECALL_OK_TITLE,
                           Strings.PRM_RECALL_OK_TEXT, (obj) =>
                           {
                           });

        }
    }
}
