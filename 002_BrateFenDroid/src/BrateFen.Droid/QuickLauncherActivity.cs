using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BrateFen.Droid.Classes.CustomComponents;

namespace BrateFen.Droid
{
    // The quick launcher (the top bar's menu): the quick menu of the user (tracked flights, chat, card, shop), with the
    // number of flights the user tracks ("countVoli").
    [Activity(Label = "QuickLauncherActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class QuickLauncherActivity : BaseActivity
    {
        public const string COUNT_FLIGHTS = "countVoli";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetView(Resource.Layout.quick_launcher, false, true, false, false, true);

            // A missing extra shows 0.
            int trackedFlights = Intent.GetIntExtra(COUNT_FLIGHTS, 0);
            FindViewById<TextView>(Resource.Id.quick_launcher_flights).Text =
                string.Format("{0}: {1}", AppResources.Strings.MENU_FLIGHTS, trackedFlights);

            var container = FindViewById<LinearLayout>(Resource.Id.quick_launcher_container);
            // The menu is built from the user as BaseActivity holds it.
            container.AddView(new QuickMenuView(this, LoggedUser));
        }
    }
}
