/*
 * Hosts a nested map fragment and draws a route between a starting and a destination position,
 * using the Google Maps Directions web service. Nothing is drawn until the map callback stores the
 * map and raises MapReady; the host then sets StartingPosition, DestinationPosition, TripType or
 * StartingAddress, and these setters call FnProcessOnMap. FnProcessOnMap raises Loading, clears
 * the map and places markers. It then builds a car request from coordinates or a transit request
 * from address text, draws the returned polylines, fits the camera and raises Loaded. The first
 * leg of the returned route feeds a directions dialog, opened from a button that is created when
 * the first route with steps arrives.
 */
using System;
using Android.Locations;
using Android.OS;
using Android.Gms.Maps;
using Android.Views;
using Android.Gms.Maps.Model;
using BrateFen.Droid.Classes.Utils;
using Plugin.Geolocator.Abstractions;
using Android.App;
using Android.Widget;
using Android.Graphics;
using BrateFen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;
using BrateFen.Utils;

namespace BrateFen.Droid
{
	public class GoogleMapFragment : Fragment
	{
		/// <summary>
		/// Fixed transit destination text, chosen in FnProcessOnMap by the "UserAirport"
		/// preference: "LIN" selects the Linate string and any other value selects the second one.
		/// </summary>
		private const String GOOGLE_LINATE_ADDRESS = "Linate Airport, Viale Forlanini, Segrate, Metropolitan City of Milan";
		private const String GOOGLE_MXP_ADDRESS = "Malpensa Airport, Ferno Province of Varese";
		private const int ANIM_DURATION = 400;

		/// <summary>
		/// Query templates appended to the directions endpoint: the car form fills {0}–{3} with
		/// start and destination coordinates and {4} with the language, and the transit form fills
		/// origin and destination with address text.
		/// </summary>
		private const String MAPS_API_PARAMETERS_CAR = "/json?origin={0},{1}&destination={2},{3}&sensor=true&language={4}";
		private const String MAPS_API_PARAMETERS_TRANSPORTS = "/json?origin={0}&destination={1}&sensor=true&mode=transit&language={2}";

		private ControlGoogleMaps controlGoogleMaps;
		private GoogleRoutes routes;
		private GoogleMap map;

		private string startingAddress;
		private Position startingPos = null;
		private Position destinationPos = null;
		private string tripType = null;

		private ImageButton directionButton = null;
		private RelativeLayout root = null;
		private View progressRing;

		public Position geolocalization = null;

		/// <summary>
		/// Steps of the first leg of the last route drawn, set to null when the response status is
		/// not "OK"; the directions dialog's list adapter reads them.
		/// </summary>
		List<Step> htmlDirectionsList;

		/// <summary>
		/// MapReady fires once the map object is available; Loading and Loaded bracket each
		/// FnProcessOnMap run, and the fragment raises them with null event args.
		/// </summary>
		public event EventHandler<EventArgs> MapReady;
		public event EventHandler<EventArgs> Loading;
		public event EventHandler<EventArgs> Loaded;

		public Position StartingPosition
		{
			// The value is always stored, and the route is redrawn only once the map exists, so an
			// assignment made before MapReady is kept for the first draw.
			set
			{
				startingPos = value;
				if (this.map != null)
					FnProcessOnMap();
			}

			get
			{
				return startingPos;
			}
		}

		public Position DestinationPosition
		{
			// Only a replacement triggers a redraw: the first non-null assignment just stores. For
			// example, FnProcessOnMap fills a null destination with the airport position and does
			// not recurse, and a later assignment from the host redraws the route.
			set
			{
				if (destinationPos != null)
				{
					destinationPos = value;
					if (this.map != null)
						FnProcessOnMap();
				}
				else {
					destinationPos = value;
				}
			}

			get
			{
				return destinationPos;
			}
		}

		public string StartingAddress
		{
			// Starts geocoding without awaiting it; any position it finds arrives later through
			// the StartingPosition setter.
			set
			{
				startingAddress = value;
				GeocodeToConsoleAsync(startingAddress);
			}

			get
			{
				return startingAddress;
			}
		}

		public string TripType
		{
			// Follows the same rule as DestinationPosition: the first assignment only stores, and
			// later ones redraw once the map exists.
			set
			{
				if (tripType != null)
				{
					tripType = value;
					if (this.map != null)
						FnProcessOnMap();
				}
				else {
					tripType = value;
				}
			}

			get
			{
				return tripType;
			}
		}

		/// <summary>
		/// Filled from legs[0] of each route in the response, so after a multi-route response these
		/// hold the last route's first leg.
		/// </summary>
		public Leg Trip { get; private set; }
		public Duration TripTime { get; set; }
		public Distance TripDistance { get; set; }

