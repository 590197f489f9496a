/*
 * Loads and saves the active base rates of an account as one collection. The static Get methods
 * build a Criteria and pass it to the client data portal, which returns into DataPortal_Fetch.
 * There, each Criteria field that has a value adds one condition to the query, and one BaseRate is
 * built per returned row. Saving goes through DataPortal_Update, which opens a transaction and
 * lets Update write the deletions first and then every remaining item.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	[Serializable()]
	public class BaseRateCollection : PmsBusinessCollectionBase<BaseRate>
	{
		private BaseRateCollection()
		{

		}

		public static BaseRateCollection New()
		{
			return new BaseRateCollection();
		}

		public static BaseRateCollection Get( double productTypeId )
		{
			// The double overload of the Criteria constructor sets only ProductId, so this filters
			// rates by product, not by rate type.
			return (BaseRateCollection) ClientDataPortal.Fetch( new Criteria( productTypeId )  );
		}

		public static BaseRateCollection GetRateType(double rateTypeId)
		{
            return (BaseRateCollection)ClientDataPortal.Fetch(new Criteria { RateTypeId = rateTypeId });
		}

		public static BaseRateCollection Get( StateToken token )
		{
			return (BaseRateCollection) ClientDataPortal.Fetch( new Criteria( token.PortalAccountId )  );
		}

		public static new BaseRateCollection Get( RateType rateType )
		{
			return (BaseRateCollection) ClientDataPortal.Fetch( new Criteria( rateType ) );
		}

		/// <summary>
		/// Linear scan that returns the first rate whose RateTypeID equals the argument exactly, or
		/// null when none does; ContainsRateType uses the same test.
		/// </summary>
		public BaseRate GetByRateTypeID( double rateTypeId )
		{
			foreach( BaseRate baseRate in this )
			{
				if( baseRate.RateTypeID == rateTypeId )
					return baseRate;
			}

			return null;
		}

		/// <summary>
		/// Removed items are marked Deleted and written before the live items. The removed list is
		/// then emptied so a second save does not write them again, and every write shares the
		/// caller's transaction.
		/// </summary>
		internal void Update( bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans )
		{
			foreach( BaseRate b in this.deletedList )
			{
				b.Status = Status.Deleted;
				b.Update( saveEntityHistory, ignoreCascade, trans );
			}
			this.deletedList.Clear();

			foreach( BaseRate baseRate in this )
			{
				baseRate.Update( saveEntityHistory, ignoreCascade, trans );
			}
		}

		public bool ContainsRateType( double rateTypeId )
		{
			foreach( BaseRate baseRate in this )
			{
				if( baseRate.RateTypeID == rateTypeId )
					return true;
			}

			return false;
		}

		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase crit = (UpdateCriteriaBase)criteria;

			// If Update throws, CommitTransaction is skipped, so none of the writes are committed.
			using(IDbTransaction trans = Db.BeginTransaction())
			{
				this.Update( crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans );

				Db.CommitTransaction(trans);
			}
		}

		protected override void DataPortal_Fetch( object criteria )
		{
			Criteria crit = (Criteria)criteria;

			Model.BaseRatesDataTable dt = new Norvedex.Pms.Business.Model.BaseRatesDataTable();

			// Only active rows are read. For example, a Criteria with only RateTypeId set gives
			// "Status = @Status AND RateTypeId = @RateTypeId"; all four parameters are still
			// passed, with the unset ones holding null.
			string where = "Status = @Status";
			if( crit.RateTypeId.HasValue ) where += " AND RateTypeId = @RateTypeId";
			if( crit.ProductId.HasValue ) where += " AND ProductID = @ProductID";
            if (crit.AccountID.HasValue) where += " AND PAID = @Paid";

			Db.Select( dt, BaseRate.QueryBuilder.Select( where ),
				DbParam.StringIn( "@Status", Status.Active.ToString() ),
                DbParam.DoubleIn("@ProductID", crit.ProductId),
				DbParam.DoubleIn( "@RateTypeId", crit.RateTypeId), 
                DbParam.IntegerIn("@Paid", crit.AccountID));

			foreach( Model.BaseRatesRow row in dt )
			{
				List.Add( BaseRate.Get( row ) );
			}
		}

		[Serializable()]
		public class Criteria
		{
			public double? RateTypeId;
            public double? ProductId;
            public int? AccountID;

			public Criteria()
			{
			}

            public Criteria(int accountID)
            {
                this.AccountID = accountID;
            }

			public Criteria( RateType rateType )
			{
				RateTypeId = rateType.ID;
			}

            public Criteria(double productId)
            {
                this.ProductId = productId;
            }
		}
	}
}
