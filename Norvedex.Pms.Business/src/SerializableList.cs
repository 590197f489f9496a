/*
 * Wraps a List<object> so it can be written to and read from XML with XmlSerializer. The inner
 * list is hidden from the serializer and exposed instead through ValuesProxy as a
 * ListSerializableDataList, written under a "Data" element with "add" items. ListToXml writes that
 * form with no declaration or indentation, and ToString returns the same text. The string
 * constructor parses it back, and the remaining members forward directly to the inner list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Lets you serialize a regular list as xml
    /// </summary>
    [Serializable]
    public class SerializableList
    {
        private List<object> data = new List<object>();

        /// <summary>
        /// XmlIgnore keeps the list from being written twice, because its contents reach the XML
        /// only through ValuesProxy.
        /// </summary>
        [XmlIgnore()]
        public List<object> Data
        {
            get { return data;}
            set { data = value;}
        }

        public SerializableList()
        {
            data = new List<object>();
        }

        /// <summary>
        /// The given list is kept by reference rather than copied, so later changes through either
        /// reference are shared.
        /// </summary>
        public SerializableList(List<object> list)
        {
            data = list;
        }

        /// <summary>
        /// Null or empty input, and any parsing failure, leave the empty list created above,
        /// because every exception is swallowed. Documents containing a DTD are rejected, and
        /// external resources are not resolved.
        /// </summary>
        public SerializableList(string xml)
        {
            SerializableList list = new SerializableList();
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    XmlSerializer overSer = new XmlSerializer(typeof(SerializableList));
                    StringReader sr = new StringReader(xml);
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(sr, readerSettings))
                    {
                        list = (SerializableList)overSer.Deserialize(reader);
                    }
                }
            }
            catch { }
            data = list.data;
        }

 
        /// <summary>
        /// The property has only a getter and returns a new ListSerializableDataList built over the
        /// current list on each call. The attributes name the array element "Data" and each entry
        /// "add".
        /// </summary>
        [XmlArray("Data")]
        [XmlArrayItem("add", typeof(ListSerializableData))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ListSerializableDataList ValuesProxy
        {
            get { return new ListSerializableDataList(data); }

        }


        /// <summary>
        /// The output is written on one line without an XML declaration.
        /// </summary>
        public string ListToXml()
        {
            XmlSerializer serializer =
                new XmlSerializer(typeof(SerializableList));

            StringWriter writer = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.NewLineOnAttributes = false;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter xw = XmlWriter.Create(writer, settings);

            if (xw == null) return "";
            serializer.Serialize(xw, this);
            return writer.ToString();
        }

        #region IList<object> Members

        public void Add(object item)
        {
            data.Add(item);
        }

        public void Clear()
        {
            data.Clear();
        }

        public bool Contains(object item)
        {
            return data.Contains(item);
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            data.CopyTo(array, arrayIndex);
        }

        public bool Remove(object item)
        {
            return data.Remove(item);
        }

        public int Count
        {
            get { return data.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(object item)
        {
            return data.IndexOf(item);
        }

        public void Insert(int index, object item)
        {
            data.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            data.RemoveAt(index);
        }

        public object this[int index]
        {
            get
            {
                return data[index];
            }
            set
            {
                data[index] = value;
            }
        }

        /// <summary>
        /// Converts each element with ToString, so a null element throws a NullReferenceException.
        /// </summary>
        public List<string> ToStringList()
        {
            List<string> pl = new List<string>();
            foreach(object item in data)
            {
                pl.Add(item.ToString());
            }
            return pl;
        }

        #endregion

        public override string ToString()
        {
            return this.ListToXml();
        }
    }
}
