/*
 * Describes a menu entry by label, code, icon and link, with nested SubMenuItems forming a tree of
 * any depth; the constants are the code strings an entry's Code is matched against.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class HomeMenuItem
    {
        #region Identificatori MenuItem
        public const string FLIGHTS = "FLIGHTS";
        public const string DIRECTIONS = "DIRECTIONS";
        public const string SHOPPING = "SHOPPING";
        public const string MAP = "MAP";
        #region ESPLORA AIRPORT
        public const string CONTACTS = "CONTACTS";
        public const string PARKING = "PARKING";
        public const string ESHOP = "ESHOP";
        #endregion
        #region STATO VOLI
        public const string FLIGHTS_ARRIVALS = "FLIGHTS_ARRIVALS";
        public const string FLIGHTS_DEPARTURES = "FLIGHTS_DEPARTURES";
        #endregion
        #region ENTRA AIRPORT
        public const string SHOPS_RIBA = "SHOPS_RIBA";
        public const string SHOPS_NZ = "SHOPS_NZ";
        public const string GENERIC_PAGE = "GENERIC_PAGE";
        #endregion
        #region SERVIZI
        public const string PARKINGS = "PARKINGS";
        public const string WEATHER = "WEATHER";
        public const string EXT_URL = "EXT_URL";
        #endregion
        #region PREMIUM LOUNGES
        /// <summary>
        /// EAT_AND_DRINK and SHOPS hold the same strings as SHOPS_RIBA and SHOPS_NZ, so a Code
        /// value cannot tell the two in a pair apart, and C# rejects a switch that lists both
        /// constants of a pair as case labels.
        /// </summary>
        public const string EAT_AND_DRINK = "SHOPS_RIBA";
        public const string SHOPS = "SHOPS_NZ";
        #endregion
        #region MAPS
        /// <summary>
        /// The map codes are shortened, for example MAP_LINATE holds MAP_LIN, so compare against
        /// the constant and not against its name.
        /// </summary>
        public const string MAP_LINATE = "MAP_LIN";
        public const string MAP_MXP_TERMINAL1 = "MAP_MXP_T1";
        public const string MAP_MXP_TERMINAL2 = "MAP_MXP_T2";
        #endregion
        #region MAPS IMG
        /// <summary>
        /// Each image variant adds _IMG to the matching map code.
        /// </summary>
        public const string MAP_LINATE_IMG = "MAP_LIN_IMG";
        public const string MAP_MXP_TERMINAL1_IMG = "MAP_MXP_T1_IMG";
        public const string MAP_MXP_TERMINAL2_IMG = "MAP_MXP_T2_IMG";
        #endregion
        #region TRANSPORT
        public const string TRANSPORT_CAR = "TRANSPORT_CAR";
        public const string TRANSPORT_TAXI = "TRANSPORT_TAXI";
        /// <summary>
        /// The value spells out the full word where the constant name shortens it.
        /// </summary>
        public const string TRANSPORT_MXP_EXP = "TRANSPORT_MALPENSA_EXPRESS";
        public const string TRANSPORT_PULLMAN = "TRANSPORT_PULLMAN";
        public const string TRANSPORT_BUS_METRO = "TRANSPORT_BUS_METRO";
        public const string TRANSPORT_TRAIN = "TRANSPORT_TRAIN";
        #endregion
        #region ALTRI SERVIZI
        public const string CONTACT_US = "CONTACT_US";
        #endregion
        #region PASSEGGERI A MOBILITÀ RIDOTTA
        public const string PRM_BOOKING = "PRM_BOOKING";
        public const string PRM_LISTS = "PRM_LISTS";
        public const string PRM_GATE = "PRM_GATE";
        public const string PRM_FAQ = "PRM_FAQ";
        #endregion
        #endregion
        [JsonProperty("label")]
        public string Title { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("icon")]
        public string Image { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Null when the JSON has no subMenuItems key; each child is itself a HomeMenuItem.
        /// </summary>
        [JsonProperty("subMenuItems")]
        public List<HomeMenuItem> SubMenuItems { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET reads and writes it as Tag; being an int, it
        /// is zero until set.
        /// </summary>
        public int Tag { get; set; }
    }
}
