// Stand-in for the Facebook SDK 4.x (Xamarin.Facebook, .Login, .AppEvents, .Messenger): SDK start-up, the current access token and profile (sign-out clears them), the account set on the Device, an app-events log, and the Messenger check.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Newtonsoft.Json.Linq;

namespace Xamarin.Facebook
{
    // Stand-in only: the Facebook account signed in on the phone (the Device's `account <email> <name>`); null: none.
    public sealed class FacebookAccount
    {
        public FacebookAccount(string email, string name)
        {
            Email = email;
            Name = name;
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes((email ?? "").Trim().ToLowerInvariant()));
            Id = (BitConverter.ToUInt64(hash, 0) % 900000000000000UL + 100000000000000UL).ToString(CultureInfo.InvariantCulture);
        }

        public string Email { get; }
        public string Name { get; }

        // The account's Facebook id: 15 digits, the same for the same email.
        public string Id { get; }

        public static FacebookAccount SignedIn { get; set; }
    }

    public static class FacebookSdk
    {
        public static bool IsInitialized { get; private set; }

        public static void SdkInitialize(Context applicationContext)
        {
            IsInitialized = true;
        }
    }

    public class AccessToken : Java.Lang.Object
    {
        // A new phone (data folder) has nobody signed in to the app.
        static AccessToken()
        {
            Stubs.DeviceStorage.Reset += () =>
            {
                CurrentAccessToken = null;
                Profile.CurrentProfile = null;
            };
        }

        public static AccessToken CurrentAccessToken { get; set; }
    }

    public class Profile : Java.Lang.Object
    {
        public static Profile CurrentProfile { get; set; }
    }
}

namespace Xamarin.Facebook.Login
{
    using Android.App;

    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.CurrentProfile = null;
        }
    }
}

namespace Xamarin.Facebook.AppEvents
{
    // Records the events logged (name and parameters) instead of sending them.
    public class AppEventsLogger : Java.Lang.Object
    {
        static readonly List<string> logged = new List<string>();

        // A new phone (data folder) starts with no events logged.
        static AppEventsLogger()
        {
            Stubs.DeviceStorage.Reset += () => { lock (logged) logged.Clear(); };
        }

        AppEventsLogger() { }

        public static AppEventsLogger NewLogger(Context context)
        {
            return new AppEventsLogger();
        }

        public void LogEvent(string eventName, Bundle parameters)
        {
            string text = eventName;
            if (parameters != null)
                text += " {" + string.Join(", ", parameters.KeySet().Select(k => k + "=" + parameters.Get(k))) + "}";
            lock (logged)
                logged.Add(text);
        }
    }
}

namespace Xamarin.Facebook.Messenger
{
    public static class MessengerUtils
    {
        public const string PackageName = "com.facebook.orca";

        // Whether the phone has the Messenger app, as its package manager says.
        public static bool HasMessengerInstalled(Context context)
        {
            try
            {
                return context.PackageManager.GetPackageInfo(PackageName, 0) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
