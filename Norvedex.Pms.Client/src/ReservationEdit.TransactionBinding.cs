/*
 * Holds the reservation editor's balance-panel logic: a nested helper that exposes invoice and
 * transaction-manager figures and permission flags as bindable properties, plus click handlers for
 * group linking, applying group funds, group reservation, email, print and transaction deletion.
 * The helper subscribes to the invoice's PropertyChanged and re-raises the names of its own
 * derived properties, so bound controls refresh when the invoice's status or total values change.
 * When a handler replaces _invoice, it passes the new instance on to _invoiceWrapper, _bindHelp
 * and _lineItems so that all three read the same object. Longer work runs inside delegates passed
 * to BeginLongGuiOperation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Norvedex.Pms.Business;
using Norvedex.Common;

namespace Norvedex.Pms.Client
{
    public partial class ReservationEdit : InvoiceLockableForm
    {

        #region Internal Class: InvoiceTransactionBindingHelper

        /// <summary>
        /// Data-binding source that turns an Invoice and a TransactionManager into display values;
        /// it holds no figures of its own and computes each property from the two objects on every
        /// read.
        /// </summary>
        internal class InvoiceTransactionBindingHelper : System.ComponentModel.INotifyPropertyChanged
        {

            #region Events: PropertyChanged

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Fields: _invoice, _transMan

            private Invoice _invoice;
            private TransactionManager _transMan;

            #endregion

            #region Properties: Invoice, TransactionManager

            public Invoice Invoice
            {
                get { return _invoice; }
                set
                {
                    // The handler is detached from the old invoice before switching, so that
                    // invoice stops driving this helper's notifications; only the amount-related
                    // names are raised, not the permission flags.
                    _invoice.PropertyChanged -= InvoicePropertyChanged;
                    _invoice = value;
                    _invoice.PropertyChanged += InvoicePropertyChanged;
                    if (PropertyChanged != null)
                    {
                        PropChange("AmountDue");
                        PropChange("PreviousAmountDue");
                        PropChange("BalanceDue");
                        PropChange("AvailableFunds");
                    }
                }
            }

            public TransactionManager TransactionManager
            {
                get { return _transMan; }
                set
                {
                    // Unlike the invoice, the transaction manager is not subscribed to, so changes
                    // inside it reach the UI only when a new manager is assigned here.
                    _transMan = value;
                    if (PropertyChanged != null)
                    {
                        PropChange("Balance");
                        PropChange("BalanceDue");
                        PropChange("BalanceColor");
                        PropChange("AvailableFunds");
                    }
                }
            }

            public decimal AmountDue
            {
                get
                {
                    // A Group-typed invoice that really is a GroupInvoice reports its group total;
                    // a Group-typed object of any other class falls through to the single-invoice
                    // amount.
                    if (_invoice.Type == Invoice.InvoiceType.Group)
                    {
                        GroupInvoice grp = Invoice as GroupInvoice;
                        if (grp != null)
                            return grp.TotalAmount;
                    }
                    return _invoice.TotalAmountWithoutMarkup;
                }
            }

            public string PreviousAmountDue
            {
                get
                {
                    // Shows the pre-discount total only when the invoice has a discount line;
                    // otherwise it returns an empty string so the label is blank.
                    LineItem item = Discount.GetDiscountLineItem(_invoice);
                    if(item != null)
                        return
                            "(" + (_invoice.TotalAmountWithoutMarkup - item.Amount - item.Tax).ToString("C2") + " before discounts)";
                    return "";
                }
            }

            public decimal Balance
            {
                get { return _transMan.BalanceWithoutCommissions; }
            }

            public decimal BalanceDue
            {
                get
                {
                    if (_invoice.Type == Invoice.InvoiceType.Group)
                    {
                        GroupInvoice grp = Invoice as GroupInvoice;
                        if (grp != null)
                            return grp.TotalDue;
                    }
                    // Total without markup minus payments excluding commissions; for example,
                    // 500.00 - 350.00 gives 150.00 still due.
                    return _invoice.TotalAmountWithoutMarkup - _transMan.BalanceWithoutCommissions;
                }
            }

            public decimal AvailableFunds
            {
                get
                {
                    if (_invoice.Type == Invoice.InvoiceType.Group)
                    {
                        GroupInvoice grp = Invoice as GroupInvoice;
                        if (grp != null)
                            return grp.GroupAccount.Balance;
                    }
                    // Non-group invoices have no group account, so they report zero available
                    // funds.
                    return 0;
                }
            }

            public decimal TotalIndividualPayments
            {
                get
                {
                    if (_invoice.Type == Invoice.InvoiceType.Group)
                    {
                        GroupInvoice grp = Invoice as GroupInvoice;
                        if (grp != null)
                            return grp.TotalPaid;
                    }
                    return 0;
                }
            }

            public Color BalanceColor
            {
                get
                {
                    // Any positive amount due, such as the 150.00 above, turns the balance red;
                    // zero or an overpayment uses the normal text colour.
                    if (BalanceDue > 0)
                        return Color.Red;
                    else
                        return SystemColors.ControlText;
                }
            }

            public bool CanCheckIn
            {
                get { return _invoice.CanBeCheckedIn; }
            }

            public bool CanCheckOut
            {
                get { return _invoice.CanBeCheckedOut; }
            }

            public bool CanChangeDates
            {
                // Dates may change only when the invoice allows it and is not also marked as
                // unmovable.
                get { return _invoice.CanChangeDates && !_invoice.CantBeMoved; }
            }

            public bool CanCancel
            {
                get { return _invoice.CanBeCancelled; }
            }

            public bool CanDelete
            {
                get { return _invoice.CanBeDeleted; }
            }

            public bool CanWaitlist
            {
                get { return _invoice.CanWaitlist; }
            }

            public bool IsEditable
            {
                get { return _invoice.IsEditable; }
            }

            public bool CanAddRoom
            {
                get { return _invoice.CanAddRoom; }
            }

            public bool CanAddHoldCard
            {
                // A hold card can be added only while no card is already on hold.
                get { return _invoice.CardOnHold == null; }
            }

            #endregion

            #region Construction: InvoiceTransactionBindingHelper()

            public InvoiceTransactionBindingHelper(Invoice invoice,
                                                   TransactionManager transMan)
            {
                _invoice = invoice;
                // Subscribing here is what lets later invoice edits raise this helper's
                // notifications; the Invoice setter moves this subscription when the invoice is
                // replaced.
                _invoice.PropertyChanged += InvoicePropertyChanged;
                _transMan = transMan;
            }

            #endregion

            #region Private: InvoicePropertyChanged

            /// <summary>
            /// Syncs the UI changes from properties of Invoice (main inv. properties)
            /// that change the property values that we're bound to here.
            /// </summary>
            private void InvoicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // PropChange calls the event without a null check, so every caller first confirms
                // that a listener exists.
                if (PropertyChanged != null)
                {
                    // A status change can alter every permission flag, so all of them are
                    // re-raised together.
                    if (e.PropertyName == "Status")
                    {
                        PropChange("IsEditable");
                        PropChange("CanCheckIn");
                        PropChange("CanCheckOut");
                        PropChange("CanChangeDates");
                        PropChange("CanCancel");
                        PropChange("CanDelete");
                        PropChange("CanAddRoom");
                        PropChange("CanAddHoldCard");
                        PropChange("CanWaitlist");
                        PropChange("CanChangeCheckinCheckoutDates");
                    }
                    else if (e.PropertyName.ToUpper().StartsWith("TOTAL"))
                    {
                        // Matching uses ToUpper, so any property name starting with "Total" in any
                        // letter case refreshes the amount and balance values.
                        PropChange("AmountDue");
                        PropChange("PreviousAmountDue");
                        PropChange("BalanceDue");
                        PropChange("AvailableFunds");
                    }
                }
            }

            #endregion

            #region Private: PropChange

            private void PropChange(string propName)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }

            #endregion

        }

        #endregion

        #region Events: BalancePanel Event Handlers

        private void LinkGroupLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // An invoice that already belongs to a group opens the group's editor; an ungrouped
            // invoice offers a list of groups to join.
            if (_invoice.GroupInvoiceID != null)
            {
                Invoice inv = GroupInvoice.Get(_invoice.GroupInvoiceID.Value);
                ShowReservationEdit(inv, false, this);

                // After the group editor returns, this invoice is re-fetched by ID and rebound to
                // the wrapper, helper and line items, so all three read the reloaded copy.
                _invoice = Invoice.Get(_invoice.ID);
                _invoiceWrapper.DataSource = _invoice;
                _bindHelp.Invoice = _invoice;
                _lineItems.InvoiceBridge = _invoice;
                GroupActions();
                RefreshPayments();
            }
            else
            {
                double? invoiceID;
                if (GroupInvoiceSearch.ShowGroupList(this, out invoiceID) == DialogResult.OK)
                {
                    // The list can return OK with no ID selected; in that case nothing is changed.
                    if(invoiceID == null)
                    {
                        return;
                    }
                    var group = GroupInvoice.Get(invoiceID.Value);
                    // The group records the sub-invoice first. The invoice then takes the group's
                    // name and ID and is committed with ApplyEdit before Save.
                    group.AddSubInvoice(_invoice.ID);
                    _invoice.GroupName = group.GroupName;
                    _invoice.GroupInvoiceID = invoiceID.Value;
                    _invoice.ApplyEdit();
                    // Save returns the stored instance, which replaces _invoice. This is why the
                    // rebinding lines that follow are needed.
                    _invoice = _invoice.Save();
                    _invoiceWrapper.DataSource = _invoice;
                    _bindHelp.Invoice = _invoice;

                    _groupadded = true;

                    _lineItems.InvoiceBridge = _invoice;
                    // The group is recalculated and saved after the link is made, so its totals
                    // include this invoice.
                    group.UpdateGroup();
                    group.Save();
                    GroupActions();
                }
            }

        }


        private void BtnApplyFundsClick(object sender, System.EventArgs e)
        {
            using (Log.PushContext(MethodInfo.GetCurrentMethod()))
            {
                GroupInvoice group = _invoice as GroupInvoice;
                Dictionary<double, decimal> payments;
                // Funds are applied only when this form holds a group invoice that has at least
                // one sub-invoice and a positive group account balance.
                if (group != null && group.SubInvoicesInfo.Count > 0 && group.GroupAccount.Balance > 0)
                {
                    if (ApplyGroupPayments.ShowPaymentDialog(this, group, out payments) == DialogResult.OK)
                    {
                        string errors = "";
                        // The payments dictionary maps each sub-invoice ID to the amount the user
                        // chose to draw from the group account for it.
                        BeginLongGuiOperation(delegate
                            {
                                // Each payment is recorded through a NonChargingCardGateway and
                                // drawn from the group account instead of a card.
                                CommerceGateway cg = new NonChargingCardGateway();
                                foreach (var payment in payments)
                                {
                                    string error;
                                    var subInvoice = Invoice.Get(payment.Key);
                                    TransactionManager tranMgr = TransactionManager.Get(subInvoice.ID, typeof (Invoice));
                                    tranMgr.CreateTransaction(group.GroupAccount,
                                                              Transaction.TransactionType.Payment,
                                                              payment.Value,
                                                              cg,
                                                              group.GroupName + ": Group Payment Transaction",
                                                              System.DateTime.Now, out error, null, null, null, false,
                                                              false);
                                    // A failure while creating or committing a payment adds one
                                    // line to errors and skips that sub-invoice. For example, with
                                    // payments to invoices 101 and 102, a commit failure on 102
                                    // leaves 101 saved and one error line recorded.
                                    if (!String.IsNullOrEmpty(error))
                                    {
                                        errors = errors + error + "\n";
                                        continue;
                                    }
                                    tranMgr.CommitTransactions(out error, subInvoice);
                                    if (!String.IsNullOrEmpty(error))
                                    {
                                        errors = errors + error + "\n";
                                        continue;
                                    }
                                    // Status is recomputed from the updated transaction manager
                                    // before the sub-invoice is committed and saved.
                                    subInvoice.RefreshPendingConfirmedStatus(Session.State.Property, tranMgr);
                                    subInvoice.ApplyEdit();
                                    subInvoice.Save();
                                }
                                _lineItems.RefreshInvoiceItems();
                                RefreshPayments();
                            });
                        // When any sub-invoice failed, the collected messages are written only to
                        // the log, and no message box appears.
                        if (!String.IsNullOrEmpty(errors))
                        {
                            Log.Error("Errors on applying Group Payments: " + errors);
                        }
                        else
                        {
                            MessageBox.Show("All Payments had been applied successfuly");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Sorry but no payments can be applied at this time.");
                }
            }
        }

        private void BtnGroupReservationClick(object sender, System.EventArgs e)
        {
            try
            {
                // Validation problems surface as exceptions; these and any exception from saving
                // reach the catch block below.
                _invoice.ValidateGroupReservation();
                if (ValidateSave())
                {
                    Save(_invoice);
                    // The flag is set only after Save succeeds, so an exception thrown during save
                    // leaves it false.
                    _splitIntoGroup = true;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // On any failure the form stays open with the flag cleared and shows the exception
                // text.
                _splitIntoGroup = false;
                MessageBox.Show(ex.Message, "Group Reservation Requirement", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Actions: OnClick

        private void BtnEmailClicked(object sender, System.EventArgs e)
        {
            // Forwards to the form's OnClick, which raises the form's own Click event with the
            // same arguments.
            base.OnClick(e);
        }

        private void BtnPrintClicked(object sender, System.EventArgs e)
        {
            base.OnClick(e);
        }

        // the transaction list this (unwired) handler reads; no designer file declares it
        private ListBox ItemTransaction;

        private void btnDeleteTransaction_Click(object sender, EventArgs e)
        {
            using (Log.PushContext(MethodInfo.GetCurrentMethod()))
            {
                // Only a selection that is a DataRowView is acted on; no selection or any other
                // item type does nothing.
                var rowView = (ItemTransaction.SelectedItem as DataRowView);
                if (rowView != null)
                {
                    // The row's Id column is converted to a double, the key type Transaction.Get
                    // takes.
                    var transId = Convert.ToDouble(rowView["Id"]);
                    if (MessageBox.Show("Do you really want to delete the selected transactions?", "Delete Transactions", MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        Transaction t = Transaction.Get(transId);
                        BeginLongGuiOperation(delegate
                        {
                            // The transaction is removed from the displayed collection and the
                            // collection is saved. The saved result replaces _displayTransactions,
                            // and the manager is then re-fetched for this invoice so it is read
                            // again after the deletion.
                            _displayTransactions.Remove(t);
                            _displayTransactions = (TransactionCollection)_displayTransactions.Save();
                            _transManager = TransactionManager.Get(_invoice.ID, typeof(Invoice));
                        });
                        
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
