/*
 * Serializes the indexer, ContainsKey and Add on one private lock object, so calls from several
 * threads reach the wrapped dictionary one at a time.
 */
using System.Collections.Generic;

namespace Norvedex.Common
{
    /// <summary>
    /// Wraps a dictionary so that each call on it runs under one lock.
    /// </summary>
    public class SynchronizedDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> _inner;
        private readonly object _sync = new object();

        public SynchronizedDictionary(IDictionary<TKey, TValue> inner)
        {
            // The caller's dictionary is kept by reference, so code still holding it can change it
            // without taking this lock.
            _inner = inner;
        }

        public TValue this[TKey key]
        {
            get { lock (_sync) return _inner[key]; }
            set { lock (_sync) _inner[key] = value; }
        }

        public bool ContainsKey(TKey key)
        {
            lock (_sync) return _inner.ContainsKey(key);
        }

        public void Add(TKey key, TValue value)
        {
            lock (_sync) _inner.Add(key, value);
        }
    }
}