		public override void OnCreate(Bundle savedInstanceState)
		{
			// The shared ControlGoogleMaps instance performs every web and geocoder call; routes
			// is replaced by each directions response.
			this.controlGoogleMaps = ControlGoogleMaps.SharedInstance;
			this.routes = new GoogleRoutes();
			base.OnCreate(savedInstanceState);

		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// root is kept so the direction button can be added to it later, and progressRing is
			// what showLoading and hideLoading animate.
			root = (RelativeLayout) inflater.Inflate(Resource.Layout.googlemap, container, false);
			progressRing = root.FindViewById<View>(Resource.Id.directionsProgressRing);

			createMap();

			return root;
		}

		private void createMap()
		{
			// The map lives in a child fragment. Until GetMapAsync calls back, map stays null, so
			// the property setters only store their values.
			MapFragment myMap = MapFragment.NewInstance();
			ChildFragmentManager.BeginTransaction().Replace(Resource.Id.map, myMap).Commit();
			OnMapReadyClass mapReadyClass = new OnMapReadyClass();
			mapReadyClass.MapReadyAction += (GoogleMap obj) =>
			{
		  		this.map = obj;
				if (this.MapReady != null)
				{
					this.MapReady(this,null);
				}
			};

			myMap.GetMapAsync(mapReadyClass);
		}

		private async void FnProcessOnMap() {
			
			dispatchLoading();

			// Missing endpoints fall back to the airport coordinates. The assignment goes through
			// the properties, so the StartingPosition setter runs again with the map present.
			if (StartingPosition == null) {
				StartingPosition = getAirportPosition();
			}

			if (DestinationPosition == null) {
				DestinationPosition = getAirportPosition();
			}

			// Clearing removes the previous markers and polylines so that each redraw starts from
			// an empty map.
			map.Clear();

			AddMarker(BitmapDescriptorFactory.HueAzure, StartingPosition);
			AddMarker(BitmapDescriptorFactory.HueRed, DestinationPosition);

			WSHeaderInfo infoHeader = SharedUtils.GetHeaderInfo();

			String urlRequest = MAPS_API_PARAMETERS_CAR; 
			String urlFormatted;

			// Only the exact string "TRANSPORT" selects transit; null, empty or any other value
			// builds the car request.
			if (!String.IsNullOrEmpty(TripType) && TripType.Equals("TRANSPORT"))
			{
				urlRequest = MAPS_API_PARAMETERS_TRANSPORTS; 
				// In transit mode the origin is reverse-geocoded address text, which is empty if
				// the lookup fails. The destination ignores DestinationPosition and comes from the
				// airport preference, which defaults to "MXP".
				var startAddress = await AddressFromCoords(StartingPosition);
				String airport = NewPreferences.GetPreference("UserAirport", "MXP");
				String destAddress = !airport.Equals("LIN") ? GOOGLE_MXP_ADDRESS : GOOGLE_LINATE_ADDRESS;
				urlFormatted = String.Format(urlRequest, startAddress, destAddress, infoHeader.Language);
			
			} else {
				// InvariantCulture keeps a dot as the decimal separator, so 45.46 is written
				// "45.46" and not "45,46" under a locale that uses a comma.
				urlFormatted = String.Format(urlRequest,
												StartingPosition.Latitude.ToString(CultureInfo.InvariantCulture),
												StartingPosition.Longitude.ToString(CultureInfo.InvariantCulture),
												DestinationPosition.Latitude.ToString(CultureInfo.InvariantCulture),
												DestinationPosition.Longitude.ToString(CultureInfo.InvariantCulture),
												infoHeader.Language);	
			}

			await GetDirections("https://maps.googleapis.com/maps/api/directions" + urlFormatted);

			// The camera bounds cover only the two endpoints, not the polyline; CenterMap adds 150
			// px of padding.
			LatLngBounds.Builder bounds = new LatLngBounds.Builder();
			bounds.Include(new LatLng(StartingPosition.Latitude, StartingPosition.Longitude));
			bounds.Include(new LatLng(DestinationPosition.Latitude, DestinationPosition.Longitude));
			CenterMap(bounds);

			dispatchLoaded();
		}

		private void AddMarker(float markerColor, Position position)
		{
			MarkerOptions marker = new MarkerOptions();
			marker.SetIcon(BitmapDescriptorFactory.DefaultMarker(markerColor));
			marker.SetPosition(new LatLng(position.Latitude, position.Longitude));
			map.AddMarker(marker);
		}

