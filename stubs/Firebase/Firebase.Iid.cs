// Stand-in for Firebase Instance ID (Firebase.Iid): the device's push token, made once per data folder and handed to the app's FirebaseInstanceIdService when new.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public const string TokenRefreshAction = "com.google.firebase.INSTANCE_ID_EVENT";

        static readonly object sync = new object();
        static readonly FirebaseInstanceId instance = new FirebaseInstanceId();

        FirebaseInstanceId() { }

        public static FirebaseInstanceId Instance
        {
            get { return instance; }
        }

        static string TokenFile
        {
            get { return Path.Combine(Stubs.DeviceStorage.Folder, "firebase", "iid_token"); }
        }

        // The token of this install: kept in the device's data folder, made on first use.
        public string Token
        {
            get
            {
                bool created;
                return GetOrCreateToken(out created);
            }
        }

        static string GetOrCreateToken(out bool created)
        {
            lock (sync)
            {
                string file = TokenFile;
                created = false;
                if (File.Exists(file))
                {
                    string kept = File.ReadAllText(file).Trim();
                    if (kept.Length > 0)
                        return kept;
                }
                string token = Guid.NewGuid().ToString("N") + ":" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, token);
                created = true;
                return token;
            }
        }

        // Stand-in only, called by the Device when it starts the app (as Firebase's start-up provider does on a phone):
        // on the first start of this data folder a token is made, and the app's FirebaseInstanceIdService is started to hear of it (OnTokenRefresh).
        public static void AppStarted(Context context)
        {
            bool created;
            GetOrCreateToken(out created);
            if (!created)
                return;
            foreach (Type service in ServiceClasses())
            {
                Intent intent = new Intent(context, service);
                intent.SetAction(TokenRefreshAction);
                context.StartService(intent);
            }
        }

        static Type[] ServiceClasses()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .Where(t => !t.IsAbstract && typeof(FirebaseInstanceIdService).IsAssignableFrom(t))
                .ToArray();
        }
    }

    // Told of a new token through the INSTANCE_ID_EVENT intent.
    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent != null && intent.Action == FirebaseInstanceId.TokenRefreshAction)
                OnTokenRefresh();
            StopSelf(startId);
            return StartCommandResult.NotSticky;
        }
    }
}
