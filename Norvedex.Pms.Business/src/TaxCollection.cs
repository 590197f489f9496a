/*
 * Loads and saves the Tax records of a portal account through the client data portal. The static
 * factories build a Criteria, and DataPortal_Fetch turns it into a WHERE clause: active taxes only
 * by default, optionally narrowed to one tax plan. Update writes removed items as Deleted and then
 * saves every remaining item, all in one transaction.
 */
namespace Norvedex.Pms.Business
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Resources;

    using Norvedex.Pms.Business;
    using Norvedex.Common;
    using Norvedex.Common.Data;
    
    /// <summary>
    /// This class is responsible for aggregating Tax data
    /// </summary>
    [Serializable]
    public class TaxCollection : PmsBusinessCollectionBase<Tax>
    {
        private TaxCollection()
        {
        }
        
        public static TaxCollection New()
        {
            return new TaxCollection();
        }

        public static TaxCollection Get(StateToken token)
        {
            return (TaxCollection)ClientDataPortal.Fetch(new Criteria(token.PortalAccountId));
        }

        /// <summary>
        /// Only to be used by developers to look at previous Taxes
        /// </summary>
        public static TaxCollection GetIncludingDeleted(StateToken token)
        {
            return (TaxCollection)ClientDataPortal.Fetch(new Criteria(token.PortalAccountId) { IncludeDeleted = true });
        }

        public static TaxCollection Get(StateToken token, double taxPlanId)
        {
            return (TaxCollection)ClientDataPortal.Fetch(new Criteria(token.PortalAccountId, taxPlanId));
        }
        
        #region Data Access

        [Serializable]
        public class Criteria
        {
            /// <summary>
            /// A null PortalId or TaxPlanId adds no condition to the fetch, so that field is not
            /// filtered on.
            /// </summary>
            public int? PortalId = null;
            public double? TaxPlanId = null;
            public bool IncludeDeleted = false;

            public Criteria(int portalId, double taxPlanId) : this(portalId) { this.TaxPlanId = taxPlanId; }
            public Criteria(int portalId) { this.PortalId = portalId; } 
        }
        /// <summary>
        /// Runs inside the caller's transaction and does not commit. Removed taxes are saved with
        /// Status Deleted rather than dropped, and deletedList is cleared afterwards so a second
        /// call does not write them again.
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            foreach (Tax tax in deletedList)
            {
                tax.Status = Status.Deleted;
                tax.Update(saveEntityHistory, ignoreCascade, trans);
            }
            this.deletedList.Clear();
            foreach (Tax tax in this.List)
            {
                tax.Update(saveEntityHistory, ignoreCascade, trans);
            }
        }

        protected override void DataPortal_Update(object criteria)
        {
            UpdateCriteriaBase updateCriteria = (UpdateCriteriaBase)criteria;
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                this.Update(updateCriteria.SaveEntityHistory, updateCriteria.IgnoreCascadeOperations, trans);
                // Commits only after every tax has been written, so the deletes and updates land
                // together.
                Db.CommitTransaction(trans);
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria searchCriteria = (Criteria)criteria;
            Model.TaxesDataTable dt = new Model.TaxesDataTable();
            
            // Starting with 1=1 lets each optional filter begin with AND. For example,
            // IncludeDeleted false, TaxPlanId 5 and PortalId 12 select active taxes of account 12
            // that have an active link to plan 5.
            string where = "1=1 ";
            if (!searchCriteria.IncludeDeleted)
                where += " AND Status = @Active ";
            if (searchCriteria.TaxPlanId.HasValue)
                where += " AND ID IN (SELECT TaxID FROM TaxPlansTaxesLink WHERE TaxPlanID = @TaxPlanID AND Status = @Active) ";
            if (searchCriteria.PortalId.HasValue)
                where += " AND PAID = @PortalID";

            string sql = Tax.QueryBuilder.Select(where);
            
            // All three parameters are passed every time, even when the WHERE clause does not use
            // them, and TaxPlanId and PortalId may be null here.
            Db.Select(dt, sql, 
                DbParam.StringIn("@Active", Status.Active.ToString()),
                DbParam.DoubleIn("@TaxPlanID", searchCriteria.TaxPlanId),
                DbParam.IntegerIn("@PortalID", searchCriteria.PortalId)
                );
            
            foreach (Model.TaxesRow row in dt)
                this.List.Add(Tax.Get(row));            
        }

        #endregion
    }
}
