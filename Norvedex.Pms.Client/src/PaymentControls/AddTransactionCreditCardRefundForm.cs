/*
 * Records a credit card refund or sends it for processing, and can tie it to an earlier card
 * transaction picked from a drop-down. AddBindings must run before the form is used. It resolves
 * the refunded transaction, fills the drop-down with processed card transactions that still have a
 * balance left to refund, and sets the radio buttons from a property setting and the active user's
 * rights. The reference in _refundedTransaction is shared by the radio and drop-down handlers,
 * GetAmountDue and the OK handler. The OK handler validates, warns about earlier refunds, negates
 * the amount, then creates or updates the transaction through base-class helpers.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
  public partial class AddTransactionCreditCardRefundForm : AddTransactionBaseForm
  {
    /// <summary>
    /// Transactions offered in ddlTransaction; assigned only when the CreditCardQuickbooksEnabled
    /// setting is on.
    /// </summary>
    private TransactionCollection _displayTransactions;
    /// <summary>
    /// True while AddBindings binds and preselects the drop-down, so
    /// DdlTransactionSelectedIndexChanged ignores the index changes that binding raises.
    /// </summary>
    private bool _isLoading;
    private readonly ToolTip _toolTip;
    /// <summary>
    /// The earlier transaction this refund references, or null for an unreferenced refund; the
    /// radio and drop-down handlers overwrite it as the user changes the selection.
    /// </summary>
    private Transaction _refundedTransaction;


    public AddTransactionCreditCardRefundForm()
    {
      InitializeComponent();
      _toolTip = new ToolTip();
    }

    protected override void OnClosed(EventArgs e)
    {
      creditCardControl.Close();

      base.OnClosed(e);
    }

    public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers,
                                     TransactionManager transManager, Transaction transaction, Invoice invoice)
    {
      if (actionType == TransactionActionType.Create)
      {
        // On create, a passed transaction is the one being refunded, not one being edited, so it
        // moves here and null is passed on to base.AddBindings.
        if (transaction != null) // must be a refund or void
        {
          _refundedTransaction = transaction;
          transaction = null;
        }
      }
      else if (actionType == TransactionActionType.Edit)
      {
        if (transaction.ReferencingTransactionID != null)
        {
          // The referenced ID is stored as a string and parsed as a Double before reloading;
          // Double.Parse throws on non-numeric text.
          _refundedTransaction = Transaction.Get(Double.Parse(transaction.ReferencingTransactionID));
        }
      }

      creditCardControl.AddBindings(this);

      base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
      selectGuestControl.Text = "Assign Payment To";

      dateTransactionType.Value = DateTime.Now;
      timeTransactionType.Value = DateTime.Now;

      // With the setting off, only record-only refunds without a reference are possible: the
      // process option is hidden and the transaction picker disabled.
      if (!_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksEnabled"].BoolValue)
      {
        rbTypeRecordOnly.Checked = true;
        rboNoTransaction.Checked = true;
        rbTypeProcess.Visible = false;
        rboTransaction.Enabled = false;
        ddlTransaction.Enabled = false;
      }
      else
      {
        rbTypeProcess.Checked = true;
        // If an specific transaction is refunded, load just that transaction, otherwise load all processed transactions on the parent invoice
        if (_refundedTransaction != null)
        {
          _displayTransactions = new TransactionCollection { _refundedTransaction };
        }
        else
        {
          _displayTransactions = TransactionCollection.Get(_invoice.ID, EntityTypeMap.GetTableNameByEntityType(_invoice.GetType()), true).FilteredForProcessedCreditCards;
        }

        // Remove transactions where the unrefunded amount is already 0 or less
        for (int i = _displayTransactions.Count - 1; i >= 0; i--)
        {
          // The loop runs backwards so RemoveAt never shifts an unvisited item. Refunds are stored
          // negative, so for a 100.00 charge with one committed refund of -40.00 the test is 100 +
          // -40 = 60 and it stays; a void sets the sum to -100.00, even after counted refunds,
          // giving 0 and removing it.
          Transaction trans = _displayTransactions[i];
          decimal unrefundedAmt = 0;
          foreach (Transaction transT in _transManager.Transactions)
          {
            if ((transT.ReferencingTransactionID == trans.ID.ToString()) && transT.Event == Transaction.TransactionEvent.Commit &&
                transT.Status == Transaction.TransactionStatus.Success && transT.Type == Transaction.TransactionType.Refund)
            {
              unrefundedAmt += transT.Amount;
            }
            else if (transT.Type == Transaction.TransactionType.Void && transT.ReferencingTransactionID == trans.ID.ToString())
            {
              unrefundedAmt = -trans.Amount;
              break;
            }
          }
          if (trans.Amount + unrefundedAmt <= 0)
          {
            _displayTransactions.RemoveAt(i);
          }
        }

        if (_displayTransactions.Count > 0)
        {
          // When candidates exist, users without this right must reference one of them.
          if (!Session.ActiveUser.CanRefundWithoutReferencingTransaction)
          {
            rboNoTransaction.Enabled = false;
          }

          rboTransaction.Checked = true;
          _isLoading = true;
          ddlTransaction.DataSource = _displayTransactions;
          ddlTransaction.DisplayMember = "DdlDisplayValue";

          // A passed-in transaction with a gateway ID is selected explicitly and the handler
          // called directly, because _isLoading blocks the event during binding. The other branch
          // selects the last item without updating _refundedTransaction;
          // RboTransactionCheckedChanged at the end of AddBindings does that.
          if (_refundedTransaction != null && !string.IsNullOrEmpty(_refundedTransaction.CreditCardTransactionId))
          {
            foreach (object item in ddlTransaction.Items)
            {
              var trans = (Transaction)item;

              if (trans.ID == _refundedTransaction.ID)
              {
                ddlTransaction.SelectedItem = item;
                break;
              }
            }

            DdlTransactionSelectedIndexChanged(null, null);
          }
          else
          {
            ddlTransaction.SelectedItem = ddlTransaction.Items[ddlTransaction.Items.Count - 1];
          }

          _isLoading = false;
        }
        else
        {
          // With nothing left to refund against, users lacking the right cannot process and fall
          // back to record-only.
          if (!Session.ActiveUser.CanRefundWithoutReferencingTransaction)
          {
            rbTypeProcess.Enabled = false;
            rbTypeRecordOnly.Checked = true;
          }
          rboNoTransaction.Checked = true;
          rboTransaction.Enabled = false;
          ddlTransaction.Enabled = false;
        }

      }

      // Set after _refundedTransaction is settled, since GetAmountDue returns that transaction's
      // amount when one exists.
      creditCardControl.Amount = GetAmountDue();

      if (actionType == TransactionActionType.Edit)
      {
        if (_transaction.PaymentAccount.ReferenceID != null)
        {
          selectGuestControl.SetSelectedGuest(_transaction.PaymentAccount.ReferenceID.Value);
          creditCardControl.AccountUsed = (CreditCardAccount)_transaction.PaymentAccount;
          creditCardControl.IsCardPresent = _transaction.IsCardPresent;
          SetBalanceString();

          // Editing an unreferenced refund locks both choice groups; the process or record-only
          // state is inferred from IntuitSessionTicket.
          if (_refundedTransaction == null)
          {
            rboNoTransaction.Checked = true;
            grpTransactionType.Enabled = false;
            grpSelectTransaction.Enabled = false;
          }

          if (!string.IsNullOrEmpty(_transaction.IntuitSessionTicket))
          {
            rbTypeProcess.Checked = true;
          }
          else
          {
            rbTypeRecordOnly.Checked = true;
          }
        }


      }
      else if (actionType == TransactionActionType.Create && _refundedTransaction != null)
      {
        // When creating against a known transaction, the guest and card come from it and the guest
        // cannot be changed.
        if (_refundedTransaction.PaymentAccount.ReferenceID != null)
        {
          selectGuestControl.SetSelectedGuest(_refundedTransaction.PaymentAccount.ReferenceID.Value);
          selectGuestControl.EditGuestEnabled = false;

          creditCardControl.AccountUsed = (CreditCardAccount)_refundedTransaction.PaymentAccount;
          creditCardControl.IsCardPresent = _refundedTransaction.IsCardPresent;
        }
      }

      // Runs both handlers once so the date and time pickers, drop-down and card editing match the
      // final radio states; the second call also loads the selected transaction now that
      // _isLoading is false.
      RbTypeRecordOnlyCheckedChanged(null, null);
      RboTransactionCheckedChanged(null, null);
    }

    protected override void LockForEdit()
    {
      base.LockForEdit();

      grpSelectTransaction.Enabled = false;
      selectGuestControl.Enabled = false;
      creditCardControl.Enabled = false;
      grpTransactionType.Enabled = false;
    }

    /// <summary>
    /// With a referenced transaction and a positive base amount due, the default becomes that
    /// transaction's full amount in "N" format (1234.5 gives "1,234.50" in en-US); otherwise the
    /// base string is returned unchanged.
    /// </summary>
    public override string GetAmountDue()
    {
      string amt = base.GetAmountDue();
      decimal dAmt = GetDecimalAmountDue();

      if (_refundedTransaction != null && dAmt > 0)
      {
        return _refundedTransaction.Amount.ToString("N");
      }
      else
      {
        return amt;
      }
    }

    protected override void BindSelectedUser()
    {
      if (_selectedUser != null)
      {
        creditCardControl.BindSelectedUser(_selectedUser);
      }
    }

    /// <summary>
    /// The pickers matter only for record-only entries; SelectedDate ignores them when processing.
    /// </summary>
    private void RbTypeRecordOnlyCheckedChanged(object sender, EventArgs e)
    {
      if (rbTypeRecordOnly.Checked)
      {
        dateTransactionType.Enabled = true;
        timeTransactionType.Enabled = true;
      }
      else
      {
        dateTransactionType.Enabled = false;
        timeTransactionType.Enabled = false;
      }
    }

    /// <summary>
    /// Caps only processed refunds against a selected transaction: for a 50.00 transaction, 60.00
    /// is rejected and 50.00 accepted. Record-only refunds are not capped here.
    /// </summary>
    private bool ValidateRefundSpecific(decimal amount)
    {
      if (rbTypeProcess.Checked && rboTransaction.Checked && _refundedTransaction.Amount < amount)
      {
        ShowFormValidationError("The refund amount cannot exceed the referencing transaction amount.");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Checks run in order (guest, card details, numeric amount, refund cap) and each failure
    /// restores the default cursor and returns.
    /// </summary>
    private void BtnOkClick(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;

      if (!ValidateSelectedUser())
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      if (!creditCardControl.ValidateCreditCardInfo(false))
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      decimal amount;

      // Parsing uses the current culture.
      if (!Decimal.TryParse(creditCardControl.Amount, out amount))
      {
        ShowFormValidationError(Messages.NumericAndPositiveMessage);
        Cursor.Current = Cursors.Default;
        return;
      }

      if (ValidateRefundSpecific(amount))
      {
        string refTransactionId = null;

        if (_refundedTransaction != null && _refundedTransaction.CreditCardTransactionId == null)
        {
          if (!creditCardControl.ValidateCreditCardInfo(false))
          {
            //  account is new, validate inputs
            Cursor.Current = Cursors.Default;
            return;
          }
        }

        // check transactions associated with this particular invoice, for referenced transactions 
        if (_refundedTransaction != null)
        {
          // Only the first committed refund found against the selected transaction prompts;
          // answering Yes stops the scan and continues.
          TransactionCollection tcoll = TransactionCollection.Get(_invoice.ID, EntityTypeMap.GetTableNameByEntityType(_invoice.GetType()));
          for (int i = 0; i < tcoll.Count; i++)
          {
            if (tcoll[i].ID != _refundedTransaction.ID)
            {
              if (tcoll[i].Type == Transaction.TransactionType.Refund)
              {
                //  count items against this refund
                if (_refundedTransaction.ID.ToString() == tcoll[i].ReferencingTransactionID)
                {
                  if (tcoll[i].Event == Transaction.TransactionEvent.Commit)
                  {
                    if (MessageBox.Show(" A previous refund has already been applied to the selected Credit Card Transaction, are you sure you want to continue?", "Refund Confirmation",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                      return;
                    }
                    break;
                  }
                }
              }
            }
          }
        }

        // Refunds are stored negative, so an entered 25.00 becomes -25.00.
        amount = amount * -1;

        _accountUsed = creditCardControl.GetCurrentAccount(_selectedUser);
        var creditCardUsed = (CreditCardAccount)_accountUsed;

        if (_actionType == TransactionActionType.Create)
        {
          if (_refundedTransaction != null)
          {
            refTransactionId = _refundedTransaction.ID.ToString();
          }
          string error = "";
          bool verificationResult = false;
          string creditCardTransactionId = null;

          if (_refundedTransaction != null && _refundedTransaction.CreditCardTransactionId != null)
          {
            creditCardTransactionId = _refundedTransaction.CreditCardTransactionId;
          }
          // Results come back through the captured locals verificationResult and error, which are
          // read right after BeginLongOperation returns.
          BeginLongOperation(new ThreadStart(delegate
          {
            // rbTypeProcess.Checked is passed as the first argument, and creditCardTransactionId
            // carries the referenced transaction's gateway ID when it has one.
            verificationResult = CreateAndPersistNewTransaction(rbTypeProcess.Checked, amount, Transaction.TransactionType.Refund,
                                                                SelectedDate, creditCardTransactionId,
                                                                refTransactionId, out error, null, creditCardControl.IsCardPresent, creditCardControl.IsSwiped, false, creditCardUsed.IsHapi);
          }));

          if (!verificationResult)
          {
            MessageBox.Show(this, error, Messages.ErrorProcessingPayment, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Cursor.Current = Cursors.Default;

            return;
          }

        }
        else if (_actionType == TransactionActionType.Edit)
        {
          if (!UpdateProcessedTransaction())
          {
            Cursor.Current = Cursors.Default;

            return;
          }

        }
      }
      else
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      if (_transaction.Type == Transaction.TransactionType.Refund)
      {
        MessageBox.Show("The transaction has been refunded successfully", "Credit Card Refund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else if (_transaction.Type == Transaction.TransactionType.Void)
      {
        MessageBox.Show("The transaction has been voided successfully", "Credit Card Void", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      Cursor.Current = Cursors.Default;
      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Only notes and payment account are changed on edit; the method always returns true, so the
    /// caller's failure branch is never taken.
    /// </summary>
    private bool UpdateProcessedTransaction()
    {
      _transaction.UserNotes = txtNotes.Text;
      _transaction.PaymentAccount = creditCardControl.GetCurrentAccount(_selectedUser);

      Cursor = Cursors.WaitCursor;
      TransManager.UpdateCommittedTransaction(ref _transaction);
      Cursor = Cursors.Default;

      return true;
    }

    /// <summary>
    /// Record-only combines the picked date with the picked time of day, so 3/14 and 2:30 PM give
    /// 3/14 14:30; processed refunds use DateTime.Now.
    /// </summary>
    private DateTime SelectedDate
    {
      get
      {
        return !rbTypeRecordOnly.Checked ? DateTime.Now :
          dateTransactionType.Value.Date + timeTransactionType.Value.TimeOfDay;
      }
    }


    /// <summary>
    /// Wired only to rboTransaction, but since checking either button unchecks the other, it runs
    /// on both choices. Choosing no transaction clears the card only if one was referenced, then
    /// drops the reference; choosing a transaction locks guest and card editing and reloads from
    /// the selected item.
    /// </summary>
    private void RboTransactionCheckedChanged(object sender, EventArgs e)
    {
      if (rboNoTransaction.Checked)
      {
        if (_refundedTransaction != null)
        {
          creditCardControl.ClearAll(true);
        }
        _refundedTransaction = null;
        ddlTransaction.Enabled = false;
        selectGuestControl.EditGuestEnabled = true;
        creditCardControl.EditCardInfoEnabled = true;
      }
      else
      {
        ddlTransaction.Enabled = true;
        selectGuestControl.EditGuestEnabled = false;
        creditCardControl.EditCardInfoEnabled = false;
        DdlTransactionSelectedIndexChanged(null, null);
      }
    }

    /// <summary>
    /// Update card from details of refunded transaction
    /// </summary>
    private void DdlTransactionSelectedIndexChanged(object sender, EventArgs e)
    {
      // Outside binding, the selected item becomes the referenced transaction, and its card,
      // card-present flag and amount fill the card control.
      if (!_isLoading)
      {
        _refundedTransaction = (Transaction)ddlTransaction.SelectedItem;
        creditCardControl.AccountUsed = (CreditCardAccount)_refundedTransaction.PaymentAccount;
        creditCardControl.IsCardPresent = _refundedTransaction.IsCardPresent;
        creditCardControl.Amount = GetAmountDue();
      }
    }

    private void SetBalanceString()
    {
      // Shows nothing without a gateway ID; otherwise text such as "Transaction ID: 123   Batch
      // ID: 45", with the batch part only when present.
      if (_transaction.CreditCardTransactionId != null)
      {
        var sb = new StringBuilder();
        sb.Append("Transaction ID: ");
        sb.Append(_transaction.CreditCardTransactionId);

        if (!String.IsNullOrEmpty(_transaction.IntuitBatchId))
        {
          sb.Append("   Batch ID: ");
          sb.Append(_transaction.IntuitBatchId);
        }

        SetNonBalanceStatusMsg(sb.ToString());
      }
    }

    private void RboNoTransactionMouseEnter(object sender, EventArgs e)
    {
      // Clears any earlier tip before showing the explanation next to the hovered button.
      _toolTip.RemoveAll();
      _toolTip.Show("Select this option if the payment was originally processed through a different gateway or terminal and you do not have a transaction ID", (Control)sender);
    }
  }
}
