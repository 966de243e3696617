/*
 * Runs the second step of the personal flyer setup as a full-screen dialog where the user picks
 * how to reach the airport. The grid shows one icon per transport option, five for MXP and four
 * for other airports. Each click clears the parent activity's computed times, swaps the matching
 * sub-fragment into the container and writes the choice into the activity's personal_infos. The
 * close, back and save buttons are the only ways out; back and close both reset the choice. Saving
 * passes through only when the activity's step-two time value is above -1.
 */
namespace BrateFen.Droid
{
    using System;
    using System.Text;
    using Android;
    using Android.App;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Android.Support.V4.Content;

    using BrateFen.Droid.Classes.Utils;

    public class PersonalFlyerFragment2 : DialogFragment
    {
        private GridView transportGrid;

        /// <summary>
        /// Pullman sub-fragment, created anew in OnStart rather than at field initialisation, so it
        /// can be given the coach data from this dialog's Arguments.
        /// </summary>
        SubFragmentPullman sfp;

        private FlightDetailActivity father;

        private BaseActivity baseActivity;

        public event EventHandler<EventArgs> PersonalFlyerBack2;
        public event EventHandler<EventArgs> PersonalFlyerSave2;

        private Android.App.Fragment currentSubFragment;

        /// <summary>
        /// One instance serves both the CAR and TRANSPORT choices; TransportType sets its mode
        /// before it is shown.
        /// </summary>
        private SubFragmentTransports sfa = new SubFragmentTransports();
        private SubFragmentMxp sfb = new SubFragmentMxp();
        private SubFragmentTaxi sft = new SubFragmentTaxi();

        public override void OnStart()
        {
            base.OnStart();

            sfp = new SubFragmentPullman();

            // The coach data is forwarded only when present and non-empty; otherwise the pullman
            // sub-fragment gets no Arguments.
            if (Arguments != null)
            {
                string coachSerializedData = Arguments.GetString("coachSerializedData");
                if (!String.IsNullOrEmpty(coachSerializedData))
                {
                    Bundle data = new Bundle();
                    data.PutString("coachSerializedData", coachSerializedData);
                    sfp.Arguments = data;
                }
            }

            // Stretches the dialog window to fill the screen in both width and height.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.personalFlyer2, container, false);
            // With Cancelable off, the back key and touches outside do not dismiss the dialog.
            this.Cancelable = false;
            // The title bar has to be removed here, while the dialog window is still being built.
            this.Dialog.Window.RequestFeature(Android.Views.WindowFeatures.NoTitle);
            baseActivity = (BaseActivity)Activity;

            string[] labels;

            // The label order must match the position cases in changeFragmentIncluded. For
            // example, with MXP, index 2 is the bus label and maps to PULLMAN; elsewhere, that
            // same label sits at index 1.
            if (baseActivity.SelectedAirport.Equals("MXP"))
            {
                labels = new string[] {
                AppResources.Strings.PERSONALFLYER_CAR_LABEL,
                AppResources.Strings.PERSONALFLYER_MXPEXP_LABEL,
                AppResources.Strings.PERSONALFLYER_BUS_LABEL,
                AppResources.Strings.PERSONALFLYER_TAXI_LABEL,
                AppResources.Strings.PERSONALFLYER_PUB_TRANSPORT_LABEL
            };
            }
            else
            {
                labels = new string[] {
                AppResources.Strings.PERSONALFLYER_CAR_LABEL,
                AppResources.Strings.PERSONALFLYER_BUS_LABEL,
                AppResources.Strings.PERSONALFLYER_TAXI_LABEL,
                AppResources.Strings.PERSONALFLYER_PUB_TRANSPORT_LABEL
            };
            }

            PersonalFlyerImgAdapter pfia = new PersonalFlyerImgAdapter(inflater.Context, labels, baseActivity.SelectedAirport);

            father = (FlightDetailActivity)this.Activity;

            transportGrid = view.FindViewById<GridView>(Resource.Id.transportGrid);
            // One column per label keeps every option on a single row.
            transportGrid.NumColumns = labels.Length;
            transportGrid.Adapter = pfia;
            transportGrid.ItemClick += changeFragmentIncluded;
            sfa.TransportType("CAR");
            // The default CAR view goes in without AddToBackStack, so it is the base of the
            // container's back stack.
            this.ChildFragmentManager.BeginTransaction().Replace(Resource.Id.sub_fragment_maps_container, sfa).Commit();
            currentSubFragment = sfa;

            this.father.personal_infos.SelectedTransport = "CAR";//set default choice

            TextView title = view.FindViewById<TextView>(Resource.Id.title);
            title.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_TITLE_LABEL_TEXT;
            title.Typeface = FontCache.Instance.HelveticaMd;

            TextView title2 = view.FindViewById<TextView>(Resource.Id.step_title);
            title2.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP2_LABEL_TEXT;
            title2.Typeface = FontCache.Instance.HelveticaBold;

            TextView subtitle2 = view.FindViewById<TextView>(Resource.Id.checkinTitle);
            subtitle2.Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_STEP2_HOWTOGET_LABEL_TEXT;
            subtitle2.Typeface = FontCache.Instance.HelveticaBold;

            Button save = view.FindViewById<Button>(Resource.Id.back);
            ((TextView)save).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_BACK_BUTTON_TEXT;
            ((TextView)save).Typeface = FontCache.Instance.HelveticaBold;

            Button save2 = view.FindViewById<Button>(Resource.Id.save2);
            ((TextView)save2).Text = AppResources.Strings.PERSONALFLYER_CONFIGURATION_SAVE_AND_CONTINUE_BUTTON_TEXT;
            ((TextView)save2).Typeface = FontCache.Instance.HelveticaBold;

            view.FindViewById<Button>(Resource.Id.back).Click += new EventHandler(BackButtonClick);
            view.FindViewById<Button>(Resource.Id.save2).Click += new EventHandler(SaveButtonClick);

            ImageView closeButton = view.FindViewById<ImageView>(Resource.Id.closeButton);

            closeButton.Click += ((object sender, EventArgs e) =>
            {
                CleanChoices();
                this.Dismiss();
            });

            return view;
        }

