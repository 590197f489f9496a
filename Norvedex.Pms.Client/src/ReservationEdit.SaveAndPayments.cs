/*
 * Handles the save, close and payment side of the reservation edit form: checks run before any
 * save, a close-time prompt decides whether an unsaved invoice is deleted or reverted, and a
 * transaction tree lets the user add, edit and delete payments, refunds and holds. Adding or
 * editing a transaction saves the invoice through SaveInvoiceAfterLineItemEdit and opens the
 * transaction dialog. It then saves again and reloads the payment tree, the user autocomplete list
 * and the payment account cache. The _bookingpaymentchanges and _groupadded flags are read at
 * close time to warn that stored payments stay stored. The _bindHelp object carries the invoice
 * and transaction manager to the totals bindings, which are reread by hand after each refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.PaymentControls;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
  public partial class ReservationEdit : InvoiceLockableForm
	{
    /// <summary>
    /// Returns false at the first failed check, after showing a message, and true otherwise. It
    /// also changes the invoice: retail sales get their check-out date set to the check-in date,
    /// and PMS-booked invoices take TakenBy from the dropdown. Both changes happen even when no
    /// save follows, and the check-out change happens even when a later check fails.
    /// </summary>
    public bool ValidateSave()
    {
      if (_invoice.Type == Invoice.InvoiceType.RetailSale)
      {
        // The date is set before any check, so a retail sale leaves here with a check-out date
        // equal to its check-in date.
        _invoice.CheckOutDate = _invoice.CheckInDate;
      }
      if (_invoice.PrimaryContact == null)
      {
        // Every invoice type other than Reservation, Group included, is named "retail sale" in
        // this message.
        ShowFormValidationError(string.Format(Messages.PrimaryGuestNotAssigned, (_invoice.Type == Invoice.InvoiceType.Reservation) ? "reservation" : "retail sale"));
        return false;
      }

      if (_invoice.Type == Invoice.InvoiceType.Group && string.IsNullOrEmpty(_invoice.GroupName))
      {
        ShowFormValidationError("The Group Reservation must have a valid Name before saving it");
        return false;
      }

      // The RequireReferral property setting is read on every call, with false passed to Ensure as
      // its default. The source is only required when IsReservation is true.
      bool requireSource = MetaAttribute.Ensure(Session.State.Token, MetaCategory.PropertySettings, "RequireReferral", false).BoolValue;
      if (requireSource && string.IsNullOrEmpty(ddlSource.Text) && _invoice.IsReservation)
      {
        ShowFormValidationError("Please choose a referral source.");
        return false;
      }

      // Only invoices booked in the PMS take the dropdown value; other booking origins keep the
      // TakenBy they already hold.
      if (_invoice.BookedOn == ReservationBookedOn.PMS && _invoice.TakenBy != ddlTakenBy.Text)
      {
        _invoice.TakenBy = ddlTakenBy.Text;
      }

      return true;
    }

    private void SaveBtnClick(object sender, EventArgs e)
    {
      // Save runs only after ValidateSave passes, so the check-out date and TakenBy changes made
      // there are already on the invoice.
      if (ValidateSave())
      {
        Save(_invoice);
      }
    }

    /// <summary>
    /// The prompts only run when the form closes without OK and not after a split into a group. The
    /// outcomes, in order, are: a new invoice with stored payments may not close; a clean invoice
    /// with stored payments or group changes gets one warning; a dirty invoice gets one prompt, and
    /// confirming deletes it if new or cancels it otherwise. Answering no at any prompt keeps the
    /// form open.
    /// </summary>
    private void ReservationEdit_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (DialogResult != DialogResult.OK && !_splitIntoGroup)
      {
        // A new invoice that already has payments cannot be closed this way. The close is refused
        // with an error, so the user has to save.
        if (IsAdd && _bookingpaymentchanges)
        {
          PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.ErrorBookingPaymentChanges);
          e.Cancel = true;
          return;
        }

        if (_bookingpaymentchanges || _groupadded)
        {
          // When nothing is dirty, this warning alone decides. A "no" answer cancels the close,
          // and returning here skips the unsubscribe below.
          if (!_invoice.IsDirty)
          {
            e.Cancel = !InfoBoxWithMemory.ShowDialog(this, Messages.GenericErrorTitle, Messages.WarnBookingPaymentChanges, "HideWarnBookingPaymentChanges", Session.UserSettings, MessageBoxButtons.YesNo);
            if (e.Cancel)
            {
              return;
            }
          }
        }

        if (_invoice.IsDirty)
        {
          bool doCancel;
          // Only one prompt is shown for a dirty invoice. The payment warning replaces the generic
          // change confirmation whenever payments or a group were added.
          if (_bookingpaymentchanges || _groupadded)
          {
            doCancel = InfoBoxWithMemory.ShowDialog(this, Messages.GenericErrorTitle, Messages.WarnBookingPaymentChanges, "HideWarnBookingPaymentChanges", Session.UserSettings, MessageBoxButtons.YesNo);
          }
          else
          {
            doCancel = InfoBoxWithMemory.ShowDialog(this, Messages.GenericErrorTitle, Messages.ConfirmCancelChanges, "HideInvoiceChangeConfirmation", Session.UserSettings, MessageBoxButtons.YesNo);
          }

          if (doCancel)
          {
            // A new invoice can already be stored, because adding a transaction saves it while
            // preparing for payment. Confirming the close therefore deletes the record instead of
            // cancelling edits.
            if (IsAdd && _invoice != null)
            {
              DeleteInvoice(ref _invoice, (PmsForm)ParentForm, true, false);
            }
            else
            {
              Cancel(_invoice);
            }
          }
          else
          {
            e.Cancel = true;
            return;
          }

        }
      }

      // This line is reached only when the close was not cancelled. It detaches the form from the
      // event on the Invoice type, so the closed form stops getting notes-truncated notices.
      Invoice.NotifyOnNotesTruncated -= ShowNotesError;
    }

    private void ReservationEdit_ResizeEnd(object sender, EventArgs e)
    {
      if (panLeft != null)
      {
        // Keeps the left panel at 60% of the form width: a form 1000 px wide gives a panel 600 px
        // wide.
        panLeft.Size = new Size((int)(Size.Width * 0.6), panLeft.Height);
      }
    }

    private void PanLeftResize(object sender, EventArgs e)
    {
      // The height left after the fixed info group, the guest group and the bottom padding is
      // split 60/40 between line items and transactions. For 500 px that gives 300 and 200. The
      // casts truncate, so 333 px gives 199 and 133, and one pixel goes unused.
      int combinedGroupHeight = panLeft.Height - grpReservationInfo.Height - grpPrimaryGuest.Height - panLeft.Padding.Bottom;
      grpLineItems.Height = (int)(combinedGroupHeight * 0.60);
      grpTransactions.Height = (int)(combinedGroupHeight * 0.40);
    }

    #region Primary Guest

    /// <summary>
    /// The drop-down height is fixed at 320 px, whatever the sender.
    /// </summary>
    private static int QueryDropdownVerticalExtent(AutocompleteNamePanel sender)
    {
      return 320;
    }

    private void AutoCompleteSearchClicked(object sender, EventArgs e)
    {
      SwitchPrimaryGuest(null);
    }

    private void AutocompleteItemActivated(IAutocompleteSearch search, int index)
    {
      // Column 4 of the chosen autocomplete row is cast to double and used as the user ID to load.
      double id = (double)search.GetObject(index, 4);
      SwitchPrimaryGuest(User.Get(id));
    }

    private void AutoCompleteCreateClicked(object sender, EventArgs e)
    {
      // The new user starts with the names typed into the autocomplete box. The guest is only
      // switched when the customer dialog returns OK, so cancelling leaves the current guest in
      // place.
      User newFolioUser = User.New(Session.State.Token);
      newFolioUser.FirstName = autoComplete.FirstName;
      newFolioUser.LastName = autoComplete.LastName;

      if (CustomerEdit.ShowCustomerEdit(ref newFolioUser, true, this) == DialogResult.OK)
      {
        SwitchPrimaryGuest(newFolioUser);
      }
    }

    private void AutoCompleteEditClicked(object sender, EventArgs e)
    {
      // The dialog takes the contact by ref, so the object it hands back is the one reapplied as
      // primary guest.
      User folioUser = _invoice.PrimaryContact;

      if (CustomerEdit.ShowCustomerEdit(ref folioUser, false, this) == DialogResult.OK)
      {
        SwitchPrimaryGuest(folioUser);
      }
    }

    #endregion

    #region Meta Links

    private void LinkSourceLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ShowMetaEnumEdit(ddlSource, _sources, EnumeratorType.SourceType);
    }

    private void LinkReasonLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ShowMetaEnumEdit(ddlReason, _reasons, EnumeratorType.ReasonType);
    }

    /// <summary>
    /// Opens the editor for the values behind a source or reason combo box and then restores a
    /// sensible selection. The box stays in edit mode around the dialog and its first binding is
    /// written back afterwards. If the dialog returns a MetaAttribute, that entry is selected by
    /// its StringValue; if not, the earlier selection comes back.
    /// </summary>
    private void ShowMetaEnumEdit(XComboBox box, MetaAttributeCollection values, EnumeratorType type)
    {
      box.BeginEdit();
      object oldValue = box.SelectedItem;

      MetaAttribute newMeta = MetaEnumEdit.ShowMetaEnumEdit(ref values, this, type) as MetaAttribute;
      box.ApplyEdit();
      // The write happens before the selection changes, so the bound source gets the value the box
      // held when the edit was applied.
      box.DataBindings[0].WriteValue();

      if (newMeta != null)
      {
        // The returned item is looked up by ID in the collection as the dialog left it, since the
        // collection is passed by ref.
        box.SelectedValue = values.GetByID(newMeta.ID).StringValue;
      }
      else
      {
        box.SelectedItem = oldValue;
      }
    }

    #endregion

    /// <summary>
    /// Recomputes taxes, then applies edits and saves if the invoice is already stored or a payment
    /// is being prepared. A new invoice outside payment preparation is rebound without being saved.
    /// Errors are shown but not rethrown, so callers carry on after a failed save. Passing true
    /// marks that payments were stored, and the closing handler reads that mark.
    /// </summary>
    private void SaveInvoiceAfterLineItemEdit(bool payment)
    {
      try
      {
        // Runs first so that pending edits on a dirty primary contact are applied before taxes and
        // the save.
        RefreshUsers();

        _invoice.RecalculateTaxes();

        if (!_invoice.IsNew || _prepareforPayment)
        {
          _invoice.ApplyEdit();
          // The form keeps the object returned by Save, and each holder below is pointed at it:
          // the line items bridge, the wrapper data source, the bind helper and the correspondence
          // grid.
          _invoice = _invoice.Save();
        }

        _lineItems.InvoiceBridge = _invoice;
        _invoiceWrapper.DataSource = _invoice;
        _bindHelp.Invoice = _invoice;

        gridCorrespondence.DataSource = _invoice.Correspondence;

        if (payment)
        {
          _bookingpaymentchanges = true;
        }
      }
      catch (Exception ex)
      {
        ShowError(Messages.Error, ex.Message);
      }
    }

    /// <summary>
    /// The clicked menu item's Tag holds the request type. The invoice must pass ValidateSave and
    /// is saved before the dialog opens, even when new, because _prepareforPayment forces the save.
    /// The user list and account cache are refreshed whether or not the dialog returns OK.
    /// </summary>
    private void AddTransaction_Click(object sender, EventArgs e)
    {
      if (!ValidateSave())
      {
        return;
      }

      _prepareforPayment = true;
      // False is passed because no payment exists yet, so this save does not set
      // _bookingpaymentchanges.
      SaveInvoiceAfterLineItemEdit(false);
      _bindHelp.Invoice = _invoice;
      RefreshUsers();
      Transaction voidTrans = null;
      var reqType = (TransactionRequestType)((ToolStripItem)sender).Tag;
      // For a credit card refund, a selected payment that has a card transaction ID is handed to
      // the dialog. Any other selection, or none, passes null.
      if (reqType == TransactionRequestType.RefundCreditCard && treePayments.SelectedNode != null)
      {
        var selectedTrans = treePayments.SelectedNode.Tag as Transaction;
        if (selectedTrans != null && selectedTrans.Type == Transaction.TransactionType.Payment && !string.IsNullOrEmpty(selectedTrans.CreditCardTransactionId))
        {
          voidTrans = selectedTrans;
        }
      }

      if (DialogResult.OK == AddTransactionBaseForm.ShowTransaction(_invoice, _transManager, _autoCompleteUsers, reqType, TransactionActionType.Create, this, voidTrans))
      {
        // Only an OK result saves again with the payment mark set and reloads the payment tree.
        SaveInvoiceAfterLineItemEdit(true);
         _bindHelp.TransactionManager = _transManager;
        RefreshPayments();
      }
      
		
      RefreshUsers();
      RefreshAccounts();
    }

    /// <summary>
    /// Adds a transaction drawn on the group's account for an invoice that belongs to a group. A
    /// missing invoice or group ID throws. That error, and any failure while loading the group or
    /// running the dialog, is logged and shown instead of being raised. Unlike
    /// AddTransaction_Click, there is no validation or save before the dialog opens.
    /// </summary>
    private void GroupButtonClick(object sender, EventArgs e)
    {
      using (Log.PushContext("Reservation Edit", MethodBase.GetCurrentMethod().Name))
      {
        try
        {
          if (_invoice == null || !_invoice.GroupInvoiceID.HasValue)
          {
            throw new Exception("Could not locate invoice or group");
          }

          var groupInvoice = GroupInvoice.Get(_invoice.GroupInvoiceID.Value);
          var form = new AddTransactionGroup();
          var reqType = (TransactionRequestType)((ToolStripItem)sender).Tag;
          Transaction voidTrans = null;

          form.AddBindings(reqType, TransactionActionType.Create, _autoCompleteUsers, _transManager, voidTrans, _invoice);
          // The dialog is bound to the group's own account, not to an account chosen in the
          // dialog.
          form.AccountUsed = groupInvoice.GroupAccount;

          if (DialogResult.OK == form.ShowDialog())
          {
            SaveInvoiceAfterLineItemEdit(true);
            _bindHelp.TransactionManager = _transManager;
            RefreshPayments();
          }

          RefreshUsers();
          RefreshAccounts();
        }
        catch (Exception ex)
        {
          Log.Warn("Failure to add transaction", ex);
          PmsForm.ShowMessage(this, "Unable to add a payment to this invoice: " + ex.Message);
        }
        finally
        {
          Cursor = Cursors.Default;
        }
      }
    }

    #region Payments and Transactions

    private void TreePaymentsPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // PreviewKeyDown comes before KeyDown. Enter on a selected payment clears AcceptButton for a
      // moment, so the key opens the payment instead of pressing the form's default button.
      // TreePaymentsKeyDown then puts the button back.
      if (treePayments.SelectedNode != null && e.KeyCode == Keys.Return)
      {
        _buttoncontrol = AcceptButton;
        AcceptButton = null;
      }
    }

    private void TreePaymentsKeyDown(object sender, KeyEventArgs e)
    {
      if (treePayments.SelectedNode != null && e.KeyCode == Keys.Return)
      {
        // Handled stops further processing of Enter, and the saved accept button is restored after
        // the edit dialog closes.
        e.Handled = true;
        EditPayment();
        AcceptButton = _buttoncontrol;
        _buttoncontrol = null;
      }
    }

    private void TreePaymentsDoubleClick(object sender, EventArgs e)
    {
      if (treePayments.SelectedNode == null)
      {
        return;
      }
      EditPayment();
    }

    private void ToolbarPaymentsEditClick(object sender, EventArgs e)
    {
      EditPayment();
    }

	  /// <summary>
	  /// Maps the selected transaction's type and account type to the request type the dialog
	  /// expects. The branches are tried from top to bottom and the first match wins. For example,
	  /// a refund on a third-party gift certificate gives RefundThirdParty, and a payment on a
	  /// house gift certificate gives PaymentHouseGift. Holds match only after every payment and
	  /// refund branch fails, and any other combination returns without a dialog.
	  /// </summary>
	  private void EditPayment()
    {
      // Pending edits are applied and rebound before the selection is checked, so a rejected
      // selection still leaves the invoice applied.
      _invoice.ApplyEdit();
      _bindHelp.Invoice = _invoice;
      Transaction selectedTransaction = VerifySelectedTransactionIsEditable();

      if (selectedTransaction == null)
      {
        return;
      }

      TransactionRequestType reqType;
      if ((selectedTransaction.Type == Transaction.TransactionType.Payment || selectedTransaction.Type == Transaction.TransactionType.Payment) && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.CreditCard)
      {
        reqType = TransactionRequestType.PaymentCreditCard;
      }
      else if ((selectedTransaction.Type == Transaction.TransactionType.Refund || selectedTransaction.Type == Transaction.TransactionType.Refund) && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.CreditCard)
      {
        reqType = TransactionRequestType.RefundCreditCard;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Check)
      {
        reqType = TransactionRequestType.PaymentCheck;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Check)
      {
        reqType = TransactionRequestType.RefundCheck;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Cash)
      {
        reqType = TransactionRequestType.PaymentCash;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Cash)
      {
        reqType = TransactionRequestType.RefundCash;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.GiftCertificate)
      {
        GiftCertificateAccount account = (GiftCertificateAccount)selectedTransaction.PaymentAccount;
        reqType = (account.GiftCertificateType == GiftCertificateAccount.GcType.ThirdParty ? TransactionRequestType.PaymentThirdParty : TransactionRequestType.PaymentHouseGift);
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.GiftCertificate)
      {
        GiftCertificateAccount account = (GiftCertificateAccount)selectedTransaction.PaymentAccount;
        reqType = (account.GiftCertificateType == GiftCertificateAccount.GcType.ThirdParty ? TransactionRequestType.RefundThirdParty : TransactionRequestType.RefundHouseGift);
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.GroupAccount)
      {
        reqType = TransactionRequestType.PaymentGroup;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.GroupAccount)
      {
        reqType = TransactionRequestType.RefundGroup;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Other)
      {
        reqType = TransactionRequestType.PaymentOther;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Other)
      {
        reqType = TransactionRequestType.RefundOther;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Payment && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Other)
      {
        reqType = TransactionRequestType.PaymentOther;
      }
      else if (selectedTransaction.Type == Transaction.TransactionType.Refund && selectedTransaction.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.Other)
      {
        reqType = TransactionRequestType.RefundOther;
      }

      else if (selectedTransaction.Type == Transaction.TransactionType.Hold)
      {
        reqType = TransactionRequestType.CreditCardHold;
      }
      else
      {
        return;
      }

      if (DialogResult.OK == AddTransactionBaseForm.ShowTransaction(_invoice, _transManager, _autoCompleteUsers, reqType, TransactionActionType.Edit, this, selectedTransaction))
      {
        SaveInvoiceAfterLineItemEdit(true);
        _bindHelp.TransactionManager = _transManager;
      }
      // Unlike adding, the payment tree is reloaded whatever the dialog returns.
      RefreshPayments();

      RefreshUsers();
      RefreshAccounts();
    }

    /// <summary>
    /// For a group invoice, the group account balance after the removal is worked out first. With a
    /// balance of 100 and a payment of 150 the result is -50, and the delete is refused because the
    /// money has already been applied. A confirmed delete removes and saves the transaction,
    /// reloads the transaction manager and updates the group balance. If the deleted item was a
    /// hold, the card on hold is also cleared.
    /// </summary>
    private void BtnDeletePaymentClick(object sender, EventArgs e)
    {
      if (treePayments.SelectedNode == null)
      {
        return;
      }

      Transaction t = treePayments.SelectedNode.Tag as Transaction;

      var groupInvoice = _invoice as GroupInvoice;
      decimal? newBalance = null, deleteBalance = null;
      if (groupInvoice != null && t != null)
      {
        newBalance = groupInvoice.GroupAccount.Balance - t.Amount;
        // The change to the balance is the negated payment amount, and it is passed to
        // UpdateBalance along with the new total.
        deleteBalance = -t.Amount;
        if (newBalance < 0m && newBalance != null)
        {
          MessageBox.Show(this,
                          "You cannot delete the group payment because it has already been applied. Please delete any group payments from reservations in the group and try again.");
          return;
        }
      }

	    if (ShowDefaultDeleteConfirmation("Payment") == DialogResult.Yes)
      {
        // The work removes the transaction from the display collection, keeps the collection
        // returned by Save, and reloads the manager for this invoice ID. It is run through
        // BeginLongOperation.
        ThreadStart work = () =>
                             {
                               _displayTransactions.Remove(t);
                               _displayTransactions = (TransactionCollection)_displayTransactions.Save();
                               _transManager = TransactionManager.Get(_invoice.ID, typeof(Invoice));
                             };

        BeginLongOperation(work);

        if (groupInvoice != null && newBalance != null)
        {
          groupInvoice.UpdateBalance((decimal)newBalance, deleteBalance);
          SaveInvoiceAfterLineItemEdit(true);
        }

        _bindHelp.TransactionManager = _transManager;
        _bookingpaymentchanges = true;
        RefreshPayments();
        if (t != null && t.Type == Transaction.TransactionType.Hold)
        {
          // A deleted hold also clears the card the invoice has on hold, and the change is applied
          // and rebound.
          _invoice.CardOnHold = null;
          _invoice.ApplyEdit();
          _bindHelp.Invoice = _invoice;
        }
      }
    }

    /// <summary>
    /// Returns the transaction tagged on the selected node, or null when nothing is selected or the
    /// tag is not a Transaction.
    /// </summary>
    private Transaction VerifySelectedTransactionIsEditable()
    {
      if (treePayments.SelectedNode == null)
      {
        return null;
      }

      Transaction t = treePayments.SelectedNode.Tag as Transaction;
      // Payments whose account has the EvdaRia role, and direct deposit payments, are rejected with
      // a message and come back as null. Callers treat null as nothing to edit.
      if (t != null && t.PaymentAccount.Role == PaymentAccountBase.AccountRole.BeCommissions)
      {
        ShowError(Messages.CannotModifyTitle, Messages.CannotModifyEvdaRiaMessage);
        t = null;
      }
      if (t != null && t.PaymentAccount is DirectDepositAccount)
      {
        ShowError("Cannot Edit Payment", "The transaction selected cannot be edited.");
        t = null;
      }
      return t;
    }

    #endregion

    #region Reporting

    private void BtnPrintActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
    {
      var iMgr = new InvoiceReportManager(e.Args.Manager);
      // Printing uses the invoice's own TransactionManager, while email below passes the form's
      // _transManager field.
      iMgr.Print(e.Args, _invoice, _invoice.TransactionManager);
    }

    private void BtnEmailActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
    {
      // An email needs a primary contact; without one an error is shown and nothing is sent.
      if (_invoice.PrimaryContact == null)
      {
        ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
        return;
      }

      var iMgr = new InvoiceReportManager(e.Args.Manager);
      // AddCorrespondence is the callback handed to the report manager along with the invoice and
      // transaction manager.
      iMgr.SendEmail(AddCorrespondence, this, e.Args, _invoice, _transManager);
    }

    private List<User> GetCustomersInRooms()
    {
        Invoice inv = _invoice;
        return GetCustomersInRooms(inv);
    }
    /// <summary>
    /// Collects the distinct adults across all containers and keys them by prefix, first and last
    /// name, so SortedList returns them in name order. When two users share a displayed name, only
    /// the first one is kept. For example, adults 1 and 2 in one room and 2 and 3 in another, where
    /// 1 and 3 share a name, give two users. Fewer than two distinct names returns an empty list.
    /// </summary>
    public static List<User> GetCustomersInRooms(Invoice invoice)
    {
        SortedList<string, User> folios = new SortedList<string, User>();
        List<double> processedUserIds = new List<double>();

        foreach (Container cont in invoice.Containers)
        {
            foreach (double userid in cont.AdultIds)
            {
                double uid = userid;
                // Tracking IDs means a guest who appears in several containers is loaded only
                // once.
                if (!processedUserIds.Contains(uid))
                {
                    User u = User.Get(uid);
                    processedUserIds.Add(uid);
                    string name = u.Prefix + " " + u.FirstName + " " + u.LastName;
                    if (!folios.ContainsKey(name))
                    {
                        folios.Add(name, u);
                    }
                }
            }
        }

        var l = new List<User>();

        // A single guest or none yields an empty list, so the folio subtypes are empty in that
        // case.
        if (folios.Keys.Count > 1)
        {
            foreach (User u in folios.Values)
            {
                l.Add(u);
            }
        }
        return l;
    }

    /// <summary>
    /// Adds an activity to the form's invoice correspondence, tagged with the invoice ID, its table
    /// name, the active user, the event type and the subject. The grid and the collection are put
    /// into edit mode around the add. The inv argument is returned unchanged.
    /// </summary>
    private Invoice AddCorrespondence(Invoice inv, Activity.ActivityEvent type, string subject)
    {
      gridCorrespondence.BeginEdit();
      _invoice.Correspondence.BeginEdit();

      var newAct = (Activity)_invoice.Correspondence.AddNew(Session.State.Token);
      newAct.ReferenceID = _invoice.ID;
      newAct.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(_invoice.GetType());
      newAct.UserID = Session.ActiveUser.ID;
      newAct.Event = type;
      newAct.Name = subject;

      _invoice.Correspondence.ApplyEdit();
      gridCorrespondence.ApplyEdit();

      return inv;
    }

    #endregion
    #region Refresh Data
    
    /// <summary>
    /// Applies edits on a dirty primary contact, where a failure is only logged, then reloads the
    /// light user list. The autocomplete box and the line items are both pointed at the new list,
    /// and _lineItems is skipped while it is null.
    /// </summary>
    private void RefreshUsers()
    {
      using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
      {
        if (_invoice != null && (_invoice.PrimaryContact != null && _invoice.PrimaryContact.IsDirty))
        {
          try
          {
            _invoice.PrimaryContact.ApplyEdit();
          }
          catch (Exception ex)
          {
            Log.Warn("Problem refreshing invoice primary contact", ex);
          }
        }

        _autoCompleteUsers = UserCollectionROLite.Get();
        autoComplete.AutocompleteSource = new UserAutocompleteSearchCached(_autoCompleteUsers);

        if (_lineItems != null)
        {
          _lineItems.AutoCompleteUsers = _autoCompleteUsers;
        }
      }
    }

    /// <summary>
    /// Builds a list of the distinct account IDs used by the displayed transactions and loads them
    /// in a single call. RefreshPayments checks this cache before loading any account on its own.
    /// </summary>
    private void RefreshAccounts()
    {
      List<double> ids = new List<double>();
      foreach (Transaction trans in _displayTransactions)
      {
        if (!ids.Contains(trans.PaymentAccountId))
        {
          ids.Add(trans.PaymentAccountId);
        }
      }

      _accountsCache = PaymentAccountCollection.Get(ids, false);
    }

    public void RefreshLineItems()
    {
      lblAdults.Text = _invoice.NumberOfAdults.ToString();
      lblKids.Text = _invoice.NumberOfKids.ToString();
      // The print and email managers get the same folio list, which is empty for invoices with
      // fewer than two named guests.
      _emailManager._manager.FolioSubTypes = _printManager._manager.FolioSubTypes = this.GetCustomersInRooms();
      _bindHelp.Invoice = _invoice;
      // Mono's bindings do not listen to the helper's PropertyChanged: the totals are read again
      foreach (Binding b in BindingContext[_bindHelp].Bindings) b.ReadValue();
    }

    private void RefreshPayments()
    {
      // The display collection is replaced by the filtered view, and the tree is rebuilt from it
      // inside BeginUpdate and EndUpdate.
      _displayTransactions = TransactionCollection.Get(_invoice.ID, EntityTypeMap.GetTableNameByEntityType(_invoice.GetType())).FilteredForDisplayWithAuth;

      treePayments.BeginUpdate();
      treePayments.Nodes.Clear();
      _shortTransaction.Clear();
      foreach (Transaction trans in _displayTransactions)
      {
        // An account missing from the cache, such as one added since the last RefreshAccounts, is
        // loaded on its own.
        PaymentAccountBase account = _accountsCache.GetByID(trans.PaymentAccountId);
        if (account == null)
        {
          account = PaymentAccountBase.Get(trans.PaymentAccountId);
        }

        string type = trans.Type.ToString();
        string username = "";
        string accountName = "";
        // "C2" formats with the current culture, so 1234.5 shows as "$1,234.50" under en-US.
        string amount = trans.Amount.ToString("C2");
        if (account != null)
        {
          username = account.NameOnAccount;
          if (account is GiftCertificateAccount)
          {
            var gca = (GiftCertificateAccount)trans.PaymentAccount;
            accountName = gca.GiftCertificateType == GiftCertificateAccount.GcType.ThirdParty
                          ? "Third Party GC " + account.DisplayAccountNumber
                          : "House Issued GC " + account.DisplayAccountNumber;
          }
          else
          {
            accountName = Str.SmartConcatenate(" ", account.TypeShortName, account.DisplayAccountNumber);
          }
        }
        // The short text, keyed by transaction ID, leaves out the account holder name; the node
        // text below puts it after the account name.
        _shortTransaction[trans.ID] = string.Format("{0}  {1}  {2}  {3}  {4}", type, amount, trans.InsertDate.ToShortDateString(), accountName, trans.CreditCardTransactionId);
        var displayTrans = new TreeNode(string.Format("{0}  {1}  {2}  {3}  {4}  {5}", type, amount, trans.InsertDate.ToShortDateString(), accountName, username, trans.CreditCardTransactionId));
        displayTrans.Tag = trans;
        // A node that InsertNode does not place is added at the top level of the tree.
        if (!InsertNode(treePayments.Nodes, displayTrans))
        {
          treePayments.Nodes.Add(displayTrans);
        }
      }
      treePayments.EndUpdate();
      treePayments.ExpandAll();

      // The pending or confirmed status is worked out again from the transaction manager once the
      // payments have been reloaded.
      _invoice.RefreshPendingConfirmedStatus(Session.State.Property, _transManager);
      _bindHelp.Invoice = _invoice;
      // As in RefreshLineItems: Total Payments and Balance Due are read again (a deleted payment saves no line item)
      foreach (Binding b in BindingContext[_bindHelp].Bindings) b.ReadValue();
    }
    #endregion
  }

}
