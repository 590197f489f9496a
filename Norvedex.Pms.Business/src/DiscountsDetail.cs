/*
 * Builds a discount detail report with one row for each active discount line item on invoices
 * whose check-in date falls within the report range. Rows are grouped by month, year, discount
 * name, discount type or referral source. The constructor loads the discounts by ID and registers
 * the fields and aggregates through DefineFields. GetData runs one SQL query sorted on the
 * grouping column, then rewrites the group header through CollapseGroups. During rendering,
 * FormatField turns dates and discount IDs into display text, and EndGroup labels each group and
 * sets the report's date range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using System.ComponentModel;

namespace Norvedex.Pms.Business
{
    public class DiscountsDetail : PmsReportBase
    {
        /// <summary>
        /// Maps product ID to discount info; FormatField uses it to replace the DiscountValue
        /// column with the discount's amount.
        /// </summary>
        private readonly Dictionary<double, DiscountCollectionRO.DiscountInfo> _discounts;
        private readonly DiscountGrouping _grouping;
        /// <summary>
        /// Picks the SQL column that is both selected as the group header and used for ORDER BY;
        /// Month and Year both sort on the arrival date.
        /// </summary>
        private readonly Dictionary<DiscountGrouping, string> _sortField = new Dictionary<DiscountGrouping, string>
        {
            {DiscountGrouping.Month, "Arrival"},
            {DiscountGrouping.Year, "Arrival"},
            {DiscountGrouping.Name, "DiscountName"},
            {DiscountGrouping.Type, "DiscountType"},
            {DiscountGrouping.Source, "RefSource"}
        };

        /// <summary>
        /// Parameterless form: registers the fields with Month grouping and loads no discounts.
        /// </summary>
        public DiscountsDetail()
        {
            DefineFields(DiscountGrouping.Month);
        }

        public DiscountsDetail(State state, DatePair[] dates,  DiscountGrouping grouping)
            : base(state, dates)
        {
            DiscountCollectionRO discounts = DiscountCollectionRO.Get(state.Token);
            _discounts = new Dictionary<double, DiscountCollectionRO.DiscountInfo>();
            // When a discount ID appears more than once, the first entry is kept.
            foreach (DiscountCollectionRO.DiscountInfo info in discounts)
            {
                if (!_discounts.ContainsKey(info.ID))
                    _discounts.Add(info.ID, info);
            }
            _grouping = grouping;

            DefineFields(grouping);
        }

        private void DefineFields(DiscountGrouping grouping)
        {
            // Records the template description and grouping name as framework fields for the
            // report.
            DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Disc_DiscountDetail));
            DefineFrameworkField(Field.Template.GroupBy, grouping.ToString());

            DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);
            DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
            // The order of these detail fields matches nothing in the SQL; the query maps each
            // column to a field by its DbColumn alias.
            DefineFields(FieldType.Details, PopulationType.Selected,
                new ReportFieldDescriptor[]
                    {
                        Field.Sales.SaleRecordDate, Field.Sales.ConfirmationNum, Field.Sales.PrimaryGuestName,
                        Field.DiscountCodes.DiscountName, Field.DiscountCodes.DiscountCode, Field.DiscountCodes.DiscountType,
                        Field.NumNightsBooked, Field.DiscountCodes.DiscountAmtDtl, Field.RevenueDetail,
                        Field.SourceName, Field.TakenBy, Field.TaxCollectedDetail, Field.CostDetail,
                        Field.Sales.CheckInDate, Field.Sales.CheckOutDate, Field.DiscountCodes.DiscountValue
                    });

            // Each Group aggregate sums the detail field (second argument) into a per-group
            // subtotal (first argument); the Report aggregates below sum the same details over all
            // rows.
            GroupDecimalAggregate(Field.DiscountCodes.DiscountAmtSubTotal, Field.DiscountCodes.DiscountAmtDtl);
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            GroupDecimalAggregate(Field.ReservationSubTotal, Field.CostDetail);
            GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);
            ReportDecimalAggregate(Field.DiscountCodes.DiscountAmtTotal, Field.DiscountCodes.DiscountAmtDtl);
            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            // Logs the IDs of all loaded discounts as a comma-separated list, together with the
            // grouping name.
            Parameters["Discounts"] = Str.CommaSeparatedList(_discounts.Keys);
            Parameters["Grouping"] = _grouping.ToString();
        }

        public override DataTable[] GetData(object parameter)
        {
           // Throws KeyNotFoundException if the grouping has no entry in _sortField.
           string sortField = _sortField[_grouping];
            // The INNER JOIN on discount line items gives one row per discount, so an invoice with
            // two discounts appears twice, each time with the full ITEMS revenue and tax. ITEMS
            // sums every non-markup line item, including the discount itself. TakenBy takes the
            // first active TakenBy or BookedOn attribute in name order, which means BookedOn wins
            // when both exist, and it falls back to an empty string. The creation date is the
            // earliest EntityHistory time recorded for the invoice.
            string sql = string.Format(@"
                select {0} as {1} ,
       CreationDate as {2},
       ConfNumber as {3},
       InvoiceName as {4},
       DiscountName as {5},
       DiscountCode as {6},
       DiscountType as {7},
       NumNights as {8},
       DiscountAmount as {9},
       Revenue as {10},
       RefSource as {11},
       TakenBy as {12},
       TaxDetail as {13},
       TotalRevenue as {14},
       Arrival as {15},
       Departure as {16},
       DiscountValue as {17}
FROM(

	select I.ID as InvoiceID,
       History.Creation as CreationDate,
       I.ConfirmationNumber as ConfNumber,
       U.LastName+', '+U.FirstName as InvoiceName,
	   P.Name as DiscountName,
       P.ID as DiscountValue,
	   (CASE WHEN P.Type='coupon' THEN P.Code ELSE '-' END) as DiscountCode,
	    (CASE WHEN P.Type='coupon' THEN 'Promotion' ELSE 'Automatic' END) as DiscountType,
	    DATEDIFF(DD,I.CheckInDate,I.CheckOutDate) as NumNights,
	    -LI.Amount as DiscountAmount,
	    ITEMS.AMT as Revenue,   
	    ISNULL(I.Source,'No source assigned') as RefSource,
		ISNULL((select top(1) StringValue from MetaAttributes where Category='Invoices' and Name in ('TakenBy','BookedOn') and RecordID=I.ID and Status='Active' order by Name),'') as TakenBy,
		ITEMS.TAX as TaxDetail,
		ITEMS.AMT + ITEMS.TAX as TotalRevenue,
		I.CheckInDate as Arrival,
		I.CheckOutDate as Departure
 
 
 
 from Invoices I
  
  INNER JOIN LineItems LI on LI.InvoiceID= I.ID and LI.Type=@Discount and LI.Status=@Active 
  LEFT JOIN (Select InvoiceID, SUM(Amount) AMT, SUM (Tax) TAX  From LineItems  where Type<>@Markup and Status='Active' GROUP BY InvoiceID) ITEMS on ITEMS.InvoiceID = I.ID 
  LEFT JOIN Products P on LI.ProductID = P.ID 
  LEFT JOIN ( Select RecordID,min(LocalTime) Creation from EntityHistory where TableName=@Invoices group by RecordID)HISTORY on HISTORY.RecordID=I.ID
  LEFT JOIN Users U on I.PrimaryContactID = U.ID
  where I.PAID=@PAID AND I.Status<>@Deleted and I.CheckInDate >=@FromDate and I.CheckInDate<=@ToDate
  ) DISCOUNT Order by {0}",
                sortField, Field.GroupHeaderTitle.DbColumn, Field.Sales.SaleRecordDate.DbColumn,
                Field.Sales.ConfirmationNum.DbColumn, Field.Sales.PrimaryGuestName.DbColumn, Field.DiscountCodes.DiscountName.DbColumn,
                Field.DiscountCodes.DiscountCode.DbColumn, Field.DiscountCodes.DiscountType.DbColumn, Field.NumNightsBooked.DbColumn,
                Field.DiscountCodes.DiscountAmtDtl.DbColumn, Field.RevenueDetail.DbColumn, Field.SourceName.DbColumn,
                Field.TakenBy.DbColumn, Field.TaxCollectedDetail.DbColumn, Field.CostDetail.DbColumn, Field.Sales.CheckInDate.DbColumn,
                Field.Sales.CheckOutDate.DbColumn, Field.DiscountCodes.DiscountValue.DbColumn);
            DbParamCollection dbparams = new DbParamCollection();
            dbparams.CreateStringParameter("@Deleted", Invoice.InvoiceStatus.Deleted);
            dbparams.CreateStringParameter("@Discount", LineItem.LineItemType.Discount);
            dbparams.CreateStringParameter("@Active", LineItem.LineItemStatus.Active);
            dbparams.CreateStringParameter("@Markup", LineItem.LineItemType.Markup);
            dbparams.CreateStringParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));
            dbparams.CreateDateTimeParameter("@FromDate", StartDate.Date);
            // The range is inclusive: it runs from the start of StartDate to the end of the day of
            // EndDate, on check-in date.
            dbparams.CreateDateTimeParameter("@ToDate", GetEndOfDay(EndDate));
            dbparams.CreateIntegerParameter("@PAID", Property.PortalAccountID);
            DataTable data = ClientBusinessProcess.FreeQuery(sql, Timeout, dbparams.ToArray());

            // Group labels are rewritten only after sorting, so rows are ordered by the raw column
            // and not by the label text.
            CollapseGroups(data);

            return new[] { data };
        }

        /// <summary>
        /// Replaces each row's group header value with its display text. Other groupings keep their
        /// value, converted to a string.
        /// </summary>
        public void CollapseGroups(DataTable data)
        {
            // The column comes back read-only from the query and must be made writable before rows
            // are rewritten.
            data.Columns[Field.GroupHeaderTitle.DbColumn].ReadOnly = false;
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                string outputValue = row[Field.GroupHeaderTitle.DbColumn].ToString();
                switch (_grouping)
                {
                    // Month grouping: an arrival in any month shows as the full month name
                    // followed by the four-digit year.
                    case DiscountGrouping.Month:
                        DateTime groupDate = (DateTime) row[Field.GroupHeaderTitle.DbColumn];
                        outputValue = groupDate.ToString("MMMM yyyy");
                        break;
                    // Year grouping: every arrival is moved to January 1 of its year, so all rows
                    // of one year get the same label.
                    case DiscountGrouping.Year:
                        groupDate = (DateTime) row[Field.GroupHeaderTitle.DbColumn];
                        outputValue = new DateTime(groupDate.Year, 1, 1).ToString("MMMM yyyy");
                        break;
                }
                row[Field.GroupHeaderTitle.DbColumn] = outputValue;
            }
        }

        public override string FormatField(ReportFieldDescriptor field, object value)
        {
            // These date fields are parsed as invariant text and shown as month/day/year.
            if (field.In(Field.Sales.CheckInDate, Field.Sales.CheckOutDate, Field.Sales.SaleRecordDate))
                value = Str.ParseDateTimeInvariant(value.ToString()).ToString("MM/dd/yyyy");

            double v;
            // DiscountValue holds the product ID; when it is numeric and names a loaded discount,
            // it is replaced with display text. Otherwise the raw value passes through.
            if (field == Field.DiscountCodes.DiscountValue && double.TryParse(value.ToString(), out v) && _discounts.ContainsKey(v))
            {
                DiscountCollectionRO.DiscountInfo info = _discounts[v];
                // Automatic discounts show "manually set"; any other discount shows its configured
                // Amount.
                value = info.FilteredType == ProductBaseType.AutoDiscount ? "manually set" : _discounts[v].Amount;
            }
                

            return base.FormatField(field, value);
        }

        /// <summary>
        /// Formats the header of a finished date group (Month gives month and year, Year gives the
        /// year alone) before the base class closes the group.
        /// </summary>
        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
        {
            switch (_grouping)
            {
                case DiscountGrouping.Month:
                    group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("MMMM yyyy");
                    break;
                case DiscountGrouping.Year:
                    group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("yyyy");
                    break;
            }
            // Set on every group end; the value is the same each time, the start and end dates
            // joined by a dash.
            report[Field.Template.DateRange] = StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString();
            base.EndGroup(report, group);
        }
    }
}
