/*
 * Keeps one lazily created instance of each requested class type, built with its parameterless
 * constructor and reused on later calls.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Common
{

    public static class InMemoryCaheFactory
    {
        private static readonly object LockObject = new object();

        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static T CreateInstance<T>() where T : class, new()
        {
            var type = typeof(T);
            if (!Instances.ContainsKey(type))
            {
                lock (LockObject)
                {
                    // Rechecked under the lock so that two threads missing the key at once create
                    // only one instance.
                    if (!Instances.ContainsKey(type))
                    {
                        var instance = new T();
                        Instances.Add(type, instance);
                    }
                }
            }
            return (T)Instances[type];
        }

    }

}
