/*
 * Maps enum fields to values stored in attributes placed on them. EnumValueReader<T> scans an enum
 * type's fields by reflection and reads each matching attribute's Value. It caches the resulting
 * map per attribute type and enum type behind one lock. EnumStringDecorationAttribute takes its
 * string either directly or from a resource lookup. NameAttribute is a concrete string attribute
 * whose static helpers fix the attribute type in the lookup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Norvedex.Common
{
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class EnumDecorationAttributeBase : Attribute
    {
        public abstract object Value
        {
            get;
            set;
        }
    }

    public class EnumStringDecorationAttribute : EnumDecorationAttributeBase
    {
        private string _value;

        public override object Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The setter casts, so assigning a non-string value throws InvalidCastException.
                _value = (string)value;
            }
        }

        protected EnumStringDecorationAttribute(string value)
        {
            _value = value;
        }

        /// <summary>
        /// The assembly is loaded and the resource string read whenever reflection instantiates the
        /// attribute, not once per enum.
        /// </summary>
        protected EnumStringDecorationAttribute(string baseName, string assemblyName, string messageKey)
        {
            ResourceManager manager = new ResourceManager(baseName, Assembly.Load(new AssemblyName(assemblyName)));
            _value = manager.GetString(messageKey);
        }

        /// <summary>
        /// The enum type is taken from the runtime type of value.
        /// </summary>
        public static string GetValue(Type attributeType, Enum value)
        {
            return GetValue(attributeType, value.GetType(), value);
        }

        public static string GetValue(Type attributeType, Type enumType, Enum value)
        {
            return EnumValueReader<string>.GetValue(attributeType, enumType, value);
        }

        protected static Dictionary<Enum, string> GetValues(Type attributeType, Type enumType)
        {
            return EnumValueReader<string>.GetValues(attributeType, enumType);
        }
    }

    public static class EnumValueReader<T>
    {
        private static object _lock = new object();
        /// <summary>
        /// Keyed first by attribute type, then by enum type; each inner map is built once by
        /// Populate and then reused.
        /// </summary>
        private static Dictionary<Type, Dictionary<Type, Dictionary<Enum, T>>> _cache = new Dictionary<Type, Dictionary<Type, Dictionary<Enum, T>>>();

        public static T GetValue(Type attributeType, Type enumType, Enum value)
        {
            // C# locks are re-entrant, so calling GetValues under this same lock does not
            // deadlock.
            lock (_lock)
            {
                T ret;

                Dictionary<Enum, T> values = GetValues(attributeType, enumType);
                // A field without the attribute has no entry, so asking for it throws rather than
                // returning default(T).
                if (!values.TryGetValue(value, out ret))
                {
                    throw new Exception("Enum value `" + enumType.Name + "." + value.ToString() + "` was not attributed with a " + attributeType.Name);
                }

                return ret;
            }
        }

        public static Dictionary<Enum, T> GetValues(Type attributeType, Type enumType)
        {
            lock (_lock)
            {
                Dictionary<Type, Dictionary<Enum, T>> dict;
                if (!_cache.TryGetValue(attributeType, out dict))
                {
                    _cache[attributeType] = dict = new Dictionary<Type, Dictionary<Enum, T>>();
                }

                Dictionary<Enum, T> result;

                if (!dict.TryGetValue(enumType, out result))
                {
                    dict[enumType] = result = Populate(attributeType, enumType);
                }

                return result;
            }
        }

        private static Dictionary<Enum, T> Populate(Type attributeType, Type enumType)
        {
            Dictionary<Enum, T> ret = new Dictionary<Enum, T>();

            foreach (FieldInfo info in enumType.GetFields())
            {
                // attributeType must derive from EnumDecorationAttributeBase or this foreach cast
                // throws; fields without such an attribute yield nothing here.
                foreach (EnumDecorationAttributeBase attrib in info.GetCustomAttributes(attributeType, false))
                {
                    // If one field carries several attributes of that type, the last one read
                    // wins; T must match the attribute's Value type.
                    ret[(Enum)info.GetValue(null)] = (T)attrib.Value;
                }
            }
            return ret;
        }
    }

    public class NameAttribute : EnumStringDecorationAttribute
    {
        public NameAttribute(string value)
            : base(value)
        {
        }

        public static string GetValue(Enum value)
        {
            return GetValue(typeof(NameAttribute), value);
        }

        public static Dictionary<Enum, string> GetValues(Type enumType)
        {
            return GetValues(typeof(NameAttribute), enumType);
        }
    }


}
