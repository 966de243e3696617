/*
 * Shows the loyalty card tab of the profile screen, choosing one of two layouts from the CheckVMP
 * flag on the card data that the parent ProfileActivity already holds. Enrolled users get a points
 * view whose buttons each fetch data from ControlVMP, park it on the IntentArgs.Instance singleton
 * and only then open the matching list screen, which reads it from there instead of from intent
 * extras. Other users get a registration form whose consent texts load asynchronously through
 * SetupConsents and whose OK button validates the inputs before sending a VMPRegistrationRequest.
 * The parent activity, user and card data are read once in OnCreateView and shared by every
 * handler afterwards.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Models.VMP;
using BrateFen.Services;
using BrateFen.Services.MyVMPService;
using BrateFen.Services.PropertiesServices;
using BrateFen.Utils;
using FFImageLoading;
using Plugin.CurrentActivity;
using FFImageLoading.Views;
using AppResources;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    /// <summary>
    /// Fragment hosted only by ProfileActivity; most fields are assigned in just one of the two
    /// OnCreateView branches, and only that branch's handlers use them.
    /// </summary>
    public class CardTab : Fragment
    {
        private View view;
        private TextView points;
        private User currentUser;
        private ProfileActivity parentActivity;
        private CheckBox checkBox;
        private CheckBox checkBoxRules;
        private CheckBox gdprRules;
        private ImageView pcrGdprCheckImg;
        private ImageView pcrRulesCheckBoxImg;
        private EditText TelepassCode;
        private EditText ViaMilanoCardNumber;
        private CheckBox ViaMilanoCardNo;
        private CheckBox ViaMilanoCardYes;
        private Button okButton;
        /// <summary>
        /// Balance data taken from the parent activity; CheckVMP picks the layout, while Points and
        /// Barcode feed the enrolled view.
        /// </summary>
        private VMPBalanceResponse cardData;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cast throws if the fragment is attached to any other activity, and CardTabData
            // must already be non-null because CheckVMP is read immediately.
            parentActivity = (ProfileActivity)Activity;
            currentUser = parentActivity.LoggedUser;
            cardData = parentActivity.CardTabData;

            if (cardData.CheckVMP)
            {
                view = inflater.Inflate(Resource.Layout.FragmentCardVmp, container, false);
                // The view starts fully transparent and fades in over 200 ms once its texts are
                // filled in further down.
                view.Alpha = 0;

                var point_txt_titlt = view.FindViewById<TextView>(Resource.Id.point_txt_titlt);
                var point_txt_titlt2 = view.FindViewById<TextView>(Resource.Id.point_txt_titlt2);

                points = view.FindViewById<TextView>(Resource.Id.point_txt);

                point_txt_titlt.Typeface = FontCache.Instance.HelveticaMdCn;
                point_txt_titlt2.Typeface = FontCache.Instance.HelveticaMdCn;
                points.Typeface = FontCache.Instance.HelveticaBold;

                var vmpMyBenefitsBtn = view.FindViewById<Button>(Resource.Id.vmp_my_benefits_page_btn);
                vmpMyBenefitsBtn.Typeface = FontCache.Instance.HelveticaMdCn;
                vmpMyBenefitsBtn.Text = AppResources.Strings.VMP_MY_BENEFITS.ToUpper();
                vmpMyBenefitsBtn.TextSize = 21;
                // Each of the four buttons below gets the same font, upper-cased label and size of
                // 21, and differs only in its text and its click handler.
                vmpMyBenefitsBtn.Click += onShowMyBenefitsClicked;

                var vmpCatalogPageBtn = view.FindViewById<Button>(Resource.Id.vmp_catalog_page_btn);
                vmpCatalogPageBtn.Typeface = FontCache.Instance.HelveticaMdCn;
                vmpCatalogPageBtn.Text = AppResources.Strings.VMP_CATALOG.ToUpper();
                vmpCatalogPageBtn.TextSize = 21;
                vmpCatalogPageBtn.Click += onShowBenefitsClicked;

                var vmpUnregisterBtn = view.FindViewById<Button>(Resource.Id.vmp_unregister_page_btn);
                vmpUnregisterBtn.Typeface = FontCache.Instance.HelveticaMdCn;
                vmpUnregisterBtn.Text = AppResources.Strings.UNREGISTER.ToUpper();
                vmpUnregisterBtn.TextSize = 21;
                vmpUnregisterBtn.Click += onUnregister;

                var vmpAccountBalancePageBtn = view.FindViewById<Button>(Resource.Id.vmp_account_balance_page_btn);
                vmpAccountBalancePageBtn.Typeface = FontCache.Instance.HelveticaMdCn;
                vmpAccountBalancePageBtn.Text = AppResources.Strings.VMP_STATEMENTS.ToUpper();
                vmpAccountBalancePageBtn.TextSize = 21;
                vmpAccountBalancePageBtn.Click += onShowAccountBalanceClicked;

                var txtCardRequest = view.FindViewById<TextView>(Resource.Id.vmp_cardrequest_btn);
                txtCardRequest.Typeface = FontCache.Instance.HelveticaMdCn;
                txtCardRequest.Text = AppResources.Strings.VMP_CARD_REQUEST.ToUpper();

                var picAnchor = view.FindViewById<RelativeLayout>(Resource.Id.myVmpCardPic);
                // Tapping the card picture area opens the full-screen barcode view.
                picAnchor.Click += onCardClicked;

                point_txt_titlt.Text = AppResources.Strings.VMP_MSG;
                point_txt_titlt2.Text = AppResources.Strings.POINTS;
                points.Text = cardData.Points.ToString();
				view.Animate().Alpha(1).SetDuration(200);
            } else 
            {
				// Registration layout; checkBox, the card choice pair and the OK button are wired
				// here, so those fields stay null in the enrolled branch.
				view = inflater.Inflate(Resource.Layout.FragmentRegistrazioneCarta, container, false);

				checkBox = view.FindViewById<CheckBox>(Resource.Id.checkBox);
				TelepassCode = view.FindViewById<EditText>(Resource.Id.editTelepass);
				ViaMilanoCardNo = view.FindViewById<CheckBox>(Resource.Id.editViaMilano_No);
				ViaMilanoCardYes = view.FindViewById<CheckBox>(Resource.Id.editViaMilano_Yes);
				ViaMilanoCardNumber = view.FindViewById<EditText>(Resource.Id.editViaMilano);
				okButton = view.FindViewById<Button>(Resource.Id.btnAccetto);
				okButton.Typeface = FontCache.Instance.HelveticaBoldCn;
				okButton.Text = Strings.ADESION;

				var myVmpLabelTitleCard = view.FindViewById<TextView>(Resource.Id.myVmpLabelTitleCard);
				myVmpLabelTitleCard.Text = Strings.REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT;

				var myVmpLabelDescription = view.FindViewById<TextView>(Resource.Id.myVmpLabelDescription);
				myVmpLabelDescription.Text = Strings.REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT;

				checkBox.Text = Strings.REGISTRATI_VIAMILANO_ADERISCO_CHECKBOX_TEXT;
				checkBox.Typeface = FontCache.Instance.HelveticaLight;

				var viewMyVmpLabelTitleCard = view.FindViewById<TextView>(Resource.Id.myVmpLabelTitleCard);
				viewMyVmpLabelTitleCard.Text = Strings.REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT;

				var viewMyVmpLabelDescription = view.FindViewById<TextView>(Resource.Id.myVmpLabelDescription);
				viewMyVmpLabelDescription.Text = Strings.REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT;

				var myVmpLabelTitleTelepass = view.FindViewById<TextView>(Resource.Id.myVmpLabelTitleTelepass);
				myVmpLabelTitleTelepass.Text = Strings.REGISTRATI_TELEPASS_TITLE_LABEL_TEXT1;

				TelepassCode.Hint = Strings.REGISTRATI_TELEPASS_TEXTBOX_NUMERO_TEXT;

				// White hint text, also used for the card number field below.
				TelepassCode.SetHintTextColor(Color.White);

				ViaMilanoCardNo.Text = Strings.REGISTRATI_TELEPASS_CHECKBOX_NOCARD_TEXT;
				ViaMilanoCardNo.Typeface = FontCache.Instance.HelveticaLight;

				ViaMilanoCardYes.Text = Strings.REGISTRATI_CARD_CHECKBOX_SICARD_TEXT;
				ViaMilanoCardYes.Typeface = FontCache.Instance.HelveticaLight;

				ViaMilanoCardNumber.Hint = Strings.REGISTRATI_CARD_TEXTBOX_NUMERO_TEXT;
				ViaMilanoCardNumber.SetHintTextColor(Color.White);

				checkBoxRules = view.FindViewById<CheckBox>(Resource.Id.check_box_rules_vmp);
				checkBoxRules.Typeface = FontCache.Instance.HelveticaLight;

				gdprRules = view.FindViewById<CheckBox>(Resource.Id.check_box_gdpr_rules_vmp);
				gdprRules.Typeface = FontCache.Instance.HelveticaLight;

				pcrGdprCheckImg = view.FindViewById<ImageView>(Resource.Id.check_box_gdpr_rules2);
				pcrRulesCheckBoxImg = view.FindViewById<ImageView>(Resource.Id.check_box_rules2);

				checkBox.CheckedChange += onCheckChange;
				// Both card choice boxes share one handler that keeps them mutually exclusive.
				ViaMilanoCardNo.CheckedChange += OnMilanoCardChange;
				ViaMilanoCardYes.CheckedChange += OnMilanoCardChange;
				okButton.Click += onOkCLick;

				// Async void, so it returns at its first await and the view below is returned
				// before the consent texts arrive.
				SetupConsents();
			}

            return view;
        }


		/// <summary>
		/// Asks for confirmation before unsubscribing; only the OK result starts the unsubscribe,
		/// and cancelling or any other result does nothing.
		/// </summary>
		private void onUnregister(object sender, EventArgs e)
		{
            MyAlert alert = new MyAlert();
            alert.Alert2B(Activity, Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_CANCEL, Strings.VMP_REMOVE_TITLE, Strings.VMP_REMOVE, (obj) =>
            {
				var result = obj;
				switch (result) // On Yes button press
				{
					case Result.Ok:
						// Handle Ok button action
							Parallel.Invoke(HandleActionAsync);
						break;
					case Result.Canceled:
						break;
					default:
						break;
				}
			});

		}

        /// <summary>
        /// Unsubscribes the stored logged-in user while the loader is visible and hides the loader
        /// on every path, including an exception, which is swallowed with no message.
        /// </summary>
        private async void HandleActionAsync()
        {
            parentActivity.showLoading();

            try
            {
                var res = await ControlVMP.SharedInstance.Unsubscribe(SharedUtils.GetLoggedUser());
				parentActivity.hideLoading();
				if (res.Error)
				{
					// The service's own MessageError is shown as the alert body.
					parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.ERR_GENERIC, res.MessageError, (c) => { });
				}
				else 
				{
                    parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, "Unsubscribed successfully", "", (c) => 
                                             {
                                                 // Home is opened only after the user dismisses the
                                                 // success alert.
                                                 Intent nextScreen = new Intent(Activity, typeof(HomeActivity));
                                                 StartActivity(nextScreen);
                                             });
				}
            }
			catch (Exception)
			{
				parentActivity.hideLoading();
			}
		}

        private void onCheckChange(object sender, EventArgs e)
        {
            OnViaMilanoCheckChange();
        }

        /// <summary>
        /// Checking the membership box hides the spacer and shows the card section; unchecking
        /// reverses both, so exactly one of the two is visible.
        /// </summary>
        private void OnViaMilanoCheckChange()
        {
            if (checkBox.Checked) 
            {
                view.FindViewById<Space>(Resource.Id.vmp_register_card_label_up).Visibility = ViewStates.Gone;
                view.FindViewById<LinearLayout>(Resource.Id.vmp_has_card).Visibility = ViewStates.Visible;
            } else 
            {
                view.FindViewById<Space>(Resource.Id.vmp_register_card_label_up).Visibility = ViewStates.Visible;
                view.FindViewById<LinearLayout>(Resource.Id.vmp_has_card).Visibility = ViewStates.Gone;
            }
        }

		/// <summary>
		/// Makes the two card boxes act like a radio pair. Both handlers are detached first because
		/// setting Checked raises CheckedChange again, which would re-enter this method. Example:
		/// the user taps an already checked Yes box, it turns off, the event fires with Yes as
		/// sender and the handler checks it again, so once a choice is made one box always stays
		/// checked.
		/// </summary>
		private void OnMilanoCardChange(object sender, EventArgs args)
		{
			ViaMilanoCardNo.CheckedChange -= OnMilanoCardChange;
			ViaMilanoCardYes.CheckedChange -= OnMilanoCardChange;

			var v = (CheckBox)sender;

            // Any sender other than the Yes box counts as choosing No.
            if (v.Id.Equals(Resource.Id.editViaMilano_Yes))
			{
				ViaMilanoCardYes.Checked = true;
				ViaMilanoCardNo.Checked = false;
			} else {
				ViaMilanoCardYes.Checked = false;
				ViaMilanoCardNo.Checked = true;
			}

			// Handlers are reattached only after both states are set, so the next user tap is
			// handled again.
			ViaMilanoCardNo.CheckedChange += OnMilanoCardChange;
			ViaMilanoCardYes.CheckedChange += OnMilanoCardChange;
		}


		private void onCardClicked(object sender, EventArgs args)
		{
            var nextScreen = new Intent(Activity, typeof(FullScreenCardActivity));
			// The barcode value travels as an extra under the full-screen activity's BARCODE_URL
			// key.
			nextScreen.PutExtra(FullScreenCardActivity.BARCODE_URL, cardData.Barcode);
			StartActivity(nextScreen);
			// The two integers are passed as the enter and exit animation arguments for this
			// transition.
			Activity.OverridePendingTransition(2130771974, 2130771975);
		}

		/// <summary>
		/// The three show handlers share one pattern: show the loader, await the Create method that
		/// stores the fetched data on IntentArgs, hide the loader, then alert with ERR_REQUEST if
		/// the stored value is null or open the screen otherwise.
		/// </summary>
		private async void onShowMyBenefitsClicked(object sender, EventArgs args)
		{
            parentActivity.showLoading();
			var intent = await CreateMyBenefitListIntent();
			parentActivity.hideLoading();
			if (IntentArgs.Instance.VmpPrizesResponse == null)
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_REQUEST, (c) => { });
			else
				StartActivity(intent);
		}

		private async void onShowBenefitsClicked(object sender, EventArgs args)
		{
			parentActivity.showLoading();
			var intent = await CreateBenefitListIntent();
			parentActivity.hideLoading();
			if (IntentArgs.Instance.VmpBenefitResponse == null)
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_REQUEST, (c) => { });
			else 
				StartActivity(intent);
		}

		private async void onShowAccountBalanceClicked(object sender, EventArgs args)
		{
            parentActivity.showLoading();
			var intent = await CreateAccountBalanceListIntent();
			parentActivity.hideLoading();
			if (IntentArgs.Instance.VMPCreditMovementsResponse == null)
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_REQUEST, (c) => { });
			else
				StartActivity(intent);
		}

		/// <summary>
		/// The intent carries no data itself; the prizes travel through IntentArgs.Instance, reset
		/// to null on error or a missing value so a stale response is never reused.
		/// </summary>
		private async Task<Intent> CreateMyBenefitListIntent()
		{
            var intent = new Intent(parentActivity, typeof(VmpMyBenefitsActivity));
			var result = await ControlVMP.SharedInstance.RetrieveVMPPrizes(currentUser);
			if (result.Error || result.Value == null)
				IntentArgs.Instance.VmpPrizesResponse = null;
			else
				IntentArgs.Instance.VmpPrizesResponse = result.Value;
			return intent;
		}

		private async Task<Intent> CreateBenefitListIntent()
		{
            var intent = new Intent(parentActivity, typeof(VmpBenefitsList));
			var result = await ControlVMP.SharedInstance.RetrieveVMPBenefits(currentUser);
			// An empty benefit list is treated like a failure, so the user sees the error alert
			// instead of an empty catalog.
			if (result.Error || result.Value == null || result.Value.VmpBenefits == null || result.Value.VmpBenefits.Count <= 0)
				IntentArgs.Instance.VmpBenefitResponse = null;
			else
				IntentArgs.Instance.VmpBenefitResponse = result.Value;
			return intent;
		}

		private async Task<Intent> CreateAccountBalanceListIntent()
		{
            var intent = new Intent(parentActivity, typeof(VmpAccountBalanceActivity));
			var result = await ControlVMP.SharedInstance.RetrieveVMPCreditMovementsAll(currentUser);
            // A response with zero movements also stores null, which makes the caller show the
            // error alert.
            if (result.Error || result.Value == null || result.Value.VMPCreditMovements == null || result.Value.VMPCreditMovements.Movements.Count <= 0)
				IntentArgs.Instance.VMPCreditMovementsResponse = null;
			else
				IntentArgs.Instance.VMPCreditMovementsResponse = result.Value;
			return intent;
		}

        /// <summary>
        /// Fills the two consent checkboxes from the service only when at least two consents come
        /// back; on an error or fewer items, the layout's own texts stay and the info images get no
        /// click handler.
        /// </summary>
        private async void SetupConsents() 
        {
			var response = await ControlProperties.SharedInstance.GetConsents(true);
			if (!response.Error) 
			{
				var consents = response.Value;
				if (consents != null && consents.Count > 1) 
				{
					// Position matters: item 0 belongs to checkBoxRules, which OK requires, and
					// item 1 to gdprRules, which is optional.
					checkBoxRules.Text = consents[0].Text;
					gdprRules.Text = consents[1].Text;
					// Tapping the info image opens the consent's Url through an ActionView intent;
					// a null consent or Url makes the tap do nothing.
					pcrRulesCheckBoxImg.Click += (a, b) => 
					{
						if (consents[0] != null && consents[0].Url != null) 
						{
							var uri = Android.Net.Uri.Parse(consents[0].Url);
							var intent = new Intent(Intent.ActionView, uri);
							Context.StartActivity(intent);
						}
					};
					pcrGdprCheckImg.Click += (a, b) =>
					{
						if (consents[1] != null && consents[1].Url != null) 
						{
							var uri = Android.Net.Uri.Parse(consents[1].Url);
							var intent = new Intent(Intent.ActionView, uri);
							Context.StartActivity(intent);
						}
					};
				}
			}
        }

		/// <summary>
		/// Checks run in a fixed order and the first failure shows its own error and stops: no card
		/// choice, then Yes chosen with a blank card number, then rules consent unchecked.
		/// </summary>
		private async void onOkCLick(object sender, EventArgs args)
		{
			if (!ViaMilanoCardYes.Checked && !ViaMilanoCardNo.Checked)
			{
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_VMP_STATUS_CARD, (res) => { });
				return;
			}
			// The number is trimmed, so "   " counts as empty.
			if (ViaMilanoCardYes.Checked && ViaMilanoCardNumber.Text.Trim().Length == 0)
			{
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_VMP_CARD_EMPTY, (res) => { });
				return;
			}
			if (!checkBoxRules.Checked)
			{
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, Strings.ERR_CONSENTS_NOT_CHECKED, (res) => { });
				return;
			}
			parentActivity.showLoading();
			// CheckVMP is always true because this form exists only to enrol.
			var req = new VMPRegistrationRequest
			{
				UserId = currentUser.UserID, CheckVMP = true
			};

			// The radio-pair handler allows only one box to be checked, so CardVMP is set only
			// when Yes is chosen.
			if (ViaMilanoCardNo.Checked)
			{
				req.CheckCardVMP = false;
			}
			else if (ViaMilanoCardYes.Checked)
			{
				req.CheckCardVMP = true;
				req.CardVMP = ViaMilanoCardNumber.Text.Trim();
			}

			// The code is sent only when it holds something besides whitespace; otherwise the
			// request keeps its default value.
			if (TelepassCode.Text.Trim().Length > 0)
			{
				req.Telepass = TelepassCode.Text.Trim();
			}
			// checkBoxRules is always true here because of the check above; the second consent is
			// sent as given.
			req.ConsentVMP = checkBoxRules.Checked;
			req.Consent02 = gdprRules.Checked;

			var result = await ControlVMP.SharedInstance.VMPRegistration(req);
			parentActivity.hideLoading();
			// Only the error case is handled here, with the service message shown in the alert.
			if (result.Error)
			{
				parentActivity.ShowAlert(Strings.GENERALE_TEXT_OK, Strings.GENERALE_TEXT_ERROR, result.MessageError, (res) => { });
				return;
			}
		}
    }
}
