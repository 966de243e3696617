using System;
using System.Threading.Tasks;
using Akavache;
using BrateFen.Models;
using System.Reactive.Linq;
using System.Collections.Generic;



#if __IOS__
using UIKit;
#endif


namespace BrateFen.Utils
{
    public class CacheManager
    {
        CacheManager()
        {
            Akavache.BlobCache.ApplicationName = "MiAirports";
        }

        static CacheManager instance;
        public static CacheManager SharedInstance
        {

            get
            {
                if (instance == null)
                {
                    instance = new CacheManager();
                }

                return instance;
            }
        }


        private const string PERSISTENT_PREFIX = "P_";


        private const bool USE_AKAVACHE = true;


		public async Task<T> Get<T>(String key, T defaultValue = default(T))
		{

            T value = defaultValue;

            try
            {
				DateTime start = DateTime.Now;
				value = await Akavache.BlobCache.LocalMachine.GetObject<T>(key);
				DateTime end = DateTime.Now;
                double elapsed = (end - start).TotalMilliseconds;
            }
            catch (System.Collections.Generic.KeyNotFoundException k)
            {
                Console.WriteLine("No object found for key: " + key + "\n{0}", k.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while retrieving obj for key: " + key + "\n{0}", e.Message);
            }

            return value;
        }


        public async Task<T> GetPersistent<T>(String key, T defaultValue = default(T))
        {

            T value = defaultValue;

            try
            {
                key = PERSISTENT_PREFIX + key;

				value = await Akavache.BlobCache.LocalMachine.GetObject<T>(key);
            }
            catch (System.Collections.Generic.KeyNotFoundException k)
            {
                Console.WriteLine("No persistent object found for key: " + key + "\n{0}", k.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while retrieving obj for key: " + key + "\n{0}", e.Message);
            }

            return value;
        }


		public async Task Save<T>(String Key, T Obj)
		{
			await this.Save<T>(Key, Obj, DateTime.MinValue);
		}


        public async Task Save<T>(String Key, T Obj, DateTime date)
        {
            try
            {
                if (date.CompareTo(DateTime.MinValue) != 0)
                {
                    var absolute = new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Local));

                    await Akavache.BlobCache.LocalMachine.InsertObject(Key, Obj, absolute);
                }
                else
                {
                    await Akavache.BlobCache.LocalMachine.InsertObject(Key, Obj);
                }

				if (date.CompareTo(DateTime.MinValue) != 0)
				{
					await Akavache.BlobCache.LocalMachine.InsertObject(PERSISTENT_PREFIX + Key, Obj);
				}
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while saving obj for key: " + Key + "\n{0}", e.Message);
            }

        }


        public async Task Delete<T>(String Key)
        {
            try
            {
                await Akavache.BlobCache.LocalMachine.InvalidateObject<T>(Key);

                await Akavache.BlobCache.LocalMachine.InvalidateObject<T>(PERSISTENT_PREFIX + Key);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while invalidating obj for key: " + Key + "\n{0}", e.Message);
            }

        }
    }
}
