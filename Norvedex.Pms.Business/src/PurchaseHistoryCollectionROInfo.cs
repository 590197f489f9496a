/*
 * Holds one row of a purchase history list: an invoice's id, status, dates, group and confirmation
 * number, together with its line items and payment transactions. Total, TotalPaid and Details are
 * worked out from those lists when read, and Details caches its text after the first non-empty
 * build. Because this is a struct, the lazily created lists and the cached text are stored in
 * whichever instance the getter runs on.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public struct PurchaseHistoryCollectionROInfo
    {
        #region fields
        private Double _invoiceId;
        private String _bookedOn;
        private Invoice.InvoiceStatus _status;
        private DateTime _creationDate;
        private DateTime? _arrivalDate;
        private string _groupName;
        private string _ConfirmationNumber;
        private IList<PurchaseHistoryLineItemInfo> _lineItems;
        private IList<PurchaseHistoryTransactionInfo> _transactions;
        private String _details;
        #endregion

        public Double InvoiceID
        {
            get { return _invoiceId; }
            set { _invoiceId = value; }
        }

        public Invoice.InvoiceStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }

        public DateTime? ArrivalDate
        {
            get
            {
                // The arrival date is shown only for invoices that are not cancelled and contain a room line item.
                var isExistEmptyRoom = true;
                foreach (var item in  LineItems)
                {
                    if(item.Type == LineItem.LineItemType.Room)
                    {
                        isExistEmptyRoom = false;
                        break;
                    }
                }
                // An invoice with no line items, or with no Room item, gives null, and so does a
                // cancelled one, whatever date was stored.
                return this.Status != Invoice.InvoiceStatus.Cancelled && !isExistEmptyRoom? _arrivalDate : null;
            }
            set { _arrivalDate = value; }
        }

        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        public string ConfirmationNumber
        {
            get { return _ConfirmationNumber; }
            set { _ConfirmationNumber = value; }
        }

        public IList<PurchaseHistoryLineItemInfo> LineItems
        {
            get
            {
                // The list is created on first read, so callers can add items without a null
                // check. Setting null brings lazy creation back.
                if (_lineItems == null)
                {
                    this._lineItems = new List<PurchaseHistoryLineItemInfo>();
                }
                return _lineItems;
            }
            set { _lineItems = value; }
        }

        public String BookedOn
        {
            get { return _bookedOn; }
            set { _bookedOn = value; }
        }

        public decimal Total
        {
            get
            {
                // Only Active line items count, each as Amount plus Tax. Example: active items of
                // 100 + 8 and 50 + 4, plus one inactive item, give 162.
                decimal total = 0;
                foreach (PurchaseHistoryLineItemInfo ln in this.LineItems)
                {
                    if (ln.Status == LineItem.LineItemStatus.Active)
                    {
                        total += ln.Amount + ln.Tax;
                    }
                }

                return total;
            }
        }

        public IList<PurchaseHistoryTransactionInfo> Transactions
        {
            get
            {
                if (this._transactions == null)
                {
                    this._transactions = new List<PurchaseHistoryTransactionInfo>();
                }
                return _transactions;
            }
            set { _transactions = value; }
        }

        public decimal TotalPaid
        {
            get
            {
                // Every transaction is added as it is, with no filter on status or sign.
                decimal result = 0;
                foreach (PurchaseHistoryTransactionInfo trans in this.Transactions)
                {
                    result += trans.Amount;
                }

                return result;
            }
        }

        public String Details
        {
            get
            {
                // Once built, the text is kept and later changes to items or transactions don't
                // show. An empty result is not kept and is rebuilt on each read.
                if (String.IsNullOrEmpty(_details))
                {
                    System.Text.StringBuilder details = new System.Text.StringBuilder();
                    // Confirmation number shown in the invoice list
                    if (!string.IsNullOrEmpty(this.ConfirmationNumber))
                    {
                        details.AppendFormat("Guest in Reservation {0}; ", this.ConfirmationNumber);
                    }

                    // Example: a Total of 162 and TotalPaid of 100 give 62, shown in the current
                    // culture's currency format with two decimals and followed by " due; ". Zero
                    // or overpaid shows nothing.
                    decimal amountDue = this.Total - this.TotalPaid;
                    if (amountDue > 0)
                    {
                        details.AppendFormat("{0} due; ", amountDue.ToString("C2"));
                    }

                    if (this.Status == Invoice.InvoiceStatus.Cancelled)
                    {
                        details.AppendFormat("CANCELLED: ");
                    }

                    //Add Waitlist to the invoice details when the status is Waitlist.
                    if (this.Status == Invoice.InvoiceStatus.WaitList)
                    {
                        details.AppendFormat("Waitlist");
                    }

                    // The group name is left out of cancelled invoices.
                    if (!String.IsNullOrEmpty(_groupName) && this.Status != Invoice.InvoiceStatus.Cancelled)
                    {
                        details.AppendFormat("Primary guest in group '{0}'; ", _groupName);
                    }

                    if (this.Status != Invoice.InvoiceStatus.WaitList)
                    {//this block of code will only record the detail when the invoice status is not waitlist
                        //we don't want to show them act like they actually occupied the room.

                        Dictionary<String, int> rooms = new Dictionary<String, int>();
                        Dictionary<String, int> extras = new Dictionary<String, int>();

                        int gcCount = 0;
                        int paCount = 0;

                        // Room and Extra items are counted by name, one per line item, so each
                        // Room line item counts as one night. Gift certificates and pre-paid
                        // accounts are only counted. Any other type writes "None" straight into
                        // the text with no separator.
                        foreach (PurchaseHistoryLineItemInfo lineItem in this.LineItems)
                        {
                            Dictionary<String, int> addTo = null;

                            switch (lineItem.Type)
                            {
                                case LineItem.LineItemType.Room: addTo = rooms; break;
                                case LineItem.LineItemType.Extra: addTo = extras; break;
                                case LineItem.LineItemType.GiftCertificate: gcCount++; break;
                                case LineItem.LineItemType.PrePaidAccount: paCount++; break;
                                default: details.Append("None"); break;
                            }

                            if (addTo != null)
                            {
                                if (!addTo.ContainsKey(lineItem.Name))
                                {
                                    addTo.Add(lineItem.Name, 0);
                                }
                                addTo[lineItem.Name]++;
                            }
                        }

                        foreach (String type in rooms.Keys)
                        {
                            // Example: three Room items named "Queen" give "3 nights in Queen; ".
                            details.AppendFormat("{0} nights in {1}; ", rooms[type], type);
                        }

                        if (gcCount > 0)
                        {
                            // One certificate gives "GC ; ", and three give "GC x 3; ".
                            details.AppendFormat("GC {0}; ", (gcCount > 1 ? "x " + gcCount : ""));
                        }

                        if (paCount > 0)
                        {
                            details.AppendFormat("Pre-Paid Account {0}; ", (paCount > 1 ? "x " + paCount : ""));
                        }

                        // the cancelled invoice won't record the extra item and its number since an extra such as "No Charge" may be twice since no line items were cancelled
                        if (this.Status != Invoice.InvoiceStatus.Cancelled)
                        {
                            foreach (String type in extras.Keys)
                            {
                                // An extra appearing once shows just its name, as in "Breakfast;
                                // ", and twice shows "Breakfast (2); ".
                                details.AppendFormat("{0}{1}; ", type, (extras[type] > 1 ? " (" + extras[type] + ")" : ""));
                            }
                        }
                    }

                    _details = details.ToString();
                }
                return _details;
            }
        }

        [Serializable]
        public struct PurchaseHistoryTransactionInfo
        {
            public decimal Amount;
            public PurchaseHistoryTransactionInfo(decimal amount)
            {
                this.Amount = amount;
            }
        }

        [Serializable]
        public struct PurchaseHistoryLineItemInfo
        {
            public LineItem.LineItemType Type;
            public decimal Amount;
            public decimal Quantity;
            public decimal Tax;
            public string Name;
            public LineItem.LineItemStatus Status;
        }
    }
}
