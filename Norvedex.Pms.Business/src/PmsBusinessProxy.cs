using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Lets us fetch any arbitrary value through the data portal - allows much simpler creation of business proxy methods
	/// for indepedant "read only" elements that we don't want to create a full fetch data portal method for.
	/// </summary>
	/// <typeparam name="T">The type of DataTable we are going to use to fetch.</typeparam>
	[Serializable]
	internal class PmsBusinessProxy<T> : PmsBusinessBase<PmsBusinessProxy<T>> where T : DataTable, new()
	{
		/// <summary>
		/// A custom criteria with the select statement that the get will use.
		/// </summary>
		[Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// The criteria travel through the data portal, so the delegate and its target are
			/// serialized with them.
			/// </summary>
			public GetFromTableDelegate GetFromRow;
			public string select;

			public Criteria( [NotNull] GetFromTableDelegate callback, [NotNull] string select )
				: base( typeof( PmsBusinessProxy<T> ) )
			{
				this.select = select;
				GetFromRow = callback;
			}
		}

		/// <summary>
		/// The delegate thatconverts from DataRow to its 'real' return type.
		/// </summary>
		/// <param name="row">The row of data.</param>
		/// <returns>Whatever type the delegate returns. Use this to extract data or create a prefab object from the data.</returns>
		public delegate object GetFromTableDelegate( [NotNull] T row );

        [CanBeNull]
		private object payload;

		/// <summary>
		/// Gets the specified callback.
		/// </summary>
		/// <param name="callback">The callback.</param>
		/// <param name="select">The select.</param>
		/// <returns></returns>
		[CanBeNull]
		public static object Get( [NotNull] GetFromTableDelegate callback, [NotNull] string select )
		{
			// Returns null unless the query gave exactly one row.
			return ((PmsBusinessProxy<T>) ClientDataPortal.Fetch( new Criteria( callback, select ) )).payload;
		}

		/// <summary>
		/// Fetches the data from the database, parses it and uses the callback to convert it to the 'real' return type.
		/// </summary>
		/// <param name="criteria">The criteria.</param>
		protected override void DataPortal_Fetch( [NotNull] object criteria )
		{
			T table = new T( );
		    Db.Select(table, ((Criteria) criteria).select);
			
			// With zero rows or with more than one, payload stays null and the callback is never
			// called.
			if( table.Rows.Count == 1 ) payload = ((Criteria) criteria).GetFromRow( table );
		}

		/// <summary>
		/// Always throws, as this proxy only reads.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="NotSupportedException"/>
		protected override DbParam[] CreateParameters()
		{
			// Saving would need parameters, so throwing here keeps the read-only proxy from being
			// saved.
			throw new NotSupportedException( "The method or operation is not supported." );
		}
	}
}
