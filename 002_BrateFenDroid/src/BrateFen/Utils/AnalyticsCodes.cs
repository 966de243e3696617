/*
 * Plain string constants used as tracked screen names. Being const, they are copied into each call
 * site at compile time, so a change takes effect only in code that is rebuilt.
 */
using System;

namespace BrateFen.Utils
{
    // The names under which the screens are tracked (Google Analytics, Adobe).
    public static class AnalyticsCodes
    {
        public const string HOME = "HOME";
        public const string CHAT = "CHAT";
        public const string DIRECTIONS = "DIRECTIONS";
        public const string MAP_GOOGLE_MAPS = "MAP_GOOGLE_MAPS";
        public const string FLIGHTS_LIST = "FLIGHTS_LIST";
        public const string FLIGHT_DETAILS = "FLIGHT_DETAILS";
        /// <summary>
        /// Ends in " - " because it is used as a prefix, with the page's name appended, giving for
        /// example "GENERIC_PAGE - Shops".
        /// </summary>
        public const string GENERIC_PAGE = "GENERIC_PAGE - ";
        public const string PARKING = "PARKING";
        public const string SHOPS = "SHOPS";
        public const string PERSONAL_PAGE = "PERSONAL_PAGE";
        public const string SIGNUP = "SIGNUP";
        public const string VMP_ACTIVITY = "VMP_ACTIVITY";
        public const string VMP_CATALOGUE = "VMP_CATALOGUE";
        public const string PRM_BOOKING = "PRM_BOOKING";
        public const string PRM_FAQ = "PRM_FAQ";
        public const string PRM_GATE = "PRM_GATE";
        public const string PRM_LISTS = "PRM_LISTS";
        public const string WEATHER = "WEATHER";
        public const string WEB_VIEW = "WEB_VIEW";
    }
}
