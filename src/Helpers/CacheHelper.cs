/*
 * Stores and reads objects in Memcached, creating and disposing a new client on every call.
 */
using Enyim.Caching;
using Enyim.Caching.Memcached;
using System;

namespace M.Common.Helpers
{
    public class CacheHelper
    {
        /// <summary>
        /// Entries expire at an absolute time, now plus timeOut seconds (10 by default), and Set
        /// overwrites any value already under the key.
        /// </summary>
        private static void SetDataToMemcache(string key, object data, int timeOut = 10)
        {
            using (MemcachedClient mc = new MemcachedClient())
            {
                mc.Store(StoreMode.Set, key, data, DateTime.Now.AddSeconds(timeOut));
            }
        }

        private static Object GetDataFromMemcache(string key)
        {
            using (MemcachedClient mc = new MemcachedClient())
            {
                return mc.Get<Object>(key);
            }
        }
    }
}
