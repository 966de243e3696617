// Stand-in for Mono.Android's Android.App: activities with their lifecycle and back stack, fragments and their managers, dialogs, services, notifications and alarms, run by ActivityThread on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; set; } = new Application();
    }

    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public Type ParentActivity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    public class Activity : ContextThemeWrapper
    {
        public const string ActivityService = "activity";
        internal ViewGroup content;
        internal Intent intent;
        internal bool finishing;
        internal Activity caller;
        internal int requestCode = -1;
        FragmentManager fragmentManager;
        Window window;

        public Activity() { }

        public virtual Intent Intent { get { return intent; } set { intent = value; } }
        public bool IsFinishing => finishing;
        public bool IsDestroyed { get; internal set; }
        public virtual FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));
        public Window Window => window ?? (window = new Window(this) { DecorView = content });
        public IWindowManager WindowManager => DeviceWindowManager.Instance;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public Context ApplicationContext => Android.App.Application.Context;
        public Application Application => (Application)Android.App.Application.Context;
        /// <summary>
        /// In this stub the activity itself is returned. On Android the base context is the context
        /// the activity wraps, not the activity.
        /// </summary>
        public Context BaseContext => this;
        public View CurrentFocus => content?.Walk().FirstOrDefault(v => v.HasFocus);

        // The root of the screen: the content view.
        public View ContentView => content;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }
        /// <summary>
        /// Here the activity finishes even when fragment transactions were added to the back stack.
        /// Android's OnBackPressed first pops the fragment back stack and finishes only when it is
        /// empty.
        /// </summary>
        public virtual void OnBackPressed() { Finish(); }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { OnBackPressed(); return true; } return false; }

        // The CurrentActivity plugin follows the activity created, started, resumed (its lifecycle callbacks).
        internal void Create(Bundle state) { Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this; OnCreate(state); }
        internal void Start() { Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this; OnStart(); }
        internal void Restart() { restarted = true; OnRestart(); }
        // Back on top after another activity: its fragments resume with it.
        internal void Resume() { Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this; OnResume(); if (restarted && fragmentManager != null) fragmentManager.fragments.ToList().ForEach(f => f.OnResume()); restarted = false; OnPostResume(); }
        bool restarted;
        /// <summary>
        /// In this stub Pause and Stop never reach the activity's fragments; only the resume after
        /// a restart is passed on. On Android, fragments pause and stop along with their activity.
        /// </summary>
        internal void Pause() { OnPause(); }
        internal void Stop() { OnStop(); }
        internal void Destroy() { IsDestroyed = true; OnDestroy(); }
        internal void NewIntent(Intent i) { OnNewIntent(i); }
        internal void ActivityResult(int code, Result result, Intent data) { OnActivityResult(code, result, data); }
        internal void PermissionsResult(int code, string[] permissions) { OnRequestPermissionsResult(code, permissions, permissions.Select(p => Permission.Granted).ToArray()); }

        public virtual void SetContentView(int layoutResID)
        {
            var root = new FrameLayout(this) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
            LayoutInflater.Inflate(layoutResID, root, true);
            SetRoot(root);
        }

        public virtual void SetContentView(View view)
        {
            var root = new FrameLayout(this) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
            root.AddView(view);
            SetRoot(root);
        }

        void SetRoot(ViewGroup root)
        {
            content = root;
            if (window != null) window.DecorView = root;
        }

        public virtual View FindViewById(int id) { return content?.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public void RunOnUiThread(Action action) { if (Looper.MyLooper() == Looper.MainLooper) action(); else Looper.MainLooper.Post(action); }

        public override void StartActivity(Intent intent) { ActivityThread.StartActivity(this, intent, -1); }
        public virtual void StartActivityForResult(Intent intent, int requestCode) { ActivityThread.StartActivity(this, intent, requestCode); }
        public virtual void Finish() { ActivityThread.Finish(this); }
        public void Recreate() { ActivityThread.Recreate(this); }
        /// <summary>
        /// This does nothing in this stub. Android uses the two animations for the next activity
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        // Permissions are granted: the answer comes on the UI thread.
        public void RequestPermissions(string[] permissions, int requestCode) { Looper.MainLooper.Post(() => PermissionsResult(requestCode, permissions)); }

        public override string ToString() { return GetType().Name; }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class RunningTaskInfo : Java.Lang.Object
        {
            public ComponentName TopActivity { get; set; }
            public ComponentName BaseActivity { get; set; }
            public int NumActivities { get; set; }
        }

        // The app's one task: its back stack.
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum)
        {
            var stack = ActivityThread.Stack;
            if (stack.Count == 0) return new List<RunningTaskInfo>();
            return new List<RunningTaskInfo> { new RunningTaskInfo { TopActivity = new ComponentName(Application.Context.PackageName, stack.Last().GetType().FullName), BaseActivity = new ComponentName(Application.Context.PackageName, stack.First().GetType().FullName), NumActivities = stack.Count } };
        }
    }

    // Starts its last intent over the given parent stack: the parents are opened first.
    public class TaskStackBuilder : Java.Lang.Object
    {
        readonly Context context;
        readonly List<Intent> intents = new List<Intent>();

        TaskStackBuilder(Context context) { this.context = context; }

        public static TaskStackBuilder Create(Context context) { return new TaskStackBuilder(context); }

        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivity)
        {
            // Only the direct parent is added here. Android follows the chain of parent activities
            // up to the root and adds each one.
            var parent = sourceActivity.Type.GetCustomAttribute<ActivityAttribute>()?.ParentActivity;
            if (parent != null) intents.Insert(0, new Intent(context, parent));
            return this;
        }

        public TaskStackBuilder AddNextIntent(Intent intent) { intents.Add(intent); return this; }

        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags)
        {
            return PendingIntent.GetActivities(context, requestCode, intents.ToArray(), flags);
        }
    }

    public class DeviceWindowManager : Java.Lang.Object, IWindowManager
    {
        public static readonly DeviceWindowManager Instance = new DeviceWindowManager();
        public Display DefaultDisplay { get; } = new Display();
    }

    // The phone's activity and service machinery: the back stack, lifecycles, results, services and broadcasts, all on the UI thread.
    public static class ActivityThread
    {
        static readonly List<Activity> stack = new List<Activity>();

        // Intents for other apps (browser, maps, phone, calendar, store, Messenger), as the screen shows them.
        public static readonly List<Intent> OutsideIntents = new List<Intent>();

        // Intents for other apps started for a result (a chooser), with the activity and request code the result goes back to.
        static readonly List<Tuple<Intent, Activity, int>> awaitingResult = new List<Tuple<Intent, Activity, int>>();

        public static event Action Changed;

        static int background;

        // Work running off the UI thread for the app (intent services, async tasks, job services): the Device waits for it.
        public static int BackgroundWork => System.Threading.Volatile.Read(ref background);
        public static void BackgroundStarted() { System.Threading.Interlocked.Increment(ref background); }
        public static void BackgroundEnded() { System.Threading.Interlocked.Decrement(ref background); }

        public static IReadOnlyList<Activity> Stack { get { lock (stack) return stack.ToList(); } }

        static Type mainActivityType;

        // The app's [Activity(MainLauncher = true)] class.
        public static Type MainActivityType
        {
            get
            {
                if (mainActivityType == null)
                {
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                    {
                        Type[] types;
                        try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        mainActivityType = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                        if (mainActivityType != null) break;
                    }
                }
                return mainActivityType;
            }
            private set { mainActivityType = value; }
        }
        public static Activity Top { get { lock (stack) return stack.LastOrDefault(); } }

        static void OnUi(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper) action(); else Looper.MainLooper.Post(action);
        }

        // The launcher's start: the [Activity(MainLauncher = true)] class of the app's assembly.
        public static void Launch(Assembly app)
        {
            var main = MainActivityType = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(Application.Context, new Intent(Application.Context, main) { Action = Intent.ActionMain }, -1);
            Firebase.Iid.FirebaseInstanceId.AppStarted(Application.Context);
        }

        public static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent == null) throw new Java.Lang.NullPointerException("Attempt to start an activity with a null intent");
            var type = intent.Component;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                // Here an intent that names a service class starts that service. Android's
                // StartActivity throws ActivityNotFoundException for it.
                if (type != null && typeof(Service).IsAssignableFrom(type)) { StartService(intent); return; }
                // In this stub an intent with no activity class never fails and is recorded as
                // handed to another app. On Android, an intent that no installed app can handle
                // throws ActivityNotFoundException.
                lock (OutsideIntents) OutsideIntents.Add(intent);
                if (requestCode >= 0 && from is Activity caller) lock (awaitingResult) awaitingResult.Add(Tuple.Create(intent, caller, requestCode));
                Changed?.Invoke();
                return;
            }
            OnUi(() =>
            {
                var previous = Top;
                var attr = type.GetCustomAttribute<ActivityAttribute>();
                bool singleTask = attr != null && (attr.LaunchMode == LaunchMode.SingleTask || attr.LaunchMode == LaunchMode.SingleInstance);
                Activity existing;
                lock (stack) existing = stack.LastOrDefault(a => a.GetType() == type);
                // Here an existing activity always gets the intent through OnNewIntent. On
                // Android, ClearTop on a standard-mode activity without SingleTop finishes that
                // activity and creates a new instance instead.
                if (existing != null && (singleTask || (intent.Flags & ActivityFlags.ClearTop) != 0 || ((intent.Flags & ActivityFlags.SingleTop) != 0 && existing == previous)))
                {
                    List<Activity> above;
                    lock (stack) above = stack.Skip(stack.IndexOf(existing) + 1).ToList();
                    if (previous != existing) previous.Pause();
                    foreach (var a in above.AsEnumerable().Reverse()) Remove(a);
                    existing.intent = intent;
                    existing.NewIntent(intent);
                    if (previous != existing) { existing.Restart(); existing.Start(); }
                    existing.Resume();
                    Changed?.Invoke();
                    return;
                }
                if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                {
                    foreach (var a in Stack.Reverse()) Remove(a);
                    previous = null;
                }
                var activity = (Activity)Activator.CreateInstance(type);
                activity.intent = intent;
                activity.requestCode = requestCode;
                activity.caller = from as Activity;
                previous?.Pause();
                lock (stack) stack.Add(activity);
                activity.Create(null);
                if (activity.finishing) { Changed?.Invoke(); return; }
                activity.Start();
                activity.Resume();
                if (previous != null && !previous.finishing)
                {
                    previous.Stop();
                    if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Remove(previous);
                }
                Changed?.Invoke();
            });
        }

        static void Remove(Activity a)
        {
            lock (stack) { if (!stack.Remove(a)) return; }
            a.finishing = true;
            a.Destroy();
            DismissDialogsOf(a);
        }

        static void DismissDialogsOf(Activity a)
        {
            List<Dialog> shown;
            lock (Dialog.Shown) shown = Dialog.Shown.Where(d => d.Context == a).ToList();
            foreach (var d in shown) d.Dismiss();
        }

        public static void Finish(Activity activity)
        {
            if (activity.finishing) return;
            activity.finishing = true;
            OnUi(() =>
            {
                bool wasTop = Top == activity;
                if (wasTop && !activity.IsDestroyed) { activity.Pause(); }
                lock (stack) stack.Remove(activity);
                if (!activity.IsDestroyed) { activity.Stop(); activity.Destroy(); }
                DismissDialogsOf(activity);
                var next = Top;
                // In this stub the caller always gets Canceled with no data, because this Activity
                // has no SetResult. Android passes back whatever result code and data the finished
                // activity set.
                if (activity.requestCode >= 0 && activity.caller != null)
                    activity.caller.ActivityResult(activity.requestCode, Result.Canceled, null);
                if (wasTop && next != null) { next.Restart(); next.Start(); next.Resume(); }
                Changed?.Invoke();
            });
        }

        // The other app's answer to the latest intent started for a result that matches: to its activity's OnActivityResult.
        public static bool AnswerOutside(Func<Intent, bool> matches, Result result, Intent data)
        {
            Tuple<Intent, Activity, int> request;
            lock (awaitingResult)
            {
                request = awaitingResult.LastOrDefault(r => matches(r.Item1) && !r.Item2.IsDestroyed);
                if (request == null) return false;
                awaitingResult.Remove(request);
            }
            OnUi(() => { request.Item2.ActivityResult(request.Item3, result, data); Changed?.Invoke(); });
            return true;
        }

        public static void Recreate(Activity activity)
        {
            OnUi(() =>
            {
                int index;
                lock (stack) index = stack.IndexOf(activity);
                if (index < 0) return;
                activity.Pause(); activity.Stop(); activity.Destroy();
                var fresh = (Activity)Activator.CreateInstance(activity.GetType());
                fresh.intent = activity.intent;
                lock (stack) stack[index] = fresh;
                // In this stub the new instance gets no saved state, and its OnCreate sees null.
                // Android saves the old instance's state and hands that bundle to the recreated
                // activity, and it also recreates its fragments.
                fresh.Create(null); fresh.Start(); fresh.Resume();
                Changed?.Invoke();
            });
        }

        // The back key: the top dialog, else the top activity.
        public static void Back()
        {
            OnUi(() =>
            {
                var dialog = Dialog.Shown.LastOrDefault();
                if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
                Top?.OnBackPressed();
                Changed?.Invoke();
            });
        }

        public static void StartService(Intent intent)
        {
            var type = intent.Component;
            if (type == null) return;
            OnUi(() =>
            {
                // In this stub every start makes a new service instance, calls OnCreate on it and
                // passes startId 1. Android keeps one instance per service, calls OnCreate once,
                // and gives each start a new startId.
                var service = (Service)Activator.CreateInstance(type);
                service.OnCreate();
                service.OnStartCommand(intent, 0, 1);
            });
        }

        static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> registered = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        // A broadcast reaches the [BroadcastReceiver] classes whose [IntentFilter] names its action (or the class it names), and the registered receivers.
        public static void SendBroadcast(Context context, Intent intent)
        {
            // Here receivers run at once when this is called on the UI thread. Android's
            // SendBroadcast returns first and delivers the broadcast later.
            OnUi(() =>
            {
                var receivers = new List<BroadcastReceiver>();
                if (intent.Component != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.Component))
                    receivers.Add((BroadcastReceiver)Activator.CreateInstance(intent.Component));
                else if (intent.Action != null)
                {
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                    {
                        Type[] types;
                        try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in types.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null))
                            if (t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                                receivers.Add((BroadcastReceiver)Activator.CreateInstance(t));
                    }
                    lock (registered) receivers.AddRange(registered.Where(r => r.Value.HasAction(intent.Action)).Select(r => r.Key));
                }
                foreach (var r in receivers) r.OnReceive(context, intent);
            });
        }

        public static void Register(BroadcastReceiver receiver, IntentFilter filter) { lock (registered) registered.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter)); }
        public static void Unregister(BroadcastReceiver receiver) { lock (registered) registered.RemoveAll(r => r.Key == receiver); }

        public static void Clear()
        {
            lock (stack) stack.Clear();
            lock (OutsideIntents) OutsideIntents.Clear();
            lock (awaitingResult) awaitingResult.Clear();
            lock (registered) registered.Clear();
        }
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [Android.Runtime.GeneratedEnum] StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
        /// <summary>
        /// In this stub OnDestroy runs on every call, whatever startId is. Android stops the
        /// service only when startId matches its latest start, and calls OnDestroy once.
        /// </summary>
        public void StopSelf(int startId) { OnDestroy(); }
        /// <summary>
        /// This does nothing in this stub. Android posts the notification as ongoing and keeps the
        /// service running in the foreground.
        /// </summary>
        public void StartForeground(int id, Notification notification) { }
    }

    // OnHandleIntent runs on a worker thread, one intent after another.
    public abstract class IntentService : Service
    {
        protected IntentService() { }
        protected abstract void OnHandleIntent(Intent intent);
        public override IBinder OnBind(Intent intent) { return null; }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ActivityThread.BackgroundStarted();
            System.Threading.Tasks.Task.Run(() =>
            {
                try { OnHandleIntent(intent); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                finally { ActivityThread.BackgroundEnded(); Looper.MainLooper.Post(OnDestroy); }
            });
            return StartCommandResult.NotSticky;
        }
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2 }

    [Flags]
    public enum StartCommandFlags { }

    public class Fragment : Java.Lang.Object
    {
        public class SavedState : Java.Lang.Object { }

        internal Activity activity;
        internal FragmentManager manager;
        View view;
        FragmentManager child;

        public Fragment() { }

        public Activity Activity => activity;
        public Context Context => activity;
        public View View => view;
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager => manager;
        public FragmentManager ChildFragmentManager => child ?? (child = new FragmentManager(activity, this));
        public int Id { get; internal set; }
        public string Tag { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public Android.Content.Res.Resources Resources => activity.Resources;

        public virtual void OnAttach(Context context) { }
        public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnHiddenChanged(bool hidden) { }

        public void StartActivity(Intent intent) { activity.StartActivity(intent); }
        /// <summary>
        /// In this stub every permission is reported granted on the next UI turn, with no prompt.
        /// Android asks the user first and can report denials.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) { Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray())); }

        // Attach, create its view (into the container when given), start and resume.
        internal View Attach(Activity host, FragmentManager fm, ViewGroup container)
        {
            activity = host;
            manager = fm;
            // In this stub both overloads are called. On Android the system calls only
            // OnAttach(Context), whose base version calls OnAttach(Activity), so an override that
            // skips the base call never reaches the second.
            OnAttach((Context)host);
            OnAttach(host);
            // In this stub OnCreate receives the fragment's arguments. Android passes the saved
            // instance state there, null on a first creation, and leaves the arguments to the
            // Arguments property.
            OnCreate(Arguments);
            CreatingView();
            view = OnCreateView(LayoutInflater.From(host), container, null);
            if (view != null) OnViewCreated(view, null);
            OnActivityCreated(null);
            ViewReady(view);
            OnStart();
            OnResume();
            return view;
        }

        // Steps of a dialog fragment: its dialog is made before its view, takes the view, and goes with it.
        internal virtual void CreatingView() { }
        internal virtual void ViewReady(View view) { }
        internal virtual void ViewDestroyed() { }

        // Its child fragments go with it.
        internal void Detach()
        {
            if (child != null) foreach (var f in child.fragments.ToList()) { child.fragments.Remove(f); f.Detach(); }
            OnPause();
            OnStop();
            OnDestroyView();
            ViewDestroyed();
            if (view?.Parent is ViewGroup parent) parent.RemoveView(view);
            view = null;
            OnDestroy();
            OnDetach();
            activity = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity host;
        readonly Fragment parent;
        internal readonly List<Fragment> fragments = new List<Fragment>();
        readonly Stack<List<Action>> backStack = new Stack<List<Action>>();

        static FragmentManager()
        {
            LayoutXml.FragmentHosts.Add((context, type, id, parent) =>
            {
                if (!typeof(Fragment).IsAssignableFrom(type) || !(context is Activity activity)) return null;
                var fragment = (Fragment)Activator.CreateInstance(type);
                fragment.Id = id;
                activity.FragmentManager.fragments.Add(fragment);
                var view = fragment.Attach(activity, activity.FragmentManager, parent) ?? new FrameLayout(activity);
                return view;
            });
        }

        public FragmentManager(Activity host) { this.host = host; }

        // A fragment's child manager: containers are looked for in that fragment's view first.
        internal FragmentManager(Activity host, Fragment parent) { this.host = host; this.parent = parent; }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
        public Fragment FindFragmentById(int id) { return fragments.LastOrDefault(f => f.Id == id); }
        /// <summary>
        /// In this stub this returns an empty state that restores nothing. Android captures the
        /// fragment's saved state here.
        /// </summary>
        public Fragment.SavedState SaveFragmentInstanceState(Fragment fragment) { return new Fragment.SavedState(); }

        internal void Commit(List<Func<Action>> ops, bool addToBackStack)
        {
            var undos = ops.Select(op => op()).ToList();
            if (addToBackStack) backStack.Push(undos);
        }

        internal ViewGroup Container(int id) { return (parent?.View?.FindViewById(id) ?? host.FindViewById(id)) as ViewGroup; }

        internal Func<Action> AddOp(int containerId, Fragment fragment, string tag)
        {
            return () =>
            {
                fragment.Id = containerId;
                fragment.Tag = tag;
                fragments.Add(fragment);
                var container = containerId == 0 ? null : Container(containerId);
                var view = fragment.Attach(host, this, container);
                if (view != null && container != null && view.Parent == null) container.AddView(view);
                return () => { fragments.Remove(fragment); fragment.Detach(); };
            };
        }

        internal Func<Action> RemoveOp(Fragment fragment)
        {
            return () =>
            {
                if (!fragments.Remove(fragment)) return () => { };
                fragment.IsRemoving = true;
                fragment.Detach();
                return () => { };
            };
        }

        internal Func<Action> ReplaceOp(int containerId, Fragment fragment, string tag)
        {
            return () =>
            {
                var old = fragments.Where(f => f.Id == containerId).ToList();
                foreach (var f in old) { fragments.Remove(f); f.Detach(); }
                var undo = AddOp(containerId, fragment, tag)();
                return () =>
                {
                    undo();
                    foreach (var f in old) AddOp(containerId, f, f.Tag)();
                };
            };
        }

        internal Func<Action> ShowOp(Fragment fragment, bool show)
        {
            return () =>
            {
                if (fragment.View != null) fragment.View.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
                fragment.OnHiddenChanged(!show);
                return () => { if (fragment.View != null) fragment.View.Visibility = show ? ViewStates.Gone : ViewStates.Visible; };
            };
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Func<Action>> ops = new List<Func<Action>>();
        bool addToBackStack;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        internal FragmentManager Manager => manager;

        public FragmentTransaction Add(Fragment fragment, string tag) { ops.Add(manager.AddOp(0, fragment, tag)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { ops.Add(manager.ReplaceOp(containerViewId, fragment, null)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add(manager.RemoveOp(fragment)); return this; }
        public FragmentTransaction Show(Fragment fragment) { ops.Add(manager.ShowOp(fragment, true)); return this; }
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; return this; }
        /// <summary>
        /// The transition is ignored in this stub. Android animates the fragment change with it.
        /// </summary>
        public FragmentTransaction SetTransition(FragmentTransit transit) { return this; }

        // Committed transactions run on the next turn of the UI thread, as on a phone.
        public int Commit() { var todo = ops.ToList(); var back = addToBackStack; Looper.MainLooper.Post(() => manager.Commit(todo, back)); return 0; }
    }

    public enum FragmentTransit { None = 0 }

    public interface IDialogInterface
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        // Dialogs on the screen until dismissed.
        public static readonly List<Dialog> Shown = new List<Dialog>();

        readonly Context context;
        ViewGroup content;

        public Dialog(Context context) { this.context = context; }

        public Context Context => context;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public Window Window => new Window(context) { DecorView = content };
        public View ContentView => content;

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public void SetContentView(int layoutResID)
        {
            content = new FrameLayout(context);
            LayoutInflater.From(context).Inflate(layoutResID, content, true);
        }

        public void SetContentView(View view) { content = new FrameLayout(context); content.AddView(view); }
        public void SetCancelable(bool value) { Cancelable = value; }
        public void SetCanceledOnTouchOutside(bool value) { }
        public string Title { get; protected set; }
        public View FindViewById(int id) { return content?.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        bool created;

        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            IsShowing = true;
            lock (Shown) if (!Shown.Contains(this)) Shown.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Shown) Shown.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    // The buttons of an alert: the Device presses one by its text.
    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetCancelable(bool value) { dialog.SetCancelable(value); return this; }
            public Builder SetView(View view) { dialog.SetContentView(view); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-1, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-2, text, handler); return this; }
            public AlertDialog Create() { return dialog; }
        }

        readonly List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>> buttons = new List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>>();

        public AlertDialog(Context context) : base(context) { }

        public string Message { get; private set; }
        public string[] Items { get; private set; }
        public IEnumerable<string> ButtonTexts => buttons.Select(b => b.Value.Key);

        public void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler) { buttons.RemoveAll(b => b.Key == which); buttons.Add(new KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>(which, new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler))); }

        // Pressing a button runs its handler, then the dialog goes.
        public bool Press(string text)
        {
            var button = buttons.FirstOrDefault(b => string.Equals(b.Value.Key, text, StringComparison.OrdinalIgnoreCase));
            if (button.Value.Key == null)
            {
                int item = Items == null ? -1 : Array.FindIndex(Items, i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                if (item < 0) return false;
                Dismiss();
                return true;
            }
            button.Value.Value?.Invoke(this, new DialogClickEventArgs(button.Key));
            Dismiss();
            return true;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }

        readonly IOnDateSetListener listener;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context) { this.listener = listener; DatePicker = new DatePicker(context); DatePicker.UpdateDate(year, monthOfYear, dayOfMonth); AddOk(); }

        public DatePicker DatePicker { get; }

        void AddOk()
        {
            SetButton(-1, "OK", (s, e) =>
            {
                listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
            });
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public interface IOnTimeSetListener { void OnTimeSet(TimePicker view, int hourOfDay, int minute); }

        readonly IOnTimeSetListener listener;
        readonly TimePicker picker;

        public TimePicker TimePicker => picker;

        /// <summary>
        /// In this stub is24HourView is ignored. Android uses it to choose between a 24-hour and an
        /// AM/PM picker.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context) { this.listener = listener; picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute }; AddOk(); }

        void AddOk()
        {
            SetButton(-1, "OK", (s, e) =>
            {
                listener?.OnTimeSet(picker, picker.Hour, picker.Minute);
            });
        }
    }

    // Its dialog is made before its view (OnCreateView and OnStart use it), shows the view once the fragment starts, and is dismissed
    // when the fragment is removed; dismissing the dialog removes the fragment.
    public class DialogFragment : Fragment, IDialogInterface
    {
        bool cancelable = true, viewDestroyed;

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get { return cancelable; } set { cancelable = value; Dialog?.SetCancelable(value); } }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(activity); }

        public int Show(FragmentTransaction transaction, string tag) { return transaction.Add(this, tag).Commit(); }

        public virtual void Show(FragmentManager manager, string tag) { manager.BeginTransaction().Add(this, tag).Commit(); }

        internal override void CreatingView()
        {
            viewDestroyed = false;
            Dialog = OnCreateDialog(null);
        }

        internal override void ViewReady(View view)
        {
            if (view != null) Dialog.SetContentView(view);
            Dialog.SetCancelable(cancelable);
            Dialog.DismissEvent += (s, e) => OnDismiss((Dialog)s);
        }

        public override void OnStart() { base.OnStart(); Dialog?.Show(); }

        internal override void ViewDestroyed()
        {
            viewDestroyed = true;
            Dialog?.Dismiss();
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!viewDestroyed && manager != null) manager.BeginTransaction().Remove(this).Commit();
        }

        public virtual void Dismiss() { Dialog?.Dismiss(); }
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728 }

    // Runs its intent when fired: starts the activity or service, or sends the broadcast.
    public class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Service, Broadcast }

        readonly Context context;
        readonly Intent intent;
        readonly Kind kind;

        PendingIntent(Context context, Intent intent, Kind kind) { this.context = context; this.intent = intent; this.kind = kind; }

        /// <summary>
        /// In this stub the request code and flags are ignored. Android uses the request code to
        /// tell apart pending intents that are otherwise equal, and UpdateCurrent to replace the
        /// extras of an existing one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent(context, intent, Kind.Activity); }
        public static PendingIntent GetActivities(Context context, int requestCode, Intent[] intents, PendingIntentFlags flags) { return new PendingIntent(context, intents.Last(), Kind.Activity) { before = intents.Take(intents.Length - 1).ToArray() }; }
        Intent[] before = new Intent[0];
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent(context, intent, Kind.Service); }
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent(context, intent, Kind.Broadcast); }

        public void Send()
        {
            switch (kind)
            {
                // In this stub every intent of a stack is started in turn, so every activity in it
                // is created. Android's GetActivities creates only the last one, and the others
                // are created when the user navigates back to them.
                case Kind.Activity: foreach (var i in before) ActivityThread.StartActivity(context, i, -1); ActivityThread.StartActivity(context, intent, -1); break;
                case Kind.Service: ActivityThread.StartService(intent); break;
                default: ActivityThread.SendBroadcast(context, intent); break;
            }
        }
    }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2 }

    [Flags]
    public enum NotificationFlags { AutoCancel = 16 }

    public enum NotificationImportance { Low = 2, Max = 5 }

    public enum NotificationPriority { Low = -1 }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public string ChannelId { get; set; }

        public class BigTextStyle : Java.Lang.Object
        {
            public BigTextStyle BigText(string text) { Text = text; return this; }
            public string Text { get; private set; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { n.ChannelId = channelId; }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            /// <summary>
            /// In this stub the icon, style, time and priority are ignored, and the big text never
            /// reaches the notification. Android shows each of them.
            /// </summary>
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetStyle(BigTextStyle style) { return this; }
            public Builder SetWhen(long when) { return this; }
            public Builder SetPriority(int priority) { return this; }
            public Notification Build() { return n; }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
        public int LightColor { get; set; }
        public void EnableLights(bool value) { }
        public void EnableVibration(bool value) { }
    }

    // The status bar's notifications, listed until cancelled; the Device taps one (its content intent runs).
    public class NotificationManager : Java.Lang.Object
    {
        public static readonly NotificationManager Instance = new NotificationManager();
        public static readonly SortedDictionary<int, Notification> Posted = new SortedDictionary<int, Notification>();

        public static NotificationManager FromContext(Context context) { return Instance; }

        public void Notify(int id, Notification notification) { lock (Posted) Posted[id] = notification; }
        public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
        public void CreateNotificationChannel(NotificationChannel channel) { }
    }

    public enum AlarmType { RtcWakeup = 0, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    // Fires the pending intent at its time (wall clock in ms since 1970).
    public class AlarmManager : Java.Lang.Object
    {
        public static readonly AlarmManager Instance = new AlarmManager();
        public static readonly List<KeyValuePair<long, PendingIntent>> Scheduled = new List<KeyValuePair<long, PendingIntent>>();

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // In this stub a second Set with the same pending intent adds another alarm, and both
            // fire. Android first cancels any alarm already set for an equal pending intent, so
            // only the latest one fires.
            lock (Scheduled) Scheduled.Add(new KeyValuePair<long, PendingIntent>(triggerAtMillis, operation));
            long delay = Math.Max(0, triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            if (type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup) delay = Math.Max(0, triggerAtMillis - SystemClock.ElapsedRealtime());
            Looper.MainLooper.PostDelayed(() =>
            {
                lock (Scheduled) if (!Scheduled.Remove(Scheduled.FirstOrDefault(s => s.Value == operation))) return;
                operation.Send();
            }, Math.Min(delay, int.MaxValue));
        }

        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) { Set(type, triggerAtMillis, operation); }
    }
}
