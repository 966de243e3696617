using System;
using BrateFen.Utils;

namespace BrateFen.Droid
{
    // The airports' e-shop recognises a signed-in user by the e-shop token the login returned ("app_token"): it goes on every e-shop address the app opens.
    public static class EshopTokenManager
    {
        const string TOKEN_PARAM = "token";

        public static string getEshopUrl(string url)
        {
            if (String.IsNullOrEmpty(url) || !SharedUtils.shouldOpenEShopWebview(url))
                return url;

            if (!SharedUtils.IsLoggedIn())
                return url;

            string token = NewPreferences.GetPreference<string>("app_token", null);
            if (String.IsNullOrEmpty(token) || url.Contains(TOKEN_PARAM + "="))
                return url;

            string separator = url.Contains("?") ? "&" : "?";
            return url + separator + TOKEN_PARAM + "=" + Uri.EscapeDataString(token);
        }
    }
}
