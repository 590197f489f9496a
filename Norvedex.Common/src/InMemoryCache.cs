using System;

//Abstract cache used to make sure resources are loaded only once
//this method is lazy, so if timeout expires then the next call to get will execute the load method
//load method is called in before any call to methods is made so the load method should load and set any internal resources up.
//copies of this can be made and customized in the load method, and the constructor can be called with an interval in minutes.

namespace Norvedex.Common
{
    /// <summary>
    /// Base for lazily refreshed caches: derived members call EnsureCacheLoaded first, which
    /// reloads once the interval in minutes has elapsed.
    /// </summary>
    public abstract class InMemoryCache
    {
        /// <summary>
        /// Default refresh interval is 15 minutes.
        /// </summary>
        private static int DEFULT_CACHE_INTERVAL = 15;

        private DateTime _cacheIntializeTime;

        private int _cacheInterval;

        protected InMemoryCache()
        {
            _cacheInterval = DEFULT_CACHE_INTERVAL;
        }

        protected InMemoryCache(int cacheInterval)
        {
            _cacheInterval = cacheInterval;
        }

        protected abstract void LoadCache();

        protected void EnsureCacheLoaded()
        {
            // The load time starts as DateTime.MinValue, so the first call always loads; the check
            // is repeated inside the lock so only one waiting thread reloads.
            if (_cacheIntializeTime.AddMinutes(_cacheInterval) < DateTime.Now)
            {
                lock (this)
                {
                    if (_cacheIntializeTime.AddMinutes(_cacheInterval) < DateTime.Now)
                    {
                        LoadCache();
                        // The timestamp is set after LoadCache returns, so if it throws, the next
                        // call tries again.
                        _cacheIntializeTime = DateTime.Now;
                    }
                }
            }
        }
    }

}
