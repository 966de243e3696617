/*
 * Inflates a bottom bar made of a label and a centred button, and paints its backdrop itself. The
 * backdrop is a dark vertical gradient, a white bottom strip, a white ring partly below the bottom
 * edge and three small white bars. Every constructor runs Initialize, which defers label styling,
 * button placement and the click hook until after layout. OnDraw repositions the label on every
 * pass, and a button click is re-raised as HomeClicked.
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
using Android.Graphics;
using Android.Util;
using Android.Net;
using BrateFen.Droid.Classes.Utils;
using Android.Runtime;
using BrateFen.Utils;
using System;
using AppResources;

namespace BrateFen.Droid.Classes.CustomComponents
{ 
	public class BottomHomeBtn : RelativeLayout
	{
        private TextView txt;
        private Button btn;

        public event EventHandler<EventArgs> HomeClicked;
	
		public BottomHomeBtn (Context context) 
            : base(context) 
        {
            Initialize();
        }
        
		public BottomHomeBtn (Context context, IAttributeSet attrs) 
            : base(context, attrs) 
        {
            Initialize();
        }
        
		public BottomHomeBtn (Context context, IAttributeSet attrs, int defStyle) 
            : base(context, attrs, defStyle) 
        {
            Initialize();
        }

        void Initialize() 
        {
            // Inflating with this as root attaches the layout's children to this view, which is
            // why the FindViewById calls below find them.
            Inflate(Context, Resource.Layout.bottom_home_btn_layout, this);

            txt = FindViewById<TextView>(Resource.Id.home_btn_text);
            txt.SetText(global::AppResources.Strings.PERSONALFLYER_SALVATO_MODAL_HOME_BUTTON_TEXT, TextView.BufferType.Normal);
            // Posted so the styling runs on the UI thread after the view is attached, not during
            // construction.
            txt.Post(() => {
                txt.Typeface = FontCache.Instance.HelveticaBold;
                txt.SetTextColor(Color.White);
                txt.SetTextSize(ComplexUnitType.Dip, 12);
            });
            
            btn = FindViewById<Button>(Resource.Id.home_btn_ll);
            // Posted because Height and btn.Height are 0 before layout. For example, Height 200
            // and btn.Height 60 give Y 140, and Width 1080 and btn.Width 200 give X 440. The click
            // handler is attached only here, so HomeClicked can't fire before the first layout
            // pass.
            btn.Post(() => {
                btn.SetY(Height - btn.Height);
                btn.SetX((Width / 2) - (btn.Width / 2));
                btn.Click += onHomeClicked;
            });

            // A ViewGroup skips OnDraw by default; clearing this flag is what makes the custom
            // painting below run.
            SetWillNotDraw(false);
        }

        protected override void OnDraw(Canvas canvas) 
        {
            // The rectangle spans the full screen width, not the view's Width. The gradient runs
            // from fully transparent at the top to black with alpha 0x99 at the bottom.
            var rect = new Rect(0, 0, Resources.DisplayMetrics.WidthPixels, Height);
            var paint = new Paint();
            paint.SetShader(new LinearGradient(0, 0, 0, Height, 
                                                Color.ParseColor("#00000000"),
                                                Color.ParseColor("#99000000"), 
                                                Shader.TileMode.Mirror));
            canvas.DrawRect(rect, paint);

            // An 8dp white strip along the bottom edge.
            rect = new Rect(0, Height - px("8dp"), Resources.DisplayMetrics.WidthPixels, Height);
            paint = new Paint();
            paint.Color = Color.White;
            paint.AntiAlias = true;
            canvas.DrawRect(rect, paint);

            // Both circles are centred 25dp below the bottom edge, so only their tops show. The
            // dark 78dp disc over the white 89dp one leaves an 11dp white ring.
            canvas.DrawCircle(Width / 2, Height + px("25dp"), px("89dp"), paint);
            paint.Color = Color.ParseColor("#2d2c2c");
            canvas.DrawCircle(Width / 2, Height + px("25dp"), px("78dp"), paint);

            // Three white bars, each 15dp wide and 3dp tall, at 71, 76 and 81dp from the top, with
            // 2dp gaps. They run from 28dp to 13dp left of centre.
            rect = new Rect(Width / 2 - px("28dp"), px("71dp"), Width / 2 - px("13dp"), px("74dp"));
            paint = new Paint();
            paint.Color = Color.White;
            canvas.DrawRect(rect, paint);
            rect = new Rect(Width / 2 - px("28dp"), px("76dp"), Width / 2 - px("13dp"), px("79dp"));
            canvas.DrawRect(rect, paint);

            rect = new Rect(Width / 2 - px("28dp"), px("81dp"), Width / 2 - px("13dp"), px("84dp"));
            canvas.DrawRect(rect, paint);

            // The label is placed here, after Width is known, and is set again on each draw.
            txt.SetY(px("70dp"));
            txt.SetX(Width / 2 - px("7dp"));

            base.OnDraw(canvas);
        }

        private void onHomeClicked(object sender, EventArgs args) 
        {
            // Re-raised with this view as sender and null event args instead of the button's args.
            HomeClicked?.Invoke(this, null);
        }

        /// <summary>
        /// Converts a dp string such as "8dp" into pixels for the current display metrics.
        /// </summary>
        int px(string dp) 
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }
    }
}
