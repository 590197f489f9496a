using System;
using System.Collections.Generic;

namespace Norvedex.Common
{
    /// <summary>
    /// A multimap: each key holds a list of values. Reading a missing key gives (and keeps) an
    /// empty list, so bag[key].Add(value) works for a new key.
    /// </summary>
    [Serializable]
    public class Bag<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> _lists = new Dictionary<TKey, List<TValue>>();

        public List<TValue> this[TKey key]
        {
            get
            {
                List<TValue> list;
                if (!_lists.TryGetValue(key, out list))
                    _lists[key] = list = new List<TValue>();
                return list;
            }
        }

        public Dictionary<TKey, List<TValue>>.KeyCollection Keys
        {
            get { return _lists.Keys; }
        }

        public void Add(TKey key, TValue value)
        {
            this[key].Add(value);
        }

        /// <summary>
        /// Every value, key after key (foreach over the bag).
        /// </summary>
        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (List<TValue> list in _lists.Values)
                foreach (TValue value in list)
                    yield return value;
        }
    }
}