		//a method to get driving directions between two points
		private async Task GetDirections(string url)
		{
			//getting the JSON data from Google Maps
			Response<GoogleRoutes> response = await controlGoogleMaps.GetDirections(url) ;

			// On an error response nothing is reset, so the previous trip values, polylines and
			// button state remain.
			if (!response.Error)
			{
				routes = response.Value;

				// A status other than "OK" clears the trip data and hides the button before the
				// route loop runs.
				if (routes.status != "OK")
				{
					this.Trip = null;
					this.TripTime = null;
					this.TripDistance = null;
					htmlDirectionsList = null;
					//disable direction button
					if (directionButton != null)
						directionButton.Visibility = ViewStates.Gone;
				}
				if (routes != null)
				{
					try
					{
						foreach (var route in routes.routes)
						{
							String encodedPoints = route.overview_polyline.points;
							this.Trip = route.legs[0];
							this.TripTime = route.legs[0].duration;
							this.TripDistance = route.legs[0].distance;
							htmlDirectionsList = route.legs[0].steps;
							//decode the polyline points into a List<Location> for the polyline
							List<Android.Locations.Location> lstDecodedPoints = AndroidCommon.FnDecodePolylinePoints(encodedPoints);
							LatLng[] latLngPoints = new LatLng[lstDecodedPoints.Count];
							int index = 0;
							foreach (Android.Locations.Location loc in lstDecodedPoints)
							{
								latLngPoints[index++] = new LatLng(loc.Latitude, loc.Longitude);
							}
							//now draw into map 
							PolylineOptions polylineoption = new PolylineOptions();
							polylineoption.InvokeColor((int)Android.Graphics.Color.Blue);
							polylineoption.Geodesic(true);
							polylineoption.Add(latLngPoints);
							map.AddPolyline(polylineoption);

							//enable direction button
							if (htmlDirectionsList != null && htmlDirectionsList.Count > 0)
							{
								if (directionButton == null)
									CreateDirectionButton();
								else
									directionButton.Visibility = ViewStates.Visible;
							}
							else {
								//disable direction button
								if (directionButton != null)
									directionButton.Visibility = ViewStates.Gone;
							}
						}
					} catch (Exception ex) {
						// Any exception while drawing is written to the console and not rethrown,
						// so drawing stops at the route that failed.
						Console.WriteLine("-----------draw lines error");
						Console.WriteLine(ex);
					}

				}
			}
		}

		/// <summary>
		/// Joins the first two address lines of each result; the last result wins, and an error
		/// response yields "".
		/// </summary>
		private async Task<string> AddressFromCoords(Position position) {
			Response<System.Collections.Generic.IList<Android.Locations.Address>> placemarks = await controlGoogleMaps.AddressFromCoords(Activity, position.Latitude, position.Longitude);
			string addressName = "";
			if (!placemarks.Error)
			{
				foreach (var placemark in placemarks.Value)
				{
					addressName = placemark.GetAddressLine(0) + " " + placemark.GetAddressLine(1);
				}
			}

			return addressName;
		}

		/// <summary>
		/// Each result with coordinates assigns StartingPosition, so several results cause several
		/// redraws and the last one stays. An empty result or an exception shows a toast, while an
		/// error response shows nothing.
		/// </summary>
		private async void GeocodeToConsoleAsync(string address)
		{
			try
			{
				Response<System.Collections.Generic.IList<Android.Locations.Address>> placemarks = await controlGoogleMaps.Geocode(Activity, address);
				if (!placemarks.Error)
				{
					if (placemarks.Value != null && placemarks.Value.Count > 0)
					{
						foreach (var placemark in placemarks.Value)
						{
							if (placemark.HasLatitude && placemark.HasLongitude)
							{
								Position pos = new Position();
								pos.Latitude = placemark.Latitude;
								pos.Longitude = placemark.Longitude;

								StartingPosition = pos;

							}
						}
					}
					else {
						Toast.MakeText(Activity, AppResources.Strings.GOOGLE_MAPS_ADDRESS_NOT_FOUND, ToastLength.Long).Show();
					}
				}
			}
			catch (Exception e)
			{
				Toast.MakeText(Activity, AppResources.Strings.GOOGLE_MAPS_ADDRESS_NOT_FOUND, ToastLength.Long).Show();
			}
		}

		/// <summary>
		/// Dimensions are written as dp strings and converted by px: a 45dp square with 9dp
		/// padding, anchored at the bottom right with 15dp margins.
		/// </summary>
		private void CreateDirectionButton() {
			//create button
			string heightDP = "45dp";
			string paddingDP = "9dp";
			string marginDP = "15dp";

			// Relative Layouts
			RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(
				px(heightDP),
				px(heightDP)
			);

			lp.AddRule(LayoutRules.AlignParentRight);
			lp.AddRule(LayoutRules.AlignParentBottom);
			lp.SetMargins(
				px(marginDP),
				px(marginDP),
				px(marginDP),
				px(marginDP));

			directionButton = new ImageButton(Activity);
			directionButton.LayoutParameters = lp;
			directionButton.SetImageResource(Resource.Drawable.icSmallReadMore);
			directionButton.SetBackgroundResource(Resource.Drawable.button_infoimg);
			directionButton.SetScaleType(ImageView.ScaleType.CenterCrop);
			directionButton.CropToPadding = true;
			directionButton.SetPadding(
				px(paddingDP),
				px(paddingDP),
				px(paddingDP),
				px(paddingDP)
			);

			// Handler
			directionButton.Click += OpenViewDirections;

			// Added as the last child of the RelativeLayout, so it is drawn above the map
			// container.
			root.AddView(directionButton);
		}

