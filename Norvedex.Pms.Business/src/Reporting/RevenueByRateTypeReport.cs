/*
 * Revenue report grouped by date period and rate type. The full constructor passes a filter
 * description to the base and keeps the chosen rate type IDs. DefineFields registers the group and
 * detail columns and their subtotal and grand total sums. GenerateSql then sums line item amount,
 * tax and amount plus tax per group.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;
using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business.Reporting
{
    public class RevenueByRateTypeReport : RevenueReportBase
    {
        /// <summary>
        /// Rate type IDs to restrict to. It stays null when the parameterless constructor is used,
        /// and GenerateSql treats null or empty as no restriction.
        /// </summary>
        protected List<double> FilteredOn;

        public RevenueByRateTypeReport()
        {
            DefineFields();
        }

        public RevenueByRateTypeReport(State state,
                                       RateTypeCollection allrateTypes,
                                       List<double> filter, 
                                       DatePair[] dates,
                                       GroupBy groupBy)
            : base(state, dates, groupBy, BuildFilterString(allrateTypes, filter, "All Rate Types"))
        {
            FilteredOn = filter;
            DefineFields();
        }

        private void DefineFields()
        {
            DefineFrameworkField(Field.Template.Description, TemplateType.Report_Revenue_ByRateType.GetValue<NameAttribute, string>());
            DefineFields(FieldType.Group, PopulationType.Selected, Field.RateTypeName);
            DefineFields(FieldType.Details, PopulationType.Selected, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail);
                                            
            // Each detail column is summed once per group, and again over the whole report below.
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail); 
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);

            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);                          
            ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
        }


        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            Parameters["Filters"] = Str.CommaSeparatedList(FilteredOn);
        }

        protected override string GenerateSql(List<DbParam> dbParams)
        {
            List<string> args = new List<string>();

            string createDate = CreateDateGroupBy(GroupBy);
            args.Add(createDate);
            // The list order must match the placeholders: {0} is the date expression, {1} to {5}
            // are the column aliases, {6} is the recognition join and {7} is the recognition
            // condition.
            args.AddRange(new string[] { Field.GroupHeaderTitle.DbColumn, Field.RateTypeName.DbColumn, Field.RevenueDetail.DbColumn, Field.TaxCollectedDetail.DbColumn, Field.CostDetail.DbColumn });

            args.Add(GetJoinForRecognitionOption());
            args.Add(GetWhereForRecognitionOption("LI."));

            // RevenueDetail takes the sum of Amount, TaxCollectedDetail the sum of Tax, and
            // CostDetail the sum of Amount plus Tax. The LEFT JOIN keeps line items that have no
            // matching rate type, and ISNULL labels them 'Discounts'.
            string sql = string.Format(@"
					SELECT 
						CAST({0} AS DATETIME) AS {1},
						ISNULL(RT.Name,'Discounts') AS {2},
						SUM(LI.Amount) AS {3}, SUM(LI.Tax) AS {4}, SUM(LI.Amount + LI.Tax) AS {5}
					FROM LineItems LI
						LEFT JOIN RateTypes RT ON LI.RateID = RT.ID
						{6}
					WHERE 
						LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount) AND Li.Paid = @Paid
						AND {7}", args.ToArray());

            // The IDs are written into the SQL as a literal list. Rows with no matching rate type
            // have a NULL RT.ID, so a non-empty filter also drops the 'Discounts' group.
            if (FilteredOn != null && FilteredOn.Count > 0)
                sql += " AND RT.ID IN (" + Str.CommaSeparatedList(FilteredOn) + ") ";

            // Discount lines are kept whether or not they have a RateID; all other lines need a
            // RateID.
            sql += " AND ((LI.Type = 'Discount') OR (LI.RateID is not NULL AND LI.Type<>'Discount')) ";

            // Grouping uses the same date expression as the SELECT so that column is valid.
            // Ordering casts it to DATETIME so the periods sort by date.
            sql += "GROUP BY " + createDate + ", RT.Name ";
            sql += "ORDER BY CAST(" + createDate + " AS DATETIME), RT.Name ";

            return sql;
        }
    
    }
}
