/*
 * Two collections, for tax plans and for seasons, that load their items through ClientDataPortal.
 * Each Criteria object chooses which SQL filter clauses DataPortal_Fetch adds. Each row that comes
 * back is wrapped by the item type's Get. DataPortal_Update saves items in one transaction: first
 * the queued deleted items, after their Status is set to Deleted, then the live list. The deleted
 * queue is cleared only after the commit succeeds.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    #region class TaxPlanCollection

    [Serializable]
    public class TaxPlanCollection : PmsBusinessCollectionBase<TaxPlan>
    {
		#region Constructors

		private TaxPlanCollection() { }

		#endregion

		#region Methods

		/// <summary>
		/// Linear scan that returns the first item with a matching ID, or null if no item matches.
		/// </summary>
		public TaxPlan GetByID(double ID)
		{
			foreach (TaxPlan item in base.List)
			{
				if (item.ID == ID)
					return item;
			}
			return null;
		}
	
		#endregion

		#region Initialize

		public static TaxPlanCollection New()
		{
			return new TaxPlanCollection();
		}

		[Serializable]
		public class Criteria
		{
			/// <summary>
			/// Each constructor sets only its own filter. AllStatus starts as false, so only active
			/// plans are loaded unless the two-argument constructor passes true. Every constructor
			/// leaves at least one clause for DataPortal_Fetch to use.
			/// </summary>
			public Criteria(double productTypeId)
			{
                this.ProductTypeId = productTypeId;
			}
			public Criteria(int portalId)
			{
				this.PortalId = portalId;
			}

			public Criteria(int portalId, bool allStatus)
			{
				this.PortalId = portalId;
				this.AllStatus = allStatus;
			}

			public int? PortalId;
			public double? ProductTypeId;
			public bool AllStatus = false;
		}

		public static TaxPlanCollection Get(StateToken token)
		{
            return (TaxPlanCollection)ClientDataPortal.Fetch(new Criteria(token.PortalAccountId));
		}

        public static TaxPlanCollection Get(int portalId)
        {
            return (TaxPlanCollection)ClientDataPortal.Fetch(new Criteria(portalId));
        }

		public static TaxPlanCollection Get(int portalId, bool allStatus)
		{
			return (TaxPlanCollection )ClientDataPortal.Fetch(new Criteria(portalId, allStatus));
		}
		#endregion

		#region Data Access

		/// <summary>
		/// Deleted items are saved before live ones. All of them share tx, so a failure anywhere
		/// leaves nothing committed.
		/// </summary>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;

			using (IDbTransaction tx = Db.BeginTransaction())
			{
				foreach (TaxPlan item in deletedList)
				{
					item.Status = Status.Deleted;
					item.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, tx);
				}

				foreach (TaxPlan item in base.List)
				{
					item.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, tx);
				}

				Db.CommitTransaction(tx);
				// Cleared only once the commit went through, so an exception leaves them queued.
				deletedList.Clear();
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria c = (Criteria)criteria;

			Model.TaxPlansDataTable taxPlans = new Model.TaxPlansDataTable();

			// Every clause is added with a leading " AND " so that the clauses can be joined in
			// any combination.
			string sCriteria = "";
			if (c.ProductTypeId != null)
			{
                sCriteria += " AND ProductTypeID = @ProductTypeID";
			}

			if (c.PortalId != null)
			{
				sCriteria += " AND PAID = @PortalID";
			}

			if (!c.AllStatus)
			{
				sCriteria += " AND Status = @Status";
			}

			// Removes the first five characters, " AND ". For example, with a PortalId, no
			// ProductTypeId and AllStatus false, the text " AND PAID = @PortalID AND Status =
			// @Status" becomes "PAID = @PortalID AND Status = @Status".
			sCriteria = sCriteria.Substring(5, sCriteria.Length - 5);

            // All three parameters are passed whether or not a clause uses them, and only the
            // names that appear in sCriteria take effect.
            Db.Select(taxPlans, TaxPlan.QueryBuilder.Select(sCriteria),
				DbParam.StringIn("@Status", Status.Active.ToString()),
				DbParam.DoubleIn("@ProductTypeID", c.ProductTypeId),
				DbParam.IntegerIn("@PortalID", c.PortalId));

			foreach (Model.TaxPlansRow row in taxPlans)
			{
				base.List.Add(TaxPlan.Get(row));
			}
		}
		#endregion
	}

	#endregion

	#region class SeasonCollection

    /// <summary>
    /// Unlike tax plans, seasons are always filtered to the active status, and their IDs and portal
    /// are written straight into the SQL text.
    /// </summary>
    [Serializable]
	public class SeasonCollection : PmsBusinessCollectionBase<Season>
	{
		#region Constructors

		private SeasonCollection() { }

		#endregion

		#region Initialize

		public static SeasonCollection New()
		{
			return new SeasonCollection();
		}

		[Serializable]
		public class Criteria
		{
			/// <summary>
			/// Each constructor sets only one of these fields, so a fetch filters either by IDs or
			/// by portal.
			/// </summary>
			public List<double> Ids;
            public StateToken? token;

            public Criteria(StateToken token)
            {
                this.token = token;
            }
			public Criteria(List<double> ids)
			{
                this.Ids = ids;
			}
		}

        public static SeasonCollection Get(StateToken token)
        {
            return (SeasonCollection)ClientDataPortal.Fetch(new Criteria(token));
        }

		public static SeasonCollection Get(List<double> ids)
		{
			return (SeasonCollection)ClientDataPortal.Fetch(new Criteria(ids));
		}
		#endregion

		#region Data Access

		/// <summary>
		/// Uses the same order as the tax plan update: deleted items are marked Deleted and saved
		/// first, then the live list, all in one transaction.
		/// </summary>
		protected override void DataPortal_Update(object criteria)
		{
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;

			using (IDbTransaction tx = Db.BeginTransaction())
			{
				foreach (Season item in deletedList)
				{
					item.Status = Status.Deleted;
					item.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, tx);
				}

				foreach (Season item in base.List)
				{
					item.Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, tx);
				}

				Db.CommitTransaction(tx);
				// Cleared only after the commit, so a failure keeps the deletions queued for the
				// next save.
				deletedList.Clear();
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria c = (Criteria)criteria;

			Model.SeasonsDataTable seasons = new Model.SeasonsDataTable();

            // Because the Status clause always comes first, later clauses can simply add " AND
            // ..." with no trimming.
            string sCriteria = "Status = @Status";

            // An empty ID list asks for no seasons. A null list adds no ID filter, so every active
            // season matching the other clauses is returned.
            if (c.Ids != null && c.Ids.Count == 0)
                return;
            if (c.Ids != null && c.Ids.Count > 0)
            {
                // The IDs are joined into the IN list itself rather than passed as parameters.
                sCriteria += " AND ID IN (" + Str.CommaSeparatedList(c.Ids) + ")";
            }

            if (c.token != null)
            {
                // This clause is added only when the token constructor was used; with it, all
                // active seasons of that portal are returned.
                sCriteria += " AND PAID = " + c.token.Value.PortalAccountId;
            }

			// Only @Status is bound, because the other values are already in the text.
			Db.Select(seasons, Season.QueryBuilder.Select(sCriteria), DbParam.StringIn("@Status", Status.Active.ToString()));

			foreach (Model.SeasonsRow row in seasons)
			{
				base.List.Add(Season.Get(row));
			}
		}
		#endregion
	}

    #endregion

}
