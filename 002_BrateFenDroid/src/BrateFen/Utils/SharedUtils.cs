using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BrateFen.Models;

namespace BrateFen.Utils
{
    public static class SharedUtils
    {
        public const string MXP = "MXP";
        public const string LIN = "LIN";

        public static class CountryCodes
        {
            public const string Italy = "IT";
        }

        public static WSHeaderInfo GetHeaderInfo()
        {
            return WSHeaderInfo.SharedInstance;
        }

        public static bool IsLoggedIn()
        {
            return NewPreferences.GetPreference<bool>("PrefsUserIsLoggedIn", false);
        }

        public static bool User_IsLoggedIn()
        {
            return IsLoggedIn();
        }

        public static User RetrieveSavedUserProfile()
        {
            return NewPreferences.GetPreference<User>("UserObj", null);
        }

        public static User GetLoggedUser()
        {
            return IsLoggedIn() ? RetrieveSavedUserProfile() : null;
        }

        public static string GetUserId()
        {
            return GetLoggedUser()?.UserID;
        }

        public static string GetDeviceToken()
        {
            return NewPreferences.GetPreference<string>("PushDeviceToken", null);
        }

        public static bool IsEmailAddressValid(string email)
        {
            return !String.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool IsPasswordValid(string password)
        {
            return !String.IsNullOrWhiteSpace(password);
        }

        public static DateTime StringToDate(this string value, string format)
        {
            if (String.IsNullOrEmpty(value))
                return default(DateTime);
            return DateTime.ParseExact(value, format, CultureInfo.InvariantCulture);
        }

        // A date written in one format, rewritten in another; the text as it is when it is not in the first.
        public static string ApplyFormatter(this string value, string inFormat, string outFormat)
        {
            if (String.IsNullOrEmpty(value))
                return "";
            DateTime date;
            if (DateTime.TryParseExact(value, inFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString(outFormat, CultureInfo.InvariantCulture);
            return value;
        }

        public static DateTimeOffset? GetDateTimeOffset(string value, string format)
        {
            DateTime date;
            if (DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
                return new DateTimeOffset(date);
            return null;
        }

        // The airport the user chose (the top bar's switch), Malpensa until one is chosen.
        public static string getPreferredAirport()
        {
            return NewPreferences.GetPreference<string>("UserAirport", MXP);
        }

        // A flight code: the airline's two-character code (letters or a digit), maybe a third letter, then 1 to 4 digits and maybe a suffix letter ("AZ 2023", "U21234", "FR123A").
        public static bool CheckFlightCode(string code)
        {
            if (String.IsNullOrWhiteSpace(code))
                return false;
            return Regex.IsMatch(code.Trim(), @"^([A-Za-z]{2,3}|[A-Za-z][0-9]|[0-9][A-Za-z])\s?[0-9]{1,4}[A-Za-z]?$");
        }

        // Whether the text holds the number part of a flight code, so it is not the name or code of an airport.
        public static bool CheckFlightCodeSubstring(string code)
        {
            if (String.IsNullOrWhiteSpace(code) || code.Trim().Length < 3)
                return false;
            return code.Trim().Substring(2).Any(Char.IsDigit);
        }

        public static bool isFieldNumeric(string value)
        {
            return !String.IsNullOrWhiteSpace(value) && value.Trim().All(Char.IsDigit);
        }

        public static bool isFieldAlphaNumeric(string value)
        {
            return !String.IsNullOrWhiteSpace(value) && value.Trim().All(Char.IsLetterOrDigit);
        }

        // The airports' e-shop pages ("/{lang}/index.shtml?&what=…", on any of its hosts) go through the e-shop token and its own page handling.
        public static bool shouldOpenEShopWebview(string url)
        {
            if (String.IsNullOrEmpty(url))
                return false;
            return url.Contains("/index.shtml") && url.Contains("what=");
        }

        // The parking page of the e-shop, in the user's language.
        public static string GetParkingEshopLink()
        {
            return Constants.ServerAddress("https://www.transit-shop.example" + String.Format("/{0}/index.shtml?&what={1}", GetHeaderInfo().Language, "PARK"));
        }

        // The trip planner (when to leave, how to get to the airport) is for a departure that has not left yet.
        public static bool ShouldOpenTripPlanner(FlightDetail flight)
        {
            if (flight == null || flight.Type == null || !flight.Type.ToUpper().Equals("D"))
                return false;
            if (!String.IsNullOrEmpty(flight.Actual))
                return false;
            DateTime schedule;
            if (!DateTime.TryParseExact(flight.Schedule, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out schedule))
                return false;
            return schedule > DateTime.Now;
        }

        // The Malpensa Express line: Milano Cadorna - Bovisa - Saronno - Castellanza - Busto Arsizio Nord - Ferno-Lonate Pozzolo - Malpensa, and Milano Centrale - Porta Garibaldi - Bovisa - Saronno - … - Malpensa.
        // From a station, the stations one can reach on it.
        public static ICollection<string> GetArrivalList(string departure)
        {
            var arrivals = Constant.listMalpensaExpressStations.Where(s => !s.Equals(departure)).ToList();
            if (departure != null && departure.StartsWith("Malpensa", StringComparison.Ordinal))
                return arrivals.Where(s => !s.StartsWith("Malpensa", StringComparison.Ordinal)).ToList();
            return arrivals;
        }

        // The cached home of every language and airport: it shows the next flight, so it goes when the flights change.
        public static void DeleteHomeCache()
        {
            foreach (var lang in new[] { "en", "it", "cn" })
            {
                foreach (var airport in new[] { MXP, LIN })
                {
                    CacheManager.SharedInstance.Delete<Home>("SavedHome_" + lang + "_" + airport);
                }
            }
        }
    }
}
