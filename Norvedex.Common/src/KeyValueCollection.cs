/*
 * Stores KeyValueItem objects in a NameObjectCollectionBase keyed by each item's Key. Lookup works
 * by index, by string key or by enum name, and the key and value arrays come back in index order.
 * Adding goes through BaseSet, so a repeated key replaces the existing entry and no second entry
 * is made. The nested Enumerator walks the items by index and replaces the base enumeration, which
 * yields keys, so foreach gives KeyValueItem objects.
 */
#region Using Directives

using System;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

#endregion

namespace Norvedex.Common
{
	/// <summary>
	/// A stong-typed collection of <see cref="KeyValueItem"/> object;
	/// </summary>
	/// <seealso href="KeyValueItem"/>
	[Serializable]
	[ComVisible(false)]
	public class  KeyValueCollection
		 : NameObjectCollectionBase, ICollection
	{
        #region Constructors
		
		public KeyValueCollection()
			: base()
		{ } 
		
		/// <summary>
		/// This is the deserialization constructor, and it passes the data straight to the base
		/// class.
		/// </summary>
		protected KeyValueCollection(SerializationInfo info, StreamingContext context) : base(info, context) 
		{ }
		
        #endregion
		
        #region Operations
		
		/// <summary>
		/// Returns null when the key is absent or its entry is null; Add(string, string) stores a
		/// null value as an empty string, which comes back unchanged.
		/// </summary>
		public string Get(string key)
		{
			string returnValue = null;

			KeyValueItem item = this[key];
			if (item != null)
			{
				returnValue = item.Value;
			}
			return returnValue;
		}
		
		
		/// <summary>
		/// Reads the Key of each stored item. This can differ from the collection key when an item
		/// was placed through the string indexer under another key.
		/// </summary>
		public string[] GetKeys()
		{
			string[] oKeys = new string[this.Count];
			for(int iPtr = 0; iPtr < this.Count; iPtr++)
			{
				oKeys[iPtr] = this[iPtr].Key;
			}
			return oKeys;
		}
		
		
		public string[] GetValues()
		{
			string[] oValues = new string[this.Count];
			for(int iPtr = 0; iPtr < this.Count; iPtr++)
			{
				oValues[iPtr] = this[iPtr].Value;
			}
			return oValues;
		}
		
		#endregion
		
		#region Public Properties
		
		[XmlIgnore()]
		public KeyValueItem this[int index]
		{
			get
			{
				return ((KeyValueItem)(BaseGet(index)));
			}
			set
			{
				BaseSet(index, value);
			}
		}
		
		
		[XmlIgnore()]
		public KeyValueItem this[string key]
		{
			get
			{
				return BaseGet(key) as KeyValueItem;
			}
			set
			{
				BaseSet(key, value);
			}
		}
		
		/// <summary>
		/// Uses the enum member's name as the key, so a member named Open maps to "Open". Unlike
		/// the string indexer, the setter rejects null.
		/// </summary>
		[XmlIgnore()]
		public KeyValueItem this[System.Enum item]
		{
			get 
			{
				return this[item.ToString()];
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}
				this.BaseSet(item.ToString(), value);
			}
		}
		
		#endregion
		
		#region "   Hide base and replace with strongly-typed methods   "
		
		/// <summary>
		/// Keys the entry by item.Key, so adding a second item with the same key replaces the first
		/// one in place.
		/// </summary>
		public void Add(KeyValueItem item)
		{
			if(item == null)
			{
				throw new System.ArgumentNullException("item");
			}
			if (String.IsNullOrEmpty(item.Key))
			{
				throw new System.ArgumentException("KeyValueItem must have a non-zero length Key before it can be added to a KeyValueCollection", "item");
			}
			BaseSet(item.Key, item);
		}
		
		
		/// <summary>
		/// A null key throws here. An empty key passes this check but then throws
		/// ArgumentNullException from the KeyValueItem.Key setter.
		/// </summary>
		public void Add(string key, string value)
		{
			if(key == null)
			{
				throw new System.ArgumentNullException("key", "Cannot have an empty key for item in KeyValueCollection");
			}
			if(value == null) 
			{
				value = string.Empty;
			}
			KeyValueItem item = new KeyValueItem();
			item.Key = key;
			item.Value = value;
			this.Add(item);
		}
		
		
		public void Remove(KeyValueItem item)
		{
			if(item == null)
			{
				throw new System.ArgumentNullException("item");
			}
			BaseRemove(item.Key);
		}
		
		
		public void Remove(string key)
		{
			BaseRemove(key);
		}
		
		
		public void RemoveAt(int index)
		{
			BaseRemoveAt(index);
		}
		
		
		public void Remove(System.Enum key)
		{
			Remove(key.ToString());
		}
		
		/// <summary>
		/// Copies items in enumeration order, starting at index; SetValue throws if the array is
		/// too short or has an incompatible element type.
		/// </summary>
		void ICollection.CopyTo(System.Array array, int index)
		{
			foreach (KeyValueItem o in this)
			{
				array.SetValue(o, index++);
			}
		}
		
		
		public void CopyTo(KeyValueItem[] array, int index)
		{
			((ICollection)(this)).CopyTo(array, index);
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new KeyValueCollection.Enumerator(this);
		}
		
		
		public new KeyValueCollection.Enumerator GetEnumerator()
		{
			return new KeyValueCollection.Enumerator(this);
		}
	
		#endregion

		#region Enumerator
		
		public class Enumerator : IEnumerator
		{
			private KeyValueCollection oItems;
			private int iPosition = -1;
			private bool bPastEnd = false;
			
			private Enumerator()
			{
			}
			
			public Enumerator(KeyValueCollection theseItems)
			{
				this.oItems = theseItems;
			}
			
			/// <summary>
			/// Advances from -1 up to the last index; after a false return, Current throws until
			/// Reset. Items are read by index on each access, so changes made to the collection
			/// during enumeration show up and are not detected.
			/// </summary>
			public bool MoveNext()
			{
				if (iPosition < (oItems.Count - 1))
				{
					iPosition++;
					return true;
				}
				else
				{
					bPastEnd = true;
					return false;
				}
			}
			
			public void Reset()
			{
				iPosition = -1;
				bPastEnd = false;
			}
	
			[XmlIgnore()]
			object IEnumerator.Current
			{
				get 
				{
					if ((iPosition < 0) ||
						(iPosition >= oItems.Count) ||
						bPastEnd)
					{
						throw new System.InvalidOperationException("Current is not a valid operation before the beginning of the collection or after the end of the collection");
					}
					return this.oItems[iPosition];
				}
			}
	
			[XmlIgnore()]
			public KeyValueItem Current
			{
				get 
				{
					return ((IEnumerator)this).Current as KeyValueItem;
				}
			}
		}
		#endregion
	}
}
