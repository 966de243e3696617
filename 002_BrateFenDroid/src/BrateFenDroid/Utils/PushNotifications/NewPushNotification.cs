/*
 * Defines a push notification record stored in a Realm database, keyed by a unique integer Id,
 * with its text, category, action, save time, optional expiration and read flag.
 */
using System;
using Realms;

namespace BrateFen.Utils.PushNotifications
{
    public class NewPushNotification : RealmObject
    {
            [Preserve, PrimaryKey]
            public int Id { get; set; }

            [Preserve]
            public string Title { get; set; }

            [Preserve]
            public string Body { get; set; }

            [Preserve]
            public string Category { get; set; }

            [Preserve]
            public string Action { get; set; }

            [Preserve]
            public DateTimeOffset SaveTimestamp { get; set; }

            /// <summary>
            /// Nullable, so a record may have no expiration.
            /// </summary>
            [Preserve]
            public DateTimeOffset? Expiration { get; set; }
        
            [Preserve]
            public bool IsRead { get; set; }

            [Preserve]
            public NewPushNotification()
            {
                // New notifications start unread.
                IsRead = false;
            }
        }
}
