/*
 * A Fragment that shows a single image from the knob_image_widget layout. It picks the Chinese or
 * English Malpensa drawable from the header language.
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
    public class MalpensaImageWidget:Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var iv = (ImageView)inflater.Inflate(Resource.Layout.knob_image_widget, container, false);
            // Fixed view id 100. The Linate widget uses 101.
            iv.Id = 100;
            var header = SharedUtils.GetHeaderInfo();
            // Only the exact string "cn" selects Chinese. Every other value falls back to English.
            if (header.Language.Equals("cn"))
            {
                iv.SetImageResource(Resource.Drawable.knob_images_malpensa_cn);
            } else {
                iv.SetImageResource(Resource.Drawable.knob_images_malpensa_eng);
            }
            // Offsets the image's top edge by 5dp, converted to pixels by px.
            iv.Top = px("5dp");
            return iv;
        }
        private int px(string dp) {
            return DimensionConverter.stringToDimensionPixelSize(dp, this.Resources.DisplayMetrics);
        }
    }
}
