/*
 * A fragment that shows the logged-in user's round profile picture and full name, with buttons to
 * log out, edit the profile, edit the image and close. OnCreateView reads the user from the host
 * activity, wires the click handlers and starts the asynchronous picture load, and OnResume
 * refreshes the name from the stored user. The logout, edit-profile and edit-image taps are not
 * handled here: each raises a public event with null arguments for the host to act on. One lazily
 * created ControlUser is shared by the picture load and the rotate-and-save routine, and the
 * rotate routine also keeps the rotation angle between calls.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BrateFen.Droid.Classes.Utils;
using BrateFen.Services.UserServices;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    public class PictureBar : Fragment
    {

        /// <summary>
        /// Absolute angle in degrees for the next rotation. It starts at 90 and grows by 90 after
        /// each save that does not throw, so successive rotations target 90, 180, 270 and so on.
        /// </summary>
        float rotate = 90f;


        ImageView userPic;
        TextView userName;
        TextView logout;
        Button editProfileBtn;
		ImageButton close;

        /// <summary>
        /// Created by whichever of setUserImage or rotatePic runs first, then reused by both.
        /// </summary>
        ControlUser cu;

		/// <summary>
		/// LogOut, EditProfile and EditImage are raised with null EventArgs, and nothing happens
		/// when no handler is attached.
		/// </summary>
		public event EventHandler LogOut;
        public event EventHandler EditProfile;
      
        public event EventHandler EditImage;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            

            // The host activity must be a BaseActivity, and the user is read only once, when the
            // view is built.
            BrateFen.Models.User user = ((BaseActivity)Activity).LoggedUser;

            View v = inflater.Inflate(Resource.Layout.profile_picture_bar, container, false);

            userPic = v.FindViewById<ImageView>(Resource.Id.profile_pbar_image);
            userName = v.FindViewById<TextView>(Resource.Id.profile_pbar_username);
            editProfileBtn = v.FindViewById<Button>(Resource.Id.profile_pbar_edit);
            logout = v.FindViewById<Button>(Resource.Id.profile_pbar_logout);
			close = v.FindViewById<ImageButton>(Resource.Id.profile_pbar_close);
			close.Click += Close_Click;
            // Tapping the edit-image view raises EditImage.
            v.FindViewById<ImageView>(Resource.Id.editImageProfile).Click += onEditImage;

            // setUserImage is async void, so OnCreateView returns before the picture is set, and
            // the view shows its layout image until the await completes.
            setUserImage(user, userPic);

            userName.Typeface = FontCache.Instance.HelveticaBold;
            userName.SetTextSize(Android.Util.ComplexUnitType.Sp, 21);
            userName.SetTextColor(Color.White);

            // Builds a display name of the form "First Last" from the two fields.
            userName.Text = user.FirstName + " " + user.LastName;

            logout.Typeface = FontCache.Instance.HelveticaBold;
            logout.Click += onLogOut;
            logout.Text = AppResources.Strings.LOGOUT;

            editProfileBtn.Text = AppResources.Strings.UPDATE_PROFILE;

            editProfileBtn.Typeface = FontCache.Instance.HelveticaBold;
            editProfileBtn.Click += onEditProfile;

				
            return v;
        }

        // Back from the profile's edit: the saved user's name.
        public override void OnResume()
        {
            // If no stored user comes back, the name set earlier is kept.
            base.OnResume();
            BrateFen.Models.User user = SharedUtils.GetLoggedUser();
            if (user != null)
                userName.Text = user.FirstName + " " + user.LastName;
        }

		private void Close_Click(object sender, EventArgs e)
		{
			// Closing goes through the activity's back handling, so the host decides how the
			// fragment is dismissed.
			Activity.OnBackPressed();
		}

        /// <summary>
        /// Rotates the tapped view to the current angle, renders its drawing cache into a bitmap
        /// rotated by the same angle, PNG-encodes it and saves it through ControlUser. The sender
        /// must be an ImageView, and any exception is written to the console and swallowed.
        /// </summary>
        async void rotatePic(object sender, EventArgs e)
        {
        
            try
            {
                ImageView pic = (ImageView)sender;
                IInterpolator i = AnimationUtils.LoadInterpolator(Activity, Android.Resource.Interpolator.DecelerateInterpolator);
                // Rotation sets an absolute angle, not a delta, which is why rotate accumulates
                // instead of staying at 90.
                pic.Animate().Rotation(rotate).SetInterpolator(i).Start();

                Matrix mx = new Matrix();
                mx.PostRotate(rotate);

                pic.BuildDrawingCache(false);
                Bitmap bm = Bitmap.CreateBitmap(pic.GetDrawingCache(false), 0, 0, pic.Width, pic.Height, mx, true);
  
                byte[] bitmapData;
                using (var stream = new System.IO.MemoryStream())
                {
                    // PNG is lossless, so Android ignores the quality argument.
                    bm.Compress(Bitmap.CompressFormat.Png, 0, stream);
                    bitmapData = stream.ToArray();
                }

                if (cu == null)
                {
                    cu = new ControlUser(Activity);
                }
                await cu.SaveProfileImage(bitmapData);

                rotate += 90;
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
            }

        }

        /// <summary>
        /// The stored small image wins whenever it exists. The downloaded large image is used only
        /// when nothing is stored and the response has bytes. If neither source has bytes, decoding
        /// the null array throws and the catch shows the default picture. A null user goes straight
        /// to the default picture.
        /// </summary>
        async void setUserImage(BrateFen.Models.User usr, ImageView view)
        {
			if (usr != null)
			{
				if (cu == null)
					cu = new BrateFen.Services.UserServices.ControlUser(Activity.BaseContext);

				var response = await cu.GetUserFBImage(usr, ImageFBSize.BIG);
				// The key is the fixed prefix followed by the user ID, for example ID 42 gives
				// "UserImageSmall_42".
				byte[] img = NewPreferences.GetPreference<byte[]>("UserImageSmall_" + usr.UserID);

				// This does not return, so the try block below can still replace the default with
				// a stored image.
				if (response.Error)
				{
					view.SetImageBitmap(AndroidCommon.getRoundedBitmap(BitmapFactory.DecodeResource(Resources, Resource.Drawable.default_user_mediumbig)));
				}
				try
				{
					
					if (img == null && response.Value != null && response.Value.Length != 0)
					{
						view.SetImageBitmap(
						 AndroidCommon.getRoundedBitmap(BitmapFactory.DecodeByteArray(response.Value, 0, response.Value.Length))
						);
					}
					else
					{
						view.SetImageBitmap(
						 AndroidCommon.getRoundedBitmap(BitmapFactory.DecodeByteArray(img, 0, img.Length))
						);
					}
				}
				catch (Exception)
				{
					view.SetImageBitmap(AndroidCommon.getRoundedBitmap(BitmapFactory.DecodeResource(Resources, Resource.Drawable.default_user_mediumbig)));
				}
			}
			else
			{
				view.SetImageBitmap(AndroidCommon.getRoundedBitmap(BitmapFactory.DecodeResource(Resources, Resource.Drawable.default_user_mediumbig)));
			}
        }

        void onLogOut(object sender, EventArgs args)
        {
            wsLogout();
            
        }

        void onEditProfile(object sender, EventArgs args)
        {

            wsEditProfile();
        }

        void onEditImage(object sender, EventArgs args)
        {
            wsEditImage();
        }

        /// <summary>
        /// Each ws method raises its event with this fragment as the sender. The onX click handlers
        /// above only forward to these methods.
        /// </summary>
        void wsEditImage()
        {
            if (EditImage != null)
            {
                EditImage(this, null);
            }
        }

        void wsLogout()
        {
            if (LogOut != null)
            {
                LogOut(this, null);
            }
        }

        void wsEditProfile()
        {
            if (EditProfile != null)
            {
                EditProfile(this, null);
            }
        }
    }
}
