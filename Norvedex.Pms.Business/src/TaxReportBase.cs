/*
 * Base class for sales tax reports. It queries paid, active room, extra and discount line items
 * for each date set, reads each item's TaxBreakDown XML, and emits detail rows per date group, tax
 * and amount type showing rate, taxable sales, exempt sales and collected tax. GetData gets the
 * raw tables from the base class and steps CurrentDataSet over Dates, so BreakDbTableIntoGroups
 * knows when to reset its per-date totals. The running totals and per-date dictionaries filled
 * during parsing are read later by EndGroup and EndReport, so GetData has to run before those
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    public abstract class TaxReportBase : RevenueReportBase
    {
        /// <summary>
        /// When this is null there is no filter, and every tax in a breakdown is reported.
        /// </summary>
        protected IList<double> FilteredTaxes;
        protected TaxCollection Taxes;

        /// <summary>
        /// Running totals that BreakDbTableIntoGroups adds to and EndReport writes out.
        /// </summary>
        protected decimal AllSales;
        protected decimal NonTaxSales;
        protected decimal TaxableSales;
        protected decimal TaxExemptSales;

        /// <summary>
        /// Keyed by the group date. They are recreated only when data set 0 is parsed, or when they
        /// are still null.
        /// </summary>
        protected Dictionary<DateTime, decimal> TaxableSalesGroup;
        protected Dictionary<DateTime, decimal> TaxExemptSalesGroup;

        protected TaxReportBase()
        {

        }
        /// <summary>
        /// BuildFilterString produces the filter description that is handed to the base class.
        /// </summary>
        protected TaxReportBase(State state, TaxCollection allTaxes, IList<double> filteredTaxes, DatePair[] dates, GroupBy groupBy)
            : base(state, dates, groupBy, BuildFilterString(allTaxes, filteredTaxes))
        {
            Taxes = allTaxes;
            AllSales = 0;
            FilteredTaxes = filteredTaxes;
        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            // Logs the IDs of every tax, plus the filtered IDs when a filter is set.
            List<double> allTaxes = new List<double>();
            foreach (Tax tax in Taxes)
            {
                allTaxes.Add(tax.ID);
            }
            this.Parameters["Taxes"] = Str.CommaSeparatedList(allTaxes);
            if (FilteredTaxes != null)
            {
                this.Parameters["FilteredTaxes"] = Str.CommaSeparatedList(FilteredTaxes);
            }
            
            
        }
        
        /// <summary>
        /// A null template only omits the Description framework field; every other field and
        /// aggregate is defined either way.
        /// </summary>
        protected void DefineTaxFields(TemplateType? taxTemplate)
        {
           
            if(taxTemplate != null)
            {
                DefineFrameworkField(Field.Template.Description, Norvedex.Common.NameAttribute.GetValue(taxTemplate));
            }
            DefineFields(FieldType.Report, PopulationType.Computed,
                            Field.SalesTotal,
                            Field.NonTaxSalesTotal,
                            Field.TaxableSalesTotal,
                            Field.TaxExemptSalesTotal);

            DefineFields(FieldType.Group, PopulationType.Computed,
                Field.TaxableSalesSubTotal,
                Field.TaxExemptSalesSubTotal,
                Field.NonTaxSalesSubTotal);

            if (taxTemplate != null)
            {
                DefineFrameworkField(Field.Template.Description, Norvedex.Common.NameAttribute.GetValue(taxTemplate));
            }
            DefineFields(FieldType.Details, PopulationType.Selected,
                Field.TaxName, Field.TaxType, Field.TaxAmount,
                Field.TaxableSalesDetail, Field.TaxExemptSalesDetail,
                Field.TaxCollectedDetail);

            // Collected tax is summed from the detail column both per group and for the whole
            // report, and exempt sales are summed per group.
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.TaxExemptSalesSubTotal, Field.TaxExemptSalesDetail);

            ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            
        }

        private static string BuildFilterString(TaxCollection allTaxes, IList<double> taxes)
        {
            string desc = "";

            if (taxes != null)
            {

                // Joins the tax names in list order; for example, IDs for the state and city taxes
                // give "State, City". A null or empty list gives "All Taxes".
                foreach (double id in taxes)
                {
                    desc += allTaxes.GetByID(id).Name;
                    if (id != taxes[taxes.Count - 1])
                        desc += ", ";
                }
            }
            if(!String.IsNullOrEmpty(desc))
            {
                return desc;
            }
            return "All Taxes";
        }

        public override DataTable[] GetData(object dummy)
        {
            List<DataTable> results = new List<DataTable>();
           
            DataTable[] dTables = base.GetData(null);
            // CurrentDataSet is set while each table is parsed, so the group totals are reset for
            // set 0, and it is set back to -1 afterwards.
            CurrentDataSet = 0;

            // One table is parsed per Dates entry.
            while (CurrentDataSet < Dates.Length)
            {
                results.Add(ParseDatabaseResults((DataTable)dTables[CurrentDataSet]));
                CurrentDataSet++;
            }
            CurrentDataSet = -1;
            
            return results.ToArray();
        }

        protected override string GenerateSql(List<DbParam> dbParams)
        {
            List<string> queryArgs = new List<string>();
            // The group-by expression becomes the Date column and is cast to DATETIME, so all rows
            // of one period share the same dictionary key.
            string DateSql = CreateDateGroupBy(GroupBy);
            
            queryArgs.Add(DateSql);
            queryArgs.Add(GetJoinForRecognitionOption());
            queryArgs.Add(GetWhereForRecognitionOption());
            queryArgs.Add(DateColumn);


            string sql = String.Format(@"
				SELECT 
					CAST({0} AS DATETIME) AS Date,
					LI.Amount,
					TaxBreakDown
				FROM LineItems LI
					INNER JOIN Products P ON LI.ProductID = P.ID
					INNER JOIN Products PT ON P.ExtendedRateID = PT.ID	
					{1}
				WHERE 
					LI.PAID=@PAID AND LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount)
					AND {2}", queryArgs.ToArray());

            // Orders by the first column, the group date.
            sql += " ORDER BY 1 ";

            return sql;
        }

        private DataTable ParseDatabaseResults(DataTable fromDb)
        {
            
            DataTable result = BuildDataTable();
            // The data is nested as group date, then tax ID, then amount type, ending in one
            // TaxLine.
            var allGroups = BreakDbTableIntoGroups(fromDb);

            foreach (var scanGroup in allGroups)
            {
                foreach (var scanTax in scanGroup.Value)
                {
                    foreach (var scanAmountType in scanTax.Value)
                    {
                        // One output row is added per tax and amount type within each date group.
                        DataRow newRow = result.NewRow();
                        newRow[Field.GroupHeaderTitle.ToString()] = scanGroup.Key;
                        newRow[Field.TaxName.ToString()] = scanAmountType.Value.TaxName;
                        newRow[Field.TaxType.ToString()] = scanAmountType.Value.TaxTypeDisplay;
                        newRow[Field.TaxAmount.ToString()] = scanAmountType.Value.Amount;
                        newRow[Field.TaxableSalesDetail.ToString()] = scanAmountType.Value.TaxableSales;
                        newRow[Field.TaxExemptSalesDetail.ToString()] = scanAmountType.Value.TaxExemptSales;
                        newRow[Field.TaxCollectedDetail.ToString()] = scanAmountType.Value.TaxCollected;
                        result.Rows.Add(newRow);
                    }
                }
            }
            return result;
        }

        private Dictionary<DateTime, WorkingDictionary<double, AmountType, TaxLine>> BreakDbTableIntoGroups(DataTable fromDb)
        {
            Dictionary<DateTime, WorkingDictionary<double, AmountType, TaxLine>> result = new Dictionary<DateTime, WorkingDictionary<double, AmountType, TaxLine>>();
            // Each call returns a fresh result dictionary; the totals keyed by date carry over
            // between data sets unless the reset applies.
            if (CurrentDataSet <= 0 || TaxExemptSalesGroup == null || TaxableSalesGroup == null)
            {
                TaxExemptSalesGroup = new Dictionary<DateTime, decimal>();
                TaxableSalesGroup = new Dictionary<DateTime, decimal>();
            }

			foreach (DataRow dbRow in fromDb.Rows)
			{
                
                DateTime date = (DateTime)dbRow["Date"];

                if (!result.ContainsKey(date))
                {
                    result.Add(date,
                        new WorkingDictionary<double, AmountType, TaxLine>());


                    // Group totals for a date start at zero when that date first appears in this
                    // table.
                    TaxableSalesGroup[date] = 0.0M;
                    TaxExemptSalesGroup[date] = 0.0M;
                }

                Dictionary<double, WorkingDictionary<AmountType, TaxLine>> groupSummaries = result[date];

                XmlDocument doc = new XmlDocument();
                // A NULL TaxBreakDown is loaded as a stub document so that LoadXml always receives
                // XML.
                doc.LoadXml((dbRow["TaxBreakDown"] as string) ?? "<?xml version=\"1.0\"?><null></null>");

                TaxBreakdown row = TaxBreakdown.FromXml(doc);

                decimal amount = (decimal)dbRow["Amount"];

                AllSales += amount;

                // A line with no taxes counts only as non-taxed sales. Otherwise the whole amount
                // counts as taxable or exempt according to IsExempt, decided before the tax filter
                // runs.
                if (row.Taxes.Count == 0)
                {
                    NonTaxSales += amount;
                }
                else
                {                    
                    if (row.IsExempt)
                    {
                        TaxExemptSalesGroup[date] += amount;
                        this.TaxExemptSales += amount;
                    }
                    else
                    {
                        TaxableSalesGroup[date] += amount;
                        this.TaxableSales += amount;
                    }
                    
                    foreach (TaxSummary scanTax in row.Taxes)
                    {
                        // Filtered-out taxes get no tax line, but their sales were already added
                        // to the totals above.
                        if(this.FilteredTaxes != null && !FilteredTaxes.Contains(scanTax.TaxID))
                        {
                            continue;
                        }

                        // A tax line is created on the first sight of a tax ID, or of a new amount
                        // type for that ID. Taxes must contain the ID because its name is read
                        // there.
                        if (!groupSummaries.ContainsKey(scanTax.TaxID))
                        {
                            TaxLine newLine = new TaxLine();
                            newLine.TaxId = scanTax.TaxID;
                            newLine.TaxName = this.Taxes.GetByID(newLine.TaxId).Name;
                            newLine.AmountType = scanTax.AmountType;

                            groupSummaries.Add(scanTax.TaxID, new WorkingDictionary<AmountType, TaxLine>());
                            groupSummaries[scanTax.TaxID][scanTax.AmountType] = newLine;
                        }
                        else if (!groupSummaries[scanTax.TaxID].ContainsKey(scanTax.AmountType))
                        {
                            TaxLine newLine = new TaxLine();
                            newLine.TaxId = scanTax.TaxID;
                            newLine.TaxName = this.Taxes.GetByID(newLine.TaxId).Name;
                            newLine.AmountType = scanTax.AmountType;

                            groupSummaries[scanTax.TaxID][scanTax.AmountType] = newLine;
                        }

                        TaxLine taxLine = groupSummaries[scanTax.TaxID][scanTax.AmountType];

                        // The full line amount goes to every tax the item carries; for example,
                        // $100 with a state and a city tax adds $100 to each tax line.
                        if (row.IsExempt)
                        {
                            taxLine.TaxExemptSales += amount;
                        }
                        else
                        {
                            taxLine.TaxableSales += amount;
                        }

                        // Percentage rates are not summed, so the last rate seen stays (two 5%
                        // items still show 5%). Fixed amounts add up ($2 + $2 gives $4).
                        if (taxLine.AmountType != AmountType.PercentageAdjust)
                        {
                            
                            taxLine.RawAmount += scanTax.Amount;
                        }
                        else
                        {
                            taxLine.RawAmount = scanTax.Amount;
                        }

                        // Collected tax always accumulates, whatever the amount type.
                        taxLine.TaxCollected += scanTax.AmountCharged;

                    }

                }
            }
            return result;
        }

        private static DataTable BuildDataTable()
        {
            // Column names are the Field names so that rows map onto field descriptors. TaxAmount
            // is a string because it holds an already formatted percentage or currency value.
            return new DataTable
            {
                Columns = 
					{
						{ Field.GroupHeaderTitle.ToString(), typeof(DateTime) },
						{ Field.TaxName.ToString(), typeof(string) },
						{ Field.TaxType.ToString(), typeof(string) },
						{ Field.TaxAmount.ToString(), typeof(string) },
						{ Field.TaxableSalesDetail.ToString(), typeof(decimal) },
						{ Field.TaxExemptSalesDetail.ToString(), typeof(decimal) },
						{ Field.TaxCollectedDetail.ToString(), typeof(decimal) }

					}
            };
        }


        private class TaxLine
        {
            public double TaxId;
            public string TaxName;
            public AmountType AmountType;

            public string TaxTypeDisplay
            {
                get
                {
                    // Any other amount type throws, which fails the whole report.
                    switch(AmountType)
                    {
                        case AmountType.PercentageAdjust:
                            return "Percentage";
                        case AmountType.FixedAdjust:
                        case AmountType.FixedBeforeTax:
                        case AmountType.FixedAfterTax:
                            return "Fixed";
                        default :
                            throw new InvalidTaxAmountTypeException(AmountType);
                    }
                }
            }
            public string Amount
            {
                
                get
                {
                    switch (AmountType)
                    {
                        case AmountType.PercentageAdjust:
                            // P2 renders the fraction as a percentage, e.g. 0.0825 becomes 8.25%,
                            // while C2 uses the current culture's currency format.
                            return RawAmount.ToString("P2");
                        case AmountType.FixedAdjust:
                        case AmountType.FixedBeforeTax:
                        case AmountType.FixedAfterTax:
                            return RawAmount.ToString("C2");
                        default :
                            throw new InvalidTaxAmountTypeException(AmountType);
                    }
                }
            }
            public decimal RawAmount;
            public decimal TaxableSales;
            public decimal TaxExemptSales;
            public decimal TaxCollected;
        }


        public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
        {

            base.Detail(report, group, detail);
            // Non-taxed sales have no per-tax breakdown, so the detail and group cells show N/A.
            detail[Field.NonTaxSalesDetail] = "N/A";

        }

        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
        {
            base.EndGroup(report, group);
            // For Year grouping, the header value is joined with "-1-1" to form January 1 of that
            // year, which matches the dictionary key.
            DateTime d = GroupBy == GroupBy.Year ?
            Convert.ToDateTime(group[Field.GroupHeaderTitle] + "-1-1") :
            Convert.ToDateTime(group[Field.GroupHeaderTitle]);

            group[Field.NonTaxSalesSubTotal] = "N/A";
            // A group date that is missing from the dictionaries gets 0.
            group[Field.TaxableSalesSubTotal] = (TaxableSalesGroup.ContainsKey(d)) ?
                TaxableSalesGroup[d] : 0.0M;
            group[Field.TaxExemptSalesSubTotal] = (TaxExemptSalesGroup.ContainsKey(d)) ?
                TaxExemptSalesGroup[d] : 0.0M;
            
        }

        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.EndReport(report);
            // TotalSales and SalesTotal both report AllSales.
            report[Field.TotalSales] = AllSales;
            report[Field.NonTaxSalesTotal] = NonTaxSales;
            report[Field.SalesTotal] = AllSales;
            report[Field.TaxExemptSalesTotal] = TaxExemptSales;
            report[Field.TaxableSalesTotal] = TaxableSales;
        }

    }
}
