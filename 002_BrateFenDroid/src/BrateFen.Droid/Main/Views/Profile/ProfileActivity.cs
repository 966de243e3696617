/*
 * Hosts the user profile screen, made of a tab bar, a picture bar and one content container. A tab
 * label picks which fragment fills the container; the card tab first loads the balance data
 * asynchronously. The picture bar's events lead to logout, profile editing or picking a new
 * profile image. A picked image is shrunk, encoded as PNG, uploaded through ControlUser and then
 * shown rounded. A successful logout restarts at HomeActivity with a cleared task.
 */
namespace BrateFen.Droid
{
    using System;
    using System.IO;
    using System.Linq;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Net;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.View;
    using Android.Views;
    using Android.Widget;

    using BrateFen.Droid.Classes.CustomComponents.Profile;
    using BrateFen.Droid.Classes.Utils;
    using BrateFen.Models;
    using BrateFen.Services.MyVMPService;
    using BrateFen.Services.UserServices;

    [Activity(Label = "ProfileActivity", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProfileActivity : BaseActivity
	{
        /// <summary>
        /// Request code that ties the image chooser result back to OnActivityResult.
        /// </summary>
        public static readonly int PickImageId = 1000;
        /// <summary>
        /// Intent extra key naming the tab to open first.
        /// </summary>
        public static readonly string SECTION = "section";

        private const string PICTURE_BAR = "pictureBar";
        private const int ANIM_DURATION = 100;


        /// <summary>
        /// Holds the balance from the last successful card load; it stays unchanged when a load
        /// fails.
        /// </summary>
        public VMPBalanceResponse CardTabData { get; private set; }

        private Tabs tabsBar;
        #region Tabs
        private PurchasesTab purchaseFrag;
        private FlightsTab flightsFrag;
        private CardTab cardFrag;
        private CardTabOld cardFragOld;
        #endregion
        private PictureBar pictureBar;
        private Fragment visibleFrag;
        private ControlUser cu;

        private ImageView pictureProfile;
        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);
            this.SetView(Resource.Layout.Profile, false, false, false, false, false, false);
            this.TrackPage(BrateFen.Utils.AnalyticsCodes.PERSONAL_PAGE.ToString());
            cu = new ControlUser(this);
            tabsBar = (Tabs)FragmentManager.FindFragmentById(Resource.Id.tabsBar);
            tabsBar.TabSelected += onTabSelected;
            // The three known section names pass through unchanged; an unknown name or a missing
            // extra falls back to purchaseSection.
            if (Intent.HasExtra(ProfileActivity.SECTION))
            {
                string section = Intent.GetStringExtra(ProfileActivity.SECTION);
                switch(section){
                    case "cardSection":
                        tabsBar.selectTab("cardSection");
                        break;
                    case "purchaseSection":
                        tabsBar.selectTab("purchaseSection");
                        break;
                    case "flightsSection":
                        tabsBar.selectTab("flightsSection");
                        break;
                    default:
                        tabsBar.selectTab("purchaseSection");
                        break;
                }
            }else{
                tabsBar.selectTab("purchaseSection");
            }
			

			pictureBar = (PictureBar)FragmentManager.FindFragmentById(Resource.Id.pictureBar);
            pictureBar.LogOut += onLogOut; 
            pictureBar.EditProfile += onEditProfile;
            pictureBar.EditImage += onEditImage;

            // Reads from pictureBar.View, so the picture bar's view has to exist by this point in
            // OnCreate.
            pictureProfile = (ImageView)pictureBar.View.FindViewById(Resource.Id.editImageProfile);
        }


        /// <summary>
        /// When a tab is selected.
        /// </summary>
        /// <param name="sender">The class that generate the event.</param>
        /// <param name="args">The event arguemnts.</param>
        private void onTabSelected(object sender, ProfileTabArgs args)
        {
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            // The purchase and flights tabs get a fresh fragment, with its StartNewActivity
            // handler, on each selection. The card tab sets visibleFrag to null so no replacement
            // happens here; loadCardTabData commits its own transaction once the data arrives.
            switch (args.TabLabel)
            {
                case "purchaseSection":
                    purchaseFrag = new PurchasesTab();
                    visibleFrag = purchaseFrag;
                    purchaseFrag.StartNewActivity += onStartNewActivity;
                    break;
                case "cardSection":
                    loadCardTabData();
                    visibleFrag = null;
                    break;
                case "flightsSection":
                    flightsFrag = new FlightsTab();
                    visibleFrag = flightsFrag;
                    flightsFrag.StartNewActivity += onStartNewActivity;
                    break;
            }

            if (visibleFrag != null)
            {
                ft.Replace(Resource.Id.fragmentContainer, visibleFrag);
                ft.Commit();    
            }
        }


        /// <summary>
        /// When the purchase tab start transort whatcher.
        /// </summary>
        /// <param name="sender">The class that generate the event.</param>
        /// <param name="args">The event args.</param>
        private void onStartNewActivity(object sender, StartNewActivityArgs args)
        {
            // Intents that are null are ignored.
            if(args.Intent != null){
                this.StartActivity(args.Intent);
            }
        }


        /// <summary>
        /// On Button logout pressed.
        /// </summary>
        /// <param name="sender">The calss that generate the event.</param>
        /// <param name="args">The event argumetns.</param>
        private async void onLogOut(object sender, EventArgs args)
		{
            // The ControlUser is created lazily if it is missing, as it is in OnActivityResult.
            if(cu == null){
                cu = new ControlUser(this);
            }
            BrateFen.Models.Response<bool> res = await cu.Logout();
            if (res.Error)
            {
                // On error the service message is shown and the user stays on the profile screen.
                ShowAlert(AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.ERR_GENERIC, res.MessageError, (res2) => {
                });
            }
            else
            {
                startHomeActivity();
            }            
		}



        private void onEditImage(object sender, EventArgs e)
        {
            // Replaces the activity's Intent property with a GET_CONTENT request for any image
            // type and shows a chooser. The result comes back tagged with PickImageId.
            Intent = new Intent();
            Intent.SetType("image/*");
            Intent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(Intent, AppResources.Strings.PROFILE_PICTURE_SELECTIMAGE), ProfileActivity.PickImageId);
        }

