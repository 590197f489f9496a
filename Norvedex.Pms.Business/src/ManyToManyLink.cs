/*
 * Persists a link row joining two records by their numeric IDs, with a status and an optional link
 * type, and reads the foreign IDs linked to a primary ID. One static QueryBuilder is built once in
 * the static constructor and supplies the SELECT, INSERT and UPDATE text for every instance. Get,
 * Update and CreateParameters all bind to the parameter names that builder declares. Get loads one
 * active link inside a caller's transaction, and Update inserts or updates depending on IsNew and
 * then marks the object old. GetIds goes through the client data portal to DataPortal_GetIds,
 * which builds its SQL from criteria fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

using Norvedex.Common;
using Norvedex.Common.Data;

using static Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	#region Links

	[Serializable]
	public class ManyToManyLink : PmsBusinessBase<ManyToManyLink>

	{
		// ==============================================================
		#region static public readonly

		private static Norvedex.Common.Data.QueryBuilder _queryBuilder;

		/// <summary>
		/// Returns the shared static builder; being virtual, a derived type can override it and
		/// supply a builder for another table.
		/// </summary>
		internal virtual QueryBuilder QueryBuilder
		{
			get { return _queryBuilder; }
		}

		#endregion

		protected Status			_status;
		protected double			_table1Id;
		protected string			_table1;
		protected double			_table2Id;
		protected string			_table2;
		/// <summary>
		/// Undefined is stored as a NULL Type column; CreateParameters and SetFields convert
		/// between the two.
		/// </summary>
		protected LinkerType		_type;

		#region Public properties
		public Status Status
		{
			get { return _status; }
			set
			{
				SetProperty<Status>( "Status", ref _status, value );
			}
		}

		public double PrimaryTableId
		{
			get { return _table1Id; }
			set
			{
				SetProperty<double>( "PrimaryTableId", ref _table1Id, value );
			}
		}

		public double ForeignTableId
		{
			get { return _table2Id; }
			set
			{
				SetProperty<double>( "ForeignTableId", ref _table2Id, value );
			}
		}

		public LinkerType Type
		{
			get { return _type; }
			set
			{
				SetProperty<LinkerType>( "Type", ref _type, value );
			}
		}

		#endregion


		#region Factory Methods
		// ==============================================================
		static ManyToManyLink()
		{
			// The table name comes from the entity-type map, and the parameter names declared here
			// (@PrimaryID, @ForeignID, @Type) must match the ones bound in CreateParameters and
			// Get, or the generated statements will not find their values.
			_queryBuilder = new QueryBuilder( EntityTypeMap.GetTableNameByEntityType( typeof( ManyToManyLink ) ) );
			_queryBuilder.AddSimpleFields( "ID", "Status" );
			_queryBuilder.AddField( "Table1ID", "@PrimaryID" );
			_queryBuilder.AddField( "Table2ID", "@ForeignID" );
			_queryBuilder.AddField( "Type", "@Type" );

			// Called after every field is registered, so the generated statements cover all five
			// columns.
			_queryBuilder.Generate();
		}

		protected ManyToManyLink()
		{
		}
		// --------------------------------------------------------------
		internal static ManyToManyLink New( StateToken token, double primaryId, double foreignId )
		{
			// Creation goes through the client data portal with the caller's token; the two IDs
			// are then written straight to the fields, not through the property setters.
			ManyToManyLink link = ( ManyToManyLink ) ClientDataPortal.Create(
				new CreateCriteriaBase( token, typeof( ManyToManyLink ) ));

			link._table1Id = primaryId;
			link._table2Id = foreignId;

			return link;
		}
		// --------------------------------------------------------------
		internal static ManyToManyLink Get( double primaryId, double foreignId, IDbTransaction trans )
		{
			ManyToManyLink link = new ManyToManyLink();

			LinkerDataTable linkData = new LinkerDataTable();
			// Only a row with Active status counts, so an inactive link for the same pair is
			// treated as absent.
			Db.Select(
				trans,
				linkData,
				link.QueryBuilder.Select( "Status = @Status AND Table1ID = @PrimaryID AND Table2ID = @ForeignID" ),
				DbParam.StringIn( "@Status", Status.Active.ToString() ),
				DbParam.DoubleIn( "@PrimaryID", primaryId ),
				DbParam.DoubleIn( "@ForeignID", foreignId ) );

			if ( linkData.Rows.Count > 0 )
			{
				// Data is get from database - mark the object Old
				link.MarkOld();
				SetFields( link, linkData[ 0 ] );
			}

			// When no row matched, MarkOld was never called and the object is still new, so the
			// caller gets null instead of an empty link.
			if ( link.IsNew )
			{
				return null;
			}

			return link;
		}
		// --------------------------------------------------------------
		public static List<double> GetIds( double primaryKeyId, string forgeignTable )
		{
			LinkerCriteria criteria = new LinkerCriteria( primaryKeyId, forgeignTable );
			// The server method is named by a string, so renaming DataPortal_GetIds breaks this
			// call; the result comes back as object and is cast.
			return ( List<double> ) ClientDataPortal.Invoke( new ManyToManyLink(), "DataPortal_GetIds", criteria );
		}

		protected List<double> DataPortal_GetIds( Criteria criteria )
		{
			Criteria baseCriteria = criteria as Criteria;
			LinkerCriteria singleCriteria = criteria as LinkerCriteria;
			List<double> foreignkeyIds = new List<double>();

			// Identifiers cannot be SQL parameters, so the column and table names from the
			// criteria are formatted into the text, while the status and key values are bound as
			// parameters.
			string query = string.Format( "SELECT {0} FROM {1} WHERE Status = @Status AND {2} = @PrimaryKeyID",
			                              baseCriteria.ForeignIdColumnName,
			                              baseCriteria.LinkTableName,
			                              baseCriteria.PrimaryIdColumnName );

			// With a foreign table given, e.g. GetIds(5, "Unit"), the query gains "AND Table2ID IN
			// (SELECT ID FROM Unit WHERE Status <> @Deleted)", which drops links whose target row
			// is deleted.
			if ( singleCriteria != null )
			{
				// The table name is spliced into SQL text, so it is limited to letters, digits,
				// underscore, dot and square brackets.
				if ( ! IsSafeIdentifier( singleCriteria.ForeignTable ) )
				{
					throw new ArgumentException( "Invalid table name.", "criteria" );
				}

				query += string.Format(
					" AND {0} IN (SELECT ID FROM {1} WHERE Status <> @Deleted)",
					baseCriteria.ForeignIdColumnName,
					singleCriteria.ForeignTable );
			}

			using ( IDataReader reader = Db.ExecuteReader(
				query,
				DbParam.StringIn( "@Status", Status.Active ),
				DbParam.StringIn( "@Deleted", Status.Deleted ),
				DbParam.DoubleIn( "@PrimaryKeyID", baseCriteria.PrimaryKeyId ) ) )
			{
				while ( reader.Read() )
				{
					// Column 0 is the selected foreign ID column, read as a double.
					foreignkeyIds.Add( reader.GetDouble( 0 ) );
				}
			}

			return foreignkeyIds;
		}

		private static bool IsSafeIdentifier( string name )
		{
			return string.IsNullOrEmpty( name ) || Regex.IsMatch( name, @"^[A-Za-z0-9_\.\[\]]+$" );
		}
		#endregion

		#region DataManipulation
		// --------------------------------------------------------------

		internal void Update( bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans )
		{
			// Passes null parameters so the full overload builds them from the current field
			// values.
			Update( saveEntityHistory, ignoreCascade, null, trans, null );
		}

		// --------------------------------------------------------------
		internal override void Update( bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate )
		{
			// Don't do anything if noting was modified
			if ( ! this.IsDirty ) return;
			// Callers may pass their own parameter array; otherwise it is built from the current
			// fields.
			parameters = parameters ?? CreateParameters();
			// The base update runs first, before this class writes its own row.
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// IsNew chooses INSERT for an object that never came from the database, and otherwise
			// an UPDATE keyed on @ID.
			if ( IsNew )
			{
				Db.Run( trans,
				        RowLockActivator.AddRowLock( QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT , QueryBuilder.Insert() ),
				        parameters );
			}
			else
			{
				Db.Run( trans,
				        RowLockActivator.AddRowLock( QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update( "ID = @ID" ) ),
				        parameters );
			}

			// Data has been just saved into database - so mark the object Old
			MarkOld();
		}

		protected override DbParam[] CreateParameters()
		{
			// Undefined is written as NULL, so a link of type Undefined stores no Type value, and
			// SetFields reads that back as Undefined.
			string linkType = _type == LinkerType.Undefined ? null : _type.ToString();
			return new DbParam[] {
                DbParam.DoubleIn( "@ID", _id ),
                DbParam.StringIn( "@Status", _status.ToString() ),
                DbParam.DoubleIn( "@PrimaryID", _table1Id ),
                DbParam.DoubleIn( "@ForeignID", _table2Id ),
                DbParam.StringIn( "@Type", linkType ) };
		}

		// --------------------------------------------------------------
		private static void SetFields( ManyToManyLink link, LinkerRow row )
		{
			link._id = row.ID;
			// Enum.Parse throws if the stored status text is not a Status name.
			link._status = ( Status ) Enum.Parse( typeof( Status ), row.Status );
			link._table1Id = row.Table1ID;
			link._table2Id = row.Table2ID;
			// A NULL Type column maps to Undefined, the reverse of CreateParameters.
			if ( ! row.IsTypeNull() )
			{
				link._type = ( LinkerType ) Enum.Parse( typeof( LinkerType ), row.Type );
			}
			else
			{
				link._type = LinkerType.Undefined;
			}

			// Broken rules are rechecked against the values just loaded.
			link.BrokenRules.CheckRules();
		}
		#endregion

		#region Criterias

		/// <summary>
		/// Base Criteria for Many to Many links
		/// </summary>
		[Serializable]
		protected class Criteria : CriteriaBase
		{
			/// <summary>
			/// DataPortal_GetIds puts these column and table names into SQL text exactly as given.
			/// </summary>
			public double PrimaryKeyId;
			public string PrimaryIdColumnName;
			public string ForeignIdColumnName;
			public string LinkTableName;

			public Criteria( Type type )
				:
				base( type )
			{
			}

			public Criteria( double primaryKeyId, string primaryIdColumnName, string foreignIdColumnName, string linkTable, Type type )
				:
				this( type )
			{
				PrimaryKeyId = primaryKeyId;
				PrimaryIdColumnName = primaryIdColumnName;
				ForeignIdColumnName = foreignIdColumnName;
				LinkTableName = linkTable;
			}
		}

		/// <summary>
		/// Specific criteria for GetFoeignKeyIds method
		/// </summary>
		[Serializable]
		private class LinkerCriteria : Criteria
		{
			public string ForeignTable;

			/// <summary>
			/// Fixes the columns to Table1ID/Table2ID and the table to the mapped link table; only
			/// the primary ID and ForeignTable vary.
			/// </summary>
			public LinkerCriteria( double primaryKeyId, string forgeignTable )
				:
				base( primaryKeyId, "Table1ID", "Table2ID", EntityTypeMap.GetTableNameByEntityType( typeof( ManyToManyLink ) ), typeof( ManyToManyLink ) )
			{
				ForeignTable = forgeignTable;
			}
		}

		/// <summary>
		/// Criteria for Many to Many links
		/// </summary>
		[Serializable]
		protected class GetCriteria : Criteria
		{
			public double ForeignKeyId;

			/// <summary>
			/// Falls back to the standard link columns and the mapped link table.
			/// </summary>
			public GetCriteria( double primaryKeyId, double foreignKeyId, Type type )
				:
				this( primaryKeyId, foreignKeyId, "Table1ID", "Table2ID", EntityTypeMap.GetTableNameByEntityType( typeof( ManyToManyLink ) ), type )
			{
			}

			public GetCriteria( double primaryKeyId, double foreignKeyId, string primaryIdColumnName, string foreignIdColumnName, string linkTable, Type type )
				:
				base( primaryKeyId, primaryIdColumnName, foreignIdColumnName, linkTable, type )
			{
				ForeignKeyId = foreignKeyId;
			}
		}

		#endregion

	}

	#endregion
}
