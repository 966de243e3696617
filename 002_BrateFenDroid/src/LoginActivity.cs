/*
 * Portrait login screen that sets up the fingerprint plugin, then puts a LoginFragment into the
 * base layout's fragment container.
 */
using System;
using Plugin.Fingerprint;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;

namespace BrateFen.Droid
{
	[Activity(Theme="@android:style/Theme.NoTitleBar",Label="LoginActivity", WindowSoftInputMode = SoftInput.AdjustResize, ScreenOrientation=ScreenOrientation.Portrait)]
	public class LoginActivity : FragmentActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.BaseUILayout);
			// The lambda is evaluated each time the plugin needs an activity, so it gets whichever
			// activity is current at that moment.
			CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
			CrossFingerprint.SetDialogFragmentType<MyFingerprintDialog>();
			Android.Support.V4.App.FragmentManager fm = SupportFragmentManager;
			Android.Support.V4.App.FragmentTransaction ft = fm.BeginTransaction();
			var fragment = new LoginFragment();
			// The flag goes into the Intent before its Extras are read, so the fragment's
			// Arguments include fromLoginActivity=true.
			Intent.PutExtra("fromLoginActivity", true);
			fragment.Arguments = Intent.Extras;
			// This runs on every OnCreate, including recreation, and replaces whatever fragment
			// the container already holds.
			ft.Replace(Resource.Id.fragment_replacement, fragment);

			ft.Commit();
		}
	}
}
