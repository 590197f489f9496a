#region Using Directives

using System;
using System.Xml.Serialization;

#endregion

namespace Norvedex.Common
{
	/// <summary>
	/// A generic, light-weight collection-item class that has a key and a value.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Primary intent of the class is for retrieving dimension-data (entities that
	/// are used in analytics or classification against the fact-data).  For example,
	/// each of this item can be used in ComboBoxes (containing the entire list), in
	/// appropriate nodes of the Treeveiw control.  They can be used for retrieving
	/// the lists that represents each value in a type-safe enum both for static
	/// values (like <b>Type</b> of task, <b>Status</b> of an order, etc) and for
	/// dynamic values (like the <b>States</b> of a country).
	/// </para>
	/// </remarks>
	/// <seealso href="KeyValueCollection"/>
	[Serializable()]
	public class KeyValueItem
	{
		#region Public Properties
		
		[XmlAttribute()]
		public string Key
		{
			get 
			{
				return _key;
			}
			set 
			{
				if (String.IsNullOrEmpty(value))
				{
					// An empty string is rejected too, even though the exception type says null.
					throw new ArgumentNullException("Key", "Cannot have an empty key for item in KeyValueCollection");					
				}
				
				_key = value;
			}
		}
		
		
		[XmlAttribute()]
		public string Value
		{
			get 
			{ 
				return _value; 
			}
			set 
			{
				_value = value;
			}
		}
		
		#endregion

		#region Constructors
		
		public KeyValueItem()
		{
		}
		
		#endregion
		
		#region Class Variables
		
		/// <summary>
		/// Both fields start as empty strings, so a new item never returns null until Value is set
		/// to null.
		/// </summary>
		private string _key = string.Empty;
		private string _value = string.Empty;		
		
        #endregion
	}
}
