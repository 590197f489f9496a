using System.Collections.Generic;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Caching for user complete search.
	/// </summary>
	public class UserAutocompleteSearchCached: IAutocompleteSource
	{
		/// <summary>
		/// Cached collection.
		/// </summary>
		private UserCollectionROLite _collection;

		/// <summary>
		/// Initializes autocomplete source instance.
		/// </summary>
		/// <param name="collection">User collection.</param>
		public UserAutocompleteSearchCached(UserCollectionROLite collection)
		{
			_collection= collection;
		}

		#region IAutocompleteSource Members

		/// <summary>
		/// Returns new search instance.
		/// </summary>
		/// <param name="text1">First column search text.</param>
		/// <param name="text2">Second column search text.</param>
		/// <returns>New search instance.</returns>
		public IAutocompleteSearch Search(string text1, string text2)
		{
			return new UserSearch(text1, text2, _collection);
		}

		/// <summary>
		/// Cached search implementation.
		/// </summary>
		private class UserSearch: IAutocompleteSearch
		{
			/// <summary>
			/// User collection.
			/// </summary>
			private UserCollectionROLite _collection;
			/// <summary>
			/// Look up-table for found items.
			/// </summary>
			private List<int> _lut;
			/// <summary>
			/// Temporary converted to lower case query.
			/// </summary>
			private List<string> _toLowers= new List<string>();

			/// <summary>
			/// Initializes search instance.
			/// </summary>
			/// <param name="text1">First column query.</param>
			/// <param name="text2">Second column query.</param>
			/// <param name="collection">User collection to search in.</param>
			public UserSearch(string text1, string text2, UserCollectionROLite collection)
			{
				// The table is sized for the case where every user matches.
				_lut= new List<int>(collection.Count);
				_collection= collection;
				// Neither query may be null, because reading Length on a null string throws. An
				// empty query means that column is not checked.
				bool check1= text1.Length != 0;
				bool check2= text2.Length != 0;
				// With both queries empty the search finds nothing rather than every user, so
				// Count is 0.
				if(!check1 && !check2)
					return;
				for(int i= 0;i < collection.Count;i++)
				{
					if(check1)
					{
						UserCollectionROLite.UserCollectionROInfo info= _collection[i];
						// Only names that start with the query count, and a null first name is
						// treated as empty. The name is lowered but the query is used as given, so
						// it matches only when it is already lower case.
						if((info.FirstName ?? "").ToLower().StartsWith(text1) == false)
						{
							continue;
						}
					}
					if(check2)
					{
						if((_collection[i].LastName ?? "").ToLower().StartsWith(text2) == false)
						{
							continue;
						}
					}
					// The table stores the index into the collection, not the entry. Item numbers
					// passed to the getters are positions in this table.
					_lut.Add(i);
				}
			}

			#region IAutocompleteSearch Members

			/// <summary>
			/// Gets number of found items.
			/// </summary>
			public int	Count
			{
				get
				{
					return _lut.Count;
				}
			}

			/// <summary>
			/// Gets number of supported columns.
			/// </summary>
			public int ColumnCount
			{
				get
				{
					// This must equal the number of cases in GetText.
					return 4;
				}
			}

			/// <summary>
			/// Gets text of specified item in specified column.
			/// </summary>
			/// <param name="item">The number of found item.</param>
			/// <param name="column">Column number.</param>
			/// <returns>Text in specified item in specified column.</returns>
			public string GetText(int item, int column)
			{
				switch(column)
				{
					case 0:
					{
						UserCollectionROLite.UserCollectionROInfo info= _collection[_lut[item]];
						return info.LastName;
					}
					case 1:
					{
						UserCollectionROLite.UserCollectionROInfo info= _collection[_lut[item]];
						return info.FirstName;
					}
					case 2:
					{
						UserCollectionROLite.UserCollectionROInfo info= _collection[_lut[item]];
						return info.City;
					}
					case 3:
					{
						return _collection[_lut[item]].State;
					}
					default:
					{
						throw new UnexpectedSearchColumnException(column);
					}
				}
			}

			/// <summary>
			/// Gets object associated with specified item in specified column.
			/// </summary>
			/// <param name="item">The number of found item.</param>
			/// <param name="column">Column number.</param>
			/// <returns>Object associated with specified item in specified column.</returns>
			public object GetObject(int item, int column)
			{
				// Only column 4 carries an object, the user's ID, which sits past the four text
				// columns. Any other column throws.
				if(column != 4)
					throw new UnexpectedSearchColumnException(column);
				return _collection[_lut[item]].ID;
			}

			/// <summary>
			/// Gets found item's tooltip.
			/// </summary>
			/// <param name="item">The number of found item.</param>
			/// <returns>Found item's tooltip.</returns>
			public string GetTooltip(int item)
			{
				User user;
				UserCollectionROLite.UserCollectionROInfo info= _collection[_lut[item]];
				// The tooltip loads the full user by ID on each call, because the cached entry
				// holds only the columns shown in the list.
				user= User.Get(info.ID);
				// With user fields A to J, this gives "A | B | C | D", then E, then F, then "G H I
				// (J)" on four lines.
				return string.Format("{0} | {1} | {2} | {3}\n{4}\n{5}\n{6} {7} {8} ({9})",
					user.FullName, user.Phone1, user.Phone2, user.Phone3,
					user.AddressStreet1, user.AddressStreet2,
					user.AddressCity, user.AddressState, user.AddressZip, user.AddressCountry);
			}
			#endregion
		}
		#endregion
	}
}
