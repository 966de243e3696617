// Stand-in for the Android Support Library v4 (Android.Support.V4.App): FragmentActivity and support fragments (kept by the framework's fragment manager), NotificationCompat, NotificationManagerCompat, JobIntentService.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Support.V4.App
{
    // A support fragment is run by the framework's fragment machinery: it is a framework fragment seen through the support API.
    public class Fragment : Android.App.Fragment
    {
        public Fragment() { }

        public new FragmentActivity Activity
        {
            get { return base.Activity as FragmentActivity; }
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentManager SupportFragmentManager
        {
            // Each read wraps the framework manager in a new object, unlike the support library,
            // which returns the same support manager for an activity.
            get { return Android.Support.V4.App.FragmentManager.Of(FragmentManager); }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Android.App.FragmentManager manager;

        FragmentManager(Android.App.FragmentManager manager)
        {
            this.manager = manager;
        }

        internal static FragmentManager Of(Android.App.FragmentManager manager)
        {
            return manager == null ? null : new FragmentManager(manager);
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(manager.BeginTransaction());
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Android.App.FragmentTransaction transaction;

        internal FragmentTransaction(Android.App.FragmentTransaction transaction)
        {
            this.transaction = transaction;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            transaction.Replace(containerViewId, fragment);
            return this;
        }

        public int Commit()
        {
            return transaction.Commit();
        }
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object
        {
            internal abstract void ApplyTo(Notification.Builder builder);
        }

        public class BigTextStyle : Style
        {
            string bigText;

            public BigTextStyle() { }

            public BigTextStyle BigText(string cs)
            {
                bigText = cs;
                return this;
            }

            internal override void ApplyTo(Notification.Builder builder)
            {
                builder.SetStyle(new Notification.BigTextStyle().BigText(bigText));
            }
        }

        // Builds the framework's notification (the channel is the framework's business).
        public class Builder : Java.Lang.Object
        {
            readonly Notification.Builder builder;

            public Builder(Context context)
            {
                builder = new Notification.Builder(context);
            }

            public Builder(Context context, string channelId)
            {
                builder = new Notification.Builder(context, channelId);
            }

            public Builder SetSmallIcon(int icon)
            {
                builder.SetSmallIcon(icon);
                return this;
            }

            // The accent color does not show in the stand-in's notification list.
            public Builder SetColor(int argb)
            {
                return this;
            }

            public Builder SetWhen(long when)
            {
                builder.SetWhen(when);
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                builder.SetContentTitle(title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                builder.SetContentText(text);
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                builder.SetContentIntent(intent);
                return this;
            }

            public Builder SetPriority(int pri)
            {
                builder.SetPriority(pri);
                return this;
            }

            public Builder SetStyle(Style style)
            {
                if (style != null)
                    style.ApplyTo(builder);
                return this;
            }

            public Notification Build()
            {
                return builder.Build();
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly Context context;

        NotificationManagerCompat(Context context)
        {
            this.context = context;
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat(context);
        }

        public void Notify(int id, Notification notification)
        {
            ((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(id, notification);
        }
    }

    // Work enqueued for a service class runs on the service's own background thread, one item after the other; the service stops when its queue is empty.
    public abstract class JobIntentService : Service
    {
        readonly Queue<Intent> work = new Queue<Intent>();
        bool running;
        int lastStartId;

        protected static void EnqueueWork(Context context, Java.Lang.Class cls, int jobId, Intent work)
        {
            work.SetClass(context, cls.Type);
            context.StartService(work);
        }

        protected abstract void OnHandleWork(Intent intent);

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            lock (work)
            {
                lastStartId = startId;
                // A null intent is queued and handed to OnHandleWork as is, whereas the support
                // library substitutes an empty Intent.
                work.Enqueue(intent);
                if (!running)
                {
                    running = true;
                    new Thread(Drain) { IsBackground = true, Name = GetType().Name }.Start();
                }
            }
            // On its start-service path the support library returns RedeliverIntent here, so a
            // killed process gets pending work back; NotSticky drops it.
            return StartCommandResult.NotSticky;
        }

        void Drain()
        {
            while (true)
            {
                Intent next;
                lock (work)
                {
                    if (work.Count == 0)
                    {
                        running = false;
                        int startId = lastStartId;
                        // Stops only if no work came in since (the framework ignores an older start id).
                        new Handler(Looper.MainLooper).Post(() => StopSelf(startId));
                        return;
                    }
                    next = work.Dequeue();
                }
                try
                {
                    OnHandleWork(next);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }
    }
}
