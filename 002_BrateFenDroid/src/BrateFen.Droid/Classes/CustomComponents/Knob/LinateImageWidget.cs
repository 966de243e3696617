/*
 * A Fragment that shows a single image from the knob_image_widget layout. It chooses the Chinese
 * or English Linate drawable from the language in SharedUtils.GetHeaderInfo.
 */
using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;

using BrateFen.Utils;
using BrateFen.Droid.Classes.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Knob
{
    public class LinateImageWidget: Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            ImageView iv = (ImageView) inflater.Inflate(Resource.Layout.knob_image_widget, container, false);
            // Fixed view id 101. The Malpensa widget uses 100.
            iv.Id = 101;
            var header = SharedUtils.GetHeaderInfo();

            // Only the exact string "cn" selects the Chinese image. Any other value selects
            // English, and a null Language throws here.
            if (header.Language.Equals("cn"))
            {
                iv.SetImageResource(Resource.Drawable.knob_images_linate_cn);
            } else {
                iv.SetImageResource(Resource.Drawable.knob_images_linate_eng);
            }
            iv.BaselineAlignBottom = true;
            // px turns the "5dp" string into pixels for the current display metrics.
            iv.Bottom = px("5dp");
            return iv;
        }
        private int px(string dp) {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }
    }
}