        private void CleanChoices()
        {
            this.father.personal_infos.SelectedTransport = "";
            this.father.personal_infos.Delay = 0;
        }

        private void changeFragmentIncluded(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Clearing these times on every click means values computed for the previous transport
            // are not carried over.
            this.father.personal_infos.TripTime = null;
            this.father.personal_infos.EstimatedDepartureTime = null;

            // The loop first resets every row item to an untinted icon and light grey text;
            // setFragment then highlights only the clicked one.
            int childCount = e.Parent.Count;
            for (int i = 0; i < childCount; i++)
            {
                ((ViewGroup)e.Parent).GetChildAt(i).FindViewById<ImageView>(Resource.Id.itemImageView).ClearColorFilter();
                ((ViewGroup)e.Parent).GetChildAt(i).FindViewById<TextView>(Resource.Id.titles).SetTextColor(Android.Graphics.Color.LightGray);
            }
            if (baseActivity.SelectedAirport.Equals("MXP"))
            {
                switch (e.Position)
                {
                    case 0://car
                        sfa.TransportType("CAR");
                        setFragment(sfa, "CAR", e.View);
                        break;
                    case 1: //MXP_EXP
                        setFragment(sfb, "MXP_EXP", e.View);
                        break;
                    case 2: //PULLMAN
                        setFragment(sfp, "PULLMAN", e.View);
                        break;
                    case 3://taxi
                        // "TAXY" is the value stored in SelectedTransport for the taxi choice, as
                        // written.
                        setFragment(sft, "TAXY", e.View);
                        break;
                    case 4://TRANSPORT
                        sfa.TransportType("TRANSPORT");
                        setFragment(sfa, "TRANSPORT", e.View);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (e.Position)
                {
                    case 0://car
                        sfa.TransportType("CAR");
                        setFragment(sfa, "CAR", e.View);
                        break;
                    case 1: //PULLMAN
                        setFragment(sfp, "PULLMAN", e.View);
                        break;
                    case 2://taxi
                        setFragment(sft, "TAXY", e.View);
                        break;
                    case 3://TRANSPORT
                        sfa.TransportType("TRANSPORT");
                        setFragment(sfa, "TRANSPORT", e.View);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the visible sub-fragment and records the choice. With no connection it only
        /// shows a toast and still carries on. Every caller here leaves delay at 0, so Delay is
        /// reset on each selection.
        /// </summary>
        private void setFragment(Fragment fragment, String fragmentType, View icon, int delay = 0)
        {
            if (!AndroidCommon.InternetConnected(this.Context))
            {
                AndroidCommon.ShowNoInternetToast(this.Context);
            }

            // A transaction runs only when the target differs from the one shown. So CAR to
            // TRANSPORT, both sfa, adds nothing, while car, then taxi, then pullman adds two
            // back-stack entries.
            if (currentSubFragment != fragment) this.ChildFragmentManager.BeginTransaction().Replace(Resource.Id.sub_fragment_maps_container, fragment).AddToBackStack(null).Commit();
            currentSubFragment = fragment;
            father.personal_infos.SelectedTransport = fragmentType;
            father.personal_infos.Delay = delay;
            SetIconSelected(icon);
        }

        private void SetIconSelected(View gridViewChild)
        {
            ImageView icon = gridViewChild.FindViewById<ImageView>(Resource.Id.itemImageView);
            TextView title = gridViewChild.FindViewById<TextView>(Resource.Id.titles);
            // The resource colour is turned into an ARGB int and then into a Color, which tints
            // both the icon and its label.
            int colorHex = global::Android.Support.V4.Content.ContextCompat.GetColor(this.father, Resource.Color.lab_red);
            Android.Graphics.Color userColor = new Android.Graphics.Color(colorHex);
            title.SetTextColor(userColor);
            icon.SetColorFilter(userColor);
        }

        private void BackButtonClick(object sender, EventArgs e)
        {
            CleanChoices();
            // Reports back without dismissing; the subscriber decides what happens to this dialog.
            // The event args are null.
            if (PersonalFlyerBack2 != null)
            {
                PersonalFlyerBack2(this, null);
            }
        }

        private void SaveButtonClick(object sender, EventArgs e)
        {
            // Below -1 or at -1, no save event is raised and a warning is shown, with a callback
            // that does nothing.
            if (father.step2_timeValue > -1)
            {
                if (PersonalFlyerSave2 != null)
                {
                    PersonalFlyerSave2(this, null);
                }
            }
            else
            {
                MyAlert myAlert = new MyAlert();
                myAlert.Alert1B(this.Activity, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.WARNING, AppResources.Strings.PERSONALFLYER_ERROR_MXP_EXP, (res) =>
                {

                });
            }
        }
    }
}
