/*
 * Stores and reads cache entries through a memcached client on the local machine while the
 * _useMemCache flag is on, and through the ASP.NET HttpRuntime.Cache otherwise or after a
 * memcached write fails. The static constructor creates the client once. UseMemCache can switch
 * memcached on only after a live probe writes and deletes a test key. Get, Set, SetIfExists,
 * Exists and Remove each check the shared flag first, so a failed probe during a Set changes where
 * later calls go. Timed memcached writes feed LogLongOperations, which logs slow calls by
 * threshold.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using BeIT.MemCached;

namespace Norvedex.Common
{
    public static class CacheHelper
    {
        /// <summary>
        /// Starts true before any probe has run; afterwards it changes only through the UseMemCache
        /// setter.
        /// </summary>
        private static bool _useMemCache = true;
        /// <summary>
        /// Shared by every memcached call and assigned only in the static constructor.
        /// </summary>
        private static MemcachedClient memCacheClient = null;

        /// <summary>
        /// Setup runs only when no client named "Norvedex.Common.Caching" exists yet; if one does,
        /// memCacheClient stays null while _useMemCache starts true, so every memcached call would
        /// need that client.
        /// </summary>
        static CacheHelper()
        {
            if (!MemcachedClient.Exists("Norvedex.Common.Caching"))
            {
                MemcachedClient.Setup("Norvedex.Common.Caching", new[] { "127.0.0.1" });
                memCacheClient = MemcachedClient.GetInstance("Norvedex.Common.Caching");
                memCacheClient.SendReceiveTimeout =  5000;
                memCacheClient.MinPoolSize = 1;
                memCacheClient.MaxPoolSize = 10;
            }
        }

        public static bool UseMemCache
        {
            get{return _useMemCache;}
            set
            {
                // Assigning the current value does nothing, so no probe runs and nothing is
                // logged.
                if (_useMemCache != value)
                {
                    if(value)
                    {
                        // Enabling runs a write-and-delete probe first; if the probe fails, the
                        // flag stays false and the setter returns after logging.
                        _useMemCache = IsMemcacheIsAlive();
                        if (!_useMemCache)
                        {
                            Log.Debug("Tried to set cache to use memcached, but mem cache server live test failed."); 
                            return;
                        }
                        Log.Debug("Changing memcahed caching setting to TRUE");
                    }
                    else
                    {
                        // Disabling needs no probe.
                        _useMemCache = false;
                        Log.Debug("turned off memcached caching");
                    }

                }
                
            }
        }

        #region GET

        public static object Get(string pCacheKey)
        {
            return Get(pCacheKey, null);
        }

        /// <summary>
        /// Reads memcached first when the flag is on, then the web cache if memcached returned
        /// null; with the flag off only the web cache is read. A missing key gives pDefault.
        /// </summary>
        public static object Get(string pCacheKey, object pDefault)
        {
            object lRet = null;

            if (_useMemCache)
            {
                DateTime start = DateTime.Now;
                lRet = memCacheClient.Get(pCacheKey);

                // TimeSpan.Milliseconds is only the millisecond part of the span, so a 1,250 ms
                // lookup logs 250.
                Log.Debug(string.Format("memcached got key {0} in:{1}.  Got worked? {2}", pCacheKey, (DateTime.Now - start).Milliseconds,  lRet != null));
                if (lRet == null && HttpRuntime.Cache != null)
                {
                    lRet = HttpRuntime.Cache[pCacheKey];
                }
            }
            else
            {
                lRet = HttpRuntime.Cache[pCacheKey];
            }

            return lRet ?? pDefault;
        }

        #endregion

        #region SET

        /// <summary>
        /// Writes to memcached with Replace when Exists finds the key and with Set otherwise. It
        /// falls to the web cache only when the flag is off, or when both the write and the
        /// follow-up live probe fail.
        /// </summary>
        public static void Set(string pCacheKey, object pObject)
        {
            if (_useMemCache)
            {
                Log.Debug(string.Format("memcached start set {0}", pCacheKey));
				bool set;
				var timer = new  Stopwatch();
                timer.Start();
                if (Exists(pCacheKey))
                {
                    set = memCacheClient.Replace(pCacheKey, pObject);
                }
                else
                {
                    set = memCacheClient.Set(pCacheKey, pObject);
                }
                timer.Stop();
                Log.Debug(string.Format("memcached set {0} in {1} set worked:{2} ", pCacheKey,timer.ElapsedMilliseconds, set));

                LogLongOperations(pCacheKey, timer.ElapsedMilliseconds);

                // A failed write triggers ConfirmMemcacheIsAlive. If the probe succeeds, the
                // method returns with nothing written to either store. If it fails, memcached is
                // turned off and the value goes to the web cache below.
                if (set || ConfirmMemcacheIsAlive())return;
            }

            // Insert adds the key with no expiration; the indexer replaces an existing entry.
            if(HttpRuntime.Cache[pCacheKey] == null)
            {
                Log.Debug("Warning: CacheHelper was asked to assign new value of '" + pObject + "' to existing key '" + pCacheKey + "' but the current value appears to be NULL. The caller should have used the Add method instead of Set!");
                HttpRuntime.Cache.Insert(pCacheKey, pObject);
            }
            else
            {
                HttpRuntime.Cache[pCacheKey] = pObject;
            }
        }


        /// <summary>
        /// Probes the server and pushes the result through the UseMemCache setter. If the flag is
        /// true and the probe fails, the flag becomes false, the change is logged and developers
        /// are notified. If the flag is false and the probe succeeds, the setter probes a second
        /// time before re-enabling.
        /// </summary>
        private static bool ConfirmMemcacheIsAlive()
        {
            bool running = UseMemCache;
            UseMemCache = IsMemcacheIsAlive();
            if (running && !UseMemCache)
            {
                Log.Debug("Turned memcached logging off due to server test failed");
                Lib.NotifyDevelopers("Memcached logging turned off due to failed test set.");
            }

            return UseMemCache;
        }

        /// <summary>
        /// Writes the key "live" and deletes it only when the write succeeded, so a working server
        /// keeps no test entry.
        /// </summary>
        private static bool IsMemcacheIsAlive()
        {
            bool lRet = memCacheClient.Set("live", "live");
            if (lRet)
            {
                memCacheClient.Delete("live");
            }
            return lRet;
        }

        /// <summary>
        /// Checks only one store: memcached while the flag is on, the web cache otherwise. A value
        /// written to the web cache during fallback is therefore not seen while memcached stays
        /// enabled.
        /// </summary>
        public static bool Exists(string pCacheKey)
        {
            if (_useMemCache)
            {
                return (memCacheClient.Get(pCacheKey) != null);
            }
            else
            {
                return (HttpRuntime.Cache[pCacheKey] != null);
            }
        }

        /// <summary>
        /// Updates only a key that already exists, in whichever store the flag selects; a missing
        /// key stays absent. A failed Replace is only logged, with no fallback.
        /// </summary>
        public static void SetIfExists(string pCacheKey, object pObject)
        {
            if (_useMemCache)
            {
                if (Exists(pCacheKey))
                {
                    DateTime start = DateTime.Now;
                    bool set = memCacheClient.Replace(pCacheKey, pObject);
                    Log.Debug(string.Format("memcached replaced {0} in {1} set worked:{2} ", pCacheKey, (DateTime.Now - start).Milliseconds, set));
                }
            }
            else
            {
                if (HttpRuntime.Cache[pCacheKey] != null) HttpRuntime.Cache[pCacheKey] = pObject;
            }
        }

        /// <summary>
        /// Stores with an absolute expiry. A failed memcached write is logged and falls through to
        /// the web cache without probing the server or turning memcached off.
        /// </summary>
        public static void Set(string pCacheKey, object pObject, DateTime pExpiration)
        {
            if (_useMemCache)
            {
                var timer = new Stopwatch();
                bool set = false;
                timer.Start();
                if(Exists(pCacheKey))
                {
                    set = memCacheClient.Replace(pCacheKey, pObject, pExpiration);
                }
                else
                {
                    set = memCacheClient.Set(pCacheKey, pObject, pExpiration);
                }
                timer.Stop();
                Log.Debug(string.Format("memcached set {0} in {1} set worked:{2} ", pCacheKey, timer.ElapsedMilliseconds, set));
                LogLongOperations(pCacheKey, timer.ElapsedMilliseconds);
                if (set) return;
                else Log.Debug(string.Format("memcached set failed for {0}, failing over to http caching for key", pCacheKey));

            }
            Log.Debug(string.Format("not using memcached for key {0}.  setting was set to {1}", pCacheKey, UseMemCache));

            // While the flag is still on, this Exists asks memcached. If memcached reports the
            // key, the two-argument Set runs, which retries memcached and, on fallback, stores
            // without the expiration. Otherwise the value is inserted with the absolute expiry and
            // RemovedCallback.
            if (Exists(pCacheKey))
            {
                Set(pCacheKey, pObject);
            }
            else
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, pExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        /// <summary>
        /// The sliding window is passed to memcached as an expiry from the last write; only the
        /// web-cache path honours it as sliding.
        /// </summary>
        public static void Set(string pCacheKey, object pObject, TimeSpan pSlidingExpiration)
        {
            if (_useMemCache)
            {
                var timer = new Stopwatch();
                bool set = false;
                timer.Start();
                if (Exists(pCacheKey))
                {
                    set = memCacheClient.Replace(pCacheKey, pObject, pSlidingExpiration);
                }
                else
                {
                    set = memCacheClient.Set(pCacheKey, pObject, pSlidingExpiration);
                }
                timer.Stop();
                Log.Debug(string.Format("memcached set {0} in {1} set worked:{2} ", pCacheKey, timer.ElapsedMilliseconds, set));
                LogLongOperations(pCacheKey, timer.ElapsedMilliseconds);
                if (set) return;
                else Log.Debug(string.Format("memcached set failed for {0}, failing over to http caching for key", pCacheKey));
            }
            Log.Debug(string.Format("not using memcached for key {0}.  setting was set to {1}", pCacheKey, UseMemCache));

            if (Exists(pCacheKey))
            {
                Set(pCacheKey, pObject);
            }
            else
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, pSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        /// <summary>
        /// Same flow as the TimeSpan overload with the window given in whole minutes, so 20 becomes
        /// TimeSpan.FromMinutes(20). Unlike the other overloads, it writes no log line on fallback.
        /// </summary>
        public static void Set(string pCacheKey, object pObject, int pSlidingExpirationWindowInMinutes)
        {
            if (_useMemCache)
            {
                bool set = false;
                var timer = new Stopwatch();
                timer.Start();
                if (Exists(pCacheKey))
                {
                    set = memCacheClient.Replace(pCacheKey, pObject, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes));
                }
                else
                {
                    set = memCacheClient.Set(pCacheKey, pObject, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes));
                }
                timer.Stop();
                Log.Debug(string.Format("memcached set {0} in {1} set worked:{2} ", pCacheKey, timer.ElapsedMilliseconds, set));
                LogLongOperations(pCacheKey, timer.ElapsedMilliseconds);
                if (set) return;
                else Log.Debug(string.Format("memcached set failed for {0}, failing over to http caching for key", pCacheKey));
            }

            if (Exists(pCacheKey))
            {
                Set(pCacheKey, pObject);
            }
            else
            {
                // Only the web-cache path clamps the window: a negative value becomes 1 minute,
                // zero stays zero, and memcached above receives the unclamped value.
                if (pSlidingExpirationWindowInMinutes < 0) pSlidingExpirationWindowInMinutes = 1;
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes), System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        #endregion

        #region Utility

        // For this method to work, you have to define the objects' classes  as [Serializable]
        public static long SizeOf(string pKey)
        {
            // Measures only the web-cache entry, by binary serialization; Helper returns -1 when
            // serialization throws.
            return Helper.GetSerializableObjectSize(HttpRuntime.Cache[pKey]);
        }

        public static int GetCount()
        {
            if(UseMemCache)
            {
                GetMemcachedCount();
            }
            // The count returned is that of HttpRuntime.Cache, whatever the flag.
            return HttpRuntime.Cache.Count;
        }

        public static Dictionary<string, string> GetMemcachedStats()
        {
            // Returns the client's statistics for the server named localhost as name/value
            // strings.
            return memCacheClient.Stats("localhost");
        }

        private static int GetMemcachedCount()
        {
            return 0;
        }

        public static long GetEffectivePrivateBytesLimit()
        {
            return HttpRuntime.Cache.EffectivePrivateBytesLimit;
        }

        #endregion

        #region Remove Cache

        /// <summary>
        /// While memcached is on, deletes from both memcached and the web cache, so a copy left
        /// during fallback does not survive.
        /// </summary>
        public static void Remove(string pCacheKey)
        {
            if (_useMemCache)
            {
                memCacheClient.Delete(pCacheKey);
                HttpRuntime.Cache.Remove(pCacheKey);
            }
            else
            {
                Log.Debug("CacheHelper is requested to remove: " + pCacheKey);
                HttpRuntime.Cache.Remove(pCacheKey);
            }
        }

        /// <summary>
        /// Passed to each timed web-cache Insert in this class, so expiry or removal of those
        /// entries is logged with its reason.
        /// </summary>
        public static void RemovedCallback(string pKey, object pValue, System.Web.Caching.CacheItemRemovedReason pReason)
        {
            Log.Debug(string.Format("removed key {0} from Cache because {1} ", pKey, pReason));
        }

        #endregion

        #region Utility

        /// <summary>
        /// True for types that implement ISerializable or are marked [Serializable]. obj must not
        /// be null, since GetType is called on it.
        /// </summary>
        public static bool IsSerializable(object obj)
        {
            if (obj is ISerializable)
            {
                return true;
            }

            return Attribute.IsDefined(obj.GetType(), typeof(SerializableAttribute));
        }

        #endregion

        #region Performance and Logging
        /// <summary>
        /// Buckets by elapsed time: 150 ms gets the 100 ms tag, 1500 ms the one-second tag, and
        /// exactly 1000 ms still falls in the 100 ms bucket. 100 ms or less logs nothing.
        /// </summary>
        private static void LogLongOperations(string key, long ms)
        {
            if (ms > 1000)
            {
                Log.Debug(string.Format("Memcashe_SECOND:  key {0} took {1}ms ", key, ms));
            }
            else if (ms > 100)
            {
                Log.Debug(string.Format("Memcashe_100MS:  key {0} took {1}ms ", key, ms));
            }
        }
        #endregion
    }
}
