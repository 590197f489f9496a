/*
 * Sums the taxes of an invoice folio per tax ID and writes one row per tax with its name and
 * currency-formatted subtotal. Line items count only when active, when they carry a tax breakdown
 * and, with a customer set, when the customer is an adult in their container. Room items are left
 * out when the invoice hides prepaid rates and the item ID is negative. For example, two items
 * with 1.50 and 2.25 under one tax ID give one row of 3.75.
 */
using System;
using System.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
    public class FolioTaxes : InvoiceReportBase
    {
        /// <summary>
        /// Passed to TaxCollection.GetIncludingDeleted so tax names can be looked up, including
        /// names of deleted taxes.
        /// </summary>
        private readonly StateToken _token;
        /// <summary>
        /// When set, keeps only containers whose AdultIds hold this value; line-item assignment is
        /// not checked.
        /// </summary>
        private double? _customerId;

        public FolioTaxes(State state, Invoice invoice, TransactionManager transMan, StateToken token, double? customerId)
            : base(state, invoice, transMan)
        {
            _customerId = customerId;
            _token = token;
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.TaxName);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.TaxSubTotal);
        }

        private static DataTable BuildTaxesDataTable()
        {
            return new DataTable
                {
                    Columns =
                        {
                            {Field.Sales.TaxName.ToString(), typeof (string)},
                            {Field.Sales.TaxSubTotal.ToString(), typeof (string)}
                        }
                };
        }

        public override DataTable[] GetData(object dummy)
        {
            var dt = BuildTaxesDataTable();

            var taxNames = new System.Collections.Generic.Dictionary<double, string>();
            var taxSubTotals = new System.Collections.Generic.Dictionary<double, decimal>();

            var taxCollection = TaxCollection.GetIncludingDeleted(_token);

            foreach (Container c in Invoice.Containers)
            {
                foreach (LineItem li in c.LineItems)
                {
                    if (li.Status != LineItem.LineItemStatus.Active)
                        continue;

                    if (_customerId.HasValue && !c.AdultIds.Contains(_customerId.Value))
                        continue;

                    if (li.TaxBreakdown == null)
                        continue;

                    if (Invoice.DisablePrepaidRateDisplay && li.ID < 0 && li.Type == LineItem.LineItemType.Room)
                        continue;

                    foreach (TaxSummary ts in li.TaxBreakdown.Taxes)
                    {
                        // The name is looked up only when a tax ID is first seen, so taxNames and
                        // taxSubTotals always hold the same keys.
                        if (!taxSubTotals.ContainsKey(ts.TaxID))
                        {
                            taxSubTotals.Add(ts.TaxID, ts.AmountCharged);
                            taxNames.Add(ts.TaxID, taxCollection.GetByID(ts.TaxID).Name);
                        }
                        else
                        {
                            taxSubTotals[ts.TaxID] += ts.AmountCharged;
                        }
                    }
                }
            }

            // Rows follow the dictionary's enumeration order rather than any sort by name or
            // amount.
            foreach (var kvp in taxSubTotals)
            {
                var dr = dt.NewRow();
                dr[Field.Sales.TaxName.ToString()] = taxNames[kvp.Key];
                dr[Field.Sales.TaxSubTotal.ToString()] = kvp.Value.ToString("C2");
                dt.Rows.Add(dr);
            }

            return new[] {dt};
        }
    }
}
