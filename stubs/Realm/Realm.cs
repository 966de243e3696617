// Stand-in for Realm: an object store of the app's RealmObject classes, kept in a JSON file in the device's data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Realms
{
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute { }

    public abstract class RealmObject { }

    public class RealmConfiguration
    {
        public ulong SchemaVersion { get; set; }
    }

    public class Transaction : IDisposable
    {
        readonly Realm realm;
        bool done;

        internal Transaction(Realm realm) { this.realm = realm; }

        public void Commit()
        {
            done = true;
            realm.Save();
        }

        public void Dispose()
        {
            if (!done) realm.Reload();
        }
    }

    public class Realm : IDisposable
    {
        static readonly object gate = new object();
        static Realm shared;
        readonly string path;
        Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

        static Realm()
        {
            Stubs.DeviceStorage.Reset += () => shared = null;
        }

        Realm(string path)
        {
            this.path = path;
            Reload();
        }

        public static Realm GetInstance(RealmConfiguration config)
        {
            lock (gate)
            {
                // The configuration is ignored: every call shares one instance on a fixed file,
                // while Realm opens the file the configuration names.
                return shared ?? (shared = new Realm(Path.Combine(Stubs.DeviceStorage.Folder, "default.realm.json")));
            }
        }

        List<T> Table<T>()
        {
            IList table;
            if (!tables.TryGetValue(typeof(T), out table))
                tables[typeof(T)] = table = new List<T>();
            return (List<T>)table;
        }

        public IQueryable<T> All<T>() where T : RealmObject
        {
            // This is a copy taken now. Realm's results are live and show later writes.
            lock (gate) return Table<T>().ToList().AsQueryable();
        }

        /// <summary>
        /// No transaction is needed here. Realm throws when an object is added outside a write
        /// transaction.
        /// </summary>
        public void Add<T>(T obj, bool update = false) where T : RealmObject
        {
            lock (gate)
            {
                var table = Table<T>();
                var key = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
                if (key != null)
                {
                    var id = key.GetValue(obj);
                    var old = table.FindIndex(o => Equals(key.GetValue(o), id));
                    if (old >= 0)
                    {
                        // Realm throws RealmDuplicatePrimaryKeyValueException here instead.
                        if (!update) throw new InvalidOperationException("An object with the key " + id + " already exists.");
                        table.RemoveAt(old);
                    }
                }
                table.Add(obj);
            }
        }

        public void Remove(RealmObject obj)
        {
            lock (gate)
            {
                IList table;
                if (tables.TryGetValue(obj.GetType(), out table)) table.Remove(obj);
            }
        }

        public void RemoveRange<T>(IQueryable<T> range) where T : RealmObject
        {
            foreach (var obj in range.ToList()) Remove(obj);
        }

        public void Write(Action action)
        {
            using (var transaction = BeginWrite())
            {
                action();
                transaction.Commit();
            }
        }

        public Transaction BeginWrite()
        {
            return new Transaction(this);
        }

        internal void Save()
        {
            lock (gate)
            {
                var json = new JObject();
                foreach (var table in tables)
                    json[table.Key.AssemblyQualifiedName] = JArray.FromObject(table.Value);
                File.WriteAllText(path, json.ToString());
            }
        }

        internal void Reload()
        {
            lock (gate)
            {
                tables = new Dictionary<Type, IList>();
                if (!File.Exists(path)) return;
                foreach (var table in JObject.Parse(File.ReadAllText(path)).Properties())
                {
                    var type = Type.GetType(table.Name);
                    if (type == null) continue;
                    tables[type] = (IList)table.Value.ToObject(typeof(List<>).MakeGenericType(type));
                }
            }
        }

        /// <summary>
        /// This does nothing, whereas disposing a Realm closes it.
        /// </summary>
        public void Dispose() { }
    }
}
