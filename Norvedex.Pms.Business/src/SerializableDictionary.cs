/*
 * Wraps a string-keyed dictionary of objects so it can round-trip through XmlSerializer. Writing
 * goes through ValuesProxy, which lists each entry as a DictionarySerializableData item. Reading
 * back passes each item to the proxy's Add, which puts it into that instance's dictionary. All the
 * dictionary-style members work on the single wrapped dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// Represents a string indexed dictionary that is serializable.
	/// </summary>
	[Serializable]
	public class SerializableDictionary {
		/// <summary>
		/// The single backing store. The dictionary-taking constructor shares the caller's instance
		/// rather than copying it, so changes show up on both sides.
		/// </summary>
		readonly Dictionary<string, object> data;

		/// <summary>
		/// Left out of the XML so that entries are written only through ValuesProxy.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, object> Data {
			get { return data; }
		}

		public SerializableDictionary() {
			data = new Dictionary<string, object>();
		}

		public SerializableDictionary(Dictionary<string, object> dictionary) {
			data = dictionary;
		}

		/// <summary>
		/// Empty input or any parse failure is swallowed and leaves an empty dictionary, because
		/// dict starts as a fresh instance. The reader prohibits DTDs and has no resolver for
		/// external content.
		/// </summary>
		public SerializableDictionary(string xml) {
			SerializableDictionary dict = new SerializableDictionary();

			try {
				if(!string.IsNullOrEmpty(xml)) {
					XmlSerializer serializer = new XmlSerializer(typeof(SerializableDictionary));

					StringReader sr = new StringReader(xml);
					XmlReaderSettings readerSettings = new XmlReaderSettings();
					readerSettings.DtdProcessing = DtdProcessing.Prohibit;
					readerSettings.XmlResolver = null;
					dict = (SerializableDictionary)serializer.Deserialize(XmlReader.Create(sr, readerSettings));
				}
			} catch {
			}

			// Takes over the dictionary of the deserialized instance.
			data = dict.data;
		}

		[XmlArray(ElementName = "Data")]
		[XmlArrayItem(ElementName = "add", Type = typeof(DictionarySerializableData))]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DictionarySerializableDataList ValuesProxy {
			get {
				// Each call makes a new proxy, but every proxy wraps the same data, so items the
				// serializer adds end up in this instance.
				return new DictionarySerializableDataList(data);
			}
		}

		public string DictionaryToXml() {
			// Missing or empty data gives "", which the xml constructor turns back into an empty
			// dictionary.
			if(this.data == null || this.data.Count == 0) return "";

			XmlSerializer x = new XmlSerializer(typeof(SerializableDictionary));

			StringWriter sb = new StringWriter();
			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Indent = false;
			xmlSettings.NewLineOnAttributes = false;
			xmlSettings.CloseOutput = true;
			xmlSettings.OmitXmlDeclaration = true;

			XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings);

			if(xmlWriter == null) return "";

			x.Serialize(xmlWriter, this);

			return sb.ToString();
		}

		public override string ToString() {
			return DictionaryToXml();
		}

		#region Dictionary Members

		public bool ContainsKey(string key) {
			return Data.ContainsKey(key);
		}

		public void Add(string key, object value) {
			// Overwrites an existing key instead of throwing, as Dictionary.Add would.
			Data[key] = value;
		}

		public bool Remove(string key) {
			return Data.Remove(key);
		}

		public bool TryGetValue(string key, out object value) {
			return Data.TryGetValue(key, out value);
		}

		public object this[string index] {
			get {
				// The getter throws KeyNotFoundException for a missing key; TryGetValue avoids
				// that.
				return Data[index];
			}
			set {
				Data[index] = value;
			}
		}

		#endregion

		#region Collection Members

		public void Add(KeyValuePair<string, object> item) {
			Data[item.Key] = item.Value;
		}

		public void Clear() {
			Data.Clear();
		}

		/// <summary>
		/// This is reference equality on object: a stored boxed 5 and a freshly boxed 5 compare
		/// false, so Remove(item) then returns false.
		/// </summary>
		public bool Contains(KeyValuePair<string, object> item) {
			if(!Data.ContainsKey(item.Key)) return false;

			// A naive == comparison of the stored value.
			return Data[item.Key] == item.Value;
		}

		public bool Remove(KeyValuePair<string, object> item) {
			if(!Contains(item)) return false;

			return Remove(item.Key);
		}

		public int Count {
			get { return Data.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		#endregion

		#region Keys and Values
		/// <summary>
		/// Returns a copied list, so changing it does not affect the dictionary.
		/// </summary>
		public ICollection<string> Keys {
			get {
				List<string> keys = new List<string>();
				keys.AddRange(data.Keys);
				return keys;
			}
		}

		public ICollection<object> Values {
			get {
				List<object> values = new List<object>();
				values.AddRange(data.Values);
				return values;
			}
		}
		#endregion
	}

	#region Support Classes

	[Serializable]
	public sealed class DictionarySerializableDataList : IEnumerable<DictionarySerializableData> {
		readonly IDictionary<string, object> parent;

		public DictionarySerializableDataList(IDictionary<string,object> parent) {
			// Null is rejected because Add and enumeration both go through parent.
			if(parent == null) throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		public void Add(DictionarySerializableData item) {
			// A duplicate key throws here, unlike SerializableDictionary.Add, because the Add of
			// the wrapped dictionary rejects it.
			parent.Add(item.Key, item.Value);
		}

		#region IEnumerable<DictionarySerializableData> Members

		public IEnumerator<DictionarySerializableData> GetEnumerator() {
			// Wrappers are built on demand, so setting a wrapper's Value does not change the
			// dictionary.
			foreach(KeyValuePair<string, object> kvp in parent) {
				yield return new DictionarySerializableData
				{
					Key = kvp.Key,
					Value = kvp.Value
				};
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		#endregion
	}

	[Serializable]
	public sealed class DictionarySerializableData {
		object _value;
		Type _type;

		[XmlAttribute("key")]
		public string Key { get; set; }
		public object Value {
			get { return _value; }
			// Records the value's runtime type along with it; TypeString reports that type.
			set {
				_value = value;
				// A null value has no type; its value and type attributes are left out.
				_type = _value == null ? null : _value.GetType();
			}
		}
		[XmlAttribute("value")]
		public string ValueString {
			get { return _value == null ? null : _value.ToString(); }
		}
		[XmlAttribute("type")]
		public string TypeString {
			// Type.ToString gives the full type name, for example System.Int32 for a boxed int.
			get { return _type == null ? null : _type.ToString(); }
		}
	}
	#endregion
}
