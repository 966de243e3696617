/*
 * A list adapter that renders each ShopItem as a row showing its name, floor, ID text and logo.
 * Recycled rows are reused, and the logo is loaded from a URL built from the item's logo value,
 * through FFImageLoading with a 12-hour cache duration. The row most recently bound is kept in a
 * field so that px can read display metrics from it.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using BrateFen.Utils;
using BrateFen.Droid.Classes.Utils;
using FFImageLoading.Transformations;
using Android.Graphics;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Shops
{
    public class ShopsAdapter : BaseAdapter<ShopItem>
    {
        readonly Activity context;
        readonly IList<ShopItem> list;
        readonly string terminal;

        /// <summary>
        /// Only the latest row passed through GetView is kept here, so px works only after GetView
        /// has run at least once.
        /// </summary>
        Android.Views.View mainView;

        public ShopsAdapter(Activity _context, IList<ShopItem> _list, string _terminal)
        {
            context = _context;
            list = _list;
            terminal = _terminal;
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ShopItem this[int index]
        {
            get { return list[index]; }
        }

        public override View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            mainView = convertView;

            ShopItem item = this[position];

            if (mainView == null)
            {
                // The layout inflated here must contain the shop_item_* IDs looked up below.
                mainView = context.LayoutInflater.Inflate(Resource.Layout.running_flights_item, parent, false);
            }

            ImageViewAsync image = mainView.FindViewById<ImageViewAsync>(Resource.Id.shop_item_image);

            TextView name = mainView.FindViewById<TextView>(Resource.Id.shop_item_name);
            name.Typeface = FontCache.Instance.HelveticaLight;
            TextView floor = mainView.FindViewById<TextView>(Resource.Id.shop_item_floor);
            floor.Typeface = FontCache.Instance.HelveticaMd;

            name.Text = item.Name;
            floor.Text = item.Floor;

            TextView id = mainView.FindViewById<TextView>(Resource.Id.shop_item_id);
            id.Text = item.Id.ToString();
            try
            {
                string url = ImageUrls.imageUrlFoodAndShop(item.Logo,false);
                // The TimeSpan is the cache duration for the downloaded logo. If building the URL
                // or starting the load throws, the logo view is hidden.
                ImageService.Instance.LoadUrl(url, TimeSpan.FromHours(12)).Into(image);
            }
            catch (Exception)
            {
                image.Visibility = ViewStates.Gone;
            }

          
            return mainView;
        }

        /// <summary>
        /// Converts a dimension string such as "8dp" to pixels using the display metrics of the
        /// last bound row.
        /// </summary>
        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, mainView.Resources.DisplayMetrics);
        }
    }
}
