/*
 * Shows the airport's parking options. OnCreate reads a JSON-serialized Parkings object from the
 * launching intent and calls SetupView only when that object is present. SetupView styles the
 * header texts, picks the description and map image for the selected airport, and binds the list
 * to a ParkingsAdapter. A "find out more" text opens and closes a map panel, and IsMapOpen records
 * which state the panel is in.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrateFen.Droid.Classes.Adapters;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    [Activity(Label = "ParkingsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ParkingsActivity : BaseActivity
    {
        /// <summary>
        /// Intent extra key under which callers must put the Parkings data as a JSON string.
        /// </summary>
        public static string PARKINGS_DATA = "parkingsData";

        private Parkings _parkings;
        private ListView listViewParkings;
        private LinearLayout parkingsElencoLayout;
        private LinearLayout LinearImageMap;

        private ScaleImageView parkingMap;

        /// <summary>
        /// True while the map panel is shown. SetupView starts it at false and the toggle handler
        /// flips it on each tap.
        /// </summary>
        private bool IsMapOpen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.ParkingActivityLayout, false, true);

            // Without the extra there is nothing to list, so the activity backs out and returns,
            // and SetupView never runs.
            if (Intent.HasExtra(PARKINGS_DATA))
            {
                var dataStr = Intent.GetStringExtra(PARKINGS_DATA);

                _parkings = JsonConvert.DeserializeObject<Parkings>(dataStr);

                TrackPage(AnalyticsCodes.PARKING.ToString());

            }
            else
            {
                OnBackPressed();
                return;
            }

            SetupView();

        }
        protected void SetupView()
        {
            IsMapOpen = false;

            parkingsElencoLayout = FindViewById<LinearLayout>(Resource.Id.parkingsElencoLayout);
            LinearImageMap = FindViewById<LinearLayout>(Resource.Id.LinearImageMap);

            TextView ParkingsTitle = FindViewById<TextView>(Resource.Id.ParkingsTitle);
            TextView ParkingsDetailText = FindViewById<TextView>(Resource.Id.ParkingsDetailText);
            TextView _TextViewScopriDiPiu = FindViewById<TextView>(Resource.Id.TextViewScopriDiPiu);

            //Image
            parkingMap = FindViewById<ScaleImageView>(Resource.Id.parkingMap);

            ParkingsTitle.Text = AppResources.Strings.OUR_PARKINGS;
            ParkingsTitle.Typeface = FontCache.Instance.HelveticaLight;
            ParkingsTitle.SetTextColor(Android.Graphics.Color.White);

            ParkingsDetailText.Typeface = FontCache.Instance.HelveticaMd;

            _TextViewScopriDiPiu.Text = AppResources.Strings.FIND_OUT_MORE;
            // Each tap switches between two states. Closed shows the find-out-more text with the
            // map Gone; open shows the close text with the map Visible.
            _TextViewScopriDiPiu.Click += (sender, e) =>
            {
                if (!IsMapOpen)
                {

                    _TextViewScopriDiPiu.Text = AppResources.Strings.CLOSE;
                    LinearImageMap.Visibility = ViewStates.Visible;
                    IsMapOpen = true;

                }
                else
                {

                    _TextViewScopriDiPiu.Text = AppResources.Strings.FIND_OUT_MORE;
                    LinearImageMap.Visibility = ViewStates.Gone;
                    IsMapOpen = false;

                }
            };





            // Any airport other than LIN gets the MXP description and the MXP map.
            if (SelectedAirport.Equals(SharedUtils.LIN))
            {
                ParkingsDetailText.Text = AppResources.Strings.PARKINGS_DESC_LIN;
                parkingMap.SetImageResource(Resource.Drawable.ilmap_parkings_lin);
            }
            else
            {
                ParkingsDetailText.Text = AppResources.Strings.PARKINGS_DESC_MXP;
                parkingMap.SetImageResource(Resource.Drawable.ilmap_parkings_mxp);
            }




            listViewParkings = FindViewById<ListView>(Resource.Id.listViewParkings);

            // The adapter receives the whole deserialized Parkings object that OnCreate stored in
            // _parkings.
            listViewParkings.Adapter = new ParkingsAdapter(this, _parkings);



        }
    }
}
