// Stand-in for the Facebook SDK (Xamarin.Facebook): a sign-in service; the signed-in account is the one the Device sets.
using System;

namespace Xamarin.Facebook
{
    public class AccessToken : Java.Lang.Object
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string UserId { get; set; }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }
    }
}
