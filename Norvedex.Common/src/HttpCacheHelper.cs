using System;
using System.Web;
using System.Web.Security;

namespace Norvedex.Common
{
    /// <summary>
    /// Wrapper over HttpRuntime.Cache only; every inserted item is NotRemovable and logs its
    /// removal through RemovedCallback.
    /// </summary>
    public static class HttpCacheHelper
    {
        #region Properties

        /// <summary>
        /// Returns the count of items in the cache.
        /// </summary>
        public static int Count
        {
            get { return HttpRuntime.Cache.Count; }
        }

        #endregion

        #region Methods

        public static Boolean Exists(String pCacheKey)
        {
            if (HttpRuntime.Cache[pCacheKey] == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #region Overloaded Get for object caching

        /// <summary>
        /// Gets a value in the cache by key.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to get.</param>
        /// <returns>null if key is not in cache.</returns>
        public static Object Get(String pCacheKey)
        {
            return Get(pCacheKey, null);
        }

        /// <summary>
        /// Gets a value in the cache by key.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to get.</param>
        /// <param name="pDefault">Value to return if object not found in cache.</param>
        /// <returns>The stored value.</returns>
        public static Object Get(String pCacheKey, Object pDefault)
        {
            object lRet = HttpRuntime.Cache[pCacheKey];

            return (lRet == null) ? pDefault : lRet;
        }

        #endregion

        #region Overloaded Set for object caching

        /// <summary>
        /// Sets a value in the cache. Warning, this function will remove all pre-existing validation objects with the same CacheKey in the cache and set this new standalone value.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>              
        public static void Set(String pCacheKey, Object pObject)
        {
            // Insert without options gives the item default priority and no expiration.
            if (HttpRuntime.Cache[pCacheKey] == null)
            {
                // There's nothing here so just insert the new stuff. We won't use Add here because, if it did exist in cache, we actually want to replace the stuff in cache !
                Log.Debug("Warning: CacheHelper was asked to assign new value of '" + pObject + "' to existing key '" + pCacheKey + "' but the current value appears to be NULL. The caller should have used the Add method instead of Set!");
                HttpRuntime.Cache.Insert(pCacheKey, pObject);
            }
            else
            {
                // The indexer replaces the item with default settings, dropping any expiration,
                // dependency or callback set when it was added.
                HttpRuntime.Cache[pCacheKey] = pObject;
            }
        }

        /// <summary>
        /// Sets a value in the cache if exists
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>              
        public static void SetIfExists(String pCacheKey, Object pObject)
        {
            if (HttpRuntime.Cache[pCacheKey] != null)
            {
                HttpRuntime.Cache[pCacheKey] = pObject;
            }
        }

        /// <summary>
        /// Sets a value in the cache with an absolute expiration.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>
        /// <param name="pExpiration">Absolute date where this cache will expire by. Therefore, if expiration is set to NOV 30 and we insert SEP 1, it will expire in 3 months from now.</param>
        public static void Set(String pCacheKey, Object pObject, DateTime pExpiration)
        {
            // An existing key is overwritten with the same absolute expiration as a new item.
            if (Exists(pCacheKey))
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, pExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
            else
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, pExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        /// <summary>
        /// Sets a value in the cache with the given sliding expiration.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>
        /// <param name="pSlidingExpiration">Expiration will occur if object is untouched in the cache after span passes.</param>              
        public static void Set(String pCacheKey, Object pObject, TimeSpan pSlidingExpiration)
        {
            // As with the absolute overload, an existing key is overwritten with the same sliding
            // expiration as a new item.
            if (Exists(pCacheKey))
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, pSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
            else
            {
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, pSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        /// <summary>	   
        /// Sets a value in the cache with the given sliding expiration.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>
        /// <param name="pSlidingExpirationWindowInMinutes">Expiration will occur if object is untouched in the cache after int minutes</param>              
        public static void Set(String pCacheKey, Object pObject, int pSlidingExpirationWindowInMinutes)
        {
            if (Exists(pCacheKey))
            {
                if (pSlidingExpirationWindowInMinutes < 0) pSlidingExpirationWindowInMinutes = 1;
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes), System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
            else
            {
                // Negative windows become one minute; zero is kept and means no sliding
                // expiration.
                if (pSlidingExpirationWindowInMinutes < 0) pSlidingExpirationWindowInMinutes = 1;

                // Please note that instead of passing in a fixed date into Insert, you have to use NoAbsoluteExpiration constant first, then to have an sliding
                // in-memory cache, you have to pass in the remaining cache duration as the sliding expiration (last but one parameter below).

                // Somewhat interesting, when dealing with arbitrary absolute dates historically in other environments with Singletons, it wasn't good 
                // enough to just say use MinValue as no expiration. So, I intentionally set the expiration to MaxValue and set the cache item to
                // NotRemovable (last parameter) because of problems seen in live environments where the items were getting pre-maturely dumped
                // from the HttpRuntime.Cache cache.
                HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes), System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
            }
        }

        /// <summary>
        /// Adds an item to the cache that never expires.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>
        public static void AddNoExpire(String pCacheKey, Object pObject)
        {
            // Insert overwrites an existing key, so this check only logs; the old item is
            // replaced, not kept.
            if (Exists(pCacheKey))
            {
                Log.Debug("CacheHelper.AddNoExpire is called but the key '" + pCacheKey + "' already exists, so we have to remove it and recreate this cache item!");
            }

            // Neither an absolute nor a sliding expiration is set, so the item does not expire.
            HttpRuntime.Cache.Insert(pCacheKey, pObject, null, System.Web.Caching.Cache.NoAbsoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
        }

        /// <summary>
        /// Adds an item to the cache that stays in the cache until the dependency has been changed.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object to add to the cache.</param>
        /// <param name="pCacheDependency">A CacheDependency instance to validate against a file-based dependencies.</param>
        public static void AddNoExpire(String pCacheKey, Object pObject, System.Web.Caching.CacheDependency pCacheDependency)
        {
            if (Exists(pCacheKey))
            {
                Log.Debug("CacheHelper.AddNoExpire with CacheDependency is called but the key '" + pCacheKey + "' already exists, so we have to remove it and recreate this cache item!");
            }

            // Neither an absolute nor a sliding expiration is set, so only the dependency removes the item.
            HttpRuntime.Cache.Insert(pCacheKey, pObject, pCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
        }

        /// <summary>
        /// Stores an item in the cache with a strict Absolute Expiration which will never change, even if the item is accessed (in addition to the dependency needing to change to get removed).
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object of the value to add to the cache.</param>
        /// <param name="pCacheDependency">A CacheDependency instance to validate against a file-based dependencies.</param>
        /// <param name="pExpiration">Absolute date where this cache will expire by. Therefore, if expiration is set to NOV 30 and we insert SEP 1, it will expire in 3 months from now.</param>
        public static void AddWithDependency(String pCacheKey, Object pObject, System.Web.Caching.CacheDependency pCacheDependency, DateTime pExpiration)
        {
            if (Exists(pCacheKey))
            {
                Log.Debug("CacheHelper.AddWithDependency with Absolute Expiration is called but the key '" + pCacheKey + "' already exists, so we have to remove it and recreate this cache item!");
            }

            HttpRuntime.Cache.Insert(pCacheKey, pObject, pCacheDependency, pExpiration, System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
        }

        /// <summary>
        /// Stores an item in the cache with a sliding expiration (resets to span when the item gets accessed) and a file based dependency (only gets removed if dependency changes).
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object of the value to add to the cache.</param>
        /// <param name="pCacheDependency">A CacheDependency instance to validate against a file-based dependencies.</param>
        /// <param name="pSlidingExpiration">Expiration will occur if object is untouched in the cache after span passes.</param>
        public static void AddWithDependency(String pCacheKey, Object pObject, System.Web.Caching.CacheDependency pCacheDependency, TimeSpan pSlidingExpiration)
        {
            if (Exists(pCacheKey))
            {
                Log.Debug("CacheHelper.AddWithDependency with Sliding Expiration is called but the key '" + pCacheKey + "' already exists, so we have to remove it and recreate this cache item!");
            }

            HttpRuntime.Cache.Insert(pCacheKey, pObject, pCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration, pSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, RemovedCallback);
        }

        #endregion

        #region Overloaded Add for good measure (so that you can specify the CacheDependency with the different expiration options).

        /// <summary>
        /// This is an overload so that you can specify the CacheDependency with the different expiration options.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to add to the cache.</param>
        /// <param name="pObject">The object of the value to add to the cache.</param>
        /// <param name="pCacheDependency">A CacheDependency instance to validate against a file-based dependencies.</param>
        /// <param name="pSlidingExpirationWindowInMinutes">Expiration will occur if object is untouched in the cache after this many minutes.</param>
        /// <param name="pCallback">Called when the item is removed from the cache.</param>
        public static void Set(String pCacheKey, Object pObject, System.Web.Caching.CacheDependency pCacheDependency, double pSlidingExpirationWindowInMinutes, System.Web.Caching.CacheItemRemovedCallback pCallback)
        {
            // For an existing key, the value is stored again with the dependency, window and
            // pCallback.
            if (Exists(pCacheKey))
            {
                if (pSlidingExpirationWindowInMinutes < 0) pSlidingExpirationWindowInMinutes = 1;
                HttpRuntime.Cache.Insert(pCacheKey, pObject, pCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes), System.Web.Caching.CacheItemPriority.NotRemovable, pCallback);
            }
            else
            {
                // Negative windows become one minute, so -5 yields a one minute window.
                if (pSlidingExpirationWindowInMinutes < 0) pSlidingExpirationWindowInMinutes = 1;

                // Please note that instead of passing in a fixed date into Insert, you have to use NoAbsoluteExpiration constant first, then to have an sliding
                // in-memory cache, you have to pass in the remaining cache duration as the sliding expiration (last but one parameter below).

                // Somewhat interesting, when dealing with arbitrary absolute dates historically in other environments with Singletons, it wasn't good 
                // enough to just say use MinValue as no expiration. So, I intentionally set the expiration to MaxValue and set the cache item to
                // NotRemovable (last parameter) because of problems seen in live environments where the items were getting pre-maturely dumped
                // from the HttpRuntime.Cache cache.
                HttpRuntime.Cache.Insert(pCacheKey, pObject, pCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(pSlidingExpirationWindowInMinutes), System.Web.Caching.CacheItemPriority.NotRemovable, pCallback);
            }
        }

        #endregion

        #region Utility

        // For this method to work, you have to define the objects' classes  as [Serializable]
        public static long SizeOf(String pKey)
        {
            return Helper.GetSerializableObjectSize(HttpRuntime.Cache[pKey]);
        }

        public static int GetCount()
        {
            return HttpRuntime.Cache.Count;
        }

        public static long GetEffectivePrivateBytesLimit()
        {
            return HttpRuntime.Cache.EffectivePrivateBytesLimit;
        }

        #endregion

        #region Remove Cache

        /// <summary>
        /// Removes a cache item from memory by its key.
        /// </summary>
        /// <param name="pCacheKey">The key of the value to get.</param>
        public static void Remove(string pCacheKey)
        {
            Log.Debug("CacheHelper is requested to remove: " + pCacheKey);
            HttpRuntime.Cache.Remove(pCacheKey);
        }

        /// <summary>
        /// Shared by every overload that does not take its own callback; it only logs the key and
        /// reason.
        /// </summary>
        public static void RemovedCallback(string pKey, object pValue, System.Web.Caching.CacheItemRemovedReason pReason)
        {
            Log.Debug(string.Format("removed key {0} from Cache because {1} ",pKey, pReason));
        }
        #endregion

        #endregion
    }
}
