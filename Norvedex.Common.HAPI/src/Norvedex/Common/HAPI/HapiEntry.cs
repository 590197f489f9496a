/*
 * Key/value pair serialized as "key" and "value" elements, with static helpers that search, read
 * with type conversion, and insert or update entries in a list. Lookups are linear and match keys
 * exactly, returning the first hit.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public class HapiEntry
    {
        [XmlElement("key")]
        public string Key { get; set; }

        [XmlElement("value")]
        public string Value { get; set; }

        /// <summary>
        /// Returns the first entry whose key equals the argument with case-sensitive ordinal
        /// comparison, or null when none matches; a null list throws.
        /// </summary>
        public static HapiEntry FindEntry(IEnumerable<HapiEntry> list, string key)
        {
            foreach (var entry in list)
            {
                if (entry.Key == key)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Converts the stored text with Convert.ChangeType, so the value "5" read as int gives 5;
        /// a missing key returns defaultValue, and text that cannot be converted throws.
        /// </summary>
        public static T GetEntry<T>(IEnumerable<HapiEntry> list, string key, T defaultValue)
        {
            var entry = FindEntry(list, key);
            if (entry != null)
                return (T) Convert.ChangeType(entry.Value, typeof (T));
            return defaultValue;
        }
        
        /// <summary>
        /// Updates the first entry with the key, or appends a new one, so repeated calls never
        /// create duplicates.
        /// </summary>
        public static void SetEntry(List<HapiEntry> list, string key, string value)
        {
            var entry = FindEntry(list, key);
            if(entry == null)
            {
                entry = new HapiEntry {Key = key};
                list.Add(entry);
            }
            entry.Value = value;
        }

        public override string ToString()
        {
            return "\"" + Key + "\"" + Value + "\"";
        }
    }
}
