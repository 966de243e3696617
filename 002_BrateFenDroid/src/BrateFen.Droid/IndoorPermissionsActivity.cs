/*
 * Permission screen for indoor navigation, opened when fine location is denied. It binds a close
 * button, Bluetooth and GPS rows and a confirm button from activity_indoor_permissions. Only the
 * close button gets a handler, and the confirm button starts disabled.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Constraints;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    [Activity(Label = "IndoorPermissionsActivity",ScreenOrientation = ScreenOrientation.Portrait)]
    public class IndoorPermissionsActivity : BaseActivity
    {
        PermissionManager permissionManager;

        ImageView closeButton;
        ConstraintLayout bluetoothButton,gpsButton;
        Button confirmButton;

        string currentBluetoothPreference;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.activity_indoor_permissions, false, false, false, false, false);
            SetupView();
        }

        void SetupView()
        {
            closeButton = FindViewById<ImageView>(Resource.Id.closeButton);
            bluetoothButton = FindViewById<ConstraintLayout>(Resource.Id.bluetoothButton);
            gpsButton = FindViewById<ConstraintLayout>(Resource.Id.gpsButton);
            confirmButton = FindViewById<Button>(Resource.Id.confirmButton);

            confirmButton.Enabled = false;

            // Closing goes through OnBackPressed, so it behaves like the system back key.
            closeButton.Click += (a, b) =>
            {
                OnBackPressed();
            };
        }

        void SetBackgroundColor(ConstraintLayout layout)
        {
        }
    }
}
