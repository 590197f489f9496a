using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
    /// <summary>
    /// A dictionary whose indexer creates a missing entry on read: a new TValue when it has a
    /// parameterless constructor (a nested dictionary, a list), otherwise default(TValue) (0, false, null).
    /// The three- and four-type-argument forms are dictionaries of such dictionaries, so
    /// d[a][b][c] works without any set-up.
    /// </summary>
    [Serializable]
    public class WorkingDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public WorkingDictionary() { }

        protected WorkingDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                {
                    Type type = typeof(TValue);
                    if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null)
                        value = (TValue)Activator.CreateInstance(type);
                    base[key] = value;
                }
                return value;
            }
            set { base[key] = value; }
        }
    }

    [Serializable]
    public class WorkingDictionary<TKey1, TKey2, TValue> : WorkingDictionary<TKey1, WorkingDictionary<TKey2, TValue>>
    {
        public WorkingDictionary() { }

        protected WorkingDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class WorkingDictionary<TKey1, TKey2, TKey3, TValue> : WorkingDictionary<TKey1, WorkingDictionary<TKey2, TKey3, TValue>>
    {
        public WorkingDictionary() { }

        protected WorkingDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
