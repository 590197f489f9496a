/*
 * Builds a discount-usage report that sums discount lines per discount and per chosen grouping:
 * arrival month, arrival year, discount name, discount type or referral source. The three-argument
 * constructor loads the discount catalogue into a lookup keyed by ID and then declares the
 * report's detail, group and report fields. GetData runs a single SQL query whose grouping column
 * changes with the grouping. FormatField later uses the lookup to turn the discount ID carried in
 * the DiscountValue column into a displayed value, and EndGroup fills in the date range text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
public class DiscountSummary : PmsReportBase
    {
        /// <summary>
        /// Discount catalogue keyed by discount ID, filled only by the three-argument constructor;
        /// FormatField looks up the ID found in the DiscountValue column here.
        /// </summary>
        private readonly Dictionary<double, DiscountCollectionRO.DiscountInfo> _discounts;
        private readonly DiscountGrouping _grouping ;
        /// <summary>
        /// Maps each grouping to the inner-query column that the outer query groups by and shows as
        /// the group header. Month and Year both read Arrival, which exists only because GetData
        /// adds a matching pivot expression for them. A grouping missing from this map makes the
        /// lookup in GetData throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<DiscountGrouping, string> _sortField = new Dictionary<DiscountGrouping, string>()
                                                                               {
                                                                                   {DiscountGrouping.Month, "Arrival"},
                                                                                   {DiscountGrouping.Year, "Arrival"},
                                                                                   {DiscountGrouping.Name, "DiscountName"},
                                                                                   {DiscountGrouping.Type, "DiscountType"},
                                                                                   {DiscountGrouping.Source, "RefSource"}
                                                                               }; 
       
        /// <summary>
        /// Declares the fields for Month grouping but loads no discounts, so _discounts and
        /// _grouping keep their default values.
        /// </summary>
        public DiscountSummary()
        {
            DefineFields(DiscountGrouping.Month);
        }
        
        public DiscountSummary(State state, DatePair[] dates, DiscountGrouping grouping)
            : base(state, dates)
        {
            _grouping = grouping;
            DiscountCollectionRO ds = DiscountCollectionRO.Get(state.Token);
            _discounts = new Dictionary<double, DiscountCollectionRO.DiscountInfo>();
                        
            // When an ID repeats, the first entry seen is kept, so Add never throws on a duplicate
            // key.
            foreach (DiscountCollectionRO.DiscountInfo discountInfo in ds)
            {
                if(!_discounts.ContainsKey(discountInfo.ID))
                {
                    _discounts.Add(discountInfo.ID, discountInfo);
                }
            }

            DefineFields(grouping);
        }

        private void DefineFields(DiscountGrouping grouping)
        {
             DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue((TemplateType.Report_Disc_DiscountSummary)));
            
             // The grouping's enum name is stored as a framework field, so DiscountGrouping.Source
             // gives "Source".
             DefineFrameworkField(Field.Template.GroupBy, grouping.ToString());
             DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange ); 

             DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
            
            DefineFields(FieldType.Details, PopulationType.Selected, 
                         Field.DiscountCodes.DiscountName,
                         Field.DiscountCodes.DiscountCode,
                         Field.DiscountCodes.DiscountType,
                         Field.DiscountCodes.DiscountValue,
                         Field.NumNightsBooked,
                         Field.DiscountCodes.DiscountAmtDtl, 
                         Field.RevenueDetail,
                         Field.SourceName,
                         Field.TaxCollectedDetail,
                         Field.CostDetail,
                         Field.Sales.CheckInDate,
                         Field.DiscountCodes.DiscountTimesUsed
                );


            // Group subtotals sum a detail column within each group, so DiscountAmtSubTotal adds
            // up DiscountAmtDtl, and so on. ReservationSubTotal, and later TotalCost, sum
            // CostDetail, which GetData fills with TotalRevenue (amount plus tax).
            GroupDecimalAggregate(Field.DiscountCodes.DiscountAmtSubTotal, Field.DiscountCodes.DiscountAmtDtl);
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            GroupDecimalAggregate(Field.ReservationSubTotal, Field.CostDetail);
            GroupIntAggregate(Field.DiscountCodes.DiscountUsedTotal, Field.DiscountCodes.DiscountTimesUsed);
            GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);
           
           
            // Report totals run over every row; uses and nights get group subtotals only, with no
            // report total.
            ReportDecimalAggregate(Field.DiscountCodes.DiscountAmtTotal, Field.DiscountCodes.DiscountAmtDtl);
            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            // Lists every discount ID held in the lookup, not only the IDs that appear in the
            // results.
            Parameters["Discounts"] = Common.Str.CommaSeparatedList(_discounts.Keys);
            Parameters["Grouping"] = _grouping.ToString();
        }

        public override DataTable[] GetData(object parameter)
        {
            var sortField = _sortField[_grouping];
            string pivot;

            // The pivot is an extra column written into the inner select. Name and Type need no
            // pivot because DiscountName and DiscountType already exist there.
            switch(_grouping)
            {
                case DiscountGrouping.Month:
                    // SQL Server style 113 renders a date as "dd mon yyyy hh:mi:ss:mmm".
                    // VARCHAR(11) keeps "dd mon yyyy", and SUBSTRING from position 4 for 8
                    // characters keeps "mon yyyy", so all check-ins in one month share a key.
                    pivot = "SUBSTRING(CONVERT(VARCHAR(11), I.CheckInDate, 113), 4, 8) AS Arrival,";
                    break;
                case DiscountGrouping.Year:
                    pivot = "YEAR(I.CheckInDate) AS Arrival,";
                    break;
                case DiscountGrouping.Source:
                    // Invoices with a NULL source are grouped under a fixed label instead of a
                    // NULL key.
                    pivot = "ISNULL(I.Source,'No source assigned') as RefSource,";
                    break;
                default:
                    pivot = "";
                    break;
            }
            // The inner query yields one row per active discount line item on a matching invoice,
            // and the outer query groups those rows by the sort column and the discount's
            // identity. {12} is the pivot, which ends with a comma so it joins the column list.
            // DiscountValue carries the product ID as text. Each row adds 1 to DiscountUses, so
            // three invoices using one coupon give 3. The line amount is negated, so a line of -10
            // adds 10 to DiscountAmount. Revenue and TaxDetail are the totals of the invoice's
            // active non-Markup line items.
            var sql = string.Format(@"
                select {0} as {1},
       DiscountName as {2},
       DiscountCode as {3},
       DiscountType as {4},
       DiscountValue as {5},
       SUM(NumNights) as {6},
       SUM(DiscountAmount) as {7},
       SUM(Revenue) as {8},
       SUM(TaxDetail) as {9},
       SUM(TotalRevenue) as {10},
       SUM (DiscountUses) as {11}
       
FROM(

	select 
	{12}
	   I.ID as InvoiceID,
	   P.Name as DiscountName,
       P.ID+'' as DiscountValue,
	   (CASE WHEN P.Type='coupon' THEN P.Code ELSE '-' END) as DiscountCode,
	   (CASE WHEN P.Type='coupon' THEN 'Promotion' ELSE 'Automatic' END) as DiscountType,
	    DATEDIFF(DD,I.CheckInDate,I.CheckOutDate) as NumNights,
	    -LI.Amount as DiscountAmount,
	    ITEMS.AMT as Revenue,   
		ITEMS.TAX as TaxDetail,
		ITEMS.AMT + ITEMS.TAX as TotalRevenue,
        1 as DiscountUses
 
 from Invoices I
  
  INNER JOIN LineItems LI on LI.InvoiceID= I.ID and LI.Type='Discount' and LI.Status='Active' 
  LEFT JOIN (Select InvoiceID, SUM(Amount) AMT, SUM (Tax) TAX  From LineItems  where Type<>'Markup' and Status='Active' GROUP BY InvoiceID) ITEMS on ITEMS.InvoiceID = I.ID 
  LEFT JOIN Products P on LI.ProductID = P.ID 
  LEFT JOIN MetaAttributes MA on MA.RecordID = LI.ProductID and MA.Category='Products' and MA.Name='TimesUsed'
  where I.PAID=@PAID AND I.Status<>'Deleted' and I.CheckInDate >=@FromDate and I.CheckInDate<=@ToDate
  ) DISCOUNT GROUP BY  {0},DiscountName,DiscountCode,DiscountType,DiscountValue 
",
                                 sortField,
                                 Field.GroupHeaderTitle.DbColumn,
                                 Field.DiscountCodes.DiscountName.DbColumn,
                                 Field.DiscountCodes.DiscountCode.DbColumn,
                                 Field.DiscountCodes.DiscountType.DbColumn,
                                 Field.DiscountCodes.DiscountValue,
                                 Field.NumNightsBooked.DbColumn,
                                 Field.DiscountCodes.DiscountAmtDtl.DbColumn,
                                 Field.RevenueDetail.DbColumn,
                                 Field.TaxCollectedDetail.DbColumn,
                                 Field.CostDetail.DbColumn,
                                 Field.DiscountCodes.DiscountTimesUsed, pivot);

            var p = new DbParamCollection();
            p.CreateStringParameter("@Deleted", Invoice.InvoiceStatus.Deleted);
            p.CreateStringParameter("@Discount", LineItem.LineItemType.Discount);
            p.CreateStringParameter("@Active", LineItem.LineItemStatus.Active);
            p.CreateStringParameter("@Markup", LineItem.LineItemType.Markup);
            p.CreateStringParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof (Invoice)));
            // The query compares CheckInDate with >= and <=, so both bounds are inclusive. The
            // start bound is midnight of StartDate and the end bound goes through GetEndOfDay.
            p.CreateDateTimeParameter("@FromDate", StartDate.Date);
            p.CreateDateTimeParameter("@ToDate", GetEndOfDay(EndDate));
            // Limits rows to the current property's portal account.
            p.CreateIntegerParameter("@PAID",Property.PortalAccountID); 

            // FreeQuery's single table is returned as a one-element array.
            var data = ClientBusinessProcess.FreeQuery(sql, Timeout, p.ToArray());

            return new[] { data };

        }

        public override string FormatField(ReportFieldDescriptor field, object value)
        {
            
            double d;
            // DiscountValue holds the discount's ID, not an amount. When the ID parses and is in
            // the lookup, automatic discounts show "manually set" and all others show their
            // Amount. Values that do not parse, and IDs that were not loaded, reach the base
            // formatter unchanged.
            if(field == Field.DiscountCodes.DiscountValue && double.TryParse(value.ToString(), out d))//discount amount is populated with DiscountID
            {
                if (_discounts.ContainsKey(d))
                {
                    var discountInfo = _discounts[d];
                    value = discountInfo.FilteredType == ProductBaseType.AutoDiscount ? "manually set" : _discounts[d].Amount;
                }
            }
            return base.FormatField(field, value);
        }

        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
        {
            // Rewritten at the end of every group as StartDate and EndDate short date strings
            // joined by " - ".
            report[Field.Template.DateRange] = StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString();
            base.EndGroup(report, group);
        }

    }
}
