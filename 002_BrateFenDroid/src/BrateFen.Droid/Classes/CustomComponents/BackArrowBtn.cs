/*
 * A RelativeLayout that fills itself with the back_arrow_btn_layout contents, so it looks the same
 * whether it is built in code or from XML attributes. All three constructors run Initialize.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Webkit;
using Newtonsoft.Json;
using BrateFen.Services.FlightServices;
using BrateFen.Models;
using Android.Content.PM;
using Android.Locations;
using Android.Gms.Common;
using Android.Util;
using Android.Net;
using BrateFen.Droid.Classes.Utils;
using Android.Runtime;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents
{
    public class BackArrowBtn : RelativeLayout
    {
        public BackArrowBtn(Context context)
            : base(context)
        {
            Initialize();
        }

        public BackArrowBtn(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public BackArrowBtn(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            // Passing this as the root attaches the inflated views as children of this layout,
            // rather than returning a detached view.
            Inflate(Context, Resource.Layout.back_arrow_btn_layout, this);
        }

        int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
    }
}
