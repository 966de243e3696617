/*
 * Gathers static helpers used by the screens; they share no state, only the constants below. The
 * bitmap helpers decode in two passes, first reading only the size and then the pixels at a
 * power-of-two reduction from CalculateInSampleSize. The polyline decoder turns Google's encoded
 * route string into Location points through DecodeNext.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace BrateFen.Droid.Classes.Utils
{
    // Helpers of the Android screens: connectivity, keyboard, bitmaps, assets, store, location, routes.
    public class AndroidCommon
    {
        const string IMAGES_FOLDER = "images/";
        const int THUMBNAIL_SIZE = 512;
        const int BLUR_FACTOR = 8;
        const int LOCATION_TIMEOUT_MS = 10000;
        const double LOCATION_ACCURACY_METERS = 200;

        public static bool InternetConnected(Context context)
        {
            return CrossConnectivity.Current.IsConnected;
        }

        public static void ShowNoInternetToast(Context context)
        {
            Toast.MakeText(context, AppResources.Strings.TOAST_NO_INTERNET, ToastLength.Long).Show();
        }

        public static void OpenSoftKeyboard(EditText editText)
        {
            if (editText == null)
                return;
            // Focus comes first so the keyboard types into this field; a missing input method
            // service is skipped by the null check.
            editText.RequestFocus();
            var imm = (InputMethodManager)editText.Context.GetSystemService(Context.InputMethodService);
            imm?.ShowSoftInput(editText, ShowFlags.Implicit);
        }

        public static void HideSoftKeyboard(EditText editText)
        {
            if (editText == null)
                return;
            var imm = (InputMethodManager)editText.Context.GetSystemService(Context.InputMethodService);
            imm?.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);
        }

        // Fades a view in (to the given alpha) or out, and sets its visibility at the end.
        public static void animateView(View view, ViewStates toVisibility, float toAlpha, int duration)
        {
            if (view == null)
                return;
            if (toVisibility == ViewStates.Visible)
            {
                // Starting from full transparency and clearing any listener keeps a fade-out still
                // attached to the animator from hiding the view again when this fade-in ends.
                view.Alpha = 0f;
                view.Visibility = ViewStates.Visible;
                view.Animate().SetDuration(duration).Alpha(toAlpha).SetListener(null).Start();
            }
            else
            {
                // For a fade-out the visibility changes only when the animation ends, so the view
                // stays visible while it fades.
                var listener = new AnimatorListener(view.Context);
                listener.AnimationEnd += delegate
                {
                    view.Visibility = toVisibility;
                };
                view.Animate().SetDuration(duration).Alpha(toAlpha).SetListener(listener).Start();
            }
        }

        // The angle, in degrees, of the point (x, y) around the centre (cx, cy), clockwise from the right as the screen's axes go.
        public static double CalculateAngle(float x, float cx, float y, float cy)
        {
            // Atan2 gives -180 to 180: a point to the right is 0, below the centre 90, left 180
            // and above -90, since screen y grows downwards.
            return Math.Atan2(y - cy, x - cx) * 180.0 / Math.PI;
        }

        public static string toLowerFirstLetterUpper(string text)
        {
            if (String.IsNullOrEmpty(text))
                return text;
            // For example mALPENSA becomes Malpensa; null or empty text is returned as it came.
            return text.Substring(0, 1).ToUpper() + text.Substring(1).ToLower();
        }

        public static void OpenPlayStore(Context context, string packageName)
        {
            try
            {
                // The market scheme opens the store app; where no app handles it, the store's web
                // page is opened instead.
                context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + packageName)));
            }
            catch (ActivityNotFoundException)
            {
                context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + packageName)));
            }
        }

        // The user's position from the GPS, or null when it is off or gives nothing in time.
        public static async Task<Position> GetLocation(Activity activity)
        {
            try
            {
                IGeolocator locator = CrossGeolocator.Current;
                if (!locator.IsGeolocationEnabled)
                    return null;
                // Asks for about 200 m accuracy and waits at most ten seconds; any exception is
                // written to the console and gives null.
                locator.DesiredAccuracy = LOCATION_ACCURACY_METERS;
                return await locator.GetPositionAsync(TimeSpan.FromMilliseconds(LOCATION_TIMEOUT_MS));
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetLocation: " + ex.Message);
                return null;
            }
        }

        // A Google encoded polyline ("overview_polyline.points") to its points.
        public static List<Android.Locations.Location> FnDecodePolylinePoints(string encodedPoints)
        {
            var points = new List<Android.Locations.Location>();
            if (String.IsNullOrEmpty(encodedPoints))
                return points;

            char[] chars = encodedPoints.ToCharArray();
            int index = 0;
            int lat = 0;
            int lng = 0;

            // Values come in pairs, latitude then longitude, each a change from the previous
            // point, so the running sums are the coordinates in units of 1E-5 degrees; a trailing
            // latitude without its longitude is dropped.
            while (index < chars.Length)
            {
                lat += DecodeNext(chars, ref index);
                if (index >= chars.Length)
                    break;
                lng += DecodeNext(chars, ref index);

                var location = new Android.Locations.Location("polyline");
                location.Latitude = lat / 1E5;
                location.Longitude = lng / 1E5;
                points.Add(location);
            }
            return points;
        }

        /// <summary>
        /// Reads one value: each char minus 63 gives five data bits, lowest first, plus a 0x20 flag
        /// meaning more follow, and the lowest bit of the sum is the sign. For example ? gives 0, A
        /// gives 2 and so +1, and @ gives 1 and so -1. The loop also stops at the end of the
        /// string.
        /// </summary>
        static int DecodeNext(char[] chars, ref int index)
        {
            int sum = 0;
            int shift = 0;
            int next;
            do
            {
                next = chars[index++] - 63;
                sum |= (next & 0x1f) << shift;
                shift += 5;
            } while (next >= 0x20 && index < chars.Length);
            return (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
        }

        public static Drawable loadImageFromAsset(Context context, string fileName)
        {
            // Without a folder argument the file is looked up under images/ in the assets; a null
            // folder means the assets root.
            return loadImageFromAsset(context, fileName, IMAGES_FOLDER);
        }

        public static Drawable loadImageFromAsset(Context context, string fileName, string folder)
        {
            using (var stream = context.Assets.Open((folder ?? "") + fileName))
            {
                return Drawable.CreateFromStream(stream, null);
            }
        }

        public static Bitmap DecodeSampledBitmapFromResource(Resources res, int resId, int reqWidth, int reqHeight)
        {
            var options = new BitmapFactory.Options();
            // The first pass reads only the width and height into options; the second decodes the
            // pixels at the sample size they give.
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeResource(res, resId, options);

            options.InSampleSize = CalculateInSampleSize(options.OutWidth, options.OutHeight, reqWidth, reqHeight);
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeResource(res, resId, options);
        }

        // A picture the user picked (a content Uri), read at no more than THUMBNAIL_SIZE pixels a side.
        public static Bitmap getThumbnailFromUri(Context context, Android.Net.Uri uri)
        {
            var options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            // The content stream is opened twice because the bounds pass consumes the first one; a
            // size that cannot be read gives null.
            using (var input = context.ContentResolver.OpenInputStream(uri))
            {
                BitmapFactory.DecodeStream(input, null, options);
            }
            if (options.OutWidth <= 0 || options.OutHeight <= 0)
                return null;

            options.InSampleSize = CalculateInSampleSize(options.OutWidth, options.OutHeight, THUMBNAIL_SIZE, THUMBNAIL_SIZE);
            options.InJustDecodeBounds = false;
            using (var input = context.ContentResolver.OpenInputStream(uri))
            {
                return BitmapFactory.DecodeStream(input, null, options);
            }
        }

        static int CalculateInSampleSize(int width, int height, int reqWidth, int reqHeight)
        {
            int inSampleSize = 1;
            // A zero or negative request keeps the full size.
            if (reqWidth <= 0 || reqHeight <= 0)
                return inSampleSize;
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;
                // Doubles while half the size divided by the factor still reaches the request on
                // both sides. For a 4000x3000 picture and 512: 2000 and 1500 pass, giving 2; 1000
                // and 750 pass, giving 4; 500 and 375 fail, so the picture is decoded at 1000x750.
                while ((halfHeight / inSampleSize) >= reqHeight && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }

        // The largest centred circle of the bitmap (the profile picture).
        public static Bitmap getRoundedBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                return null;
            int size = Math.Min(bitmap.Width, bitmap.Height);
            // A new ARGB_8888 bitmap starts transparent, so the corners outside the circle stay
            // see-through.
            var output = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
            var canvas = new Canvas(output);

            var paint = new Paint();
            paint.AntiAlias = true;
            var shader = new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            var matrix = new Matrix();
            // Shifts the picture so its middle lies under the circle: for 300x200 the size is 200
            // and the shader moves 50 pixels left.
            matrix.SetTranslate(-(bitmap.Width - size) / 2f, -(bitmap.Height - size) / 2f);
            shader.SetLocalMatrix(matrix);
            paint.SetShader(shader);

            canvas.DrawCircle(size / 2f, size / 2f, size / 2f, paint);
            return output;
        }

        // A blurred picture of what the view shows: drawn, shrunk and stretched back.
        public static Bitmap blur(View view)
        {
            // A view not yet laid out has size 0, and Math.Max keeps the bitmaps at least one
            // pixel.
            int width = Math.Max(1, view.Width);
            int height = Math.Max(1, view.Height);
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            view.Draw(canvas);

            // Shrinking by BLUR_FACTOR and scaling back with filtering smears the detail: an
            // 800x600 view becomes 100x75 and then 800x600 again.
            var small = Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, width / BLUR_FACTOR), Math.Max(1, height / BLUR_FACTOR), true);
            var blurred = Bitmap.CreateScaledBitmap(small, width, height, true);
            // The full and small bitmaps are recycled; only the returned one stays in use.
            bitmap.Recycle();
            small.Recycle();
            return blurred;
        }
    }
}