		private void OpenViewDirections(object sender, EventArgs e)
		{
			Dialog myAlertDia = new Dialog(Activity);
			myAlertDia.Window.RequestFeature(WindowFeatures.NoTitle);

			myAlertDia.SetCancelable(false);
			myAlertDia.SetCanceledOnTouchOutside(true);
			myAlertDia.SetContentView(Resource.Layout.directionslist);

			// The dialog's current attributes are copied first, so that only the width and height
			// change to fill the screen.
			WindowManagerLayoutParams wmlp = new WindowManagerLayoutParams();
			Window window = myAlertDia.Window;
			wmlp.CopyFrom(window.Attributes);
			wmlp.Width = WindowManagerLayoutParams.MatchParent;
			wmlp.Height = WindowManagerLayoutParams.MatchParent;
			window.Attributes = wmlp;

			TextView tripTimeTV = myAlertDia.FindViewById<TextView>(Resource.Id.dirTripTime);
			tripTimeTV.TextSize = 20F;
			tripTimeTV.Typeface = FontCache.Instance.HelveticaBoldCn;
			// TripTime and TripDistance are set when a route is drawn; the button only exists
			// after a route with steps.
			tripTimeTV.Text = TripTime.text;

			TextView tripDistanceTV = myAlertDia.FindViewById<TextView>(Resource.Id.dirTripDistance);
			tripDistanceTV.TextSize = 16F;
			tripDistanceTV.Typeface = FontCache.Instance.HelveticaLight;
			tripDistanceTV.Text = TripDistance.text;

			ImageView closeButton = myAlertDia.FindViewById<ImageView>(Resource.Id.closeButton);

			closeButton.Click += (object senderObj, EventArgs args) =>
			{
				myAlertDia.Dismiss();
			};

			ListView linearListView = (ListView) myAlertDia.FindViewById(Resource.Id.somelist);
			linearListView.ItemsCanFocus = false;
			linearListView.ChoiceMode = ChoiceMode.None;

			linearListView.Adapter = new DirectionAdapterTransport(Activity, Resource.Layout.directionslistdetail, htmlDirectionsList);

			myAlertDia.Show();
		}

		#region AUX methods
		/// <summary>
		/// SelectedAirport "LIN" gives one coordinate pair. Any other value, or a failure such as
		/// the host not being a BaseActivity, gives the default pair.
		/// </summary>
		private Position getAirportPosition() {
			Position position = new Position();

			try
			{
				switch (((BaseActivity) Activity).SelectedAirport)
				{
					case "LIN":
						position.Latitude = 45.4611512;
						position.Longitude = 9.2795372;
						break;
					default:
						position.Latitude = 45.6270640486229;
						position.Longitude = 8.71267318725586;
						break;
				}
				return position;
			}
			catch (Exception ex)
			{
				position.Latitude = 45.6270640486229;
				position.Longitude = 8.71267318725586;
				return position;
			}
		}
		#endregion

		private void CenterMap(LatLngBounds.Builder bounds) {
			map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds.Build(), 150));
		}

		/// <summary>
		/// The handler is copied to a local before the null check, so an unsubscribe between the
		/// check and the call can't leave a null delegate.
		/// </summary>
		private void dispatchLoading()
		{
			EventHandler<EventArgs> handler = Loading;
			if (handler != null)
			{
				handler(this, null);
			}
		}

		private void dispatchLoaded()
		{
			EventHandler<EventArgs> handler = Loaded;
			if (handler != null)
			{
				handler(this, null);
			}
		}

		#region LOADING METHODS

		/// <summary>
		/// Brings the ring to the front, then animates it to visible at 0.6 alpha over
		/// ANIM_DURATION (400 ms).
		/// </summary>
		public void showLoading()
		{
			progressRing.BringToFront();
			AndroidCommon.animateView(progressRing, ViewStates.Visible, 0.6f, ANIM_DURATION);
		}

		public void hideLoading()
		{
			AndroidCommon.animateView(progressRing, ViewStates.Gone, 0f, ANIM_DURATION);
		}
		#endregion

		/// <summary>
		/// Converts a dimension string such as "45dp" to pixels using the current display metrics.
		/// </summary>
		private int px(String dp)
		{
			return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
		}

	}
}
