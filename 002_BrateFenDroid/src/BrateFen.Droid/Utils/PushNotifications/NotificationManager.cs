using System;
using System.Collections.Generic;
using System.Linq;
using BrateFen.Models;
using Newtonsoft.Json;
using Realms;

namespace BrateFen.Utils.PushNotifications
{
    public static class NotificationManager
    {
        public const string FLIGHT_CATEGORY = "flight";
        public const string TRACKING_STATUS_CATEGORY = "trackingStatus";
        public const string ESHOP_CATEGORY = "eshop";
        public const string PARKING_CATEGORY = "parking";
        public const string CHAT_CATEGORY = "chat";
        public const string PRM_CATEGORY = "PRM";
        public const string ALERT_CATEGORY = "alert";
        public const string PROMO_CATEGORY = "promo";
        public const string GENERIC_CATEGORY = "generic";
        public const string CHAT_ACTION = "sea://chat";
        public const string FLIGHT_ACTION = "sea://flight?flightid={0}";
        public const string ESHOP_ACTION = "sea://profile/my-purchases";

        private const string COUNT_PUSH = "COUNT_PUSH";
        private const string ID_PUSH = "ID_PUSH";

        private static Realm GetRealmInstance()
        {
            RealmConfiguration realmConfig = new RealmConfiguration
            {
                SchemaVersion = 8L
            };
            Realm realmInstance = Realm.GetInstance(realmConfig);
            return realmInstance;
        }

        private static int GenerateId()
        {
            var lastId = NewPreferences.GetPreference<int>(ID_PUSH, -1);
            var nextId = lastId + 1;
            NewPreferences.SetPreference<int>(ID_PUSH, nextId);
            return nextId;
        }

        public static bool SavePush(NewPushNotification p)
        {
            var result = false;
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                p.Id = GenerateId();
                Console.WriteLine("Push with new id {0}", p.Id);
                if (p.Expiration == null)
                {
                    p.Expiration = DateTimeOffset.Now.AddMinutes(360);
                }
                p.SaveTimestamp = DateTimeOffset.Now;
                realm.Write(() => realm.Add(p, true));
                result = true;
                IncrementPushCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("[PushNotificationManager - Exception] - SavePush Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }

            return result;
        }

        public static bool SetNotificationRead(NewPushNotification n)
        {
            bool isReadResult = false;
            try
            {
                Realm realm = null;
                realm = GetRealmInstance();
                var result = realm.All<NewPushNotification>().Where(np => np.Id == n.Id);
                var notificationToUpdate = result.First();
                realm.Write(() => notificationToUpdate.IsRead = true);
                isReadResult = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("[NotificationManager - Exception] - Update Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }
            return isReadResult;
        }

        public static List<NewPushNotification> GetActiveNotifications()
        {
            var notifications = new List<NewPushNotification>();
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    var result = realm.All<NewPushNotification>();
                    foreach (var n in result)
                    {
                        Console.WriteLine("Push with id {0} has expiration bigger than now: {1}", n.Id, n.Expiration > DateTimeOffset.Now);
                        System.Diagnostics.Debug.WriteLine("[PushNotificationManager] Push with id {0} has expiration bigger than now: {1}", n.Id, n.Expiration);
                    }
                    notifications = result.Where(p => p.Expiration > DateTimeOffset.Now).OrderBy(p => p.IsRead).ThenByDescending(p => p.Id).ToList();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("[PushNotificationManager - Exception] - GetActiveNotifications Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }

            return notifications;
        }

        private static void IncrementPushCount()
        {
            NewPreferences.SetPreference<int>(COUNT_PUSH, GetActiveNotificationsCount());
        }

        public static int GetActiveNotificationsCount()
        {
            var notifications = new List<NewPushNotification>();
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    var result = realm.All<NewPushNotification>();
                    foreach (var n in result)
                    {
                        Console.BackgroundColor = ConsoleColor.Green;
                        System.Diagnostics.Debug.WriteLine("[PushNotificationManager] Push with id {0} has expiration bigger than now: {1}", n.Id, n.Expiration);
                    }
                    notifications = result.Where(p => p.Expiration > DateTimeOffset.Now).Where(p => !p.IsRead).ToList();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("[PushNotificationManager - Exception] - GetActiveNotifications Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }

            return notifications.Count;
        }

        public static void ResetActiveNotificationsCount()
        {
            NewPreferences.SetPreference<int>(COUNT_PUSH, 0);
        }

        public static void DecrementActiveNotificationsCount(int v)
        {
            var prevCount = GetActiveNotificationsCount();
            var count = prevCount - v;
            if (count < 0)
                count = 0;
            NewPreferences.SetPreference<int>(COUNT_PUSH, count);
        }

        public static void DeleteNotification(NewPushNotification obj)
        {
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    using (var trans = realm.BeginWrite())
                    {
                        realm.Remove(obj);
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("[PushNotificationManager - Exception] - DeleteNotification Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        public static void UpdateActiveNotificationsCount()
        {
            var count = 0;
            Realm realm = null;
            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    var result = GetActiveNotifications();
                    foreach (var n in result)
                    {
                        if (!n.IsRead)
                        {
                            count++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("[NotificationManager - Exception] - UpdateActiveCount Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }
            NewPreferences.SetPreference<int>(COUNT_PUSH, count);
        }


        public static void DeleteNotificationById(int id)
        {
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    var result = realm.All<NewPushNotification>().Where(n => n.Id == id);
                    var notification = result.First();
                    using (var trans = realm.BeginWrite())
                    {
                        realm.Remove(notification);
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("[PushNotificationManager - Exception] - DeleteNotificationById Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        public static void CleanExpiredNotifications()
        {
            Realm realm = null;

            try
            {
                realm = GetRealmInstance();
                if (realm != null)
                {
                    var result = realm.All<NewPushNotification>();
                    var wrongObjs = result.Where(n => n.Expiration < DateTimeOffset.Now);
                    var cWO = wrongObjs.ToList();
                    Console.WriteLine("Objs to delete: {0}", cWO.Count);
                    foreach (NewPushNotification np in cWO)
                    {
                        Console.WriteLine("ID: {0} - Exp: {1}", np.Id, np.Expiration);
                    }
                    using (var trans = realm.BeginWrite())
                    {
                        realm.RemoveRange(wrongObjs);
                        trans.Commit();
                    }

                    DecrementActiveNotificationsCount(wrongObjs.Count());
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("[PushNotificationManager - Exception] - CleanExpiredNotifications Error: {0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        public static void OpenAction(Action a)
        {
            a.Invoke();
        }
    }
}
