/*
 * Hosts one transport-information screen, chosen by the serviceType intent extra. Two separate
 * fragment transactions are committed. The first always puts a ServiceDescription into the
 * description container. The second puts the service-specific fragment into the content container,
 * and for several service types the container's padding is cleared first. The coach extra, if
 * present, is passed as a string argument only to the pullman fragment.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Support.V4.App;
using Android.Content;
using BrateFen.Droid.Classes.CustomComponents.Transports;
using AppResources;

namespace BrateFen.Droid
{
	[Activity (Label = "TransportActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class TransportActivity : BaseActivity
	{
		public const string SERVICE_TYPE = "serviceType";
		public const string SERVICE_GENERIC = "serviceGeneric";
		public const string COACH_DATA = "coachData";
		const int ANIM_DURATION = 100;

		public string SectionService { get; private set; }
		string coachData;

		protected override void OnCreate (Bundle savedInstanceState)
		{				
			base.OnCreate (savedInstanceState);
			base.SetView (Resource.Layout.content_transport_generic_container, false, true, false, true, false, false);

			if (Intent.HasExtra(SERVICE_TYPE))
			{
				// Without this extra, SectionService stays null. The analytics label then ends
				// with an empty part, and the switch matches no case, so only the description
				// fragment is shown.
				SectionService = Intent.GetStringExtra (SERVICE_TYPE);
			}

			TrackPage (BrateFen.Utils.AnalyticsCodes.DIRECTIONS.ToString() + " - " + SectionService);

			if (Intent.HasExtra(COACH_DATA))
			{
				coachData = Intent.GetStringExtra (COACH_DATA);
			}

			Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction ();
			transaction.Replace (Resource.Id.container_service_description, new ServiceDescription ());
			transaction.Commit();
		
			transaction = FragmentManager.BeginTransaction ();
			// Each case places one fragment in the content container. An unrecognised value leaves
			// that container as the layout defines it and commits an empty transaction.
			switch (SectionService) {

			case "TRANSPORT_CAR":
				transaction.Replace (Resource.Id.container_service_content, new ServiceCar ());
				break;
			case "TRANSPORT_TAXI":
				FindViewById<FrameLayout>(Resource.Id.container_service_content).SetPadding(0, 0, 0, 0);
				transaction.Replace (Resource.Id.container_service_content, new ServiceTaxi ());
				break;
			case "TRANSPORT_MALPENSA_EXPRESS":
				FindViewById<FrameLayout>(Resource.Id.container_service_content).SetPadding(0, 0, 0, 0);
				transaction.Replace (Resource.Id.container_service_content, new ServiceMXPExpress ());
				break;
			case "TRANSPORT_PULLMAN":
				FindViewById<FrameLayout>(Resource.Id.container_service_content).SetPadding(0, 0, 0, 0);
				var bundle = new Bundle();
				// The pullman fragment receives the raw coach string under its own argument key;
				// it is null if the intent carried no coach data.
				bundle.PutString("coachSerializedData", coachData);
				var fragment = new SubFragmentPullman();
				fragment.Arguments = bundle;
				transaction.Replace (Resource.Id.container_service_content, fragment);
				break;
			case "TRANSPORT_TRAIN":
				transaction.Replace (Resource.Id.container_service_content, new ServiceTrains ());
				break;

			case SERVICE_GENERIC:
				FindViewById<FrameLayout>(Resource.Id.container_service_content).SetPadding(0, 0, 0, 0);
				transaction.Replace (Resource.Id.container_service_content, new ServiceGeneric());
				break;

			case "TRANSPORT_BUS_METRO":
				transaction.Replace (Resource.Id.container_service_content, new ServicePublic ());
				break;
			}

			transaction.Commit();
		}
	}
}
