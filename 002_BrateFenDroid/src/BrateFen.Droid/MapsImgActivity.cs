/*
 * Shows the map images of one terminal. The page comes as JSON in the PAGE_CONTENT extra and the
 * airport name in PAGE_AIRPORT. Without usable content the activity closes before any layout is
 * set. Otherwise it shows airport and terminal as the title, then adds a bold label and a
 * full-width image for each map, loaded from its URL through FFImageLoading with a 24-hour cache.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Utils;
using FFImageLoading;
using FFImageLoading.Views;
using Newtonsoft.Json;

namespace BrateFen.Droid
{
    // The maps of a terminal (Linate, Malpensa T1, T2) as pictures: each map's label over its image.
    [Activity(Label = "MapsImgActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MapsImgActivity : BaseActivity
    {
        public const string PAGE_CONTENT = "pageContent";
        public const string PAGE_AIRPORT = "pageAirport";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            MapsImgResponse content = Intent.HasExtra(PAGE_CONTENT) ? JsonConvert.DeserializeObject<MapsImgResponse>(Intent.GetStringExtra(PAGE_CONTENT)) : null;
            // Finishing before SetView means nothing is ever drawn for a missing page.
            if (content == null || content.mapsImg == null)
            {
                Finish();
                return;
            }

            SetView(Resource.Layout.maps_img_layout, false, true, false, false, true);
            // The page is tracked as the map code plus the airport name, for example "<code> -
            // Linate".
            TrackPage(AnalyticsCodes.MAP_GOOGLE_MAPS + " - " + Intent.GetStringExtra(PAGE_AIRPORT));

            FindViewById<TextView>(Resource.Id.maps_img_title).Text = content.mapsImg.airport + " " + content.mapsImg.terminal;

            var container = FindViewById<LinearLayout>(Resource.Id.maps_img_container);
            // With no maps list, the screen shows only the title.
            if (content.mapsImg.maps == null)
                return;
            foreach (var map in content.mapsImg.maps)
            {
                var label = new TextView(this);
                label.Text = map.label;
                label.Typeface = FontCache.Instance.HelveticaBold;
                label.SetPadding(px("12dp"), px("12dp"), px("12dp"), px("4dp"));
                container.AddView(label);

                var image = new ImageViewAsync(this);
                image.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // With full width and wrapped height, adjusting the view bounds keeps each
                // picture's aspect ratio.
                image.SetAdjustViewBounds(true);
                container.AddView(image);
                // An empty URL still leaves the label and an empty image view in place.
                if (!String.IsNullOrEmpty(map.map))
                    ImageService.Instance.LoadUrl(map.map, TimeSpan.FromHours(24)).Into(image);
            }
        }
    }
}
