/*
 * Builds and keeps one shared set of values that describe the app for service calls: platform,
 * device system version, app version, airport, language and login token. The first read of
 * SharedInstance gathers all of them from the Android package, the locale, the preferences and the
 * device plugin. Later reads reuse that object but refresh the language, drop the token after
 * logout, reload the token when it is missing while logged in, and refill an empty airport.
 * Platform, system version and app version never change after the first build.
 */
using System;
using Plugin.DeviceInfo;
using Android.Content;
using BrateFen.Utils;
using Android.Runtime;
using Android.Content.PM;
using Android.OS;
using Android.App;
using System.Collections.Generic;
using Realms;

namespace BrateFen.Models
{
    public class WSHeaderInfo
    {
        /// <summary>
        /// Only these codes get through RetrieveLang; any other code falls back to en.
        /// </summary>
        private static readonly List<string> availableLang = new List<string>() { "en", "it", "cn" };
        private const string PLATFORM_IOS = "ios";
        private const string PLATFORM_ANDROID = "android";

        public string Platform { get; private set; }
        public string SystemVersion { get; private set; }
        public string AppVersion { get; private set; }
        /// <summary>
        /// The public setter lets callers switch the airport; SharedInstance reloads it from
        /// preferences only when it is null or empty.
        /// </summary>
        public string Airport { get; set; }
        public string Language { get; private set; }
        public string Token { get; private set; }
        private static WSHeaderInfo instance = null;

        private WSHeaderInfo(string platform, string systemVersion, string appVersion, string airport, string lang,
                             string token)
        {
            this.Platform = platform;
            this.SystemVersion = systemVersion;
            this.AppVersion = appVersion;
            this.Airport = airport;
            this.Language = lang;
            // An empty token leaves Token null, so an instance built while logged out carries null
            // rather than an empty string.
            if (!String.IsNullOrEmpty(token))
            {
                this.Token = token;
            }
        }

        public static WSHeaderInfo SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    //Platform
                    string platform = "";
                    string mAppVersion = "";
                    string airport = "";
                    string language = "";
                    string token = "";

                    platform = WSHeaderInfo.PLATFORM_ANDROID;

                    // Version
                    PackageManager manager = Application.Context.PackageManager;
                    var info = manager.GetPackageInfo(Application.Context.PackageName, 0);
                    // The version name is read once, when the instance is first built.
                    mAppVersion = info.VersionName;
                    language = RetrieveLang(Application.Context.Resources.Configuration.Locale.Language);

                    // Airport
                    airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");

                    // Token
                    if (SharedUtils.User_IsLoggedIn()) token = RetrieveToken();

                    // The system version joins the plugin's platform name and OS version with a
                    // slash, for example Android/11.
                    instance = new WSHeaderInfo(platform, CrossDeviceInfo.Current.Platform.ToString()
                                                + "/" + CrossDeviceInfo.Current.Version, mAppVersion, airport, language, token);
                }
                else
                {

                    // The language is recomputed on every read, so a locale change takes effect
                    // without rebuilding the instance.
                    instance.Language = RetrieveLang(Application.Context.Resources.Configuration.Locale.Language);

                    // Logout clears the token here; a token that is already set is kept until then
                    // and is not read again from preferences.
                    if (!SharedUtils.User_IsLoggedIn())
                    {
                        instance.Token = null;
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(instance.Token))
                            instance.Token = RetrieveToken();
                    }

                    if (String.IsNullOrEmpty(instance.Airport))
                    {
                        instance.Airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
                    }

                }

                return instance;
            }
        }

        private static string RetrieveLang(string lang)
        {
            // Needs a language code of at least two characters, since Substring throws on a
            // shorter one; for example zh becomes cn, it stays it and fr falls back to en.
            lang = lang.Substring(0, 2);

            if (lang.Equals("zh"))
            {
                lang = "cn";
            }

            if (!availableLang.Contains(lang))
            {
                lang = "en";
            }

            return lang;
        }

        private static string RetrieveToken()
        {
            // Returns null when neither USER_TOKEN nor a stored User with a token exists.
            string token = NewPreferences.GetPreference<string>("USER_TOKEN", null);
            //Il token è diventato separato da user (USER_TOKEN), prima era un campo di User. L'if fa in modo di non invalidare il token per
            //utenti già loggati prima che avveniva questo cambiamento.
            if (token == null)
            {
                User user = NewPreferences.GetPreference<User>("UserObj", null);

                if (user != null && user.Token != null)
                {
                    token = user.Token;
                }
            }

            return token;
        }
    }
}
