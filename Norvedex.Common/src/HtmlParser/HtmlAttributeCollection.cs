using System;
using System.Collections;

namespace Norvedex.Common.HtmlParser
{
	/// <summary>
	/// A structure that holds the collection of attibutes for a particular element.
	/// </summary>
	public class HtmlAttributeCollection : CollectionBase
	{
		private HtmlElement mElement;


		/// <summary>
		/// Constructor for for Html Attribute Collection
		/// </summary>
		public HtmlAttributeCollection()
		{
			// The public constructor leaves the owning element unset.
			mElement = null;
		}
		/// <summary>
		/// Constructor for for Html Attribute Collection
		/// </summary>
		/// <param name="element">A reference to its base element (NOT used!)</param>
		internal HtmlAttributeCollection( HtmlElement element )
		{
			mElement = element;
		}


		/// <summary>
		/// Adds an attribute to the collection.
		/// </summary>
		/// <param name="attribute">The attribute to add.</param>
		/// <returns>The index of the attribute in the collection.</returns>
		public int Add( HtmlAttribute attribute )
		{
			// Duplicate names are accepted. Lookups by name always return the first match.
			return List.Add( (Object) attribute );
		}


		/// <summary>
		/// Retrieves an attribute at a certain index of the collection.
		/// </summary>
		/// <param name="index">The index of the attribute to retrieve.</param>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public HtmlAttribute this[int index] 
		{
			get
			{
				// An index out of range throws from the underlying list.
				return (HtmlAttribute)List[index];
			}
			set
			{
				// Replaces the entry at that index without checking for a duplicate name.
				List[index] = value;
			}
		}


		/// <summary>
		/// Retreives the attribute with the specified name
		/// </summary>
		/// <param name="name">The name of the attribute to retrieve</param>
		/// <returns>The attribute with the given name, else null if attibute does not exist</returns>
		public HtmlAttribute FindByName( String name )
		{
			//Find the index
			int nIndex = IndexOf( name );

			//If invalid, just return null
			if( nIndex==(-1) )
				return null;

			//Else, return a cast up
			return this[ IndexOf( name ) ];
		}


		/// <summary>
		/// Find the attribute with the given name
		/// </summary>
		/// <param name="name">The name of the attribute to find.</param>
		/// <returns>The index of that attribute, or -1 if no attibute with that name exists.</returns>
		public int IndexOf( String name )
		{
			//Loop through and check the names insensatively ("onclick" == "onClick")
			for( int i=0; i<List.Count; i++ )
				if( this[i].Name.ToLower().Equals( name.ToLower() ) )
					return i;

			//If not found, return -1
			return -1;
		}


		/// <summary>
		/// Shortcut to FindByName
		/// </summary>
		/// <param name="name">The name of the attribute to find.</param>
		/// <returns>The attribute with the given name, else null if no attibute with that name exists.</returns>
		public HtmlAttribute this[string name]
		{
			get
			{
				// Lookup ignores case, so ["SRC"] finds "src". Returns null when the name is
				// absent, so callers must check for null, as HtmlDocument does.
				return FindByName( name );
			}
		}
	}
}
