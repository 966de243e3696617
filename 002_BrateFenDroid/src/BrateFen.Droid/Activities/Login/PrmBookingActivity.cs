/*
 * Drives a PRM booking form that is filled either for the signed-in user or for a named third
 * party, picked by two tabs. OnCreate sets up labels, switches and spinners, fills the fixed
 * airport, assistance and transport lists, and then resets the form through SetTabSelected.
 * Picking a date, or an airport once a date is set, fetches scheduled flights into
 * ScheduledFlights. PopulateComboFlights gives the same list to the flight-number and destination
 * spinners, and each of these keeps the other's selection in step. BookBtn_Click checks the form,
 * builds a PRMBookingRequest from the widgets and ScheduledFlights, sends it through PRMController
 * and shows the outcome in an alert.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Services.FlightServices;
using BrateFen.Services.PRMService;
using BrateFen.Utils;
using BrateFen.Utils.PRM;
using Plugin.CurrentActivity;
using static Android.Views.View;
using AlertDialog = Android.App.AlertDialog;
using Android.Views;
using System.Collections.Generic;

namespace BrateFen.Droid
{
    /// <summary>
    /// The screen is locked to portrait. AdjustNothing keeps the layout from resizing when the
    /// keyboard opens, and StateHidden keeps the keyboard closed on entry. IOnTouchListener is
    /// implemented so that OnTouch can intercept taps on the two flight spinners.
    /// </summary>
    [Activity(Label = "PrmBookingActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustNothing | SoftInput.StateHidden)]
    public class PrmBookingActivity : BaseActivity, IOnTouchListener
    {
        public static string PRM_BOOKING_BUNDLE = "prm_booking";

        private LinearLayout nameLayout, surnameLayout;
        /// <summary>
        /// Holds 0 for the ME tab and 1 for the third-party tab. Only SetTabSelected assigns it
        /// after OnCreate.
        /// </summary>
        private int currentPosition;
        private EditText namePax, surnamePax;
        /// <summary>
        /// Holds either "ME" or "3PARTY". BookBtn_Click copies it into RequestType and compares it
        /// with "3PARTY" to decide whether to send the passenger name.
        /// </summary>
        public string BTN_SELECTED { get; private set; }
        private Dictionary<string, string> scaloPartenza;
        /// <summary>
        /// Holds the last successful flight fetch and is shared by onDateSelected,
        /// Scalo_ItemSelected and BookBtn_Click. The flight spinners are built from its
        /// departureFlights, so booking can index that list by spinner position. It stays null
        /// until a fetch completes.
        /// </summary>
        public Response<FlightsScheduled> ScheduledFlights { get; private set; }

        private Dictionary<string, string> PickerAssistanceDict;
        private Dictionary<string, string> PickerTransportationDict;

        private TextView title;
        private TextView subTitle;
        private TextView leftTab;
        private TextView rightTab;
        private CheckBox privacyCB;
        private TextView privacyText;
        private ImageView privacyInfo;

        private Spinner scalo;
        private PrmSimpleSpinnerAdapter scaloAdapter;
        /// <summary>
        /// Holds the day picked in the date dialog and is used as the day for each flight fetch.
        /// SetTabSelected resets it to DateTime.Now.
        /// </summary>
        private DateTime dataArrivo;
        private TextView data;
        /// <summary>
        /// Both flight adapters are built from the same list object, so a given position means the
        /// same flight in either spinner.
        /// </summary>
        private PrmFlightsSpinnerAdapter voloAdapter;
        private PrmFlightsSpinnerAdapter destinazioneAdapter;
        private Spinner voloNum;
        private Spinner destinazione;
        private Spinner assist;
        private PrmSimpleSpinnerAdapter assistAdapter;
        private Spinner mezzo;
        private PrmSimpleSpinnerAdapter mezzoAdapter;
        private Switch wheelSwitch;
        private Switch compSwitch;
        private Switch baggageSwitch;
        private Switch dogSwitch;
        private LinearLayout dogContainer;

        private TextView bookBtn;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            currentPosition = 0;
            SetView(Resource.Layout.activity_prm_booking);

            TrackPage(AnalyticsCodes.PRM_BOOKING.ToString());

            dogContainer = FindViewById<LinearLayout>(Resource.Id.layoutDog);

            FindViewById<TextView>(Resource.Id.namePaxLabel).Text = AppResources.Strings.PAX_NAME.ToUpper() + "*";
            FindViewById<TextView>(Resource.Id.surnamePaxLabel).Text = AppResources.Strings.PAX_SURNAME.ToUpper() + "*";
            FindViewById<EditText>(Resource.Id.namePax).Hint = AppResources.Strings.REGISTRATI_NOME_TEXTBOX_TEXT.ToUpper();
            FindViewById<EditText>(Resource.Id.surnamePax).Hint = AppResources.Strings.REGISTRATI_COGNOME_TEXTBOX_TEXT.ToUpper();

            namePax = FindViewById<EditText>(Resource.Id.namePax);
            surnamePax = FindViewById<EditText>(Resource.Id.surnamePax);

            FindViewById<TextView>(Resource.Id.prmScaloLabel).Text = AppResources.Strings.PRM_SELECT_AIRPORT.ToUpper() + "*";
            FindViewById<TextView>(Resource.Id.prmDataLabel).Text = AppResources.Strings.PRM_SELECT_DATE.ToUpper() + "*";
            FindViewById<TextView>(Resource.Id.prmVoloNumLabel).Text = AppResources.Strings.PRM_SELECT_F_NUMBER.ToUpper() + "*";
            FindViewById<TextView>(Resource.Id.prmDestinazioneLabel).Text = AppResources.Strings.PRM_SELECT_F_ROUTING.ToUpper() + "*";
            FindViewById<TextView>(Resource.Id.prmMezzoLabel).Text = AppResources.Strings.PRM_SELECT_TRANSPORTATION.ToUpper();
            FindViewById<TextView>(Resource.Id.prmAssistLabel).Text = AppResources.Strings.PRM_SELECT_ASSISTANCE.ToUpper();

            // The colour is resolved once and reused to tint all four switch tracks.
            Android.Graphics.Color c = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.black));

            FindViewById<TextView>(Resource.Id.prmWheelLabel).Text = AppResources.Strings.PRM_SELECT_WHEELCHAIR.ToUpper();
            wheelSwitch = FindViewById<Switch>(Resource.Id.prmWheelSwitch);
            wheelSwitch.TrackDrawable.SetColorFilter(c, Android.Graphics.PorterDuff.Mode.SrcAtop);
            // SetAlpha uses a 0–255 scale, so 124 leaves the black-tinted track at roughly half
            // opacity.
            wheelSwitch.TrackDrawable.SetAlpha(124);
            wheelSwitch.TextOn = AppResources.Strings.GENERALE_TEXT_SI.ToUpper();
            wheelSwitch.TextOff = AppResources.Strings.GENERALE_TEXT_NO.ToUpper();

            FindViewById<TextView>(Resource.Id.prmCompLabel).Text = AppResources.Strings.PRM_SELECT_COMPANION.ToUpper();
            compSwitch = FindViewById<Switch>(Resource.Id.prmCompSwitch);
            compSwitch.TrackDrawable.SetColorFilter(c, Android.Graphics.PorterDuff.Mode.SrcAtop);
            compSwitch.TrackDrawable.SetAlpha(124);
            compSwitch.TextOn = AppResources.Strings.GENERALE_TEXT_SI.ToUpper();
            compSwitch.TextOff = AppResources.Strings.GENERALE_TEXT_NO.ToUpper();

            FindViewById<TextView>(Resource.Id.prmBagLabel).Text = AppResources.Strings.PRM_SELECT_BAGGAGE.ToUpper();
            baggageSwitch = FindViewById<Switch>(Resource.Id.prmBagSwitch);
            baggageSwitch.TrackDrawable.SetColorFilter(c, Android.Graphics.PorterDuff.Mode.SrcAtop);
            baggageSwitch.TrackDrawable.SetAlpha(124);
            baggageSwitch.TextOn = AppResources.Strings.GENERALE_TEXT_SI.ToUpper();
            baggageSwitch.TextOff = AppResources.Strings.GENERALE_TEXT_NO.ToUpper();

            FindViewById<TextView>(Resource.Id.prmDogLabel).Text = AppResources.Strings.PRM_SELECT_DOG.ToUpper();
            dogSwitch = FindViewById<Switch>(Resource.Id.prmDogSwitch);
            dogSwitch.TrackDrawable.SetColorFilter(c, Android.Graphics.PorterDuff.Mode.SrcAtop);
            dogSwitch.TrackDrawable.SetAlpha(124);
            dogSwitch.TextOn = AppResources.Strings.GENERALE_TEXT_SI.ToUpper();
            dogSwitch.TextOff = AppResources.Strings.GENERALE_TEXT_NO.ToUpper();

            privacyCB = FindViewById<CheckBox>(Resource.Id.privacyCB);
            privacyText = FindViewById<TextView>(Resource.Id.privacyText);
            privacyText.Text = AppResources.Strings.PRM_CONSENSO;

            privacyInfo = FindViewById<ImageView>(Resource.Id.privacyInfo);
            privacyInfo.SetColorFilter(Android.Graphics.Color.Black);

            title = FindViewById<TextView>(Resource.Id.prmTitle);
            title.Text = AppResources.Strings.PRM_BOOKING_TITLE;
            title.Typeface = FontCache.Instance.HelveticaLight;
            subTitle = FindViewById<TextView>(Resource.Id.prmSubTitle);
            subTitle.Text = AppResources.Strings.FILL_FORM;
            subTitle.Typeface = FontCache.Instance.HelveticaLight;
            leftTab = FindViewById<TextView>(Resource.Id.prmLeftTab);
            leftTab.Typeface = FontCache.Instance.HelveticaBold;
            leftTab.Text = AppResources.Strings.PRM_BOOKING_ME.ToUpper();
            rightTab = FindViewById<TextView>(Resource.Id.prmRightTab);
            rightTab.Typeface = FontCache.Instance.HelveticaBold;
            rightTab.Text = AppResources.Strings.PRM_BOOKING_3PARTY.ToUpper();

            nameLayout = FindViewById<LinearLayout>(Resource.Id.namePaxLayout);
            surnameLayout = FindViewById<LinearLayout>(Resource.Id.surnamePaxLayout);
            // The click delegate captures this variable and overwrites it on every click.
            string url = "";
            privacyInfo.Click += delegate
            {
                // Only "it" selects the Italian document. "en" and every other language fall back
                // to the English one.
                switch (SharedUtils.GetHeaderInfo().Language)
                {
                    case "en":
                        url = "https://secure.airport.example/shared_new/pdf/en/PRM_BOOK_APP_en.pdf";
                        break;
                    case "it":
                        url = "https://secure.airport.example/shared_new/pdf/it/PRM_BOOK_APP_it.pdf";
                        break;
                    default:
                        url = "https://secure.airport.example/shared_new/pdf/en/PRM_BOOK_APP_en.pdf";
                        break;
                }
                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                // Opens the document with ACTION_VIEW, so whichever installed app handles that URI
                // shows it.
                StartActivity(intent);
            };

            leftTab.Click += LeftTab_Click;
            rightTab.Click += RightTab_Click;

            scalo = FindViewById<Spinner>(Resource.Id.prmScalo);
            data = FindViewById<TextView>(Resource.Id.prmData);
            data.Text = AppResources.Strings.SELECT;

            assist = FindViewById<Spinner>(Resource.Id.prmAssist);
            mezzo = FindViewById<Spinner>(Resource.Id.prmMezzo);

            data.Click += Data_Click;


            // This must run before SetTabSelected, which resets spinner selections only when an
            // adapter is set. It also registers assist.ItemSelected, so that handler is attached
            // exactly once.
            PopulateLists();

            scalo.ItemSelected += Scalo_ItemSelected;
            // Both flight spinners must be found before SetTabSelected runs, because
            // SetTabSelected calls PopulateComboFlights, which assigns their adapters.
            voloNum = FindViewById<Spinner>(Resource.Id.prmVoloNum);
            destinazione = FindViewById<Spinner>(Resource.Id.prmDestinazione);

            SetTabSelected(currentPosition);

            // Touches on both flight spinners go through OnTouch, so a spinner with no real
            // flights shows a warning instead of opening.
            destinazione.SetOnTouchListener(this);
            voloNum.SetOnTouchListener(this);

            bookBtn = FindViewById<TextView>(Resource.Id.prmBookBtn);
            bookBtn.Typeface = FontCache.Instance.HelveticaBold;
            bookBtn.Text = AppResources.Strings.SEND.ToUpper();
            bookBtn.Click += BookBtn_Click;
        }

        /// <summary>
        /// Runs each time the activity starts, including on return from another activity such as
        /// the document viewer, so the reminder alert can appear more than once.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            ShowAlert(AppResources.Strings.READ, AppResources.Strings.REMEMBER_OF, AppResources.Strings.PRM_REMEMBER_ADVICE, (obj) =>
            {
                // here u can execute some code after click on 'Ok' 
            });
        }

        private void Data_Click(object sender, EventArgs args)
        {
            // The dialog reports the picked day through DateSelected, which fills dataArrivo and
            // may fetch flights.
            DatePickerFragment frag = new DatePickerFragment(1, 6);
            frag.DateSelected += onDateSelected;
            frag.Show(FragmentManager, "datePicker");
        }

        private async void onDateSelected(object sender, DatePickerArgs args)
        {
            dataArrivo = args.Date;
            // MMMMM formats as the full month name in the current culture.
            data.Text = args.Date.ToString("dd MMMMM yyyy");

            // Skips the fetch while no airport item is selected or the selected item's text is
            // empty.
            if (scalo.SelectedItem != null && !scalo.SelectedItem.ToString().Equals(""))
            {
                // FindByKey is called twice on the same key, once for the airport and once for the
                // terminal. "D" is passed as given.
                ScheduledFlights = await ControlFlight.SharedInstance.GetFlightsScheduled(dataArrivo, PRMAirport.FindByKey(scalo.SelectedItem.ToString()).airport, PRMAirport.FindByKey(scalo.SelectedItem.ToString()).terminal, "D");
                // On an error flag the spinners keep whatever they showed before.
                if (!ScheduledFlights.Error)
                {
                    PopulateComboFlights(ScheduledFlights.Value);
                }
            }
        }

        /// <summary>
        /// Each list starts with a placeholder keyed by "". Dictionary.Add throws on a duplicate
        /// key, so the airport, assistance and transport keys must differ from each other and from
        /// "".
        /// </summary>
        private void PopulateLists()
        {
            scaloPartenza = new Dictionary<string, string>();
            scaloPartenza.Add("", AppResources.Strings.SELECT);
            scaloPartenza.Add(PRMAirport.LIN_T0.key, PRMAirport.LIN_T0.label);
            scaloPartenza.Add(PRMAirport.MXP_T1.key, PRMAirport.MXP_T1.label);
            scaloPartenza.Add(PRMAirport.MXP_T2.key, PRMAirport.MXP_T2.label);

            // The adapters take key/value pair lists, so each dictionary is converted with ToList.
            var list = scaloPartenza.ToList();

            scaloAdapter = new PrmSimpleSpinnerAdapter(this, list);
            scalo.Adapter = scaloAdapter;

            PickerAssistanceDict = new Dictionary<string, string>();
            PickerAssistanceDict.Add("", AppResources.Strings.SELECT);
            PickerAssistanceDict.Add(PRMAssistance.BLND.key, PRMAssistance.BLND.label);
            PickerAssistanceDict.Add(PRMAssistance.WCHR.key, PRMAssistance.WCHR.label);
            PickerAssistanceDict.Add(PRMAssistance.WCHS.key, PRMAssistance.WCHS.label);
            PickerAssistanceDict.Add(PRMAssistance.WCHC.key, PRMAssistance.WCHC.label);
            PickerAssistanceDict.Add(PRMAssistance.DEAF.key, PRMAssistance.DEAF.label);
            PickerAssistanceDict.Add(PRMAssistance.DPNA.key, PRMAssistance.DPNA.label);

            var listAssist = PickerAssistanceDict.ToList();
            assistAdapter = new PrmSimpleSpinnerAdapter(this, listAssist);
            assist.Adapter = assistAdapter;
            assist.ItemSelected += Assist_ItemSelected;

            PickerTransportationDict = new Dictionary<string, string>();
            PickerTransportationDict.Add("", AppResources.Strings.SELECT);
            PickerTransportationDict.Add(PRMTransportation.CAR.key, PRMTransportation.CAR.label);
            PickerTransportationDict.Add(PRMTransportation.TAXI.key, PRMTransportation.TAXI.label);
            PickerTransportationDict.Add(PRMTransportation.BUS.key, PRMTransportation.BUS.label);
            PickerTransportationDict.Add(PRMTransportation.TRAIN.key, PRMTransportation.TRAIN.label);
            PickerTransportationDict.Add(PRMTransportation.OTHER.key, PRMTransportation.OTHER.label);

            var listMezzo = PickerTransportationDict.ToList();
            mezzoAdapter = new PrmSimpleSpinnerAdapter(this, listMezzo);
            mezzo.Adapter = mezzoAdapter;
        }

        private void LeftTab_Click(object sender, EventArgs e)
        {
            SetTabSelected(0);
        }

        private void RightTab_Click(object sender, EventArgs e)
        {
            SetTabSelected(1);
        }

        /// <summary>
        /// Clears every field of the form before switching tab. A successful booking also calls
        /// this with 0 to start a fresh form.
        /// </summary>
        private void SetTabSelected(int position)
        {
            if (mezzo.Adapter != null)
                mezzo.SetSelection(0);
            if (scalo.Adapter != null)
                scalo.SetSelection(0);
            if (assist.Adapter != null)
                assist.SetSelection(0);

            data.Text = AppResources.Strings.SELECT;
            // Because dataArrivo is set to the present instant, a newly chosen airport triggers a
            // fetch only through the check in Scalo_ItemSelected.
            dataArrivo = DateTime.Now;
            // Passing null leaves only the placeholder row, so OnTouch blocks both flight spinners
            // until a new fetch fills them.
            PopulateComboFlights(null);

            dogSwitch.Checked = false;
            compSwitch.Checked = false;
            wheelSwitch.Checked = false;
            baggageSwitch.Checked = false;

            currentPosition = position;
            int grey = ContextCompat.GetColor(this, Resource.Color.dark_grey);

            if (currentPosition == 0)
            {
                BTN_SELECTED = "ME";
                // The ME tab hides the name fields and clears them, so a name typed on the
                // third-party tab is not carried over. The third-party branch only shows the
                // fields and keeps their current text.
                nameLayout.Visibility = ViewStates.Gone;
                surnameLayout.Visibility = ViewStates.Gone;
                namePax.Text = "";
                surnamePax.Text = "";

                leftTab.SetBackgroundResource(Resource.Color.black);
                leftTab.SetTextColor(Android.Graphics.Color.White);
                rightTab.SetBackgroundResource(Resource.Drawable.tab_shape_border);
                rightTab.SetTextColor(new Android.Graphics.Color(grey));
            }
            else
            {
                BTN_SELECTED = "3PARTY";
                nameLayout.Visibility = ViewStates.Visible;
                surnameLayout.Visibility = ViewStates.Visible;

                rightTab.SetBackgroundResource(Resource.Color.black);
                rightTab.SetTextColor(Android.Graphics.Color.White);
                leftTab.SetBackgroundResource(Resource.Drawable.tab_shape_border);
                leftTab.SetTextColor(new Android.Graphics.Color(grey));
            }
        }

        private async void Scalo_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Skips an item whose id is 0. It also requires the Milliseconds component of
            // dataArrivo minus now to be positive. Note that this is the component and not the
            // total duration of the span.
            if (e.Id != 0 && (dataArrivo.Subtract(DateTime.Now).Milliseconds > 0))
            {
                ScheduledFlights = await ControlFlight.SharedInstance.GetFlightsScheduled(dataArrivo, PRMAirport.FindByKey(scalo.SelectedItem.ToString()).airport, PRMAirport.FindByKey(scalo.SelectedItem.ToString()).terminal, "D");
                // As in onDateSelected, a fetch error leaves both flight spinners unchanged.
                if (!ScheduledFlights.Error)
                {
                    PopulateComboFlights(ScheduledFlights.Value);
                }
            }
        }

        /// <summary>
        /// Puts a placeholder row at index 0 and then the departures in order, which is why
        /// BookBtn_Click subtracts 1. For example, three departures give four rows, and row 2 maps
        /// to departureFlights[1].
        /// </summary>
        private void PopulateComboFlights(FlightsScheduled value)
        {
            List<FlightScheduled> listVoli = new List<FlightScheduled>();
            var emptyItem = new FlightScheduled();
            emptyItem.DestinationLabel = AppResources.Strings.SELECT;
            emptyItem.FlightCode = AppResources.Strings.SELECT;
            listVoli.Add(emptyItem);
            // A null value, as passed by SetTabSelected, yields a list holding only the
            // placeholder.
            if (value != null)
            {
                listVoli.AddRange(value.departureFlights);

            }

            // Both adapters share listVoli and differ only in the mode string passed to them.
            voloAdapter = new PrmFlightsSpinnerAdapter(this, listVoli, "volo");
            voloNum.Adapter = voloAdapter;
            voloAdapter.NotifyDataSetChanged();


            destinazioneAdapter = new PrmFlightsSpinnerAdapter(this, listVoli, "destinazione");
            destinazione.Adapter = destinazioneAdapter;
            destinazioneAdapter.NotifyDataSetChanged();

            voloNum.ItemSelected += VoloNum_ItemSelected;
            destinazione.ItemSelected += Destinazione_ItemSelected;
        }

        /// <summary>
        /// Copies the destination position to the flight-number spinner. Setting the position a
        /// spinner already shows raises no further selection event, so the pair settles after one
        /// round.
        /// </summary>
        private void Destinazione_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            voloNum.SetSelection(e.Position);
        }

        /// <summary>
        /// This is the mirror of Destinazione_ItemSelected: the flight-number position is copied to
        /// the destination spinner.
        /// </summary>
        private void VoloNum_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            destinazione.SetSelection(e.Position);
        }

        private void Assist_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // An item id of 1 shows the dog option. Any other id unchecks dogSwitch and hides it,
            // so a hidden dog choice is never sent as true.
            if (e.Id.Equals(1))
            {
                dogContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                dogSwitch.Checked = false;
                dogContainer.Visibility = ViewStates.Gone;
            }
        }

        async void BookBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Proceeds only when flights were fetched, the list is non-empty, and a row other
                // than the placeholder is chosen. Otherwise the else branch shows the
                // required-fields alert.
                if ((voloNum.Adapter != null && ScheduledFlights != null && ScheduledFlights.Value.departureFlights.Count != 0) && voloNum.SelectedItemPosition != 0)
                {
                    // Consent is checked before the loading indicator appears, so an early return
                    // leaves nothing to hide.
                    if (!privacyCB.Checked)
                    {
                        ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.ERR_REQUIRED_CONSENS_FLAG, (obj) =>
                        {
                            // here u can execute some code after click on 'Ok' 
                        });
                        return;
                    }

                    // Every path after this calls hideLoading, including the catch block.
                    showLoading();

                    // check result and create request
                    var req = new PRMBookingRequest
                    {
                        RequestType = BTN_SELECTED,
                        UserId = SharedUtils.GetUserId(),
                        Airport = PRMAirport.FindByKey(scalo.SelectedItem.ToString()).airport,
                        Terminal = PRMAirport.FindByKey(scalo.SelectedItem.ToString()).terminal,
                        FlightId = ScheduledFlights.Value.departureFlights[voloNum.SelectedItemPosition - 1].FlightID,
                        FlightNumber = ScheduledFlights.Value.departureFlights[voloNum.SelectedItemPosition - 1].FlightCode,
                        FlightSchedule = ScheduledFlights.Value.departureFlights[voloNum.SelectedItemPosition - 1].ScheduleDate.ToString("yyyy-MM-dd HH:mm"),
                        CompactRouting = ScheduledFlights.Value.departureFlights[voloNum.SelectedItemPosition - 1].CompactRouting,
                        TransportType = mezzo.SelectedItem.ToString(),
                        AssistanceType = assist.SelectedItem.ToString(),
                        WithWheelchair = wheelSwitch.Checked,
                        WithCompanion = compSwitch.Checked,
                        WithBaggage = baggageSwitch.Checked,
                        WithDog = dogSwitch.Checked
                    };

                    // Name and surname are set only for a third-party request with both fields
                    // filled. Otherwise PrmName and PrmSurname stay unset.
                    if (req.RequestType.Equals("3PARTY") && !String.IsNullOrEmpty(namePax.Text) && !String.IsNullOrEmpty(surnamePax.Text))
                    {
                        req.PrmName = namePax.Text;
                        req.PrmSurname = surnamePax.Text;
                    }

                    // Awaits the booking call. Any exception thrown here or while building the
                    // request is handled by the catch block below.
                    var res = await PRMController.SharedInstance.PRMBookService(req);
                    hideLoading();

                    if (res != null && !res.Error)
                    {
                        // After a success alert is confirmed, the form resets to the ME tab
                        // through SetTabSelected(0).
                        ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.PRM_REQUEST_OK_SENT_TITLE, AppResources.Strings.PRM_REQUEST_OK_SENT, (obj) =>
                        {
                            // here u can execute some code after click on 'Ok' 
                            SetTabSelected(0);
                        });
                    }
                    else
                    {
                        ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, res.MessageError, (obj) =>
                        {
                            // here u can execute some code after click on 'Ok' 
                        });
                    }
                }
                else
                {   //mostro messaggio di errore su form
                    ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.ERR_REQUIRED_FIELDS, (obj) =>
                    {
                        // here u can execute some code after click on 'Ok' 
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler ends up here, so the loading indicator is hidden
                // and a generic request error is shown.
                hideLoading();
                ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.ERR_REQUEST, (obj) =>
                {
                    // here u can execute some code after click on 'Ok' 
                });
            }
        }


        /// <summary>
        /// Handles touches on both flight spinners, as registered in OnCreate.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action.Equals(MotionEventActions.Down))
            {
                // A count above 1 means at least one real flight follows the placeholder row.
                if (voloNum.Adapter.Count > 1 && destinazione.Adapter.Count > 1)
                {
                    // ci sono voli e destinazioni per l'aeroporto e la data selezionati
                }
                else
                {
                    MyAlert ale = new MyAlert();
                    ale.Alert1B(this, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.PRM_SELECT_AIRPORT_ERROR +" \n "+ AppResources.Strings.PRM_SELECT_DAY_ERROR, (obj) =>
                    {
                        // here u can execute some code after click on 'Ok' 
                    });
                    // Returning true consumes the Down event, so the spinner does not open.
                    // Returning false below lets the spinner handle the touch as usual.
                    return true;
                }
            }
            return false;
        }
    }
}
