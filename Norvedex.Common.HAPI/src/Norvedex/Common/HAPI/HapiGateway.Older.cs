/*
 * Describes a gateway through public fields: name, property name, type, and an array of key/value
 * Entry items.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public class HapiGateway
    {
        public String name;
        public String propertyName;
        public String type;

        // ReSharper disable InconsistentNaming
        public Entry[] gatewayTypeSpecificData = new Entry[0];
        // ReSharper restore InconsistentNaming

        public HapiGateway(string giInitName, params Entry[] entries)
        {
            name = giInitName;
            // The params array replaces the empty default, so a call with no entries still leaves
            // an empty, non-null array.
            gatewayTypeSpecificData = entries;
        }
    }

    [Serializable]
    public class Entry
    {
        public String key;
        public String value;

        public Entry( string entryKey, string entryValue )
        {
            key = entryKey;
            value = entryValue;
        }
    }
}
