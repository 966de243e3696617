/*
 * Lets the user pick a starting address and shows a route from there to an airport on an embedded
 * Google map. It is the transport step inside FlightDetailActivity. OnCreate adds a child
 * MapFragment, and the map's readiness callback either centres on the airport or routes from the
 * device position. A spinner selection or a typed address is geocoded and passed to AddMarker.
 * AddMarker places two markers and requests directions, and GetDirections draws each route,
 * records the first leg's time and distance, and writes trip data back to the host activity. The
 * Map property must be set by OnMapReady before any marker or route code runs.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Java.Lang;
using Android.Graphics;
using System.Globalization;
using System.Collections.Generic;
using BrateFen.Models;
using BrateFen.Utils;
using System.Linq;
using Android.Widget;
using Android.Locations;
using Android.Views.InputMethods;
using BrateFen.Droid.Classes.Utils;
using AppResources;
using Android.Text.Method;
using Android.Text;
using Android.Util;

namespace BrateFen.Droid
{
    public class SubFragmentTransports : Fragment, IOnMapReadyCallback
    {
        private Android.Views.View currentView;
        /// <summary>
        /// Format template for the Directions request: {0},{1} are origin lat/lng, {2},{3}
        /// destination lat/lng, {4} the response language. The base URL is put in front and the
        /// travel mode is appended after it.
        /// </summary>
        private const string MAPS_API_PARAMETERS = "/json?origin={0},{1}&destination={2},{3}&sensor=true&language={4}";
        public GoogleMap Map { get; private set; }
        public event Action<GoogleMap> MapReadyAction;
        LatLngBounds.Builder bounds;
        private ControlGoogleMaps controlGoogleMaps;
        private GoogleMapOptions options;
        private GoogleRoutes _routes;
        private Android.Content.Context ctx;
        /// <summary>
        /// Spinner entries. Typed addresses are inserted at index 0, so the newest comes first, and
        /// drawMap ignores entries equal to string.Empty.
        /// </summary>
        public List<string> myList = new List<string> { string.Empty, "scegli partenza" };
        private Spinner positions;
        private Button addAddress;
        /// <summary>
        /// Starts at (0,0) and is replaced by the device position only when the host activity has a
        /// geolocation.
        /// </summary>
        private Android.Gms.Maps.Model.LatLng myCurrentLocation = new Android.Gms.Maps.Model.LatLng(.0,.0);
        private HintAdapterTransp adapter;
        /// <summary>
        /// Steps of the first leg of the last drawn route. OpenViewDirections does nothing while
        /// this is null.
        /// </summary>
        private List<Step> htmlDirectionsList;
        private MapFragment mapFrag;
        /// <summary>
        /// First-leg duration and distance; their text fields become the header of the directions
        /// popup.
        /// </summary>
        Duration googleTime;
        Distance googleDistance;
        FlightDetailActivity father;
        private SavedState mapFragState;


        /// <summary>
        /// Query suffix added to the Directions URL. While it is empty, no mode parameter is sent,
        /// so the service's default mode applies.
        /// </summary>
        private string travelMode = "";
        /// <summary>
        /// Origin of the last route requested; TransportType uses it to redraw in the new mode.
        /// </summary>
        private LatLng routeStart;
        // The trip planner's car ("CAR") or public transport ("TRANSPORT") route, asked again in that mode when the map shows one.
        public void TransportType(string type)
        {
            // Only the exact string "TRANSPORT" selects transit; any other value, including null,
            // selects driving.
            travelMode = "TRANSPORT".Equals(type) ? "&mode=transit" : "&mode=driving";
            // Redraws only once the fragment has a view and a route has been requested; otherwise
            // the new mode is used by the next AddMarker call.
            if (View != null && routeStart != null)
            {
                // Removes the old markers and polylines before AddMarker adds both markers again
                // and requests the route in the new mode.
                Map.Clear();
                AddMarker(routeStart.Latitude, routeStart.Longitude);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            controlGoogleMaps = ControlGoogleMaps.SharedInstance;
            _routes = new GoogleRoutes();

            // The map is created without its toolbar and compass.
            options = new GoogleMapOptions();
            options.InvokeMapToolbarEnabled(false);
            options.InvokeCompassEnabled(false);

            mapFrag = MapFragment.NewInstance(options);
            // Registers this fragment so OnMapReady runs once the map is available; all map
            // drawing waits for that call.
            mapFrag.GetMapAsync(this);

            // The map fragment is hosted in the child fragment manager under mapContainer, and the
            // transaction is added to the child back stack.
            var ft = ChildFragmentManager.BeginTransaction();
            ft.Replace(Resource.Id.mapContainer, mapFrag).AddToBackStack(null).Commit();
        }
        private string[] htmlSteps;
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            currentView = inflater.Inflate(Resource.Layout.fragment_select_transports, container, false);
            ctx = Activity;
            // The cast throws if the host is not a FlightDetailActivity; the host supplies
            // position data and receives the trip results.
            father = (FlightDetailActivity)Activity;
            // Reset to -1 so the host can tell that no route duration has been received yet;
            // GetDirections later writes the first leg's duration value here.
            father.step2_timeValue = -1;
            adapter = new HintAdapterTransp(Activity, Resource.Layout.spinner_list_item, myList);
            positions = currentView.FindViewById<Android.Widget.Spinner>(Resource.Id.positions_origin);
            addAddress = currentView.FindViewById<Android.Widget.Button>(Resource.Id.post_btn_add);
            positions.Adapter = adapter;
            addAddress.Click += openInputDialog;
            // Runs after the spinner is attached. The ItemSelected handler is added only after the
            // hint selection, inside the same posted action.
            positions.Post(() =>
            {
                positions.SetSelection(adapter.Count); //Display the hint.
                positions.ItemSelected += drawMap;
            });

            return currentView;
        }
        public override void OnDestroyView()
        {
            // Captures the child map fragment's state before the view hierarchy is destroyed.
            mapFragState = ChildFragmentManager.SaveFragmentInstanceState(mapFrag);
            base.OnDestroyView();
        }
        private void configureMap(GoogleMap map)
        {
            // Position supplied by the host activity; null means no device location is available.
            Plugin.Geolocator.Abstractions.Position GetCurrentPosition =  father.geolocalization;

            Android.Gms.Maps.Model.LatLng thisAirport;
            if (GetCurrentPosition != null)
            {
                myCurrentLocation = new Android.Gms.Maps.Model.LatLng(GetCurrentPosition.Latitude, GetCurrentPosition.Longitude);
            }

            // Map is assigned here because AddMarker below draws on Map.
            Map = map;
            thisAirport = father.thisAirportLocation;
            // Without a device position, the camera animates to the airport at zoom 15, bearing
            // 155 and tilt 65, and no route is requested.
            if (GetCurrentPosition == null)
            {
                CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
                builder.Target(thisAirport);
                builder.Zoom(15);
                builder.Bearing(155);
                builder.Tilt(65);
                CameraPosition cameraPosition = builder.Build();
                var cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                map.AnimateCamera(cameraUpdate);
            }
            else
            {
                // With a device position, the route starts there immediately.
                AddMarker(myCurrentLocation.Latitude, myCurrentLocation.Longitude);
            }


        }
        public void OnMapReady(GoogleMap googleMap)
        {
            Console.WriteLine("OnMapReady!!!");
            configureMap(googleMap);
            Map = googleMap;
            // Subscribers are notified only after the map has been configured, including any route
            // drawn from the current position.
            MapReadyAction?.Invoke(Map);
        }

        private void openInputDialog(object sender, EventArgs e)
        {
            Console.WriteLine("openInputDialog");
            // A titleless, full-width dialog for typing a new starting address; dismissing it adds
            // nothing.
            Dialog dlg = new Dialog(ctx);
            dlg.Window.RequestFeature(WindowFeatures.NoTitle);
            dlg.SetCancelable(true);
            dlg.SetCanceledOnTouchOutside(true);
            dlg.SetContentView(Resource.Layout.popup_input);
            WindowManagerLayoutParams lp = new WindowManagerLayoutParams();
            Window window = dlg.Window;
            lp.CopyFrom(window.Attributes);
            lp.Width = WindowManagerLayoutParams.MatchParent;
            lp.Height = WindowManagerLayoutParams.WrapContent;
            window.Attributes = lp;
            var alertTitle = (TextView)dlg.FindViewById(Resource.Id.alertTitle);
            var buttonSubmit = (Button)dlg.FindViewById(Resource.Id.buttonSubmitInput);
            var txtPosition = (EditText)dlg.FindViewById(Resource.Id.txtPosition);
            alertTitle.Text = Strings.PERSONALFLYER_CONFIGURATION_STEP2_TITLE_NEW_POSITION_LABEL_TEXT;
            buttonSubmit.Text = Strings.PERSONALFLYER_CONFIGURATION_STEP2_ENTERPOSITION_BUTTON_TEXT;
            // Submitting adds the typed text to the spinner list as a new entry, even if it is
            // empty; selecting it then triggers drawMap.
            buttonSubmit.Click += delegate (object senderClick, EventArgs eClick)
            {
                refreshList(txtPosition.Text);
                dlg.Cancel();
            };
            dlg.Show();
        }
        private Android.Widget.TextView GetViewLabel(string label)
        {
            // Builds a centred black label with an 8dp left padding, the light font and a fresh
            // view id.
            Android.Widget.TextView tv = new Android.Widget.TextView(Activity.ApplicationContext);

            tv.SetTextColor(Color.Black);
            tv.SetPadding(px(@"8dp"), 0, 0, 0);
            tv.Text = label;
            tv.Gravity = GravityFlags.Center;
            // GetDimension returns pixels, so the size is applied in pixel units to avoid a second
            // scaling.
            tv.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.descriptionTextSize));

            tv.Typeface = FontCache.Instance.HelveticaLight;
            tv.Id = View.GenerateViewId();


            return tv;
        }

        private bool refreshList(string value)
        {
            // The adapter is emptied and refilled from myList, so its order matches the list: for
            // example, after adding "A" the order is "A", "", "scegli partenza".
            adapter.Clear();
            myList.Insert(0, value);
            adapter.AddAll(myList);
            adapter.NotifyDataSetChanged();
            return true;
        }
        /// <summary>
        /// Turns a dimension string such as "8dp" into a pixel size for the current display
        /// density.
        /// </summary>
        private int px(string dp)
        {
            return DimensionConverter.stringToDimensionPixelSize(dp, Resources.DisplayMetrics);
        }

        private async void GeocodeToConsoleAsync(string address)
        {
            var placemarks = await controlGoogleMaps.Geocode(ctx, address);
            // Equivalent to Error being false. Each result that has both a latitude and a
            // longitude starts its own route, so several matches produce several calls to
            // AddMarker.
            if (!placemarks.Error == true)
            {
                foreach (var item in placemarks.Value)
                {
                    if (item.HasLatitude && item.HasLongitude)
                    {
                        AddMarker(item.Latitude, item.Longitude);

                    }

                }
            }
        }
        /// <summary>
        /// Draws the start marker and the airport destination marker, fits the camera to both, then
        /// requests and draws the route. It requires Map to be set.
        /// </summary>
        private async void AddMarker(double latitude, double longitude)
        {
            routeStart = new LatLng(latitude, longitude);
            // A new bounds builder, so the camera fits only this start point and destination.
            bounds = new LatLngBounds.Builder();
            MarkerOptions markerPartenza = new MarkerOptions();
            // Hue 210 is azure for the start point; hue 0 (red) marks the destination below.
            markerPartenza.SetIcon(BitmapDescriptorFactory.DefaultMarker(210));
            markerPartenza.SetPosition(new LatLng(latitude, longitude));
            bounds.Include(new LatLng(latitude, longitude));

            
            MarkerOptions markerDest = new MarkerOptions();
            Android.Gms.Maps.Model.LatLng destCoord;

            

            // The destination is a fixed coordinate pair chosen by the selected airport code. Any
            // code other than "MXP" uses the second pair.
            if (((BaseActivity)Activity).SelectedAirport.Equals("MXP"))
            {
                destCoord = new Android.Gms.Maps.Model.LatLng(45.6270640486229, 8.71267318725586);
            }
            else
            {
                destCoord = new Android.Gms.Maps.Model.LatLng(45.4611512, 9.2795372);
            }

            markerDest.SetIcon(BitmapDescriptorFactory.DefaultMarker(0));
            markerDest.SetPosition(destCoord);
            bounds.Include(destCoord);
            
            

            Map.AddMarker(markerPartenza);
            Map.AddMarker(markerDest);
            // Moves the camera so both markers fit, with 150 pixels of padding.
            CenterMap(bounds);

            WSHeaderInfo infoHeader = SharedUtils.GetHeaderInfo();
            // The invariant culture keeps the decimal point in coordinates, so 45.5 is never
            // written as "45,5" under a comma-decimal locale.
            string urlFormatted=string.Format(MAPS_API_PARAMETERS,
                latitude.ToString(CultureInfo.InvariantCulture),
                longitude.ToString(CultureInfo.InvariantCulture),
                destCoord.Latitude.ToString(CultureInfo.InvariantCulture),
                destCoord.Longitude.ToString(CultureInfo.InvariantCulture),
                infoHeader.Language
                );
            await GetDirections("https://maps.googleapis.com/maps/api/directions" + urlFormatted + travelMode);
        }

        /// <summary>
        /// Fetches the route from the URL and, on success, processes every returned route in order.
        /// Each route's first-leg time, distance and steps overwrite those of the previous one, so
        /// the last route wins.
        /// </summary>
        private async System.Threading.Tasks.Task GetDirections(string url)
        {
            var response = await controlGoogleMaps.GetDirections(url);

            // Same test as in GeocodeToConsoleAsync: it runs only when Error is false.
            if (!response.Error == true)
            {
                _routes = response.Value;
                if (_routes != null)
                {
                    try
                    {
                        foreach (var route in _routes.routes)
                        {
                            string encodedPoints = route.overview_polyline.points;
                            htmlDirectionsList = null;
                            // The first leg's data is saved to the host's personal info, and its
                            // duration value becomes step2_timeValue.
                            if(route.legs.Count>0){
                                saveLegInfo(route.legs[0]);
                                googleTime = route.legs[0].duration;
                                googleDistance = route.legs[0].distance;
                                father.step2_timeValue = route.legs[0].duration.value;
                                
                            }
                            // Indexes legs[0] even when the count check above failed; a route with
                            // no legs therefore throws and is handled by the catch below.
                            htmlDirectionsList = route.legs[0].steps;
                            // The overview polyline is decoded into locations, then copied one by
                            // one into a LatLng array of the same length for PolylineOptions.
                            List<Android.Locations.Location> lstDecodedPoints = AndroidCommon.FnDecodePolylinePoints(encodedPoints);

                            LatLng[] latLngPoints = new LatLng[lstDecodedPoints.Count];
                            int index = 0;
                            foreach (Android.Locations.Location loc in lstDecodedPoints)
                            {
                                latLngPoints[index++] = new LatLng(loc.Latitude, loc.Longitude);
                            }

                            PolylineOptions polylineoption = new PolylineOptions();
                            // Each route is drawn as a blue geodesic line on top of the markers.
                            polylineoption.InvokeColor((int)Color.Blue);
                            polylineoption.Geodesic(true);
                            polylineoption.Add(latLngPoints);
                            Map.AddPolyline(polylineoption);
                            SaveDirectionList(htmlDirectionsList);
                        }

                    }
                    catch(System.Exception ex)
                    {
                        // Any failure while processing routes ends the loop; it is written to the
                        // console and not passed to the caller.
                        System.Console.WriteLine("-----------draw lines error");
                        System.Console.WriteLine(ex); ;
                    }

                }
            }
        }
        /// <summary>
        /// Adds a round 40dp instructions button at the bottom-right of the mapFrag layout; a tap
        /// opens the directions popup.
        /// </summary>
        private void CreateDirectionButton()
        {
            string bigPadding = "40dp";
            string mediumPadding = "9dp";
            string smallPadding = "15dp";
            RelativeLayout.LayoutParams positionLP = new RelativeLayout.LayoutParams(px(bigPadding), px(bigPadding));
            positionLP.AddRule(LayoutRules.AlignParentRight);
            positionLP.AddRule(LayoutRules.AlignParentBottom);
            var imgButton = new Android.Widget.ImageButton(ctx);
            imgButton.LayoutParameters = positionLP;
            imgButton.SetImageResource(Resource.Drawable.centro_istruzioni_pulsante);
            imgButton.SetBackgroundResource(Resource.Drawable.circle_button_bg_blue_dark);
            imgButton.SetScaleType(ImageView.ScaleType.CenterCrop);
            imgButton.CropToPadding = true;

            imgButton.SetPaddingRelative(0, 0, 0, px(smallPadding));
            // This call sets all four paddings to 9dp after the relative bottom padding of 15dp
            // set above.
            imgButton.SetPadding(px(mediumPadding), px(mediumPadding), px(mediumPadding), px(mediumPadding));
            var mapContainer = (RelativeLayout)currentView.FindViewById(Resource.Id.mapFrag);
            mapContainer.AddView(imgButton);
            imgButton.Click += OpenViewDirections;
        }

        #region SUBFUNCTION
        private void CenterMap(LatLngBounds.Builder bounds)
        {

            // NewLatLngBounds with padding needs the map view to have been laid out.
            Map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds.Build(), 150));
        }

        /// <summary>
        /// Responds to a spinner choice. The hint position (index equal to adapter.Count) and empty
        /// entries are ignored. A valid entry clears the map, adds the instructions button and
        /// geocodes the address.
        /// </summary>
        private void drawMap(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position < adapter.Count && myList[e.Position] != string.Empty)
            {
                Console.WriteLine("draw map in position {0}",e.Position);
                CreateDirectionButton();
                Map.Clear();
                var index = e.Position;
                // The chosen address is geocoded asynchronously, and each match draws a route.
                if (myList.Count>1)
                    GeocodeToConsoleAsync(myList.ElementAt(index));
            }
        }
        /// <summary>
        /// Copies each step's HTML instruction into htmlSteps in order. A null or empty list leaves
        /// htmlSteps unchanged.
        /// </summary>
        private void SaveDirectionList(List<Step> htmlDirectionsList)
        {
            if (htmlDirectionsList != null && htmlDirectionsList.Count > 0)
            {
                htmlSteps = new string[htmlDirectionsList.Count];
                int index = 0;
                foreach (var item in htmlDirectionsList)
                {
                    Console.WriteLine(item.html_instructions);
                    htmlSteps.SetValue(item.html_instructions, index);
                    index++;
                }
            }

        }

        /// <summary>
        /// Shows a full-screen popup with duration and distance in the header and one list row per
        /// step. It does nothing until a route has provided steps.
        /// </summary>
        private void OpenViewDirections(object sender, EventArgs e)
        {
            if (htmlDirectionsList != null)
            {
                Dialog myAlertDia = new Dialog(ctx);
                myAlertDia.Window.RequestFeature(WindowFeatures.NoTitle);
                // The close image in the layout is the explicit way to dismiss the popup.
                myAlertDia.SetCancelable(false);
                myAlertDia.SetCanceledOnTouchOutside(true);
                myAlertDia.SetContentView(Resource.Layout.popup_google_directions);
                WindowManagerLayoutParams lp = new WindowManagerLayoutParams();
                Window window = myAlertDia.Window;
                lp.CopyFrom(window.Attributes);
                lp.Width = WindowManagerLayoutParams.MatchParent;
                lp.Height = WindowManagerLayoutParams.MatchParent;
                window.Attributes = lp;
                var alertTile = myAlertDia.FindViewById<TextView>(Resource.Id.header_duration);
                alertTile.TextSize = 20;
                alertTile.Typeface = FontCache.Instance.HelveticaBoldCn;
                alertTile.Text = googleTime.text;

                var alertDuration = myAlertDia.FindViewById<TextView>(Resource.Id.header_length);
                alertDuration.TextSize = 16;
                alertDuration.Typeface = FontCache.Instance.HelveticaLight;
                alertDuration.Text = googleDistance.text;

                var closeBtn = myAlertDia.FindViewById<ImageView>(Resource.Id.popup_close);
                closeBtn.Click += (object senderObj, EventArgs args) =>
                {
                    myAlertDia.Dismiss();
                };

                var list = (ListView)myAlertDia.FindViewById(Resource.Id.directionsLV);

                list.ItemsCanFocus = false;
                list.ChoiceMode = ChoiceMode.None;
                // Rows are built from the step objects themselves, not from the htmlSteps strings.
                list.Adapter = new DirectionAdapterTransport(ctx, Resource.Layout.item_direction, htmlDirectionsList);

                myAlertDia.Show();
            }
        }
        /// <summary>
        /// Writes the leg's duration value, start address, and start and end coordinates into the
        /// host activity. A null leg changes nothing.
        /// </summary>
        private void saveLegInfo(Leg trip)
        {
           
                if (trip != null)
                {
                    father.step2_timeValue = trip.duration.value;
                    father.personal_infos.DepartureLocation = trip.start_address;
                    father.personal_infos.StartPositionLatitude = trip.start_location.lat;
                    father.personal_infos.StartPositionLongitude = trip.start_location.lng;
                    father.personal_infos.ArrivalPositionLatitude = trip.end_location.lat;
                    father.personal_infos.ArrivalPositionLongitude = trip.end_location.lng;

                }
            
        }
        #endregion
    }
}
