/*
 * Loads the active revenue accounts of one portal account, sorted by Name, and saves the
 * collection in a single transaction. Get passes a Criteria through the client data portal to
 * DataPortal_Fetch, which builds one RevenueAccount per row.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable()]
	public class RevenueAccountCollection : PmsBusinessCollectionBase<RevenueAccount>
	{
		private RevenueAccountCollection()
		{

		}

		/// <summary>
		/// Linear scan that returns the first account with exactly this ID, or null.
		/// </summary>
		public RevenueAccount GetByID( double ID )
		{
			foreach( RevenueAccount account in List )
			{
				if( account.ID == ID )
					return account;
			}

			return null;
		}

		public static RevenueAccountCollection New()
		{
			return new RevenueAccountCollection();
		}

		public static RevenueAccountCollection Get( int portalAccountId )
		{
			return (RevenueAccountCollection)ClientDataPortal.Fetch( new Criteria( portalAccountId ) );
		}

		protected override void DataPortal_Update( object criteria )
		{
			UpdateCriteriaBase crit = (UpdateCriteriaBase)criteria;

			using( IDbTransaction trans = Db.BeginTransaction() )
			{
				// Removed accounts are marked Deleted and written before the live ones, and then
				// the removed list is cleared; if any write throws, the commit is skipped.
				foreach( RevenueAccount a in deletedList )
				{
					a.Status = Status.Deleted;
					a.Update( crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans );
				}
				deletedList.Clear();

				foreach( RevenueAccount account in List )
				{
					account.Update( crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans );
				}

				Db.CommitTransaction( trans );
			}
		}

		protected override void DataPortal_Fetch( object criteria )
		{
			Criteria crit = (Criteria)criteria;

			Model.RevenueAccountsDataTable dt = new Norvedex.Pms.Business.Model.RevenueAccountsDataTable();

			// Only rows with Active status and the given PAID are read.
			Db.Select( dt,
				RevenueAccount.QueryBuilder.Select( "Status = @Status AND PAID = @PortalAccountId", "Name" ),
				DbParam.StringIn( "@Status", Status.Active.ToString() ), DbParam.IntegerIn( "@PortalAccountId", crit.PortalAccountId ) );

			foreach( Model.RevenueAccountsRow row in dt )
			{
				List.Add( RevenueAccount.Get( row ) );
			}
		}

		[Serializable()]
		public class Criteria
		{
			public int PortalAccountId;

			public Criteria( int portalAccountId )
			{
				PortalAccountId = portalAccountId;
			}

		}
	}
}
