/*
 * Lazily builds one T per distinct key through the key's Create and caches it. Dispose hands each
 * cached value back to the key that made it, through that key's Dispose.
 */
using System;
using System.Collections.Generic;
 
namespace Norvedex.Common
{
    public class DisposableCacheManager<T, TINFO> : IDisposable where TINFO : struct, IDisposableCacheInfo<T>
    {
        private Dictionary<TINFO, T> cache = new Dictionary<TINFO, T>();
 
        public T Get(TINFO info)
        {
            T objInfo;
            if (!cache.TryGetValue(info, out objInfo))
            {
                // Keys are structs compared by Dictionary equality, so equal keys share one
                // created value.
                cache[info] = objInfo = info.Create();
            }
            return objInfo;
        }

        public T this[TINFO info]
        {
            get { return Get(info); }
        }
 
        public void Dispose()
        {
            foreach (KeyValuePair<TINFO, T> keyValPair in cache)
            {
                keyValPair.Key.Dispose(keyValPair.Value);
            }
        }
    }
}
