using System;
using System.Globalization;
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

        public static DateTime StringToDate(string value, string format)
        {
            return DateTime.ParseExact(value, format, CultureInfo.InvariantCulture);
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
