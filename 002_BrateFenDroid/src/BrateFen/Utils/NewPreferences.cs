/*
 * Stores app preferences in a Realm database as key/value rows, with each value serialized to JSON
 * by Newtonsoft.Json. SetPreference writes or replaces a row by key, GetPreference reads one and
 * deserializes it back to the caller's type, PreferenceExists checks for a row, and
 * DeletePreference removes it. Each method opens its own Realm through GetRealmInstance, catches
 * every exception, logs it to the console and returns a fallback (false or the caller's default)
 * instead of throwing. Saving the "UserAirport" key also copies the value onto a shared header
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Akavache;
using Realms;
using Newtonsoft.Json;

namespace BrateFen.Utils
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class NewUserPreference : RealmObject
    {
        /// <summary>
        /// As the primary key, Key lets Add with update: true replace an existing row instead of
        /// adding a second one with the same key.
        /// </summary>
        [PrimaryKey]
        public string Key { get; set; }

        /// <summary>
        /// Holds the JSON text of the stored value, not the value itself.
        /// </summary>
        public string Value { get; set; }
    }

    public static class NewPreferences
    {
        #region INICIALIZACIÓN 
        /// <summary>
        /// When true, each operation logs its name and key to the console.
        /// </summary>
        private static bool DEBUG = false;

        public static Realm GetRealmInstance()
        {
            var config = new RealmConfiguration();
            // Realm checks this against the version stored in the database file, so a change to
            // the stored classes' properties needs a higher number here.
            config.SchemaVersion = (ulong)8;

            return Realm.GetInstance(config);
        }
        #endregion

        #region FUNCTIONS
        // ========================================================================= //
        // * ESCRIBIR PREFERENCIA O VALOR EN BASE DE DATOS (REALM)
        // * SERIALIZACIÓN DE DATOS
        // ========================================================================= //
        public static bool SetPreference<T>(String Key, T Value ) {
            if(DEBUG) {
                System.Console.WriteLine("NewPreferences SET {0}", Key);
            }

            bool success = false;

            Realm realm = null;

            try {
                realm = GetRealmInstance();

                // Serializing before the write means a serialization failure is caught and no row
                // is written; for example, an int 5 is stored as 5 and a string abc is stored as
                // "abc" with quotes.
                string strJson = Newtonsoft.Json.JsonConvert.SerializeObject(Value);

				if (Key.Equals ("UserAirport")) {
					// This takes Value.ToString(), not the JSON, so the header gets the unquoted
					// text; a null Value throws here, which is caught, and nothing is saved.
					BrateFen.Models.WSHeaderInfo.SharedInstance.Airport = Value.ToString ();
				}

                var pref = new NewUserPreference {
                    Key = Key,
                    Value = strJson
                };

                // With update: true this inserts a new row or overwrites the row that already has
                // this Key.
                realm.Write(() => realm.Add(pref, update: true));
                
                success = true;
            } catch(Exception e) {
                System.Console.WriteLine("[NewPreferences - Exception] - SetPreference Error: {0}\n{1}", e.Message, e.StackTrace);
            }

            return success;
        }
        // ========================================================================= //
        // * GET PREFERENCIA O VALOR DE BASE DE DATOS (REALM)
        // * DESERIALIZACIÓN DE DATOS
        // ========================================================================= //
        public static T GetPreference<T>(String Key, T Default = default(T)) {
            if(DEBUG) {
                System.Console.WriteLine("NewPreferences GET {0}", Key);
            }

            Realm realm = null;

            try {
                realm = GetRealmInstance();

                var querystart = DateTime.Now;

                // Because Key is the primary key, this matches at most one row.
                var result = realm
                        .All<NewUserPreference>()
                        .Where(p => p.Key == Key);

                var queryend = DateTime.Now;
                var queryElapsed = (queryend - querystart).TotalMilliseconds;

                if(result != null && result.Count() > 0) {
                    var pref = result.First();

                    // If the stored JSON cannot be read as T, the exception is caught and Default
                    // is returned, so a type mismatch looks like a missing key.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(pref.Value);
                }
			} catch (Exception e) {
                System.Console.WriteLine("[NewPreferences - Exception] - GetPreference Error: {0}\n{1}", e.Message, e.StackTrace);
            }

            // Reached both when the key is absent and when any step above failed.
            return Default;
        }
        // ========================================================================= //
        // * INDICA SI LA PREFERENCIA O VALOR EXISTE EN LA BASE DE DATOS (REALM)
        // ========================================================================= //
        public static bool PreferenceExists(string Key) {
            if(DEBUG) {
                System.Console.WriteLine("NewPreferences EXIST {0}", Key);
            }

            bool exists = false;

            Realm realm = null;

            try {
                realm = GetRealmInstance();

                var result = realm
                        .All<NewUserPreference>()
                        .Where(p => p.Key == Key);

                if (result != null && result.Count() > 0)
                {
                    // An error leaves exists false, so a failure reads the same as a missing key.
                    exists = true;
                }
            } catch(Exception e) {
                System.Console.WriteLine("[NewPreferences - Exception] - PreferenceExists Error: {0}\n{1}", e.Message, e.StackTrace);
            }

            return exists;
        }
        // ========================================================================= //
        // * ELIMINA PREFERENCIA O VALOR 
        // ========================================================================= //
        public static bool DeletePreference(string Key) {
            if(DEBUG) {
                System.Console.WriteLine("NewPreferences DELETE {0}", Key);
            }

            // Stays false when the key is not found, as well as on error.
            bool success = false;

            Realm realm = null;

            try {
                realm = GetRealmInstance();

                var result = realm
                        .All<NewUserPreference>()
                        .Where(p => p.Key == Key);

                if (result != null && result.Count() > 0)
                {
                    var pref = result.First();

                    // If Commit is not reached, disposing the transaction rolls it back and the
                    // row stays in place.
                    using (var transaction = realm.BeginWrite())
                    {
                        realm.Remove(pref);
                        transaction.Commit();
                    }

                    success = true;
                }
            } catch(Exception e) {
                System.Console.WriteLine("[NewPreferences - Exception] - DeletePreference Error: {0}\n{1}", e.Message, e.StackTrace);
            }

            return success;
        }
        #endregion
    }
}
