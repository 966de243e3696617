/*
 * Shows two lists from one payload, access points and Sala amica entries, with two header buttons
 * acting as tabs that switch which list is visible. OnCreate deserializes the JSON extra keyed by
 * PRM_LISTS_BUNDLE into a PRMAtAirport, gives its AccessPoint and SalaAmica lists to one adapter
 * each, and starts on the access-point tab. The click handlers share the view fields and the two
 * colours set in OnCreate, so OnCreate must run before them. Tapping a Sala amica row opens
 * MapActivity on that entry's coordinates when both are usable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Droid
{

    /* *************************************************************************** */
    /*                                                                             */
    /*               Acccess points and Sala amica Activity                        */
    /*                                                                             */
    /* *************************************************************************** */
    [Activity(Label = "PrmListsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PrmListsActivity : BaseActivity
    {
        /*
        Intent extras 
        */
        public static string PRM_LISTS_BUNDLE = "prm_lists";
        /* Objects */
        PRMAtAirport listsObject;
        /* Views */
        TextView btnCitofoni;
        TextView btnSale;
        ListView APList;
        ListView SAList;
        TextView infoTxt;

        /// <summary>
        /// Background colours for the selected and unselected tab, read from resources in OnCreate
        /// before any handler can use them.
        /// </summary>
        Color buttonEnable;
        Color buttonDisable;
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetView(Resource.Layout.prm_lists_layout);
            TrackPage(AnalyticsCodes.PRM_LISTS.ToString());

            buttonEnable = new Color(ContextCompat.GetColor(this, Resource.Color.Blue));
            buttonDisable = new Color(ContextCompat.GetColor(this, Resource.Color.Grey));

            if (Intent.HasExtra(PRM_LISTS_BUNDLE))
            {
                var listsString = Intent.GetStringExtra(PRM_LISTS_BUNDLE);
                // Parsed before the adapters are built, since both adapters take their lists from
                // this object.
                listsObject = JsonConvert.DeserializeObject<PRMAtAirport>(listsString);
            }

            TextView header = FindViewById<TextView>(Resource.Id.prmListHeader);
            header.Text = AppResources.Strings.PRM_AT_AIRPORT;
            header.Typeface = FontCache.Instance.HelveticaLight;

            btnCitofoni = FindViewById<TextView>(Resource.Id.btn_citofoni);
            btnCitofoni.Text = AppResources.Strings.PRM_ACCESS_POINTS;
            btnCitofoni.Typeface = FontCache.Instance.HelveticaBoldCn;
            btnCitofoni.Click += BtnCitofoni_Click;

            btnSale = FindViewById<TextView>(Resource.Id.btn_sala);
            btnSale.Text = AppResources.Strings.PRM_SALA_AMICA;
            btnSale.Typeface = FontCache.Instance.HelveticaBoldCn;
            btnSale.Click += BtnSale_Click;

            infoTxt = FindViewById<TextView>(Resource.Id.prmListInfo);
            infoTxt.Typeface = FontCache.Instance.HelveticaLight;

            APList = FindViewById<ListView>(Resource.Id.prmListAp);
            SAList = FindViewById<ListView>(Resource.Id.prmListSa);

            // Each adapter keeps the list it is given, so row positions in the list views match
            // positions in listsObject's lists, which SAList_ItemClick relies on.
            PrmAPAdapter adapterAP = new PrmAPAdapter(this, listsObject.AccessPoint);
            APList.Adapter = adapterAP;
            PrmSalaAmicaAdapter adapterSA = new PrmSalaAmicaAdapter(this, listsObject.SalaAmica);
            SAList.Adapter = adapterSA;

            // The starting state matches BtnCitofoni_Click: access-point tab highlighted, its
            // message shown and its list visible.
            btnCitofoni.SetBackgroundColor(buttonEnable);
            btnSale.SetBackgroundColor(buttonDisable);

            APList.Visibility = ViewStates.Visible;
            // Invisible rather than Gone, so the hidden list keeps its space in the layout.
            SAList.Visibility = ViewStates.Invisible;

            infoTxt.Text = AppResources.Strings.PRM_ACCESS_POINTS_MSG;

            // Only the Sala amica list gets an item-click handler in this class.
            SAList.ItemClick += SAList_ItemClick;
        }

        /// <summary>
        /// Selects the access-point tab; BtnSale_Click mirrors it. Each handler sets both buttons,
        /// the message and both lists, so the screen always ends in one consistent tab state.
        /// </summary>
        private void BtnCitofoni_Click(object sender, EventArgs e)
        {
            btnCitofoni.SetBackgroundColor(buttonEnable);
            btnSale.SetBackgroundColor(buttonDisable);
            infoTxt.Text = AppResources.Strings.PRM_ACCESS_POINTS_MSG;
            APList.Visibility = ViewStates.Visible;
            SAList.Visibility = ViewStates.Invisible;
        }

        private void BtnSale_Click(object sender, EventArgs e)
        {
            btnSale.SetBackgroundColor(buttonEnable);
            btnCitofoni.SetBackgroundColor(buttonDisable);
            infoTxt.Text = AppResources.Strings.PRM_SALA_AMICA_MSG;
            SAList.Visibility = ViewStates.Visible;
            APList.Visibility = ViewStates.Invisible;
        }

        private void SAList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Looks up the tapped item by the position the list view reports, in the same list the
            // adapter shows.
            var item = listsObject.SalaAmica.ElementAt(e.Position);
            Intent intent = new Intent(this, typeof(MapActivity));
            if (item != null)
            {
                // Navigates only when both coordinates are present and non-zero; for example Lat
                // 45.6 with Lon 0 opens nothing.
                if (item.Lat != null && item.Lon != null && item.Lat != 0 && item.Lon != 0)
                {
                    // The keys are plain strings here, so the receiving activity must read the
                    // same names.
                    intent.PutExtra("LATITUDE", item.Lat.Value);
                    intent.PutExtra("LONGITUDE", item.Lon.Value);

                    StartActivity(intent);
                }
            }

        }
    }

    /// <summary>
    /// Row adapter for Sala amica entries. Each row shows a title and a description, plus an arrow
    /// whose visibility depends on the entry's coordinates.
    /// </summary>
    public class PrmSalaAmicaAdapter : BaseAdapter<PRMObject>
    {
        Activity context;
        List<PRMObject> list;
        public PrmSalaAmicaAdapter(Activity _context, List<PRMObject> _list) : base()
        {
            this.context = _context;
            this.list = _list;
        }


        public override PRMObject this[int position] => list[position];


        public override int Count => list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A recycled row is reused, and every field is rebound below.
            if (view == null)
            {
                // Inflated against the parent without attaching it, so the row gets the parent's
                // layout params while the list view adds it itself.
                view = context.LayoutInflater.Inflate(Resource.Layout.item_list_prm, parent, false);
            }

            PRMObject prmObject = this[position];
            TextView title = view.FindViewById<TextView>(Resource.Id.item_prm_title);
            title.Text = prmObject.Title;

            TextView description = view.FindViewById<TextView>(Resource.Id.item_prm_description);
            description.Text = prmObject.Description;
            description.Typeface = FontCache.Instance.HelveticaBoldCn;

            ImageView arrow = view.FindViewById<ImageView>(Resource.Id.item_prm_arrow);

            // The arrow is hidden only when both coordinates equal zero. Lat 0 with Lon 12 still
            // shows it, and a null coordinate is not equal to zero, so it shows the arrow too.
            if (prmObject.Lat == 0 && prmObject.Lon == 0)
            {
                arrow.Visibility = ViewStates.Invisible;
            }
            else
            {
                arrow.Visibility = ViewStates.Visible;
            }


            return view;
        }
    }

    /// <summary>
    /// Uses the same row layout as PrmSalaAmicaAdapter, but the arrow is never shown for access
    /// points.
    /// </summary>
    public class PrmAPAdapter : BaseAdapter<PRMObject>
    {
        Activity context;
        List<PRMObject> list;
        public PrmAPAdapter(Activity _context, List<PRMObject> _list) : base()
        {
            this.context = _context;
            this.list = _list;
        }


        public override PRMObject this[int position] => list[position];


        public override int Count => list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.item_list_prm, parent, false);
            }

            PRMObject prmObject = this[position];
            TextView title = view.FindViewById<TextView>(Resource.Id.item_prm_title);
            title.Text = prmObject.Title;

            TextView description = view.FindViewById<TextView>(Resource.Id.item_prm_description);
            description.Text = prmObject.Description;
            description.Typeface = FontCache.Instance.HelveticaBoldCn;

            ImageView arrow = view.FindViewById<ImageView>(Resource.Id.item_prm_arrow);
            // Hidden on every bind, whatever the item's coordinates.
            arrow.Visibility = ViewStates.Invisible;

            return view;
        }
    }
}
