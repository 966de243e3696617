// Stand-in for Akavache: a key-value cache with absolute expiry, kept in a JSON file in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<T> GetObject<T>(string key);
        IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null);
        IObservable<Unit> InvalidateObject<T>(string key);
    }

    public static class BlobCache
    {
        static IBlobCache localMachine;

        public static string ApplicationName { get; set; }

        public static IBlobCache LocalMachine
        {
            get { return localMachine ?? (localMachine = new Sqlite3.SQLitePersistentBlobCache("blobs.json")); }
        }

        static BlobCache()
        {
            Stubs.DeviceStorage.Reset += () => localMachine = null;
        }
    }
}

namespace Akavache.Sqlite3
{
    /// <summary>
    /// This stub keeps all entries in one JSON file in the device folder, rewritten whole on each
    /// insert or removal and written before the method returns, where Akavache's class stores them
    /// in an SQLite database.
    /// </summary>
    public class SQLitePersistentBlobCache : IBlobCache
    {
        class Entry
        {
            public JToken Value;
            public DateTimeOffset? Expiration;
        }

        readonly string path;
        readonly object gate = new object();
        Dictionary<string, Entry> entries;

        public SQLitePersistentBlobCache(string fileName)
        {
            path = Path.Combine(Stubs.DeviceStorage.Folder, fileName);
            entries = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>()
                : new Dictionary<string, Entry>();
        }

        public IObservable<T> GetObject<T>(string key)
        {
            lock (gate)
            {
                Entry entry;
                if (!entries.TryGetValue(key, out entry) || (entry.Expiration.HasValue && entry.Expiration.Value <= DateTimeOffset.Now))
                    return Observable.Throw<T>(new KeyNotFoundException("The given key '" + key + "' was not present in the cache."));
                return Observable.Return(entry.Value.ToObject<T>());
            }
        }

        public IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            lock (gate)
            {
                entries[key] = new Entry { Value = value == null ? JValue.CreateNull() : JToken.FromObject(value), Expiration = absoluteExpiration };
                Flush();
            }
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> InvalidateObject<T>(string key)
        {
            lock (gate)
            {
                if (entries.Remove(key)) Flush();
            }
            return Observable.Return(Unit.Default);
        }

        void Flush()
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(entries));
        }
    }
}
