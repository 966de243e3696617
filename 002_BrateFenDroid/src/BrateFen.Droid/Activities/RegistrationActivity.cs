/*
 * Runs a four-step sign-up wizard, then a welcome screen for the newly signed-in user.
 * RegistrationActivity keeps one view per step in a dictionary keyed 1 to 4 and shows only the
 * current one. On each "next" it asks that step's view to validate itself and copy its fields into
 * a shared User object. Steps 1 and 2 are also checked by the server before advancing. On the last
 * step the next button's click handler is swapped, so the same button submits the whole User, logs
 * a Facebook app event and then logs the user in. The user travels between activities as JSON in
 * the "user_bundle" intent extra.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using AppResources;
using BrateFen.Droid.Classes;
using BrateFen.Droid.Classes.CustomComponents;
using BrateFen.Droid.Classes.CustomComponents.Registration;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Services.UserServices;
using BrateFen.Utils;
using FFImageLoading;
using FFImageLoading.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;
using Xamarin.Facebook.Login;

namespace BrateFen.Droid
{
    /// <summary>
    /// Fixed to portrait; AdjustResize lets the layout shrink when the soft keyboard opens, so the
    /// step fields and buttons stay reachable.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Label = "RegistrationActivity", Theme = "@android:style/Theme.NoTitleBar", WindowSoftInputMode = SoftInput.AdjustResize)]
    public class RegistrationActivity : BaseActivity
    {
        /// <summary>
        /// Set when the intent carries a user in "user_bundle"; it locks the email and password
        /// fields, picks Facebook login after registration and tags the analytics event as
        /// "Facebook".
        /// </summary>
        public bool facebookWlow = false;

        private const int FIRST_STEP = 1;
        /// <summary>
        /// Only feeds the "current/total" counter in the title.
        /// </summary>
        private const int TOTAL_STEPS = 4;
        private const int ANIM_DURATION = 200;

        /// <summary>
        /// Read once in OnCreate; together with a user from the intent, it sends the activity
        /// straight to the welcome screen.
        /// </summary>
        bool UserIsLogged;

        /// <summary>
        /// Is 0 until SetupView shows the first step, then ranges 1 to 4. It indexes regSteps, so
        /// any other value throws KeyNotFoundException in the handlers.
        /// </summary>
        private int CurrentStep;
	    private RegistrationStep1 regStep1;
	    private RegistrationStep2 regStep2;
	    private RegistrationStep3 regStep3;
        private RegistrationStep4 regStep4;

        /// <summary>
        /// Maps a step number to its view; the handlers cast every value to IRegistrationStep.
        /// </summary>
        private Dictionary<int, View> regSteps;
		private TextView labelTitle;
		private Button back;
		private Button next;

        /// <summary>
        /// Shared accumulator: each step's FillUserData result is stored back here and passed on to
        /// later steps and the final registration call.
        /// </summary>
        private User user;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A user passed in by the caller marks the Facebook flow; it is later used to prefill
            // every step.
            if (Intent.HasExtra("user_bundle"))
            {
                user = JsonConvert.DeserializeObject<User>(Intent.GetStringExtra("user_bundle"));
                facebookWlow = true;
            }
            else
            {
                user = null;
            }

            SetView(Resource.Layout.activity_registrazione, false, false, false, false , false, false );
            TrackPage(AnalyticsCodes.SIGNUP.ToString());

            UserIsLogged = SharedUtils.User_IsLoggedIn();

            SetupView();
        }

        private void SetupView()
        {
            //Logic handling
            if (UserIsLogged && !(user == null))
            {
                // An already logged-in session with a user from the intent skips the wizard
                // entirely, and none of the views below are bound.
                goToWelcomeActivity();
                Console.WriteLine("GO TO HOME");
            }
            else
            {
                progressRing = FindViewById<View>(Resource.Id.progress);

                labelTitle = FindViewById<TextView>(Resource.Id.labelTitle);
                labelTitle.Typeface = FontCache.Instance.HelveticaLight;

                back = FindViewById<Button>(Resource.Id.back);
                back.Text = AppResources.Strings.REGISTRATI_INDIETRO_BUTTON_TEXT;
                back.Typeface = FontCache.Instance.HelveticaBoldCn;
                back.Click += back_OnClick;

                next = FindViewById<Button>(Resource.Id.next);
                next.Typeface = FontCache.Instance.HelveticaBoldCn;
                next.Text = AppResources.Strings.REGISTRATI_PROCEDI_BUTTON_TEXT;

                regStep1 = FindViewById<RegistrationStep1>(Resource.Id.registrazione_step1);
                regStep2 = FindViewById<RegistrationStep2>(Resource.Id.registrazione_step2);
                regStep3 = FindViewById<RegistrationStep3>(Resource.Id.registrazione_step3);
                regStep4 = FindViewById<RegistrationStep4>(Resource.Id.registrazione_step4);

                if (facebookWlow)
                {
                    // In the Facebook flow email and password come from the passed user, so they
                    // are shown but not editable. Their confirmation fields are hidden with
                    // Invisible, which keeps their layout space, unlike Gone.
                    regStep1.FindViewById<EditText>(Resource.Id.email).Enabled = false;
                    regStep1.FindViewById<EditText>(Resource.Id.passwordUpd).Enabled = false;
                    regStep1.FindViewById<EditText>(Resource.Id.confermaPasswordUpd).Visibility = ViewStates.Invisible;
                    regStep1.FindViewById<EditText>(Resource.Id.confermaEmail).Visibility = ViewStates.Invisible;
                }

                regSteps = new Dictionary<int, View>();
                // Keys are FIRST_STEP plus an offset, so with FIRST_STEP = 1 the views sit under
                // 1, 2, 3 and 4.
                regSteps.Add(FIRST_STEP,      regStep1);
                regSteps.Add(FIRST_STEP + 1,  regStep2);
                regSteps.Add(FIRST_STEP + 2,  regStep3);
                regSteps.Add(FIRST_STEP + 3,  regStep4);

                // Each step raises Error with its own message, and all four route to the same
                // alert.
                regStep1.Error += OnValidationError;
                regStep2.Error += OnValidationError;
                regStep3.Error += OnValidationError;
                regStep4.Error += OnValidationError;

                // Hides every step, shows step 1 and sets CurrentStep and the title counter to
                // 1/4.
                updateStepsVisibility(regSteps, FIRST_STEP);

                next.Text = AppResources.Strings.REGISTRATI_PROCEDI_BUTTON_TEXT;
                next.Click += next_OnClick;
                // Removing a delegate that is not subscribed does nothing in C#, so after these
                // lines next_OnClick is the only handler on the button.
                next.Click -= registerUser;

                if (user != null)
                {
                    // Prefills every step from the passed user, so moving forward and back shows
                    // the same data.
                    foreach (View v in regSteps.Values)
                    {
                        IRegistrationStep newRegistrationStep = v as IRegistrationStep;
                        newRegistrationStep.SetUser(user);
                    }
                }
                else
                {
                    // Without a passed user, an empty User starts the accumulation that the steps
                    // fill in.
                    user = new User();
                }
            }
        }

        //---------- CLICK METHODS -------------------------
        private void back_OnClick(object sender, EventArgs e)
        {
            GoToPreviousStep();
        }

        /// <summary>
        /// Attivato al click su "avanti"
        /// </summary>
        private void next_OnClick(object sender, EventArgs e)
        {
            // If CheckForm returns false nothing happens here and the step stays on screen.
            IRegistrationStep step = (IRegistrationStep)regSteps[CurrentStep];

            if (step.CheckForm())
            {
                user = step.FillUserData(user);

                // Step 3 advances without a server check, while steps 1 and 2 go through
                // CheckUserStep. For example, on step 2 a valid form calls RegistrationSecondStep,
                // and only a response without Error moves to step 3.
                if (CurrentStep == 3)
                {
                    GoToNextStep();
                }
                else
                {
                    CheckUserStep(user);
                }
            }
        }

        private void registerUser(object sender, EventArgs e)
        {
            // Attached to next only while step 4 is shown, so this is the last step, whose data
            // completes the user before the final call.
            IRegistrationStep step = (IRegistrationStep)regSteps[CurrentStep];

            if (step.CheckForm())
            {
                user = step.FillUserData(user);
                CallRegisterUser(user);
            }
        }
        //******************* END CLICK *************************

        //******************* CHANGE LAYOUT *******************

        /// <summary>
        /// Go to the next registration step.
        /// </summary>
        private async Task<bool> GoToNextStep()
        {
            // Incremented before the view switch; the keyboard is then hidden so it does not cover
            // the next step.
            CurrentStep += 1;

            // CurrentFocus can be null when no view has focus, so any failure while hiding the
            // keyboard is only logged and the step change goes ahead.
            try
            {
                var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            updateStepsVisibility(regSteps, CurrentStep);

            // Reaching step 4 loads that step's content based on user.CheckVMP behind the loading
            // indicator, then turns next into the submit button.
            if (CurrentStep == 4)
            {
                showLoading();

                await regStep4.SetFlow(user.CheckVMP);

                hideLoading();
                next.Text = AppResources.Strings.REGISTRATI_TITLE_LABEL_TEXT;
                // Removing next_OnClick before adding registerUser keeps a single handler, so a
                // tap submits instead of also advancing.
                next.Click -= next_OnClick;
                next.Click += registerUser;
            }

            return true;
        }

        private void GoToPreviousStep()
        {
            // Leaving step 4 undoes the handler swap from GoToNextStep, so next advances steps
            // again.
            if(CurrentStep == 4) {
                next.Text = AppResources.Strings.REGISTRATI_PROCEDI_BUTTON_TEXT;
                next.Click -= registerUser;
                next.Click += next_OnClick;
            }

            if (CurrentStep > FIRST_STEP)
            {
                CurrentStep -= 1;

                IRegistrationStep step = regSteps[CurrentStep] as IRegistrationStep;
                // The previous step is refilled from the accumulated user, so it shows what
                // FillUserData stored when moving forward.
                step.SetUser(user);

                updateStepsVisibility(regSteps, CurrentStep);

            } else
            {
                //ONLY IF NOT IN LOADING STATUS
                if(progressRing.Visibility == ViewStates.Gone)
                {
                    // On the first step, back leaves the activity after ending any Facebook
                    // session. It calls the base OnBackPressed directly, bypassing this class's
                    // override, which performs the same logout.
                    if (Xamarin.Facebook.AccessToken.CurrentAccessToken != null)
                    {
                        LoginManager.Instance.LogOut();
                    }

                    base.OnBackPressed();
                }
            }
        }
        //******************* CHANGE LAYOUT END *******************

        protected async void CheckUserStep(User user)
        {
            showLoading();

            Response<bool> response = null;
            ControlUser ws = new ControlUser(this);
            // Only steps 1 and 2 send a request. For any other step the response stays null and
            // falls through to GoToNextStep below.
            if (CurrentStep == 1)
            {
                response = await ws.RegistrationFirstStep(user, user.EmailConfirm, user.PwdConfirm);
            } else if(CurrentStep == 2)
            {
                response = await ws.RegistrationSecondStep(user, user.switchCardCheck);
            }

            hideLoading();

            // Only an explicit Error blocks advancing; the alert's callback is empty, so
            // dismissing it leaves the user on the same step to correct the data.
            if (response != null && response.Error)
            {
                ShowAlert(Strings.GENERALE_TEXT_OK, Strings.LOGIN_GUEST_MODAL_BUTTONLOGIN_TEXT, response.MessageError, (res =>
                {

                }));
            }
            else
            {
                GoToNextStep();
            }
        }


        //******************** CALLS ********************
        protected async void CallRegisterUser(User user)
        {
            showLoading();

            ControlUser ws = new ControlUser(this);

            Response<bool> response = await ws.RegisterFinal(user);

            hideLoading();

            if (response.Error)
            {
                openAlert(response.MessageError);
            }
            else
            {
                // Success is reported as a completed registration, and the method parameter tells
                // Facebook sign-ups from classic ones.
                AppEventsLogger logger = AppEventsLogger.NewLogger(this);
                Android.OS.Bundle fbParams = new Android.OS.Bundle();

                if (facebookWlow)
                {
                    fbParams.PutString("fb_registration_method", "Facebook");
                }
                else
                {
                    fbParams.PutString("fb_registration_method", "Classic");
                }

                logger.LogEvent("fb_mobile_complete_registration", fbParams);
                
                // Login starts only after the user dismisses the alert asking them to check their
                // mail.
                ShowAlert(Strings.GENERALE_TEXT_OK, Strings.REGISTRATI_TITLE_LABEL_TEXT, Strings.REGISTER_CHECK_MAIL, (res =>
                {
                    LogInRegisteredUser();
                }));
            }
        }
        // The new user logs in (with Facebook when registered from it) and is welcomed; else back to the home.
        private async void LogInRegisteredUser()
        {
            ControlUser ws = new ControlUser(this);
            // The Facebook flow logs in with the email and FBId from the passed user; the classic
            // flow uses the email and password collected by the steps.
            Response<User> login = facebookWlow ? await ws.LoginFB(user.Email, user.FBId) : await ws.LoginSEA(user.Email, user.Password);
            if (login.Error)
            {
                // A failed login falls back to HomeActivity instead of showing an error.
                StartActivity(new Intent(this, typeof(HomeActivity)));
                return;
            }
            // The user returned by login replaces the accumulated one, so the welcome screen gets
            // the server's data.
            user = login.Value;
            goToWelcomeActivity();
        }
        //******************** CALLS END ********************

       

        //******************** HELPERS ********************
        private void OnValidationError(object sender, BrateFen.Droid.Classes.CustomComponents.Registration.ErrorEventArgs e)
        {
            openAlert(e.ErrorMessage);
        }

        //Apertura del dialog degli errori
        private void openAlert(string message)
        {
            ShowAlert(Strings.GENERALE_TEXT_OK, Strings.REGISTRATI_TITLE_LABEL_TEXT, message, (res =>
            {
                }));
        }

        //Aggiornamento numero step
        private void updateLabelRegistration()
        {
            // Example: on step 2 the title reads the localized registration title followed by
            // "2/4".
            labelTitle.Text = string.Format("{0} {1}/{2}", Strings.REGISTRATI_TITLE_LABEL_TEXT, CurrentStep, TOTAL_STEPS);
        }

        /// <summary>
        /// Updates the visibility of the registration steps.
        /// </summary>
        /// <param name="steps">Registration steps dictionary</param>
        /// <param name="currentStep">Current registration step</param>
        private void updateStepsVisibility(Dictionary<int, View> steps, int currentStep)
        {
            // All views are set Gone before one is shown, so exactly one step is visible at a
            // time; null views are skipped.
            foreach (View v in steps.Values)
            {
                if (v != null) v.Visibility = ViewStates.Gone;
            }

            // CurrentStep is also written here, which is how SetupView sets the first step.
            CurrentStep = currentStep;
            updateLabelRegistration();
            // Throws KeyNotFoundException when currentStep is not a key, that is, outside 1 to 4.
            steps[currentStep].Visibility = ViewStates.Visible;

        }

        private void goToWelcomeActivity()
        {
            Intent intent = new Intent(this, typeof(WelcomeActivity));
            Bundle bundle = new Bundle();
            // Uses the same "user_bundle" key and JSON format that both activities' OnCreate read.
            bundle.PutString("user_bundle", JsonConvert.SerializeObject(user));
            intent.PutExtras(bundle);
            StartActivity(intent);
        }
        //******************** HELPERS END ********************

        public override void OnBackPressed()
        {
            // The system back key leaves the wizard from any step, unlike the on-screen back
            // button, and ends any Facebook session first.
            if (Xamarin.Facebook.AccessToken.CurrentAccessToken != null)
            {
                LoginManager.Instance.LogOut();
            }

            
            base.OnBackPressed();
        }
    }


    /// <summary>
    /// Reads the user from "user_bundle", shows their full name and loads a profile picture.
    /// </summary>
    [Activity(Label = "WelcomeActivity",ScreenOrientation = ScreenOrientation.Portrait)]
    public class WelcomeActivity : BaseActivity
    {
        /// <summary>
        /// Stays null when the intent carries no user; the name and picture are then left as the
        /// layout defines them.
        /// </summary>
        private User user;
        private CircleImageView personalImg;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.activity_welcome, false, false, false, false, false, false);

            TextView labelBei = FindViewById<TextView>(Resource.Id.welcome);
            labelBei.Text = Strings.PERSONALFLYER_BENVENUTO_MODAL_WELCOME_LABEL_TEXT;

            TextView name = FindViewById<TextView>(Resource.Id.name);
            Button home = FindViewById<Button>(Resource.Id.profile);
            home.Text = Strings.PAGINAPERSONALE_HOMEPAGE_LABEL_TEXT;
            Button discount = FindViewById<Button>(Resource.Id.wallet);
            discount.Text = Strings.PAGINAPERSONALE_PERSONALPAGE_LABEL_TEXT;

            personalImg = FindViewById<CircleImageView>(Resource.Id.person_image);

            home.Click += onHomeClicked;
            discount.Click += onPersonalPageClicked;


            // A missing or null extra leaves user null and skips the name and picture.
            if (Intent.HasExtra("user_bundle") && Intent.GetStringExtra("user_bundle") != null)
            {
                user = JsonConvert.DeserializeObject<User>(Intent.GetStringExtra("user_bundle"));
                // FirstName and LastName are joined with one space; a null part shows as empty in
                // C# concatenation.
                name.Text = user.FirstName + " " + user.LastName;
                getUserImage(user);
            }
            else
            {
                user = null;
            }

        }


        private void onPersonalPageClicked(object sender, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(ProfileActivity));
            StartActivity(intent);
        }

        private void showToast(string text)
        {
            Toast toast = Toast.MakeText(this, text, ToastLength.Long);
            toast.Show();
        }


        private async void getUserImage(User usr)
        {

            ControlUser cu = new ControlUser(this);

            // Requests the large Facebook picture for this user as raw bytes.
            Response<byte[]> response = await cu.GetUserFBImage(usr, ImageFBSize.BIG);

            if (response.Error)
            {
                    
                // An error sets the placeholder drawable, yet the decode below still runs on
                // whatever Value holds.
                personalImg.SetImageResource(Resource.Drawable.no_propic);                
            }


            try
            {
                // Any exception here, for example from a null Value, is only logged and leaves the
                // image already set.
                personalImg.SetImageBitmap(Android.Graphics.BitmapFactory.DecodeByteArray(response.Value, 0, response.Value.Length));
            }
            catch (Exception e)
            {
                Console.WriteLine("-error---> " + e.Message);
            }
        }
    }
}