        private void onEditProfile(object sender, EventArgs args)
        {            
            var intent = new Intent(this, typeof(Droid.ProfileEdit));
            this.StartActivity(intent);
        }


        protected async override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Only a successful result from the image chooser, with data present, is handled;
                // other results fall through silently.
                if (requestCode == ProfileActivity.PickImageId && (int)resultCode == (int)Result.Ok)
                {
                    if (data != null)
                    {
                        
                        Android.Net.Uri uri = data.Data;

                        Bitmap bm = AndroidCommon.getThumbnailFromUri(this, uri);

                        Byte[] bitmapData;
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // PNG is lossless, so the quality argument of 0 does not reduce the
                            // image.
                            bm.Compress(Bitmap.CompressFormat.Png, 0, stream);
                            bitmapData = stream.ToArray();
                        }

                        if(cu == null){
                            cu = new ControlUser(this);
                        }
                        // The upload runs before the preview is updated. If it throws, the catch
                        // below logs the error and the old picture stays.
                        await cu.SaveProfileImage(bitmapData);
                        this.pictureProfile.SetImageBitmap(AndroidCommon.getRoundedBitmap(bm));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; nothing is shown to the user.
                System.Console.WriteLine(ex);
            }
        }

        // Computes the `inSampleSize` value in powers of 2.
        static int getPowerOfTwoForSampleRatio(double ratio)
        {
            // Floors the ratio and keeps its highest set bit, giving a power of two. For example,
            // 5.7 floors to 5 and gives 4. A ratio below 1 floors to 0, and that case returns 1.
            int k = Java.Lang.Integer.HighestOneBit((int)Java.Lang.Math.Floor(ratio));
            if (k == 0) return 1;
            else return k;
        }

        private async void loadCardTabData()
        {
            // The loading indicator is hidden before the result is checked, so it goes away on
            // both success and error.
            showLoading();
            BrateFen.Models.Response<VMPBalanceResponse> response = await ControlVMP.SharedInstance.RetrieveVMPBalance(LoggedUser);
            hideLoading();
            if (response.Error)
            {
                MyAlert alert = new MyAlert();
                alert.Alert1B(this, AppResources.Strings.GENERALE_TEXT_OK, AppResources.Strings.GENERALE_TEXT_ERROR, response.MessageError, (res) =>
                {

                });
                // After an error the container keeps whatever fragment it already had.
                return;
            }
            this.CardTabData = response.Value;

            // Chinese language codes, zh or cn in any case, get the CardTabOld layout; every other
            // language gets CardTab.
            if(BrateFen.Models.WSHeaderInfo.SharedInstance.Language.Equals("zh", StringComparison.OrdinalIgnoreCase) || BrateFen.Models.WSHeaderInfo.SharedInstance.Language.Equals("cn", StringComparison.OrdinalIgnoreCase))
            {
                cardFragOld = new CardTabOld();
                visibleFrag = cardFragOld;
            }else{
                cardFrag = new CardTab();
                visibleFrag = cardFrag;
            }

            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.fragmentContainer, visibleFrag);
            transaction.Commit();
        }
        #endregion

        private void startHomeActivity()
        {
            var intent = new Intent(this, typeof(HomeActivity));
            // NewTask together with ClearTask removes every earlier activity, so back does not
            // return to the profile screen.
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.ClearTask);
            this.StartActivity(intent);
        }
	}
}
