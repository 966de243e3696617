/*
 * Lists transport codes in a single column, each shown under its localized title.
 */
using System;
using System.Collections.Generic;
using Android.App;

namespace BrateFen.Droid.Classes.Adapters
{
    // The ways to reach the airport (transport codes), by their names.
    public class ServiceGenericAdapter : RowsAdapter<string>
    {
        public ServiceGenericAdapter(Activity context, List<string> items) : base(context, items, 1)
        {
        }

        protected override string[] Texts(string item)
        {
            return new[] { Label(item) };
        }

        /// <summary>
        /// Six known codes map to titles from AppResources.Strings; any other code falls to default
        /// and is shown as the raw code itself, so an unmapped entry still appears in the list.
        /// </summary>
        static string Label(string code)
        {
            switch (code)
            {
                case "TRANSPORT_CAR": return AppResources.Strings.TRANSPORTS_CAR_TITLE;
                case "TRANSPORT_TAXI": return AppResources.Strings.TRANSPORTS_TAXI_TITLE;
                case "TRANSPORT_MALPENSA_EXPRESS": return AppResources.Strings.TRANSPORTS_MXPE_TITLE;
                case "TRANSPORT_TRAIN": return AppResources.Strings.TRANSPORTS_TRAINS_TITLE;
                case "TRANSPORT_PULLMAN": return AppResources.Strings.TRANSPORT_PULLMAN_LABEL;
                case "TRANSPORT_BUS_METRO": return AppResources.Strings.TRANSPORTS_PUBLIC_TRANSPORT_LABEL;
                default: return code;
            }
        }
    }
}
