// Stand-in for the Facebook SDK 4.x (Xamarin.Facebook, .Login, .AppEvents, .Messenger): a sign-in service that signs in as the account set on the Device (none: the person cancels), a Graph "me" request about it, an app-events log, and the Messenger check.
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
    // Stand-in only: the Facebook account signed in on the phone (the Device's `account <email> <name>`); null: none, so a sign-in is cancelled.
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

    public class FacebookException : Java.Lang.RuntimeException
    {
        public FacebookException() { }
        public FacebookException(string message) : base(message) { }
    }

    public class AccessToken : Java.Lang.Object
    {
        public AccessToken() { }

        internal AccessToken(string token, string userId, ICollection<string> permissions)
        {
            Token = token;
            UserId = userId;
            Permissions = permissions;
        }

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

        public string Token { get; set; }

        public string UserId { get; set; }

        public ICollection<string> Permissions { get; set; } = new List<string>();
    }

    public class Profile : Java.Lang.Object
    {
        internal Profile(string id, string name)
        {
            Id = id;
            Name = name;
            int space = (name ?? "").IndexOf(' ');
            FirstName = space < 0 ? name : name.Substring(0, space);
            LastName = space < 0 ? "" : name.Substring(space + 1);
        }

        public static Profile CurrentProfile { get; set; }

        public string Id { get; }
        public string Name { get; }
        public string FirstName { get; }
        public string LastName { get; }
    }

    public interface IFacebookCallback
    {
        void OnSuccess(Java.Lang.Object result);
        void OnCancel();
        void OnError(FacebookException error);
    }

    // The sign-in here completes without another activity, so there is no result to hand on; it answers whether the request code was the SDK's.
    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                return requestCode == Login.LoginManager.RequestCode;
            }
        }

        public static ICallbackManager Create()
        {
            return new CallbackManager();
        }
    }

    public class GraphResponse : Java.Lang.Object
    {
        internal GraphResponse(Org.Json.JSONObject json, FacebookRequestError error)
        {
            JSONObject = json;
            Error = error;
        }

        public Org.Json.JSONObject JSONObject { get; }

        public FacebookRequestError Error { get; }
    }

    public class FacebookRequestError : Java.Lang.Object
    {
        internal FacebookRequestError(string message)
        {
            ErrorMessage = message;
        }

        public string ErrorMessage { get; }
    }

    // The Graph API's "me" request, answered from the signed-in account: id, name, first_name, last_name, email (those asked for in "fields", id always).
    public class GraphRequest : Java.Lang.Object
    {
        readonly AccessToken token;
        readonly IGraphJSONObjectCallback callback;

        GraphRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            this.token = token;
            this.callback = callback;
        }

        public interface IGraphJSONObjectCallback
        {
            void OnCompleted(Org.Json.JSONObject @object, GraphResponse response);
        }

        public Bundle Parameters { get; set; } = new Bundle();

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
        {
            return new GraphRequest(accessToken, callback);
        }

        // Answers on the UI thread.
        public void ExecuteAsync()
        {
            GraphResponse response = Execute();
            if (callback != null)
                new Handler(Looper.MainLooper).Post(() => callback.OnCompleted(response.JSONObject, response));
        }

        GraphResponse Execute()
        {
            FacebookAccount account = FacebookAccount.SignedIn;
            if (token == null || account == null || token.UserId != account.Id)
                return new GraphResponse(null, new FacebookRequestError("Error validating access token: the session is invalid."));
            string fields = Parameters == null ? null : Parameters.GetString("fields");
            HashSet<string> asked = new HashSet<string>((fields ?? "id,name").Split(',').Select(f => f.Trim()).Where(f => f.Length > 0));
            Profile profile = new Profile(account.Id, account.Name);
            JObject me = new JObject { ["id"] = account.Id };
            if (asked.Contains("name")) me["name"] = account.Name;
            if (asked.Contains("first_name")) me["first_name"] = profile.FirstName;
            if (asked.Contains("last_name")) me["last_name"] = profile.LastName;
            if (asked.Contains("email") && token.Permissions.Contains("email")) me["email"] = account.Email;
            return new GraphResponse(new Org.Json.JSONObject(me.ToString()), null);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    using Android.App;

    public class LoginResult : Java.Lang.Object
    {
        internal LoginResult(AccessToken token, ICollection<string> recentlyGrantedPermissions)
        {
            AccessToken = token;
            RecentlyGrantedPermissions = recentlyGrantedPermissions;
        }

        public AccessToken AccessToken { get; }

        public ICollection<string> RecentlyGrantedPermissions { get; }
    }

    public class LoginManager : Java.Lang.Object
    {
        internal const int RequestCode = 64206;

        readonly object sync = new object();
        IFacebookCallback callback;

        public static LoginManager Instance { get; } = new LoginManager();

        // The login screen showing now registers the callback that hears of the next sign-in (a later registration takes over).
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            lock (sync)
                this.callback = callback;
        }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            LogIn(permissions);
        }

        public void LogInWithReadPermissions(Android.App.Fragment fragment, ICollection<string> permissions)
        {
            LogIn(permissions);
        }

        // As the account set on the Device, which grants what is asked; with none, the person cancels. The callback hears of it on the UI thread.
        void LogIn(ICollection<string> permissions)
        {
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                IFacebookCallback told;
                lock (sync)
                    told = callback;
                FacebookAccount account = FacebookAccount.SignedIn;
                if (account == null)
                {
                    if (told != null)
                        told.OnCancel();
                    return;
                }
                List<string> granted = (permissions ?? new string[0]).Union(new[] { "public_profile" }).ToList();
                AccessToken token = new AccessToken(Guid.NewGuid().ToString("N"), account.Id, granted);
                AccessToken.CurrentAccessToken = token;
                Profile.CurrentProfile = new Profile(account.Id, account.Name);
                if (told != null)
                    told.OnSuccess(new LoginResult(token, granted));
            });
        }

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

        // Stand-in only: the events logged so far, as "name {key=value, ...}".
        public static IList<string> Logged
        {
            get { lock (logged) return logged.ToList(); }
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
