/*
 * Builds a revenue report for group invoices: the charges and taxes on active, non-markup line
 * items of each group's linked sub-invoices within the report dates are summed per group invoice
 * and labelled by its check-out date. GetData binds the query parameters, runs the SQL from
 * GenerateSql through ClientBusinessProcess.FreeQuery, then CollapseGroups turns each row's group
 * header date into a month or year title. DefineFields declares the group, detail and aggregate
 * fields the base report uses to lay out and total the rows; both constructors call it.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Xml;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business.Resources;
using Norvedex.Pms.Business.Expedia;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// <para>
    /// This report lists all charges applicable to group sub-invoices, based on their linked date, grouped by date as distinguished
    /// by the desired GroupBy enum. Metrics include totals by group-subinvoice-date group, total by date group, 
    /// and total for the whole report.  
    /// </para>
    /// </summary>
    public class RevenueByGroup : RevenueReportBase
    {
        public RevenueByGroup()
        {
            DefineFields();
        }

        /// <summary>
        /// Constructs a RevenueByGroup report
        /// </summary>
        /// <param name="state"></param>
        /// <param name="dates">Must be an array of length 1.</param>
        /// <param name="groupBy"></param>
        public RevenueByGroup(State state, DatePair[] dates, GroupBy groupBy)
            : base(state, dates, groupBy, "Groups")
        {
            DefineFields();
        }

        #region Defining the Report

        private void DefineFields()
        {
            // The report description comes from the name attribute of the by-group revenue
            // template type.
            base.DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Revenue_ByGroup));

            // Each group row shows the group name and the contact's name.
            base.DefineFields(FieldType.Group, PopulationType.Selected,
                Field.RevenueGroupName, Field.GuestName);

            // Detail rows carry revenue, tax and cost; the three aggregates below sum each detail
            // field per group, and the next three sum it over the whole report.
            base.DefineFields(FieldType.Details, PopulationType.Selected,
                Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail);

            base.GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            base.GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            base.GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);

            base.ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            base.ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            base.ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
        }

        #endregion

        #region GetData

        /// <summary>
        /// Builds the query that lists the revenue and taxes of each group by date.
        /// </summary>
        /// <param name="dbParams"></param>
        /// <returns></returns>
        protected override string GenerateSql(List<DbParam> dbParams)
        {
            // The inner subquery sums Amount and Tax per parent invoice (Linker Table1ID) over
            // line items of its linked sub-invoices (Table2ID), skipping deleted links, so a group
            // with no matching line items drops out of the INNER JOIN. The cost column is amount
            // plus taxes. A null check-out date becomes a fixed minimum date literal. Placeholder
            // {0}, the group header column, is both the first column and the sort key.
            string sql = String.Format(@"
            SELECT    [CheckOutDate] as {0},
                            [GroupName] as {1}, 
                            [ContactName] as {2} , 
                            [CheckOutDate] as {3} , 
                            [TotalAmount] as {4}, 
                            [Taxes] as {5},
                            [TotalAmount]+[Taxes] as {6}  
            FROM ( 
            SELECT 
              Invoices.ID AS [ID], 
          ISNULL(Users0.LastName, '')+', '+ ISNULL(Users0.FirstName, '') AS [ContactName], 
          ISNULL(Invoices.CheckInDate, '1/1/1753 12:00:00 AM') AS [CheckInDate], 
          ISNULL(Invoices.CheckOutDate, '1/1/1753 12:00:00 AM') AS [CheckOutDate],
          ISNULL(Invoices.GroupName, '') AS [GroupName], 
          ISNULL(Invoices.ConfirmationNumber, '') AS [ConfirmationNumber], 
          ISNULL(SubInvoiceLineItems.TotalAmount, 0) [TotalAmount], 
          ISNULL(SubInvoiceLineItems.TotalTaxes, 0) AS [Taxes]  
         
            FROM Invoices 
                  Left JOIN Users Users0 ON Invoices.PrimaryContactID = Users0.ID  
            
            INNER JOIN -- Grab the sum of charges and taxes from all lineitems of the group sub-invoices through Linker
                (
                  SELECT SUM(Amount) TotalAmount, SUM(Tax) TotalTaxes, LJ.Table1ID as InvoiceID 
                  FROM LineItems LI 
                  JOIN Linker LJ ON LJ.Type = @GroupInvoice and LJ.Table2ID = LI.InvoiceID and LJ.Status <> @Deleted 
                  WHERE LI.Status = @Active and LI.Type != @Markup and LI.Date BETWEEN @FromDate AND @ToDate
                  GROUP BY LJ.Table1ID
                 ) SubInvoiceLineItems 
                 ON SubInvoiceLineItems.InvoiceID = Invoices.ID

            WHERE Invoices.PAID=@PAID AND Invoices.Status <> @Deleted AND Invoices.Type = @Group ) INNERQUERY  ORDER BY  {0};  
        ",
            Field.GroupHeaderTitle.DbColumn,
            Field.RevenueGroupName,
            Field.GuestName,
            Field.RevenueDate,
            Field.RevenueDetail,
            Field.TaxCollectedDetail,
            Field.CostDetail
            );

            return sql;
        }


        public override DataTable[] GetData(object dummy)
        {
            List<DbParam> dbParams = new List<DbParam>();
            dbParams.Add(DbParam.StringIn("@Group", Invoice.InvoiceType.Group));
            dbParams.Add(DbParam.StringIn("@Active", LineItem.LineItemStatus.Active));
            // The Deleted value is the line item status, but the query compares it with the Linker
            // and Invoices status columns.
            dbParams.Add(DbParam.StringIn("@Deleted", LineItem.LineItemStatus.Deleted));
            dbParams.Add(DbParam.StringIn("@Markup", LineItem.LineItemType.Markup));
            dbParams.Add(DbParam.StringIn("@GroupInvoice", LinkerType.GroupInvoice));
            // Limits results to invoices of the current property's portal account.
            dbParams.Add(DbParam.IntegerIn("@PAID", Property.PortalAccountID));
            dbParams.Add(DbParam.DateTimeIn("@FromDate",StartDate.Date));
            // The start is midnight of its day while the end goes through GetEndOfDay, so BETWEEN
            // can cover line items on the last day.
            dbParams.Add(DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate.Date)));


            string sql = GenerateSql(dbParams);
            DataTable data = ClientBusinessProcess.FreeQuery(sql, Timeout, dbParams.ToArray());
            // Titles are rewritten after the query so the SQL can sort by the real check-out date
            // first.
            CollapseGroups(data);

            return new DataTable[1] { data };
        }

        #endregion

        /// <summary>
        /// Optimize the grouping to be by year or month instead of day
        /// </summary>
        /// <param name="data"></param>
        public void CollapseGroups(DataTable data)
        {
            // Rows are changed in place and no rows are added or removed.
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                DateTime groupDate = (DateTime)row[Field.GroupHeaderTitle.DbColumn];
                // This default title, the date's ToString text, is kept for any GroupBy other than
                // Month or Year.
                string groupTitle = row[Field.GroupHeaderTitle.DbColumn].ToString();

                switch (GroupBy)
                {
                    case Business.GroupBy.Month:
                        groupTitle = groupDate.ToString("MMMM yyyy");
                        break;
                    case Business.GroupBy.Year:
                        // Year grouping formats January of that year, so every row from year Y
                        // gets the title 'January Y'.
                        groupTitle = new DateTime(groupDate.Year, 1, 1).ToString("MMMM yyyy");
                        break;
                }
                row[Field.GroupHeaderTitle.DbColumn] = groupTitle;
            }
        }
    }
}
