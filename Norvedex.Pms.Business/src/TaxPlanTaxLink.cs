/*
 * Link record between a tax plan and a tax, stored in its own table through a query builder shared
 * by all instances. New creates an unsaved link, and Get loads one active link for a plan and tax
 * pair or returns null. GetIds lists a plan's linked ids through the data portal, and SetFields
 * copies a data row into a link.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Tax Plan/Tax Link
    /// </summary>
    [Serializable]
    public class TaxPlanTaxLink : ManyToManyLink
    {
        private static QueryBuilder _queryBuilder;

        private TaxPlanTaxLink()
        {

        }

        internal override QueryBuilder QueryBuilder
        {
            get
            {
                return _queryBuilder;
            }
        }

        static TaxPlanTaxLink()
        {
            string tableName = EntityTypeMap.GetTableNameByEntityType(typeof(TaxPlanTaxLink));
            _queryBuilder = new QueryBuilder(tableName);
            _queryBuilder.AddSimpleFields(new string[] { "ID", "Status" });
            _queryBuilder.AddField("TaxPlanID", "@PrimaryID");
            _queryBuilder.AddField("TaxID", "@ForeignID");
            _queryBuilder.Generate();
        }

        internal static TaxPlanTaxLink New(StateToken token, double primaryId, double foreignId)
        {
            TaxPlanTaxLink user = (TaxPlanTaxLink)Common.ClientDataPortal.Create(new CreateCriteriaBase(token, typeof(TaxPlanTaxLink)));
            // The primary side is the tax plan and the foreign side the tax, with table names
            // resolved through EntityTypeMap.
            user._table1Id = primaryId;
            user._table1 = EntityTypeMap.GetTableNameByEntityType(typeof(TaxPlan));
            user._table2Id = foreignId;
            user._table2 = EntityTypeMap.GetTableNameByEntityType(typeof(Tax));

            return user;
        }

        internal static TaxPlanTaxLink Get(double primaryId, double foreignId, IDbTransaction trans)
        {
            TaxPlanTaxLink user = new TaxPlanTaxLink();

            Model.TaxPlansTaxesLinkDataTable t = new Model.TaxPlansTaxesLinkDataTable();
            // Only rows with Active status match, so a deleted link for the same pair is not
            // returned.
            Db.Select(trans,
              t,
              user.QueryBuilder.Select("Status = @Status AND TaxPlanID = @PrimaryID AND TaxID = @ForeignID"),
                DbParam.StringIn("@Status", Status.Active.ToString()),
                DbParam.DoubleIn("@PrimaryID", primaryId),
                DbParam.DoubleIn("@ForeignID", foreignId));
            // Without a matching row the object stays new, which the IsNew check below turns into
            // null.
            if (t.Rows.Count > 0)
            {
                user.MarkOld();
                SetFields(user, t[0]);
            }

            if (user.IsNew)
            {
                return null;
            }

            return user;
        }

        public static List<double> GetIds(double primaryKeyId)
        {
            // The criteria carries the plan id, both column names and the link table name for
            // DataPortal_GetIds.
            return (List<double>)Common.ClientDataPortal.Invoke(new TaxPlanTaxLink(), "DataPortal_GetIds",
                                                                new Criteria(primaryKeyId,
                                                                             "TaxPlanID",
                                                                             "TaxID",
                                                                             EntityTypeMap.GetTableNameByEntityType(typeof(TaxPlanTaxLink)),
                                                                             typeof(TaxPlanTaxLink)));
        }

        private static void SetFields(TaxPlanTaxLink link, Model.TaxPlansTaxesLinkRow row)
        {
            link._id = row.ID;
            // Enum.Parse throws if the stored status text is not a Status member name.
            link._status = (Status)Enum.Parse(typeof(Status), row.Status);
            link._table1Id = row.TaxPlanID;
            link._table2Id = row.TaxID;

            // Rules are rechecked after the fields are loaded.
            link.BrokenRules.CheckRules();
        }
    }
}
