/*
 * Provides XML serialization for HAPI payload types, where T is the concrete payload type that
 * XmlSerializer reads and writes. XmlDeserializeObject builds a T from text and then calls the
 * virtual DeserializeFinish hook so that a subclass can rebuild derived state. HapiGatewayObject
 * adds a gatewayData list of key/value entries, and its lookups pass that list to HapiEntry's
 * static helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public abstract partial class HapiBaseObject<T> where T : class
    {
        /// <summary>
        /// Serializes this instance as T to an XML string. The stream bytes are decoded as UTF-8,
        /// so non-ASCII characters in the output are kept.
        /// </summary>
        public string XmlSerializeObject()
        {
            var xmlSerializer = new XmlSerializer(typeof (T));
            string serializedObject = "";
            using (var ms = new MemoryStream())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(ms))
                {
                    if (xmlWriter != null)
                    {
                        xmlSerializer.Serialize(xmlWriter, this as T);
                        var enc = new UTF8Encoding();
                        serializedObject = enc.GetString(ms.ToArray());
                    }
                }
            }
            // Everything before the first '<' is dropped, such as the U+FEFF character that the
            // UTF-8 preamble written to the stream decodes to.
            serializedObject = serializedObject.Substring(serializedObject.IndexOf('<'));
            return serializedObject;
        }

        public static HapiBaseObject<T> XmlDeserializeObject(string serializedObject)
        {
            // A null or empty string gives null instead of an exception.
            if (string.IsNullOrEmpty(serializedObject)) return null;
            var xmlSerializer = new XmlSerializer(typeof (T));
            var reader = new StringReader(serializedObject);
            var hapiObject = (HapiBaseObject<T>) xmlSerializer.Deserialize(reader);
            // The hook runs only after the serializer has set every property that it read.
            hapiObject.DeserializeFinish();
            return hapiObject;
        }

        public static string EmptySerialization()
        {
            // This builds a T through its public parameterless constructor and serializes it,
            // giving the XML for default values. The cast goes through object because T is
            // constrained only to class.
            return ((HapiBaseObject<T>)(object)Activator.CreateInstance<T>()).XmlSerializeObject();
        }

        public virtual void DeserializeFinish()
        {
        }

        protected static string ToStringCreator(string baseString, bool value)
        {
            // A bool becomes lowercase "true" or "false" before it reaches the string overload.
            return ToStringCreator(baseString, value ? "true" : "false");
        }

        // ReSharper disable MemberCanBeMadeStatic.Global
        protected string[] FromString(string data)
        // ReSharper restore MemberCanBeMadeStatic.Global
        {
            return null;
        }
    }

    [Serializable]
    public abstract class HapiGatewayObject<T> : HapiBaseObject<T> where T : HapiGatewayObject<T>
    {
  
        protected HapiGatewayObject()
        {
            // Starting with an empty list lets FindEntry, GetEntry and SetEntry work on an object
            // that has not been deserialized.
            GatewayData = new List<HapiEntry>();
        }

        /// <summary>
        /// The list is written as
        /// &lt;gatewayData&gt;&lt;entry&gt;…&lt;/entry&gt;&lt;/gatewayData&gt;.
        /// </summary>
        [XmlArrayItem("entry")]
        [XmlArray("gatewayData")]
        public List<HapiEntry> GatewayData { get; set; }

        protected HapiEntry FindEntry(string key)
        {
            return HapiEntry.FindEntry(GatewayData, key);
        }

        protected TY GetEntry<TY>(string key, TY defaultValue)
        {
            return HapiEntry.GetEntry(GatewayData, key, defaultValue);
        }

        protected void SetEntry(string key, string value)
        {
            HapiEntry.SetEntry(GatewayData, key, value);
        }
    }
}
