/*
 * Integer service-type choices cast from EnvironmentType, fixed app identifiers, and a rewrite of
 * outgoing addresses driven by the BRATEFEN_SERVER environment variable.
 */
using System;

namespace BrateFen
{
    public static class Constants
    {
        public const int AEPEU_SERVICE_TYPE = (int)EnvironmentType.PRODUZIONE;
        public const int NORVALIN_SERVICE_TYPE = (int)EnvironmentType.MPX_PROD;
        public const int INDOOR_NAVIGATION = (int)EnvironmentType.INDOOR_REVIEW;

        // BRATEFEN_SERVER (a base URL) stands in for the host of every address the app calls; unset, the address stays.
        public static string ServerAddress(string address)
        {
            var server = Environment.GetEnvironmentVariable("BRATEFEN_SERVER");
            if (String.IsNullOrEmpty(server))
                return address;
            var uri = new Uri(address);
            return server.TrimEnd('/') + uri.PathAndQuery.TrimEnd('/');
        }

        public static class Config
        {
            public const string NotificationChannelID = "bratefen_main_channel";
            public const string IdentifierApp = "com.melvibex.malpensa";
            public const string Messenger = "fb-messenger://user/milanairports";
            public const string MessengerWeb = "https://m.me/milanairports";
        }
    }
}
