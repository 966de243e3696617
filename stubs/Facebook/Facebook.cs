// Stand-in for the Facebook SDK 4.x (Xamarin.Facebook, .Login, .AppEvents, .Messenger): SDK start-up, the current access token and profile (sign-out clears them), the account set on the Device, log-in as that account (the login callback runs on the UI thread; no account: the user cancels), the Graph "me" request, an app-events log, and the Messenger check.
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

        internal FacebookAccount Account { get; set; }
    }

    public class Profile : Java.Lang.Object
    {
        public static Profile CurrentProfile { get; set; }
    }

    public class FacebookException : Exception
    {
    }

    public interface IFacebookCallback
    {
        void OnSuccess(Java.Lang.Object result);
        void OnCancel();
        void OnError(FacebookException error);
    }

    public interface ICallbackManager
    {
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create()
        {
            return new CallbackManager();
        }

        internal class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            internal IFacebookCallback Login;
        }
    }

    public class GraphResponse : Java.Lang.Object
    {
    }

    // The Graph API's "me": the signed-in account's id, e-mail and names, answered on the UI thread.
    public class GraphRequest : Java.Lang.Object
    {
        public interface IGraphJSONObjectCallback
        {
            void OnCompleted(Org.Json.JSONObject @object, GraphResponse response);
        }

        readonly AccessToken token;
        readonly IGraphJSONObjectCallback callback;

        GraphRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            this.token = token;
            this.callback = callback;
        }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
        {
            return new GraphRequest(accessToken, callback);
        }

        public void ExecuteAsync()
        {
            FacebookAccount account = token?.Account;
            Android.OS.Looper.MainLooper.Post(() =>
            {
                Org.Json.JSONObject me = null;
                if (account != null)
                {
                    string[] names = (account.Name ?? "").Split(new[] { ' ' }, 2);
                    me = new Org.Json.JSONObject()
                        .Put("id", account.Id)
                        .Put("email", account.Email)
                        .Put("first_name", names[0])
                        .Put("last_name", names.Length > 1 ? names[1] : "");
                }
                callback.OnCompleted(me, new GraphResponse());
            });
        }
    }
}

namespace Xamarin.Facebook.Login
{
    using Android.App;

    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        CallbackManagerFactory.CallbackManager callbacks;

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            callbacks = (CallbackManagerFactory.CallbackManager)callbackManager;
            callbacks.Login = callback;
        }

        // Facebook's log-in screen, answered by the account set on the Device: signed in, or cancelled when there is none.
        public void LogInWithReadPermissions(Android.Support.V4.App.Fragment fragment, ICollection<string> permissions)
        {
            FacebookAccount account = FacebookAccount.SignedIn;
            IFacebookCallback callback = callbacks?.Login;
            Android.OS.Looper.MainLooper.Post(() =>
            {
                if (account == null)
                {
                    callback?.OnCancel();
                    return;
                }
                AccessToken.CurrentAccessToken = new AccessToken { Account = account };
                Profile.CurrentProfile = new Profile();
                callback?.OnSuccess(new LoginResult(AccessToken.CurrentAccessToken));
            });
        }

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.CurrentProfile = null;
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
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
