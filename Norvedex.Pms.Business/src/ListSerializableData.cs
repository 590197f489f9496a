using System.Collections.Generic;
using System;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business
{

    /// <summary>
    /// Allow list elements of various object types (not necessarily related)
    /// 
    /// Added this List<object> compatible collection for serialization.
    /// </summary>
    [Serializable()]
    public sealed class ListSerializableDataList : IEnumerable<ListSerializableData>
    {
        /// <summary>
        /// Writes go straight through to this list, so items added during XML deserialization land
        /// in the caller's list.
        /// </summary>
        private readonly IList<object> parent;

        public ListSerializableDataList(IList<object> parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            this.parent = parent;
        }

        public void Add(ListSerializableData item)
        {
            // Only the unwrapped value is stored; the wrapper itself is not kept.
            parent.Add(item.Value);
        }

        public IEnumerator<ListSerializableData> GetEnumerator()
        {
            foreach (var value in parent)
            {
                // A fresh wrapper is built for each element on every enumeration, so changes to a
                // yielded wrapper do not reach the list.
                var d = new ListSerializableData();
                d.Value = value;
                yield return d;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


    }

    /// <summary>
    /// ListSerializableData carries a single list element
    /// </summary>
    [Serializable()]
    public sealed class ListSerializableData
    {
        private Object _value;
        private Type _type;

        public object Value
        {
            get { return _value; }
            // The type is captured from the value; a null value leaves the type null.
            set { _value = value; _type = value == null ? null : value.GetType(); }
        }

        [System.Xml.Serialization.XmlAttribute("value")]
        public String ValueString
        {
            // Value and type are emitted as attributes holding their string forms, so the XML
            // keeps only ToString text, not the object state.
            get { return _value.ToString(); }
        }

        [System.Xml.Serialization.XmlAttribute("type")]
        public String TypeString
        {
            get { return _type.ToString(); }
        }

    }
}
