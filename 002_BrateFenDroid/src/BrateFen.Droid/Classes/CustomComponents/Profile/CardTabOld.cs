/*
 * A fragment for the profile's card tab that shows either a card summary or a sign-up form, chosen
 * by the CheckVMP flag in data held by the hosting ProfileActivity. The summary shows points, the
 * card number and a barcode image loaded from a URL, and tapping the card opens it full screen.
 * The form collects an optional Telepass code, whether the user already has a card and its number,
 * and a consent box. On OK it checks these and sends a registration request through ControlVMP.
 * All alerts and the loading indicator go through the parent activity.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Services.MyVMPService;
using FFImageLoading;
using FFImageLoading.Views;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    public class CardTabOld : Android.App.Fragment
    {

        private View view;

        private TextView points;

        private User currentUser;

        private ProfileActivity parentActivity;

        private CheckBox checkBox;
        private CheckBox checkBoxRules;
        private EditText TelepassCode;
        private EditText TordaRexCardNumber;
        private CheckBox TordaRexCardNo;
        private CheckBox TordaRexCardYes;
        private Button okButton;

        VMPBalanceResponse cardData;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The host must be a ProfileActivity, since the cast throws otherwise, and its
            // CardTabData must be set before this view is created.
            parentActivity = (ProfileActivity)Activity;
            currentUser = parentActivity.LoggedUser;
            cardData = parentActivity.CardTabData;

            // Which layout is inflated, and so which fields below are assigned, depends on this
            // flag; the form's fields stay null in the card branch, and the card's in the form
            // branch.
            if (cardData.CheckVMP)
            {
                view = inflater.Inflate(Resource.Layout.tordarex_static_card, container, false);

                // Starts transparent and fades to full opacity over 200 ms once the fields are
                // filled.
                view.Alpha = 0;

                TextView infoTv = view.FindViewById<TextView>(Resource.Id.title_tordarexpunti);
                infoTv.Typeface = FontCache.Instance.HelveticaMdCn;
                TextView tvPuntiText = view.FindViewById<TextView>(Resource.Id.tv_puntitext);
                tvPuntiText.Typeface = FontCache.Instance.HelveticaMdCn;
                points = view.FindViewById<TextView>(Resource.Id.tv_punticount);
                points.Typeface = FontCache.Instance.HelveticaBold;
                TextView tvCardNumber = view.FindViewById<TextView>(Resource.Id.tv_vmpcardnumber);
                tvPuntiText.Typeface = FontCache.Instance.HelveticaMdCn;
                tvCardNumber.Text = currentUser.NumeroCardVMP;
                // The barcode image is requested only when a URL is present.
                if (!string.IsNullOrEmpty(cardData.Barcode))
                {
                    loadBarcode(cardData.Barcode);
                }
                infoTv.Text = AppResources.Strings.VMP_MSG;
                tvPuntiText.Text = AppResources.Strings.POINTS;
                points.Text = cardData.Points.ToString();

                ImageView iv = view.FindViewById<ImageView>(Resource.Id.iv_card);
                iv.Click += onCardClicked;

                view.Animate().Alpha(1).SetDuration(200);
            }
            else
            {
                view = inflater.Inflate(Resource.Layout.it_tordarex_registration_fragment, container, false);

                checkBox = view.FindViewById<CheckBox>(Resource.Id.checkbox_showtordarex);

                TelepassCode = view.FindViewById<EditText>(Resource.Id.edt_telepass_code);

                TordaRexCardNo = view.FindViewById<CheckBox>(Resource.Id.radio_btn_nocard);
                TordaRexCardYes = view.FindViewById<CheckBox>(Resource.Id.radio_btn_sicard);

                TordaRexCardNumber = view.FindViewById<EditText>(Resource.Id.edt_tordarex_card);

                okButton = view.FindViewById<Button>(Resource.Id.btn_ok);
                okButton.Typeface = FontCache.Instance.HelveticaBoldCn;
                okButton.Text = AppResources.Strings.ADESION;

                view.FindViewById<TextView>(Resource.Id.title_new_vmp).Text = AppResources.Strings.REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT;
                view.FindViewById<TextView>(Resource.Id.desc_new_vmp).Text = AppResources.Strings.REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT;

                checkBox.Text = AppResources.Strings.REGISTRATI_VIAMILANO_ADERISCO_CHECKBOX_TEXT;
                checkBox.Typeface = FontCache.Instance.HelveticaLight;

                view.FindViewById<TextView>(Resource.Id.title_new_vmp).Text = AppResources.Strings.REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT;
                view.FindViewById<TextView>(Resource.Id.desc_new_vmp).Text = AppResources.Strings.REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT;

                view.FindViewById<TextView>(Resource.Id.title_telepass_code).Text = AppResources.Strings.REGISTRATI_TELEPASS_TITLE_LABEL_TEXT1;
                TelepassCode.Hint = AppResources.Strings.REGISTRATI_TELEPASS_TEXTBOX_NUMERO_TEXT;

                TordaRexCardNo.Text = AppResources.Strings.REGISTRATI_TELEPASS_CHECKBOX_NOCARD_TEXT;
                TordaRexCardNo.Typeface = FontCache.Instance.HelveticaLight;

                TordaRexCardYes.Text = AppResources.Strings.REGISTRATI_CARD_CHECKBOX_SICARD_TEXT;
                TordaRexCardYes.Typeface = FontCache.Instance.HelveticaLight;

                TordaRexCardNumber.Hint = AppResources.Strings.REGISTRATI_CARD_TEXTBOX_NUMERO_TEXT;

                checkBoxRules = view.FindViewById<CheckBox>(Resource.Id.checkbox_privacy);
                checkBoxRules.Text = AppResources.Strings.REGISTRATI_VIAMILANO_PRIVACY_CHECKBOX_TEXT;
                checkBoxRules.Typeface = FontCache.Instance.HelveticaLight;

                // Checking the join box shows the registration details section.
                checkBox.CheckedChange += onCheckChange;

                // The two card checkboxes share one handler that makes them act as a pair.
                TordaRexCardNo.CheckedChange += OnMilanoCardChange;
                TordaRexCardYes.CheckedChange += OnMilanoCardChange;

                okButton.Click += onOkCLick;
            }

            return view;
        }

        private void onCheckChange(object sender, EventArgs e)
        {
            OnTordaRexCheckChange();
        }

        /// <summary>
        /// When the join box is checked, the spacer is hidden and the section with id first is
        /// shown; unchecking reverses this.
        /// </summary>
        private void OnTordaRexCheckChange()
        {
            if (checkBox.Checked)
            {
                view.FindViewById<Space>(Resource.Id.space9).Visibility = ViewStates.Gone;
                view.FindViewById<LinearLayout>(Resource.Id.first).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<Space>(Resource.Id.space9).Visibility = ViewStates.Visible;
                view.FindViewById<LinearLayout>(Resource.Id.first).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Both handlers are removed before Checked is changed, because setting Checked raises
        /// CheckedChange again and would re-enter this method. The box that fired always ends up
        /// checked and the other unchecked, even when the user was unchecking it, so once either is
        /// touched one of them stays checked.
        /// </summary>
        private void OnMilanoCardChange(object sender, EventArgs args)
        {
            TordaRexCardNo.CheckedChange -= OnMilanoCardChange;
            TordaRexCardYes.CheckedChange -= OnMilanoCardChange;

            CheckBox tmp = (CheckBox)sender;
            if (tmp.Id.Equals(Resource.Id.radio_btn_sicard))
            {
                TordaRexCardYes.Checked = true;
                TordaRexCardNo.Checked = false;
            }
            else
            {
                TordaRexCardYes.Checked = false;
                TordaRexCardNo.Checked = true;
            }
            TordaRexCardNo.CheckedChange += OnMilanoCardChange;
            TordaRexCardYes.CheckedChange += OnMilanoCardChange;
        }

        private void onCardClicked(object sender, EventArgs args)
        {
            // Opens the full-screen card view, passing the barcode URL as an extra.
            Intent fullScreenCard = new Intent(Activity, typeof(FullScreenCardActivity));
            fullScreenCard.PutExtra(FullScreenCardActivity.BARCODE_URL, cardData.Barcode);
            StartActivity(fullScreenCard);
        }

        private void loadBarcode(string url)
        {
            var imageView = view.FindViewById<ImageViewAsync>(Resource.Id.iv_barcode);
            imageView.Alpha = 0;

            // FFImageLoading fetches the URL into the view and keeps a cached copy for 12 hours; a
            // load failure is only written to the console. The fade-in starts at once rather than
            // waiting for the image.
            ImageService.Instance.LoadUrl(url, TimeSpan.FromHours(12))
                .Error(e =>
                {
                    Console.WriteLine("Exception while loading barcode: " + e.Message);
                })
                .Into(imageView);
            imageView.Animate().Alpha(1).SetDuration(200);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure: a card option must be chosen, a
        /// card number is needed when the user says they have a card, and the consent box must be
        /// checked. Only then is the loading indicator shown.
        /// </summary>
        private async void onOkCLick(object sender, EventArgs args)
        {
            if (!TordaRexCardYes.Checked && !TordaRexCardNo.Checked)
            {
                parentActivity.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK,
                    AppResources.Strings.GENERALE_TEXT_ERROR,
                    AppResources.Strings.ERR_VMP_STATUS_CARD, (res) => { });
                return;
            }

            if (TordaRexCardYes.Checked && TordaRexCardNumber.Text.Trim().Length == 0)
            {
                parentActivity.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK,
                    AppResources.Strings.GENERALE_TEXT_ERROR,
                    AppResources.Strings.ERR_VMP_CARD_EMPTY, (res) => { });
                return;
            }

            if (!checkBoxRules.Checked)
            {
                parentActivity.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK,
                    AppResources.Strings.GENERALE_TEXT_ERROR,
                    AppResources.Strings.ERR_CONSENTS_NOT_CHECKED, (res) => { });
                return;
            }
            parentActivity.showLoading();

            VMPRegistrationRequest req = new VMPRegistrationRequest
            {
                UserId = currentUser.UserID,
                CheckVMP = true,
            };
            // CheckCardVMP and CardVMP come from the card choice; the checks above ensure that one
            // of these branches applies.
            if (TordaRexCardNo.Checked)
            {
                req.CheckCardVMP = false;
            }
            else if (TordaRexCardYes.Checked)
            {
                req.CheckCardVMP = true;
                req.CardVMP = TordaRexCardNumber.Text.Trim();
            }
            // The Telepass code is optional and is sent only when it is not blank after trimming.
            if (TelepassCode.Text.Trim().Length > 0)
            {
                req.Telepass = TelepassCode.Text.Trim();
            }
            req.ConsentVMP = checkBoxRules.Checked;
            // The loading indicator is hidden after the await in both outcomes. On error the
            // server's message is shown; on success nothing further happens in this method.
            Response<VMPBalanceResponse> result = await ControlVMP.SharedInstance.VMPRegistration(req);
            parentActivity.hideLoading();
            if (result.Error)
            {
                parentActivity.ShowAlert(AppResources.Strings.GENERALE_TEXT_OK,
                    AppResources.Strings.GENERALE_TEXT_ERROR,
                    result.MessageError, (res) => { });
                return;
            }
        }
    }
}
