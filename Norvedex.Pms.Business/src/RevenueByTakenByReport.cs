/*
 * Builds the SQL for a revenue report that splits active room and extra line-item revenue by the
 * string value of an invoice meta attribute, per date bucket. The inner Groups query counts and
 * sums line items per bucket and attribute value. The MT query sums all matching line items per
 * bucket, and the two are joined on the bucket so each group row carries the bucket total. An
 * optional Filter narrows the attribute values through generated parameters.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    public class RevenueByTakenByReport : RevenueByColumnReport
    {
        /// <summary>
        /// Hides the base class's Fields with this report's column set, and is also the definition
        /// passed to the base constructor.
        /// </summary>
        private new static readonly FieldDefinition Fields = new FieldDefinition(Field.TakenBy, Field.SourceNumSales, Field.SourceNumSalesSubTotal, Field.SourceNumSalesTotal,
            Field.SourcePercentSales, Field.SourcePercentSalesSubTotal, Field.SourcePercentSalesTotal);

        public RevenueByTakenByReport(State state, List<string> filter, DatePair[] dates, GroupBy groupBy) :
            base(state, filter, dates, groupBy, "TakenBy", "All Sources", NameAttribute.GetValue(TemplateType.Report_Revenue_ByTakenBy), Fields)
        {
        }

        #region DataAccess

        protected override string GenerateSql(List<DbParam> dbParams)
        {
            dbParams.Add(DbParam.StringIn("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))));
            dbParams.Add(DbParam.StringIn("@MAName", MetaName));

            List<string> parms = new List<string>();
            string dateGroupBy = CreateDateGroupBy(GroupBy);
            parms.Add(dateGroupBy);
            // Placeholder order matters: {0} is the date grouping expression, {1} the bucket
            // title, {2} the attribute value and {3} the sale count. {4} is the PercentSales
            // column, which MT fills with the bucket's total amount. {5} is the group's amount,
            // {6} the recognition condition and {7} the filter.
            parms.AddRange(new[] { 
                Field.GroupHeaderTitle.DbColumn
                , Fields.AttributeName.DbColumn
                , Fields.NumberOfSales.DbColumn
                , Fields.PercentSales.DbColumn
                , Field.RevenueDetail.DbColumn });
            
            parms.Add(GetWhereForRecognitionOption());
            parms.Add(GetWhereForFilter(dbParams));

            // Because the MA status and filter conditions sit in WHERE, line items whose invoice
            // has no active attribute row drop out of the groups. MT still includes them in the
            // bucket total.
            string sql = string.Format(@"
				SELECT Groups.*, {4} FROM
				(
					SELECT 
						CAST({0} AS DATETIME) AS {1},
						MA.StringValue AS {2},
						COUNT(MA.StringValue) AS {3},		
						SUM(LI.Amount) AS {5}
					FROM LineItems LI
						INNER JOIN Invoices I ON LI.InvoiceID = I.ID
						LEFT JOIN MetaAttributes MA ON MA.RecordID = I.ID AND MA.Category = @Invoices AND MA.Name = @MAName
					WHERE
						LI.Status = @Active AND LI.Type IN (@Room, @Extra)
						AND MA.Status = @Active    
						AND LI.DATE Between @FromDate AND @ToDate AND {6} {7}
					GROUP BY {0}, MA.StringValue
				) Groups
				INNER JOIN
					(SELECT CAST({0} AS DATETIME) AS {1},
						SUM(LI.Amount) AS {4}
					 FROM LineItems LI INNER JOIN Invoices I ON LI.InvoiceID = I.ID
					 WHERE
						LI.Status = @Active AND LI.Type IN (@Room, @Extra)
						AND LI.DATE Between @FromDate AND @ToDate AND {6}
					 GROUP BY {0}) MT ON MT.{1} = Groups.{1}
				ORDER BY {1}, {2}", parms.ToArray());

            return sql;
        }
        
        private string GetWhereForFilter(List<DbParam> dbParams)
        {
            const string FORMAT = " AND MA.StringValue IN ( {0})";

            string ret = "";

            if (Filter != null && Filter.Count > 0)
            {
                List<string> paramNames = new List<string>();
                int index = 0;
                foreach (string value in Filter)
                {
                    string paramName = "@TakenByFilter" + index;
                    dbParams.Add(DbParam.StringIn(paramName, value));
                    paramNames.Add(paramName);
                    index++;
                }
                ret = string.Format(FORMAT, string.Join(", ", paramNames.ToArray()));
            }

            return ret;
        }

        #endregion

        protected override bool CountRetailSales
        {
            get
            {
                return false;
            }
        }

    }
}
