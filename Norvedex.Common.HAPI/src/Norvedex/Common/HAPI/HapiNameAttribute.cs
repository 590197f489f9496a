/*
 * Maps enum values to the strings given in HapiName attributes on their fields. GetValue looks up
 * the enum type's map in a static two-level cache, keyed first by attribute type and then by enum
 * type. Populate builds that map by reflection the first time a pair is requested, and later calls
 * reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public class HapiNameAttribute : Attribute
    {
        /// <summary>
        /// Each inner map is built once per attribute type and enum type pair and kept for the life
        /// of the process.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Type, Dictionary<Enum, string>>> Cache =
            new Dictionary<Type, Dictionary<Type, Dictionary<Enum, string>>>();

        private string _value;

        public object Value
        {
            get { return _value; }
            set { _value = (string)value; }
        }

        public HapiNameAttribute(string value)
        {
            _value = value;
        }

        /// <summary>
        /// For an enum member A marked HapiName("x"), this returns "x"; a member that has no such
        /// attribute throws.
        /// </summary>
        public static string GetValue(Enum value)
        {
            string result;
            Type attributeType = typeof(HapiNameAttribute);
            Type enumType = value.GetType();
            Dictionary<Enum, string> values = GetValues(attributeType, enumType);
            if (!values.TryGetValue(value, out result))
            {
                throw new Exception(string.Concat("Enum value `", enumType.Name, ".", value, "` was not attributed with a ", attributeType.Name));
            }
            return result;
        }

        /// <summary>
        /// Missing levels of the cache are created on demand, so the first call for a new enum type
        /// populates it and later calls only read it.
        /// </summary>
        public static Dictionary<Enum, string> GetValues(Type attributeType, Type enumType)
        {
            Dictionary<Type, Dictionary<Enum, string>> attributeEntry;
            if (!Cache.TryGetValue(attributeType, out attributeEntry))
            {
                Cache[attributeType] = attributeEntry = new Dictionary<Type, Dictionary<Enum, string>>();
            }
            Dictionary<Enum, string> entry;
            if (!attributeEntry.TryGetValue(enumType, out entry))
            {
                attributeEntry[enumType] = entry = Populate(attributeType, enumType);
            }
            return entry;
        }

        /// <summary>
        /// The enum members are the public static fields; the instance value field carries no
        /// attributes and adds nothing.
        /// </summary>
        static private Dictionary<Enum, string> Populate(Type attributeType, Type enumType)
        {
            var values = new Dictionary<Enum, string>();
            foreach (var fieldInfo in enumType.GetFields())
            {
                foreach (var attribute in fieldInfo.GetCustomAttributes(attributeType, false))
                {
                    // Only HapiNameAttribute instances are read, even if another attribute type is
                    // passed in.
                    if (attribute is HapiNameAttribute)
                    {
                        // The member is read with GetValue(null) because enum members are static.
                        // If two members share a value, the later field's name overwrites the
                        // earlier one.
                        values[(Enum)fieldInfo.GetValue(null)] = (string)((HapiNameAttribute)attribute).Value;
                    }
                }
            }
            return values;
        }
    }
}
