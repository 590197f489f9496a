/*
 * Builds the line-item table of an invoice folio and fills the per-customer summary fields of the
 * report. GetData creates one table with fixed columns and fills it in one of two ways:
 * FillDetailedDataTable lists individual product line items grouped by date, and
 * FillSummarizedDataTable writes one row per lodging container, per package and per extra line
 * item. Both fill paths record room names in _rooms and add occupants to _guests, and EndReport
 * reads both fields, so the data must be gathered before EndReport runs. A customer ID narrows the
 * rows to that customer, and a customer name makes EndReport work out what that customer owes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
    public class FolioLineItems : InvoiceReportBase
    {
        /// <summary>
        /// Distinct room names in the order first seen; EndReport joins them with ", " into
        /// RoomsAssigned.
        /// </summary>
        private readonly List<string> _rooms = new List<string>();
        /// <summary>
        /// When set, keeps only containers whose AdultIds hold this value, or only line items
        /// assigned to it, depending on the container type.
        /// </summary>
        private double? _customerId;
        /// <summary>
        /// A non-null name switches EndReport to per-customer output, and payments are matched to
        /// the customer by NameOnAccount.
        /// </summary>
        private readonly string _customerName;
        /// <summary>
        /// Running sum of AdultCount plus ChildCount for each counted container; it is reported as
        /// NumGuests.
        /// </summary>
        private int _guests;

        public FolioLineItems(State state, Invoice invoice, TransactionManager transMan, double? customerId, string customerName)
            : base(state, invoice, transMan)
        {
            _customerId = customerId;
            _customerName = customerName;
            // These detail fields match the columns that BuildLineItemDataTable names after the
            // same fields.
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemDate);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemDescription);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemQuantity);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemAmount);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemTax);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemTotal);
            DefineField(FieldType.Details, PopulationType.Selected, Field.Sales.LineItemType);

            // These aggregates produce the amount and tax totals that EndReport casts to decimal
            // and adds into TotalCosts.
            ReportDecimalAggregate(Field.Sales.LineItemAmountTotal, Field.Sales.LineItemAmount);
            ReportDecimalAggregate(Field.Sales.LineItemTaxTotal, Field.Sales.LineItemTax);

            // Empty by default; EndReport sets it to "Individual" only in per-customer mode.
            DefineReportField(Field.Template.DetailLevel, "");
        }

        public override DataTable[] GetData(object showPackageDetails)
        {
            // Unboxing needs a boxed bool: null throws NullReferenceException and any other type
            // throws InvalidCastException.
            var details = (bool) showPackageDetails;
            return GetData(details);
        }

        public DataTable[] GetData(bool showPackageDetails)
        {
            // A single table is always returned; the flag only picks which fill routine populates
            // it.
            var dt = BuildLineItemDataTable();

            if (showPackageDetails)
            {
                FillDetailedDataTable(dt);
            }
            else
            {
                FillSummarizedDataTable(dt);
            }

            return new[] {dt};
        }

        private void FillSummarizedDataTable(DataTable dt)
        {
            // The as-cast gives null for any result that is not a List<Container>, and then no
            // lodging rows are written. Sorting by the joined room-name string, where null sorts
            // first, sets the row order.
            var lodgings = Invoice.GetContainersOfType(Container.ContainerType.Lodging) as List<Container>;
            if (lodgings != null)
            {
                lodgings.Sort(delegate(Container one, Container two)
                {
                    var oneRoomNames = one.GetRoomNames();
                    var twoRoomNames = two.GetRoomNames();
                    return Comparer<string>.Default.Compare(oneRoomNames, twoRoomNames);
                });

                foreach (var container in lodgings)
                {
                    // A lodging container is skipped whole unless the customer is one of its
                    // adults; its line items are not checked for assignment here.
                    if (_customerId.HasValue && !container.AdultIds.Contains(_customerId.Value))
                        continue;

                    // The add method can still suppress the row (no room names, or a cancelled
                    // first item), but the rooms and guests below are counted either way.
                    AddLodgingContainerToDataTable(dt, container);
                    var hitAdult = false;
                    foreach (LineItem li in container.LineItems)
                    {
                        // For example, two containers that both hold room A add guests only for
                        // the first one, because the second finds A already in _rooms.
                        if (li.Type == LineItem.LineItemType.Room && !_rooms.Contains(li.Name))
                        {
                            _rooms.Add(li.Name);
                            // Occupants count once per container, when it first adds an unseen
                            // room name.
                            if (!hitAdult)
                            {
                                _guests += container.AdultCount + container.ChildCount;
                                hitAdult = true;
                            }
                        }
                    }
                }
            }

            // Packages are walked twice: first in name order for lodging packages, then in
            // first-item date order for add-on packages.
            var packages = Invoice.GetContainersOfType(Container.ContainerType.Package) as List<Container>;
            if (packages != null)
            {
                packages.Sort(delegate(Container one, Container two)
                {
                    return Comparer<string>.Default.Compare(one.Name, two.Name);
                });

                foreach (var container in packages)
                {
                    if (container.IsLodgingPackage)
                    {
                        // Without a customer filter, each lodging package gets a row and adds no
                        // rooms or guests.
                        if (!_customerId.HasValue)
                        {
                            AddLodgingPackageToDataTable(dt, container);
                        }
                        else
                        {
                            var add = false;
                            var hitAdult = false;
                            foreach (LineItem li in container.LineItems)
                            {
                                // Lifted comparison: a null AssignedToUserID never equals the
                                // customer ID. The package row is added once, on the first
                                // assigned item, and rooms are taken only from assigned items.
                                if (li.AssignedToUserID == _customerId)
                                {
                                    if (!add)
                                    {
                                        add = true;
                                        AddLodgingPackageToDataTable(dt, container);
                                    }

                                    if (li.Type == LineItem.LineItemType.Room && !_rooms.Contains(li.Name))
                                    {
                                        _rooms.Add(li.Name);
                                        // Occupants count once per container, when it first adds
                                        // an unseen room name.
                                        if (!hitAdult)
                                        {
                                            _guests += container.AdultCount + container.ChildCount;
                                            hitAdult = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Re-sorting by the first line item's date orders the add-on pass; a package with
                // no line items sorts first.
                packages.Sort(delegate(Container one, Container two)
                {
                    var one2 = one.LineItems.Count == 0 || one.LineItems[0] == null ? DateTime.MinValue : one.LineItems[0].Date;
                    var two2 = two.LineItems.Count == 0 || two.LineItems[0] == null ? DateTime.MinValue : two.LineItems[0].Date;
                    return Comparer<DateTime>.Default.Compare(one2, two2);
                });

                // Containers with room names are skipped, so only those that
                // AddAddOnPackageToDataTable accepts reach it.
                foreach (var container in packages)
                {
                    if (!String.IsNullOrEmpty(container.GetRoomNames()))
                        continue;

                    if (!_customerId.HasValue)
                    {
                        AddAddOnPackageToDataTable(dt, container);
                    }
                    else
                    {
                        // One assigned line item is enough to show the whole package; break stops
                        // it from being added twice.
                        foreach (LineItem li in container.LineItems)
                        {
                            if (li.AssignedToUserID == _customerId)
                            {
                                AddAddOnPackageToDataTable(dt, container);
                                break;
                            }
                        }
                    }
                }
            }

            // Extras get one row per line item rather than one container row, filtered by
            // assignment when a customer is set.
            var extras = Invoice.GetContainersOfType(Container.ContainerType.Extra);
            foreach (Container container in extras)
            {
                foreach (LineItem li in container.LineItems)
                {
                    if (_customerId.HasValue && li.AssignedToUserID != _customerId.Value)
                        continue;

                    AddLineItemToDataTable(dt, li);
                }
            }
        }

        /// <summary>
        /// Lists each product line item as its own row in ascending date order. The
        /// SortedDictionary keys on the full DateTime, so items whose dates differ only in time of
        /// day land in separate groups.
        /// </summary>
        public void FillDetailedDataTable(DataTable dt)
        {
            var all = new SortedDictionary<DateTime, List<LineItem>>();

            foreach (Container container in Invoice.Containers)
            {
                var hitAdult = false;

                // Items are walked back to front, room items are put at the head of their date's
                // list, and other items are appended. For example, same-date items [Room1, Room2,
                // Fee1, Fee2] in one container end up as Room1, Room2, Fee2, Fee1.
                for (var i = container.LineItems.Count - 1; i >= 0; --i)
                {
                    // The lodging-membership test is repeated for every item, so each item of a
                    // lodging container is skipped when the customer is not one of its adults.
                    if (_customerId.HasValue && container.Type == Container.ContainerType.Lodging && !container.AdultIds.Contains(_customerId.Value))
                        continue;

                    var li = container.LineItems[i];

                    // Only types listed in LineItem.ProductLineItemTypes become rows.
                    if (!CollectionHelper.In(li.Type, LineItem.ProductLineItemTypes))
                        continue;

                    // Assignment filtering applies only to lodging and extra containers; items in
                    // other containers, such as packages, pass whoever they are assigned to.
                    if (_customerId.HasValue)
                    {
                        if (li.AssignedToUserID != _customerId.Value && (container.Type == Container.ContainerType.Lodging || container.Type == Container.ContainerType.Extra))
                            continue;
                    }

                    // Unlike the summary path, guests are added on the container's first room item
                    // even when that room name is already in _rooms.
                    if (li.Type == LineItem.LineItemType.Room)
                    {
                        if (!_rooms.Contains(li.Name))
                        {
                            _rooms.Add(li.Name);
                        }

                        if (!hitAdult)
                        {
                            _guests += container.AdultCount + container.ChildCount;
                            hitAdult = true;
                        }
                    }

                    if (!all.ContainsKey(li.Date))
                    {
                        all.Add(li.Date, new List<LineItem>());
                    }

                    if (li.Type == LineItem.LineItemType.Room)
                    {
                        all[li.Date].Insert(0, li);
                    }
                    else
                    {
                        all[li.Date].Add(li);
                    }
                }
            }

            // AddLineItemToDataTable still drops cancelled and markup items, so a date key can
            // produce no rows.
            foreach (var date in all.Keys)
            {
                foreach (var li in all[date])
                {
                    AddLineItemToDataTable(dt, li);
                }
            }
        }

        public override string FormatField(ReportFieldDescriptor field, object value)
        {
            // Prepaid rows hold the string "PREPAID" in these object columns; strings pass through
            // unchanged and only numbers reach the base formatting.
            if (field == Field.Sales.LineItemAmount || field == Field.Sales.LineItemTax || field == Field.Sales.LineItemTotal)
            {
                return (value is string) ? (string)value : base.FormatField(field, value);
            }
            return base.FormatField(field, value);
        }

        /// <summary>
        /// Writes one summary row for a lodging container, holding its arrival-to-departure range,
        /// its joined room names and its container totals.
        /// </summary>
        private void AddLodgingContainerToDataTable(DataTable dt, Container c)
        {
            if (String.IsNullOrEmpty(c.GetRoomNames()))
            {
                return;
            }

            // A cancelled first line item hides the whole container, whatever the status of the
            // later items.
            if (c.LineItems.Count > 0 && c.LineItems[0].Status == LineItem.LineItemStatus.Cancelled)
            {
                return;
            }

            // Amounts are shown as prepaid only when the invoice setting is on and the container
            // ID is negative.
            var isRoomPrepaid = Invoice.DisablePrepaidRateDisplay && c.ID < 0;

            var dr = dt.NewRow();
            var firstArrivalDate = c.GetFirstLodgingDate();
            // A missing lodging date falls back to the current time.
            var itemDate = (firstArrivalDate.HasValue) ? firstArrivalDate.Value : DateTime.Now;
            var lastDepartureDate = c.GetLastLodgingDate();
            var itemEndDate = (lastDepartureDate.HasValue) ? lastDepartureDate.Value : DateTime.Now;

            var lodingRangeString = itemDate.ToShortDateString();
            // Arrival and departure on the same day give one date; otherwise the text is "arrival
            // - departure".
            if (itemDate != itemEndDate)
            {
                lodingRangeString += " - " + itemEndDate.ToShortDateString();
            }

            dr[Field.Sales.LineItemDate.ToString()] = lodingRangeString;
            dr[Field.Sales.LineItemDescription.ToString()] = c.GetRoomNames();
            dr[Field.Sales.LineItemAmount.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalAmountBeforeTaxAndMarkup);
            dr[Field.Sales.LineItemTax.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalTaxes);
            dr[Field.Sales.LineItemTotal.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalAmountBeforeTaxAndMarkup + c.TotalTaxes);
            // Type is marked Room here; the lodging-package row leaves this column and Quantity as
            // DBNull.
            dr[Field.Sales.LineItemType.ToString()] = LineItem.LineItemType.Room;
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Returns either the boxed decimal or the marker string; the object-typed columns accept
        /// both.
        /// </summary>
        private static object MaybePrepaid(bool isPrepaid, decimal amount)
        {
            return isPrepaid ? "PREPAID" : (object)amount;
        }

        /// <summary>
        /// Same guards and prepaid rule as the lodging container row, but the description is the
        /// package name and both ends of the date range are always written, even when they fall on
        /// one day.
        /// </summary>
        private void AddLodgingPackageToDataTable(DataTable dt, Container c)
        {
            if (String.IsNullOrEmpty(c.GetRoomNames()))
            {
                return;
            }

            if (c.LineItems.Count > 0 && c.LineItems[0].Status == LineItem.LineItemStatus.Cancelled)
            {
                return;
            }

            var isRoomPrepaid = Invoice.DisablePrepaidRateDisplay && c.ID < 0;

            var dr = dt.NewRow();
            var firstArrivalDate = c.GetFirstLodgingDate();
            var lastDepartureDate = c.GetLastLodgingDate();

            dr[Field.Sales.LineItemDate.ToString()] = (firstArrivalDate.HasValue ? firstArrivalDate.Value : DateTime.Now).ToShortDateString() +
                " - " + (lastDepartureDate.HasValue ? lastDepartureDate.Value : DateTime.Now).ToShortDateString();
            dr[Field.Sales.LineItemDescription.ToString()] = c.Name;
            dr[Field.Sales.LineItemAmount.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalAmountBeforeTaxAndMarkup);
            dr[Field.Sales.LineItemTax.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalTaxes);
            dr[Field.Sales.LineItemTotal.ToString()] = MaybePrepaid(isRoomPrepaid, c.TotalAmountBeforeTaxAndMarkup + c.TotalTaxes);
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Accepts only containers without room names and never masks amounts as prepaid. The date
        /// comes from the first line item, or is empty when there is none or it is null.
        /// </summary>
        private static void AddAddOnPackageToDataTable(DataTable dt, Container c)
        {
            if (!String.IsNullOrEmpty(c.GetRoomNames()))
            {
                return;
            }

            if (c.LineItems.Count > 0 && c.LineItems[0].Status == LineItem.LineItemStatus.Cancelled)
            {
                return;
            }

            var dr = dt.NewRow();
            dr[Field.Sales.LineItemDate.ToString()] = c.LineItems.Count == 0 || c.LineItems[0] == null
                ? ""
                : c.LineItems[0].Date.ToShortDateString();
            dr[Field.Sales.LineItemDescription.ToString()] = c.Name;
            dr[Field.Sales.LineItemAmount.ToString()] = c.TotalAmountBeforeTaxAndMarkup;
            dr[Field.Sales.LineItemTax.ToString()] = c.TotalTaxes;
            dr[Field.Sales.LineItemTotal.ToString()] = c.TotalAmountBeforeTaxAndMarkup + c.TotalTaxes;
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Cancelled and markup items never become rows.
        /// </summary>
        private void AddLineItemToDataTable(DataTable dt, LineItem li)
        {
            if (li.Status == LineItem.LineItemStatus.Cancelled || li.Type == LineItem.LineItemType.Markup)
            {
                return;
            }

            var dr = dt.NewRow();

            dr[Field.Sales.LineItemDate.ToString()] = li.Date.ToShortDateString();
            dr[Field.Sales.LineItemDescription.ToString()] = li.Name;
            dr[Field.Sales.LineItemQuantity.ToString()] = li.Quantity;
            // Room items are masked whenever the invoice setting is on, without the negative-ID
            // test that the container rows use.
            if (li.Type == LineItem.LineItemType.Room && Invoice.DisablePrepaidRateDisplay)
            {
                dr[Field.Sales.LineItemAmount.ToString()] = "PREPAID";
                dr[Field.Sales.LineItemTax.ToString()] = "PREPAID";
                dr[Field.Sales.LineItemTotal.ToString()] = "PREPAID";
            }
            else
            {
                dr[Field.Sales.LineItemAmount.ToString()] = li.Amount;
                dr[Field.Sales.LineItemTax.ToString()] = li.Tax;
                dr[Field.Sales.LineItemTotal.ToString()] = li.Total;
            }
            
            dr[Field.Sales.LineItemType.ToString()] = li.Type;
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Amount, tax and total are object columns so a cell can hold either a decimal or
        /// "PREPAID"; Quantity is int and stays DBNull on container rows.
        /// </summary>
        private static DataTable BuildLineItemDataTable()
        {
            return new DataTable
                {
                    Columns =
                    {
                        {Field.Sales.LineItemDate.ToString(), typeof (string)},
                        {Field.Sales.LineItemDescription.ToString(), typeof (string)},
                        {Field.Sales.LineItemQuantity.ToString(), typeof (int)},
                        {Field.Sales.LineItemAmount.ToString(), typeof (object)},
                        {Field.Sales.LineItemTax.ToString(), typeof (object)},
                        {Field.Sales.LineItemTotal.ToString(), typeof (object)},
                        {Field.Sales.LineItemType.ToString(), typeof (LineItem.LineItemType)}
                    }
                };
        }

        /// <summary>
        /// Runs after the base summary, so the aggregates set up in the constructor are already in
        /// report. Only when a customer name was given are the customer fields replaced by that
        /// name and the totals worked out for that customer.
        /// </summary>
        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.EndReport(report);
            if (_customerName != null)
            {
                report[Field.Customer.Prefix] = "";
                report[Field.Customer.LastName] = _customerName;
                report[Field.Customer.FirstName] = "";
                report[Field.Sales.AllGuestNames] = _customerName;
                report[Field.Template.DetailLevel] = "Individual";
                report[Field.Sales.RoomsAssigned] = String.Join(", ", _rooms.ToArray());
                report[Field.Sales.NumGuests] = _guests;

                var amountPaid = new Decimal(0);
                // A payment counts toward the customer only when the account name matches exactly,
                // including case and spacing.
                foreach (Transaction t in Transactions)
                {
                    if (t.PaymentAccount.NameOnAccount == _customerName)
                    {
                        amountPaid += t.Amount;
                    }
                }

                {
                    // For example, an amount total of 200 and a tax total of 20 with 150 paid give
                    // TotalCosts 220.00, AmountPaid 150.00 and AmountDue 70.00, each formatted as
                    // currency in the current culture.
                    var totalCosts = ((decimal) report[Field.Sales.LineItemAmountTotal]) + ((decimal) report[Field.Sales.LineItemTaxTotal]);
                    report[Field.Sales.TotalCosts] = totalCosts.ToString("C2");
                    report[Field.Sales.AmountPaid] = amountPaid.ToString("C2");
                    report[Field.Sales.AmountDue] = (totalCosts - amountPaid).ToString("C2");
                }
            }
        }
    }
}
