/*
 * Drives the phone contact panel: a button that calls at once, and a callback form with a prefix
 * spinner, a number field and an hour spinner. OnCreate copies the picker lists from the hosting
 * ContactUsActivity, and OnCreateView binds them to spinners through
 * NothingSelectedSpinnerAdapter, using a generated label view for each. The selection handlers
 * store the chosen prefix value and hour in fields, and SendCallLater later sends them through
 * ControlContactUs. CallBackAction and ClosePhoneForm switch the visibility of the same three
 * views in opposite directions, and the form opens only for logged-in users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Droid.Classes;
using BrateFen.Services;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    /// <summary>
    /// A simple subclass of Fragment created to do a request call action.
    /// </summary>
    public class PhoneFragment : Fragment
    {
        #region *** Properties ***

        List<string> PickerHoursList;
        List<Properties> PickerPrefixList;

        /// <summary>
        /// Hold the last user choice from each spinner. They stay null until a real selection is
        /// made, and SendCallLater sends them as they are.
        /// </summary>
        string prefixSelected, hourChoice;

        #endregion

        #region *** Initializers ***

        private Spinner prefixSpin = null;
        private Spinner hoursChoice = null;
        LinearLayout phoneForm;
        ImageView closeBtnn;
        TextView telNumberTxt, hourIntervalTxt;
        RelativeLayout firstView;
        EditText cellNumber;
        Button callBack;
        ContactUsActivity father;
        TextView callNowTxt, recallTxt;
        Button callNow, sendCallLater;
        MyAlert alert;

        /// <summary>
        /// Set to true in OnCreateView, so each spinner's first ItemSelected event is swallowed and
        /// only later picks update the stored choices.
        /// </summary>
        bool firstSpinPrefix, firstSpinHour;

        const string TEXT_COLOR = "#3d3d3d";
        const float TEXT_SIZE = 14f;

        private void CallNow_Click(object sender, EventArgs e)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The host must be a ContactUsActivity; both picker lists are read from it before any
            // view exists.
            father = (ContactUsActivity)this.Activity;
            PickerHoursList = father.PickerHoursList;
            PickerPrefixList = father.PrefixProperties;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.activity_contact_us_call_back_form, container, false);

            phoneForm = rootView.FindViewById<LinearLayout>(Resource.Id.phoneForm);
            telNumberTxt = rootView.FindViewById<TextView>(Resource.Id.cellPhoneTxt);
            hourIntervalTxt = rootView.FindViewById<TextView>(Resource.Id.textView12);
            firstView = rootView.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01);
            cellNumber = rootView.FindViewById<EditText>(Resource.Id.telEdit);
            hoursChoice = rootView.FindViewById<Spinner>(Resource.Id.spinnerHour);
            callNow = rootView.FindViewById<Button>(Resource.Id.callNowRight);
            callNowTxt = rootView.FindViewById<TextView>(Resource.Id.callNowTxt);
            recallTxt = rootView.FindViewById<TextView>(Resource.Id.recallTxt);
            callBack = rootView.FindViewById<Button>(Resource.Id.callBackLeft); closeBtnn = rootView.FindViewById<ImageView>(Resource.Id.closeBtn);
            sendCallLater = rootView.FindViewById<Button>(Resource.Id.sendCallLater);
            prefixSpin = rootView.FindViewById<Spinner>(Resource.Id.prefixSpinner);

            firstSpinPrefix = true;
            firstSpinHour = true;

            telNumberTxt.Typeface = FontCache.Instance.HelveticaBoldCn;
            telNumberTxt.Text = AppResources.Strings.TEL_LATER_NUM;

            hourIntervalTxt.Typeface = FontCache.Instance.HelveticaBoldCn;
            hourIntervalTxt.Text = AppResources.Strings.TEL_LATER_WHEN;

            TextView prefixLabel = GetViewLabel(AppResources.Strings.TEL_PREFIX_HINT);
            // Without prefix data the prefix spinner gets no adapter. The spinner shows each
            // entry's Label, while the handler stores the matching Value.
            if (PickerPrefixList != null)
            {
                var tmp = PickerPrefixList.ConvertAll(obj => obj.Label);
                ArrayAdapter<string> Adapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.simple_spinner_list, tmp);
                prefixSpin.Adapter = new NothingSelectedSpinnerAdapter(Adapter, Resource.Layout.simple_spinner_list, this.Activity, prefixLabel);
            }
            cellNumber.Hint = AppResources.Strings.TEL_LATER_NUM_HINT;

            TextView hourLabel = GetViewLabel(AppResources.Strings.TEL_LATER_WHEN_HINT);
            ArrayAdapter<string> hourAdapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.simple_spinner_list, PickerHoursList);
            hoursChoice.Adapter = new NothingSelectedSpinnerAdapter(hourAdapter, Resource.Layout.simple_spinner_list, this.Activity, hourLabel);

            sendCallLater.Text = AppResources.Strings.TEL_LATER_SEND;
            sendCallLater.Typeface = FontCache.Instance.HelveticaBoldCn;

            callNowTxt.Text = AppResources.Strings.TEL_NOW;
            callNowTxt.Typeface = FontCache.Instance.HelveticaBoldCn;
            recallTxt.Text = AppResources.Strings.TEL_LATER;
            recallTxt.Typeface = FontCache.Instance.HelveticaBoldCn;

            callNow.Text = AppResources.Strings.CALL;
            callNow.Typeface = FontCache.Instance.HelveticaBoldCn;

            callBack.Text = AppResources.Strings.GO;
            callBack.Typeface = FontCache.Instance.HelveticaBoldCn;


            // Handlers are attached through Post, so they subscribe only after the spinner has
            // processed its pending work. Together with the first-event flags, this keeps the
            // initial automatic selection from being stored.
            prefixSpin.Post(() => { prefixSpin.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_PrefixSelected); });
            hoursChoice.Post(() => { hoursChoice.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_HourSelected); });

            callNow.Click += CallNowButton;
            callBack.Click += CallBackAction;
            closeBtnn.Click += ClosePhoneForm;
            sendCallLater.Click += SendCallLater;

            return rootView;
        }

        private async void CallNowButton(Object sender, EventArgs e)
        {
            // Checks CALL_PHONE before dialing. If it is not granted, the activity asks for it
            // with request code 124, and Android delivers the answer to that activity's permission
            // callback under the same code.
            var result = new PermissionManager((Activity)this.Activity).CheckPermission(Android.Manifest.Permission.CallPhone);
            if (result)
            {
                CallNowAction();
            }
            else
            {
                father.RequestPermissions(new[] { Android.Manifest.Permission.CallPhone }, 124);
            }
        }

        public void CallNowAction()
        {
            var abc = new Intent(Intent.ActionCall);
            // Spaces are removed from the number before it is put into the tel: URI, so the dialer
            // receives one unbroken digit string after the plus sign.
            abc.SetData(Android.Net.Uri.Parse("tel:" + "+39 00 000000".Replace(" ","")));
            StartActivity(abc);
        }

        private async void SendCallLater(Object sender, EventArgs e)
        {
            // The loading indicator spans the awaited request and is hidden before the alert, so
            // it is dismissed on both the error path and the success path.
            father.showLoading();
            string phone = cellNumber.Text;
            Response<GenericResponse> resp = await ControlContactUs.SharedInstance.SendRecallRequest(prefixSelected, phone, hourChoice);
            father.hideLoading();

            alert = new MyAlert();
            // On error the alert shows the service's MessageError under a warning title; on
            // success it shows a fixed confirmation with an empty title.
            if (resp.Error)
            {
                alert.Alert1B(this.Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, resp.MessageError, r => { });
            }
            else
            {
                alert.Alert1B(this.Activity, AppResources.Strings.GENERALE_TEXT_OK, "", AppResources.Strings.RECALL_OK_SENT, r => { });
            }
        }

        private void ClosePhoneForm(Object sender, EventArgs e)
        {
            // Undoes CallBackAction by showing the activity's layer3 and the first view again and
            // removing the form from the layout.
            father.FindViewById(Resource.Id.layer3).Visibility = ViewStates.Visible;
            firstView.Visibility = ViewStates.Visible;
            phoneForm.Visibility = ViewStates.Gone;
        }

        private void CallBackAction(Object sender, EventArgs e)
        {
            // Users who are not logged in get only an alert; the form and the surrounding views
            // keep their visibility.
            bool isLoggedIn = SharedUtils.IsLoggedIn();
            if (isLoggedIn)
            {
                father.FindViewById(Resource.Id.layer3).Visibility = ViewStates.Gone;
                firstView.Visibility = ViewStates.Gone;
                phoneForm.Visibility = ViewStates.Visible;
            }
            else
            {
                alert = new MyAlert();
                alert.Alert1B(this.Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_TITLE, AppResources.Strings.NOT_LOGGEDIN_USER_ALERT_MSG, r => { });
            }
        }

        void spinner_HourSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            if (!firstSpinHour)
            {
                // The spinner position is shifted down by one to index the list, so picking
                // position 3 stores element 2. Position 0 is taken as the adapter's label row.
                if (PickerHoursList.ElementAt(e.Position-1)!=null)
                    hourChoice = PickerHoursList.ElementAt(e.Position-1);
            }
            else
            {
                firstSpinHour = false;
            }
        }

        void spinner_PrefixSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            if (!firstSpinPrefix)
            {
                // Same one-position shift as the hour handler, but here the stored value is the
                // entry's Value and not the Label the spinner shows.
                if (PickerPrefixList.ElementAt(e.Position - 1) != null)
                    prefixSelected = PickerPrefixList.ElementAt(e.Position - 1).Value;
            }
            else
            {
                firstSpinPrefix = false;
            }
        }


        #region UIUtils
        /// <summary>
        /// Builds the view that the spinner adapters show when nothing is chosen. It has an 8dp
        /// left padding and a freshly generated view id.
        /// </summary>
        private TextView GetViewLabel(string label)
        {
            TextView tv = new TextView(Activity);
            tv.Background = Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.main_btn_selector);
            tv.SetPadding(px("8dp"), 0, 0, 0);
            tv.SetTextColor(Color.ParseColor(TEXT_COLOR));
            tv.Text = label;
            tv.Gravity = GravityFlags.CenterVertical;
            tv.TextSize = TEXT_SIZE;
            tv.Typeface = FontCache.Instance.HelveticaLight;
            tv.Id = View.GenerateViewId();
            return tv;
        }

        /// <summary>
        /// Hands the dimension string, for example "8dp", and this screen's display metrics to
        /// DimensionConverter, and returns the pixel size it computes.
        /// </summary>
        private int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
        #endregion
    }
        #endregion
}
