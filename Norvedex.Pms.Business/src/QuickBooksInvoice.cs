/*
 * Builds tab-separated TRNS/SPL/ENDTRNS general-journal text that exports one invoice's revenue,
 * taxes, certificate sales, payments and refunds to QuickBooks for an export window. The
 * constructor loads the invoice, picks the line items whose revenue falls in the window under the
 * configured recognition option, sets gift certificate, pre-paid and group account sales apart,
 * and gathers the in-window transactions. GenerateQuickBooksRecords first asks
 * CheckInvoiceExportable, which for a cancelled invoice may build a second instance for the
 * previous window and prune line items. It then prints certificate sales and merges line items and
 * transactions by date: line items are summed per export account and flushed whenever their date
 * changes, and transactions become payment or refund entries. Four running balance fields carry
 * amounts from each entry to the next, so call order matters and nothing resets them between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Pms.Business.Settings;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Represents an invoice, for export to QuickBooks
    /// </summary>
   internal class QuickBooksInvoice
   {
      /// <summary>
      /// Printed as the name on every receivables line through CustomerName, so all invoices post
      /// to this one customer.
      /// </summary>
      private const string DefaultUserName = "MelleRix GT Customer";
      private readonly RevenueAccountCollection _revenueAccounts;
      private readonly Invoice _invoice;
      private readonly List<LineItem> _lineItems;
      private readonly List<LineItem> _certs;
      private readonly Accounting _settings;
      private readonly TaxCollection _taxes;
      /// <summary>
      /// Running receivables. Raised by line item totals, certificate sales and refund shortfalls;
      /// lowered by payments and by the amounts that PrintRecognizedRevenueAndTaxes covers from the
      /// other three balances.
      /// </summary>
      private decimal _balanceAR;
      /// <summary>
      /// Advance deposits. Seeded in the constructor from earlier pre-check-in payments, raised by
      /// the surplus of payments made before check-in, and drawn down by daily coverage and by
      /// refunds.
      /// </summary>
      private decimal _balanceAdvDeposits;
      /// <summary>
      /// Surplus of pre-paid and group account payments not yet applied to receivables.
      /// </summary>
      private decimal _balancePrepaidAccountPayments;
      /// <summary>
      /// Surplus of gift certificate account payments not yet applied to receivables.
      /// </summary>
      private decimal _balanceHouseGcPayments;
      /// <summary>
      /// The Extra line item named "Cancellation Fee" (case-insensitive); when several match, the
      /// last one wins, and it stays null when none does. It widens the export window and flips
      /// signs for cancelled invoices.
      /// </summary>
      private readonly LineItem _cancellationLineItem;
       private readonly static string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
       /// <summary>
       /// Static, so it is shared by every instance for the life of the process; entries are added
       /// the first time a tax ID is seen and are never removed.
       /// </summary>
       private readonly static Dictionary<double, Tax> TaxCache = new Dictionary<double, Tax>();

      #region Properties

      private static string CustomerName
      {
         get { return DefaultUserName; }
      }

      public double ID
      {
         get { return _invoice.ID; }
      }

      #endregion

      /// <summary>
      /// Transactions to export, filled by the constructor and sorted by insert date, then by type.
      /// </summary>
      public List<Transaction> Transactions = new List<Transaction>();

      #region Constructors

      public QuickBooksInvoice(double invoiceID, DateTime exportStartDate, DateTime exportEndDate, Accounting settings, TaxCollection taxes, RevenueAccountCollection revenueAccounts)
      {
         _revenueAccounts = revenueAccounts;
         _settings = settings;
         _taxes = taxes;
         // The invoice is loaded by ID here, and the line items and transactions below are loaded
         // by the same ID.
         _invoice = Invoice.Get(invoiceID);
         _certs = new List<LineItem>();
         Log.Debug("Loading invoice #" + invoiceID);

         List<LineItem> lineItems = new List<LineItem>();
         var liCollection = LineItemCollection.Get(invoiceID);

         // Every line item's revenue is recognized on one day after the end of the latest line
         // item date, when the DepartureDate option is used.
         DateTime departureDate = liCollection.GetMaxDate().GetEndOfDay().AddDays(1);
         // Finds the cancellation fee before the main loop, because every recognition option below
         // needs to know whether it falls in the window.
         foreach (LineItem deposit in liCollection)
         {
            if (deposit.Type == LineItem.LineItemType.Extra && (string.Compare(deposit.Name, "Cancellation Fee", true) == 0))
            {
               _cancellationLineItem = deposit;
            }
         }

         bool cancellationInWindow = _cancellationLineItem != null && exportStartDate <= _cancellationLineItem.Date && _cancellationLineItem.Date <= exportEndDate;
         foreach (LineItem item in liCollection)
         {
            // Certificate and account sales go to _certs before the status check, so cancelled
            // ones are still printed by PrintCertificateSales.
            if (item.Product is GiftCertificate || item.Product is PrePaidAccountProduct || item.Product is GroupAccountProduct)
            {
               _certs.Add(item);
               continue;
            }

            if (item.Status == LineItem.LineItemStatus.Cancelled)
            {
               continue;
            }

            switch (_settings.RevenueRecognized)
            {
               case RevenueRecognizeOption.DepartureDate:
                  // When the fee is in the window, every item is taken whatever its date.
                  // Otherwise items are taken only if the departure date is in the window.
                  if (cancellationInWindow
                     || exportStartDate <= departureDate && departureDate <= exportEndDate)
                  {
                     // This changes the LineItem object itself, so all items share one date and
                     // are flushed as a single daily group.
                     item.Date = departureDate;
                     lineItems.Add(item);
                  }
                  break;
               case RevenueRecognizeOption.EachNight:
                  // Each item is taken by its own date, unless the cancellation fee falls in the
                  // window, in which case every item is taken.
                  if (_cancellationLineItem != null && exportStartDate <= _cancellationLineItem.Date && _cancellationLineItem.Date <= exportEndDate
                     || exportStartDate <= item.Date && item.Date <= exportEndDate)
                  {
                     lineItems.Add(item);
                  }
                  break;
               case RevenueRecognizeOption.FinalPayment:
                   // With the fee in the window every item is added. Otherwise the fee item itself
                   // is dropped, and the other items need a DatePaid inside the window.
                   if (_cancellationLineItem == null
                       || !(exportStartDate <= _cancellationLineItem.Date)
                       || !(_cancellationLineItem.Date <= exportEndDate))
                   {
                       if (object.ReferenceEquals(item, _cancellationLineItem)
                           || !(exportStartDate <= item.DatePaid)
                           || !(item.DatePaid <= exportEndDate))
                           break;
                   }

                   lineItems.Add(item);
                  break;
               default:
                  // Any recognition option not handled above stops the export.
                  throw new SwitchCaseNotFoundException(_settings.RevenueRecognized);
            }
         }

         // Sorted by Date ascending, by property name. The merge in GenerateQuickBooksRecords
         // relies on this order to group items by day.
         _lineItems = CollectionHelper.SortByPublicProperty<LineItem>((System.Collections.ICollection)lineItems, "Date", SortDirection.Ascending);
         Transactions = new List<Transaction>();


            TransactionCollection allTransactions = TransactionCollection.Get(invoiceID, EntityTypeMap.GetTableNameByEntityType(typeof(Invoice))).FilteredAuth;
            foreach (Transaction transaction in allTransactions)
            {
                // Transactions inside the window are exported. Successful non-hold transactions
                // from before the window that predate check-in are only added to the deposit
                // balance, so later revenue can be covered by them. Without a CheckInDate nothing
                // is added to that balance.
                if (exportStartDate <= transaction.InsertDate && transaction.InsertDate <= exportEndDate && transaction.IsSuccessfulCommit && transaction.Type != Transaction.TransactionType.Hold)
                {
                    Transactions.Add(transaction);
                }
                else if (exportStartDate >= transaction.InsertDate)
                {
                    // currently paid but not exported => plus deposits
                    if (_invoice.CheckInDate.HasValue && transaction.InsertDate < _invoice.CheckInDate.Value 
                        && transaction.IsSuccessfulCommit 
                        && transaction.Type != Transaction.TransactionType.Hold)
                    {
                        _balanceAdvDeposits += transaction.Amount;
                    }
                }
            }

            // Transactions with the same insert date are ordered by the numeric value of their
            // Type.
            Transactions.Sort(delegate(Transaction a, Transaction b)
            {
                int returnValue = a.InsertDate.CompareTo(b.InsertDate);
                if (returnValue != 0)
                {
                    return returnValue;
                }
                return a.Type.CompareTo(b.Type);
            });


            if (Log.IsDebugEnabled)
            {
                foreach (LineItem li in _lineItems)
                {
                    Log.Debug(string.Format("       {0} LineItem #{1}: {2}; {3}"
                        , li.Date.ToShortDateString(), li.ID, li.Type, li.Amount.FormatMoney()));

                }
                foreach (Transaction transaction in Transactions)
                {
                    Log.Debug(string.Format("       {0} Transaction #{1}: {2}"
                        , transaction.InsertDate.ToShortDateString(), transaction.ID, transaction.Amount.FormatMoney()));
                }
            }
      }
      #endregion

      /// <summary>
      /// For a cancelled invoice, decides whether it is exported again. It keeps only the line
      /// items that the previous window exported, plus the fee, and since cancelled invoices print
      /// with flipped signs, the output reverses that earlier revenue.
      /// </summary>
      private bool CheckInvoiceExportable(DateTime? lastExportDate, DateTime? lastExportStartDate, DateTime? lastExportEndDate)
      {
          if (_invoice.Status != Invoice.InvoiceStatus.Cancelled)
          {
              // non-cancellation exports are not skipped
              return true;
          }
          // A missing last-export date, start or end all count as a first export.
          if (lastExportDate == null || lastExportStartDate == null || lastExportEndDate == null)
          {
              // the first export is never skipped
              return true;
          }
          if (_cancellationLineItem == null)
          {
              // cancelled invoice without cancellation fee is not supposed to be exported although this situation shouldn't happen at all
              return false;
          }
          DateTime cancelDate = _cancellationLineItem.Date;
          double cancelLiID = _cancellationLineItem.ID;
          // A fee dated on or before the last export is treated as already sent.
          if (cancelDate <= lastExportDate.Value)
          {
              // cancelled before the last export => already exported => skip
              return false;
          }

          // cancelled after the last export => export incrementally 
          QuickBooksInvoice prevQbInv = new QuickBooksInvoice(_invoice.ID, lastExportStartDate.Value, lastExportEndDate.Value, _settings, _taxes, _revenueAccounts);
          // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
          for (int i = _lineItems.Count - 1; i >= 0; i--)
          {
              LineItem li = _lineItems[i];
              if (li.ID == cancelLiID)
              {
                  // leave cancellation fee
                  continue;
              }
              int idx = prevQbInv._lineItems.FindIndex(delegate(LineItem item)
                  {
                      // An item counts as exported before only if it appears in the previous
                      // selection and was created no later than the last export.
                      return item.ID == li.ID && item.CreationDate <= lastExportDate;
                  });
              if (idx < 0)
                  // not exported previusly => remove
                  _lineItems.RemoveAt(i);
          }

          return true;
      }


        /// <summary>
        /// Generates the quick book records.
        /// </summary>
        /// <param name="startDate">The export revenue start date.</param>
        /// <param name="lastExportDate">The last export date.</param>
        /// <param name="lastExportStartDate">The last export revenue start date.</param>
        /// <param name="lastExportEndDate">The last export revenue end date.</param>
        /// <returns></returns>
        public string GenerateQuickBooksRecords(DateTime startDate, DateTime? lastExportDate, DateTime? lastExportStartDate, DateTime? lastExportEndDate)
      {
          // An empty string means nothing is written for this invoice, and none of the balances
          // change.
          if (!CheckInvoiceExportable(lastExportDate, lastExportStartDate, lastExportEndDate))
          {
              return string.Empty;
          }

          StringBuilder sb = new StringBuilder();
          // List<T>.Enumerator is a struct and is primed with MoveNext. Its Current is null for an
          // empty list or once the end is passed, and the loop below uses that null as its end
          // test.
          var lineItemEnumerator = _lineItems.GetEnumerator();
          lineItemEnumerator.MoveNext();
          var transactionEnumerator = Transactions.GetEnumerator();
          transactionEnumerator.MoveNext();

          Dictionary<string, decimal> accounts = new Dictionary<string, decimal>();
          // prevDate is the date of the daily group now being summed in accounts.
          DateTime prevDate = lineItemEnumerator.Current == null ? DateTime.MinValue : lineItemEnumerator.Current.Date;


          // Certificate sales come first so that their totals are already in _balanceAR before any
          // revenue coverage or payment split is worked out.
          sb.Append(PrintCertificateSales());
          Log.Debug("Exporting invoice #" + this.ID);

          // Merges the two sorted lists until both are used up.
          while (!(lineItemEnumerator.Current == null && transactionEnumerator.Current == null))
          {
              // On the same calendar date the line item goes first, so a day's revenue is summed
              // before that day's payments. Example: items A (1st) and B (2nd) and payment P (1st,
              // 15:00). A is taken, and because B's date differs, the 1st is flushed. P comes next
              // since the 2nd is after the 1st, then B, whose end of list flushes the 2nd.
              if (lineItemEnumerator.Current != null && (transactionEnumerator.Current == null || lineItemEnumerator.Current.Date.Date <= transactionEnumerator.Current.InsertDate.Date))
              {
                  Log.Debug(string.Format("Processing line item #{0}(date={1})", lineItemEnumerator.Current.ID, lineItemEnumerator.Current.Date.ToShortDateString()));
                  // Markup items add nothing to accounts or receivables, but they still move the
                  // cursor and can trigger a flush.
                  if (lineItemEnumerator.Current.Type != LineItem.LineItemType.Markup)
                  {
                      IncrementDailyAccounts(accounts, lineItemEnumerator.Current);
                      _balanceAR += lineItemEnumerator.Current.Total;
                  }
                  lineItemEnumerator.MoveNext();
                  // The full DateTime is compared here, not just the calendar date, so items with
                  // different times on the same day are flushed as separate groups.
                  if (lineItemEnumerator.Current == null || lineItemEnumerator.Current.Date != prevDate)
                  {
                      if (accounts.Count > 0)
                      {
                          var text = this.PrintRecognizedRevenueAndTaxes(accounts, prevDate);
                          Log.Debug(string.Format("Exporting daily accounts for the previous date: {0}", text));
                          sb.Append(text);
                          accounts.Clear();
                      }
                      if (lineItemEnumerator.Current != null)
                      {
                          prevDate = lineItemEnumerator.Current.Date;
                      }
                  }
              }
              else
              {
                  // Authorizations produce no lines but still move the cursor.
                  if (transactionEnumerator.Current.Type != Transaction.TransactionType.Authorization)
                  {
                      // Only positive amounts of a non-refund type are payments. Zero, negative
                      // and Refund-typed amounts all go to PrintRefund.
                      string text = transactionEnumerator.Current.Amount > 0 && transactionEnumerator.Current.Type != Transaction.TransactionType.Refund
                          ? this.PrintPayment(transactionEnumerator.Current)
                          : this.PrintRefund(transactionEnumerator.Current);
                      Log.Debug(string.Format("Exporting payment: {0}. Current receivables = {1}; current deposits = {2}",
                          text, this._balanceAR.ToString("C"), this._balanceAdvDeposits.ToString("C")));
                      sb.Append(text);
                  }

                  transactionEnumerator.MoveNext();
              }
          }

          return sb.ToString();
      }

      /// <summary>
      /// Increments the daily values by the amounts in receipt.
      /// </summary>
      /// <param name="accounts">The accounts to increment.</param>
      /// <param name="lineItem">The current line item.</param>
      private void IncrementDailyAccounts(Dictionary<string, decimal> accounts, LineItem lineItem)
      {
          // Adds the item's amount under its revenue account's export name, and each tax charge
          // under that tax's export name, to the day's totals in accounts.
          string text;
          if (lineItem == null)
          {
              throw new QuickBooksExportException("Null LineItem passed into QuickBooksInvoice.IncrementDailyValues", new object[0]);
          }
          if (lineItem.Type == LineItem.LineItemType.Markup)
          {
              return;
          }
          RevenueAccount revenueAccount;
          string exportAccount;
          if (lineItem.Product == null)
          {
              text = string.Format("Line Item {0} ({1}) does not have a product assigned.\nPlease contact MelleRix GT support for assistance with this problem.", 
                  lineItem.ID, lineItem.Name);
              Log.Debug(text);
              throw new QuickBooksExportException(text, new object[0]);
          }
          if (lineItem.Product.RevenueAccount == null)
          {
              text = string.Format("Product #{0} ({1}) does not have a revenue account assigned.", lineItem.Product.ID, lineItem.Product.Name);
              Log.Debug(text);
              throw new QuickBooksExportException(text, new object[0]);
          }
          // When there is no revenue account ID, or it is not found in _revenueAccounts, the
          // method returns without booking the amount or its tax. The caller still adds the item's
          // Total to receivables.
          if (!lineItem.Product.RevenueAccountID.HasValue || (revenueAccount = this._revenueAccounts.GetByID(lineItem.Product.RevenueAccountID.Value)) == null)
          {
              return;
          }
          if (Str.IsEmpty(exportAccount = revenueAccount.QuickBooksExportAccount))
          {
              throw new QuickBooksExportException(string.Format(Norvedex.Pms.Business.Resources.Messages.QuickBooksMappingMissing, "revenue account '" + revenueAccount.Name + "'"), new object[0]);
          }
          // This uses Amount, while the caller adds Total to _balanceAR.
          decimal amount = lineItem.Amount;
          // Only on a cancelled invoice is the fee negated. PrintRevenueAccount negates cancelled
          // amounts once more, so the fee still posts as a credit while the other items reverse.
          // Example: room 200 and fee 50 on one date give +200 and -50, a total of 150, and an AR
          // line of -150, which balances to 0.
          if (this._cancellationLineItem != null && this._cancellationLineItem.ID == lineItem.ID && this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
          {
              amount = -amount;
          }
          // Revenue accounts that share one export account are merged into a single total.
          if (!accounts.ContainsKey(exportAccount))
          {
              accounts.Add(exportAccount, amount);
          }
          else
          {
              accounts[exportAccount] += amount;
          }
          // Tax is booked only when it is positive. A positive tax with a null TaxBreakdown adds
          // nothing.
          if (lineItem.Tax <= 0)
          {
              return;
          }
          if (lineItem.TaxBreakdown != null)
          {
              foreach (TaxSummary summary in lineItem.TaxBreakdown.Taxes)
              {
                  // Each tax in the breakdown posts to its own export account, with the same fee
                  // sign rule as the amount.
                  Tax tax = this._taxes.GetByID(summary.TaxID);
                  string quickBooksExportAccount = tax.QuickBooksExportAccount;
                  if (string.IsNullOrEmpty(quickBooksExportAccount))
                  {
                      throw new QuickBooksExportException(string.Format(Norvedex.Pms.Business.Resources.Messages.QuickBooksMappingMissing, "tax '" + tax.Name + "'"), new object[0]);
                  }
                  if (!TaxCache.ContainsKey(summary.TaxID))
                  {
                      TaxCache.Add(summary.TaxID, tax);
                  }
                  decimal amountCharged = summary.AmountCharged;
                  if (this._cancellationLineItem != null && this._cancellationLineItem.ID == lineItem.ID && this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
                  {
                      amountCharged = -amountCharged;
                  }
                  if (!accounts.ContainsKey(quickBooksExportAccount))
                  {
                      accounts.Add(quickBooksExportAccount, amountCharged);
                  }
                  else
                  {
                      accounts[quickBooksExportAccount] += amountCharged;
                  }
              }
          }
      }

      /// <summary>
      /// Prints the recognized values and taxes, followed by the accounts receivable
      /// covered from gift certificate, pre-paid account and deposit balances.
      /// </summary>
      private string PrintRecognizedRevenueAndTaxes(Dictionary<string, decimal> accounts, DateTime date)
      {
            // Prints one balanced journal transaction for the day: an AR TRNS line (put first at
            // the return) for the total, then one SPL line per account. After it come the
            // transactions covering receivables from the other balances.
            StringBuilder sb = new StringBuilder();
            decimal totalAmount = 0;

            // SPL lines follow dictionary enumeration order, which is not a defined order.
            foreach (string account in accounts.Keys)
            {
                sb.Append(PrintRevenueAccount(date, accounts[account], account));
                totalAmount += accounts[account];
            }

            sb.Append(PrintEndTransaction());

            // Coverage is taken in a fixed order: house GC payments, then pre-paid, then deposits,
            // each min(AR, balance). Example: AR 300, GC 100 and deposits 500 give GC 100 (AR
            // 200), then deposits 200, leaving AR 0 and deposits 300.
            if (this._balanceAR > 0)
            {
                #region Process applicable accounts
                if (this._balanceHouseGcPayments > 0)
                {
                    decimal prepaidGCAmount = Math.Min(this._balanceAR, this._balanceHouseGcPayments);
                    this._balanceAR -= prepaidGCAmount;
                    this._balanceHouseGcPayments -= prepaidGCAmount;
                    // On a cancelled invoice only the printed amounts flip. The balances still go
                    // down by the positive amount.
                    if (this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
                    {
                        prepaidGCAmount = -prepaidGCAmount; 
                    }
                    sb.Append(PrintLine("TRNS", date, this._settings.QuickBooksAccount4GCLiability, "", prepaidGCAmount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                    sb.Append(PrintLine("SPL", date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, -prepaidGCAmount, this._invoice.ConfirmationNumber, null));
                    sb.Append(PrintEndTransaction());
                }
                if (this._balanceAR > 0 && this._balancePrepaidAccountPayments > 0)
                {
                    decimal prepaidAccountAmount = Math.Min(this._balanceAR, this._balancePrepaidAccountPayments);
                    this._balanceAR -= prepaidAccountAmount;
                    this._balancePrepaidAccountPayments -= prepaidAccountAmount;
                    if (this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
                    {
                        prepaidAccountAmount = -prepaidAccountAmount;
                    }
                    sb.Append(PrintLine("TRNS", date, this._settings.QuickBooksAccount4PrepaidLiability, "", prepaidAccountAmount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                    sb.Append(PrintLine("SPL", date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, -prepaidAccountAmount, this._invoice.ConfirmationNumber, null));
                    sb.Append(PrintEndTransaction());
                }
                if (this._balanceAR > 0 && this._balanceAdvDeposits > 0)
                {
                    decimal depositAmount = Math.Min(this._balanceAR, this._balanceAdvDeposits);
                    this._balanceAR -= depositAmount;
                    this._balanceAdvDeposits -= depositAmount;
                    if (this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
                    {
                        depositAmount = -depositAmount;
                    }
                    sb.Append(PrintLine("TRNS", date, this._settings.QuickBooksAccount4Deposits, "", depositAmount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                    sb.Append(PrintLine("SPL", date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, -depositAmount, this._invoice.ConfirmationNumber, null));
                    sb.Append(PrintEndTransaction());
                }
                #endregion

                if (this._balanceAR > 0)
                {
                    Log.Debug("Remaining balance on Accounts Receivable = " + this._balanceAR.ToString("C"));
                }
            }

            // The AR line goes before the collected text so that it heads the day's SPL lines.
            return PrintAccountsReceivable(date, totalAmount) + sb.ToString();
      }
      /// <summary>
      /// Prints details of sale of House Gift Certificate.
      /// </summary>
      /// <returns></returns>
      private string PrintCertificateSales()
      {
          // Each certificate or account sale becomes one transaction: a receivables debit and a
          // liability credit for the item's Total, both negated on a cancelled invoice.
          Log.Debug("Exporting " + _certs.Count + " house GCs and pre-paid accounts");
          decimal amount;
          StringBuilder sb = new StringBuilder();
          foreach (LineItem li in _certs)
          {
              amount = li.Total;
              if (this._invoice.Status == Invoice.InvoiceStatus.Cancelled)
              {
                  amount = -amount;
              }
              if (li.Product is GiftCertificate)
              {
                  // meaning DR Account Receivable, CR House GC Liability
                  sb.Append(PrintLine("TRNS", li.Date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, amount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                  // Checked after the TRNS line is appended, but a throw here discards the whole
                  // builder anyway.
                  if (Str.IsEmpty(this._settings.QuickBooksAccount4GCLiability))
                  {
                      throw new InvalidQuickBooksMappingException(Norvedex.Pms.Business.Resources.Messages.QuickBooksMappingMissing, "Gift Certificates liability");
                  }
                  sb.Append(PrintLine("SPL", li.Date, this._settings.QuickBooksAccount4GCLiability, "", -amount, this._invoice.ConfirmationNumber, null));
              }
              else if (li.Product is PrePaidAccountProduct || li.Product is GroupAccountProduct)
              {
                  // meaning DR Account Receivable, CR Pre-Paid Account Liability
                  sb.Append(PrintLine("TRNS", li.Date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, amount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                  if (Str.IsEmpty(this._settings.QuickBooksAccount4PrepaidLiability))
                  {
                      throw new InvalidQuickBooksMappingException(Norvedex.Pms.Business.Resources.Messages.QuickBooksMappingMissing, "Pre-Paid Accounts liability");
                  }
                  sb.Append(PrintLine("SPL", li.Date, this._settings.QuickBooksAccount4PrepaidLiability, "", -amount, this._invoice.ConfirmationNumber, null));
              }
              else
              {
                  throw new InvalidGiftCertificateTypeException("Wrong type of _cert item");
              }
              sb.Append(PrintEndTransaction());
              // Receivables grow by the unsigned Total even when the printed amounts were negated.
              _balanceAR += li.Total;
          }
          return sb.ToString();
      }
      /// <summary>
      /// Generates QuickBooks transaction log for a specified financial transaction .
      /// </summary>
      /// <param name="transaction">Financial transaction.</param>
      /// <returns>QuickBooks transaction log.</returns>
      private string PrintPayment(Transaction transaction)
      {
          // Splits transaction.Amount into paymentAmount, applied to receivables, and
          // depositAmount, kept as a balance for later days.
          decimal paymentAmount;
          string csvLine;

          var ret = new StringBuilder();

          try
          {
              paymentAmount = transaction.Amount;
              // With no check-in date, or a payment on or after it (calendar dates), the whole
              // amount goes to receivables. Before check-in only min(AR, amount) does. Example: AR
              // 80 and a payment of 100 give 80 to AR and 20 to deposit; with AR 0, all 100 is
              // deposit.
              if (_invoice.CheckInDate != null)
              {
                  if (transaction.InsertDate.Date < _invoice.CheckInDate.Value.Date)
                  {
                      // paid before check in 
                      paymentAmount = 0;

                      if (_balanceAR > 0)
                      {
                          if (_balanceAR >= transaction.Amount)
                          {
                              paymentAmount = transaction.Amount;
                          }
                          else
                          {
                              paymentAmount = _balanceAR;
                          }
                      }
                  }
              }
              var depositAmount = transaction.Amount - paymentAmount;

              // meaning Account receivable
              var isGCLineItem = transaction.PaymentAccount as GiftCertificateAccount;
              // Gift certificate, pre-paid and group accounts may lack a ReferenceID. Any other
              // account without one stops the export.
              if (transaction.PaymentAccount.ReferenceID == null
                  && isGCLineItem == null && !(transaction.PaymentAccount is PrePaidAccount) && !(transaction.PaymentAccount is GroupAccount))
              {
                  throw new Exception(string.Format("Payment account '{0}' has no referenceid", transaction.PaymentAccount));
              }
              var cashier = transaction.PaymentAccount.ReferenceID == null ? null : User.Get(transaction.PaymentAccount.ReferenceID.Value);
              string cashierName = cashier != null ? cashier.FullName : string.Empty;
              // Gift certificate, pre-paid and group payments print a blank name on the TRNS line.
              if (isGCLineItem != null || transaction.PaymentAccount is PrePaidAccount || transaction.PaymentAccount is GroupAccount)
              {
                  csvLine = string.Empty;
              }
              else
              {
                  csvLine = cashierName;
              }

              decimal amount = transaction.Amount;
              // Third-party gift certificates print the full amount against receivables and GC
              // payments. The balance updates below still use the computed split.
              if (isGCLineItem != null && isGCLineItem.GiftCertificateType == GiftCertificateAccount.GcType.ThirdParty)
              {
                  // CR Account Receivable (substract original balance)
                  ret.Append(PrintLine("TRNS", transaction.InsertDate, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, -amount, this._invoice.ConfirmationNumber, null));
                  // DR account2beDetermined
                  ret.Append(PrintLine("SPL", transaction.InsertDate, this._settings.QuickBooksAccount4GCPayments, cashierName, amount, this._invoice.ConfirmationNumber, null));
                  ret.Append(PrintEndTransaction());
              }
              else
              {
                  // DR account2beDetermined
                  ret.Append(PrintLine("TRNS", transaction.InsertDate, transaction.PaymentAccount.GetQuickBooksMapping(this._settings), csvLine, amount, this._invoice.ConfirmationNumber, this.InvoiceMemo()));
                  // Zero parts are left out, so the SPL lines always add up to the TRNS amount.
                  if (paymentAmount != 0)
                  {
                      // CR Account Receivable (substract original balance)
                      ret.Append(PrintLine("SPL", transaction.InsertDate, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, -paymentAmount, this._invoice.ConfirmationNumber, null));
                  }
                  if (depositAmount != 0)
                  {
                      // CR Unearned Revenue Account
                      ret.Append(PrintLine("SPL", transaction.InsertDate, this._settings.QuickBooksAccount4Deposits, "", -depositAmount, this._invoice.ConfirmationNumber, null));
                  }
                  ret.Append(PrintEndTransaction());
              }

              //******* internal calculations *******//
              _balanceAR -= paymentAmount;  // subtract balance
              // The deposit part goes to the house GC balance for any gift certificate account,
              // including third-party ones.
              if (isGCLineItem != null)
              {
                  this._balanceHouseGcPayments += depositAmount;
              }
              else if (transaction.PaymentAccount is PrePaidAccount || transaction.PaymentAccount is GroupAccount)
              {
                  this._balancePrepaidAccountPayments += depositAmount;
              }
              else
              {
                  this._balanceAdvDeposits += depositAmount;
              }
          }
          catch (Exception ex)
          {
              // Logs the text built so far, then rethrows with the original stack.
              Log.Error("Error printing payment", ex);
              var resultBeforeException = ret.ToString();
              Log.InfoFormat("The payment info before the exception:\n{0}", resultBeforeException);
              throw;
          }
          var result = ret.ToString();
          Log.DebugFormat("Result of printing payment: \n{0}", result);
          return result;
      }
      /// <summary>
      /// Generates QuickBooks transaction log for a specified refunding transaction .
      /// </summary>
      /// <param name="transaction">Financial transaction.</param>
      /// <returns>QuickBooks transaction log.</returns>
      private string PrintRefund(Transaction transaction)
      {
          // Refunds are handled as positive amounts. The TRNS line credits the payment account,
          // and the SPL lines debit deposits first and then receivables for any shortfall.
          StringBuilder sb = new StringBuilder();
          decimal amount = Math.Abs(transaction.Amount);
          decimal depositAmount = amount;


          if (transaction.PaymentAccount.ReferenceID == null
              && !(transaction.PaymentAccount is GiftCertificateAccount)
              && !(transaction.PaymentAccount is PrePaidAccount) && !(transaction.PaymentAccount is GroupAccount))
          {
              throw new Exception(string.Format("Payment account '{0}' has no referenceid", transaction.PaymentAccount));
          }
          // The user is looked up only for accounts other than gift certificate, pre-paid and
          // group. The check above has already ensured their ReferenceID is set.
          var refundUser = (transaction.PaymentAccount is GiftCertificateAccount ||
                         transaction.PaymentAccount is PrePaidAccount ||
                         transaction.PaymentAccount is GroupAccount)
                            ? null
                            : User.Get(transaction.PaymentAccount.ReferenceID.Value);
          var csvLine = refundUser != null ? refundUser.FullName : "";

          // DR account2beDetermined
          sb.Append(PrintLine("TRNS", transaction.InsertDate, transaction.PaymentAccount.GetQuickBooksMapping(this._settings), csvLine, -amount, this._invoice.ConfirmationNumber, null));
          // Example: deposits 30 and a refund of 100 give 70 back to receivables and 30 from
          // deposits, leaving deposits at 0.
          if (this._balanceAdvDeposits < depositAmount)
          {
              // CR Account Receivable
              depositAmount = this._balanceAdvDeposits;
              decimal paymentAmount = amount - depositAmount;
              sb.Append(PrintLine("SPL", transaction.InsertDate, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, paymentAmount, this._invoice.ConfirmationNumber, null));
              this._balanceAR += paymentAmount;
          }

          if (depositAmount > 0)
          {
              // CR Unearned Revenue Account
              sb.Append(PrintLine("SPL", transaction.InsertDate, this._settings.QuickBooksAccount4Deposits, "", depositAmount, this._invoice.ConfirmationNumber, null));
              this._balanceAdvDeposits -= depositAmount;
          }


          sb.Append(PrintEndTransaction());


          //  logic 4 equal GCs balances

          if (transaction.PaymentAccount is GiftCertificateAccount)
          {
              // Gift certificate and account refunds also reduce their own balance by the full
              // amount, apart from the deposit split above.
              this._balanceHouseGcPayments -= amount;
          }
          else if (transaction.PaymentAccount is PrePaidAccount || transaction.PaymentAccount is GroupAccount)
          {
              this._balancePrepaidAccountPayments -= amount;
          }


          return sb.ToString();
      }

      /// <summary>
      /// Generates QuickBooks transaction log for the specified amount and date.
      /// </summary>
      /// <param name="date">Transaction date.</param>
      /// <param name="amount">Trandaction amount.</param>
      /// <returns>Quickbooks transaction log.</returns>
      private string PrintAccountsReceivable(DateTime date, decimal amount)
        {
            // Receivables are debited with the day's total, or credited on a cancelled invoice.
            return PrintLine("TRNS", date, this._settings.QuickBooksAccount4AccountsReceivable, CustomerName, _invoice.Status == Invoice.InvoiceStatus.Cancelled ? -amount : amount, this._invoice.ConfirmationNumber, this.InvoiceMemo());
        }

      /// <summary>
      /// Generates invoice memo.
      /// </summary>
      /// <returns>Invoice memo text.</returns>
      private string InvoiceMemo()
      {
          // Missing contact or dates print as "---".
          return string.Format("{0} Arrives {1} Departs {2}"
              , this._invoice.PrimaryContact == null ? "---" : this._invoice.PrimaryContact.FullName
              , this._invoice.CheckInDate == null ? "---" : this._invoice.CheckInDate.Value.ToShortDateString()
              , this._invoice.CheckOutDate == null ? "---" : this._invoice.CheckOutDate.Value.ToShortDateString()
              );
      }

      private string PrintRevenueAccount(DateTime date, decimal amount, string accountName)
        {

            // Revenue normally posts as a credit (negative). On a cancelled invoice it posts as a
            // debit, which reverses it.
            return
                PrintLine("SPL", date, accountName, "", _invoice.Status == Invoice.InvoiceStatus.Cancelled ? amount : -amount, this._invoice.ConfirmationNumber, null);
        }

        private static string PrintEndTransaction()
        {
            // The second newline leaves a blank line between transactions.
            return string.Format("ENDTRNS{0}{0}", Environment.NewLine);
        }

        /// <summary>
        /// Prints the line.
        /// </summary>
        /// <param name="lineType">Type of the line.</param>
        /// <param name="date">The date.</param>
        /// <param name="account">The account.</param>
        /// <param name="name">The name.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="docNum">The doc num.</param>
        /// <param name="memo">The memo.</param>
        /// <returns></returns>
        public static string PrintLine(string lineType, DateTime date, string account, string name, decimal amount, string docNum, string memo)
        {
            // Columns are type, GENERAL JOURNAL, date, account, name, amount and document number,
            // plus memo when it is present. Tabs are replaced in name and memo only. "/" in the
            // date format and the F2 decimal separator both follow the current culture.
            return string.Format("{0}\tGENERAL JOURNAL\t{1}\t{2}\t{3}\t{4:F2}\t{5}{6}{7}",
                lineType,
                date.ToString("MM/dd/yyyy"),
                account,
                name.Replace("\t", " "),
                amount,
                docNum,
                string.IsNullOrEmpty(memo) ? "" : "\t" + memo.Replace("\t", " "),
                Environment.NewLine);
        }
   }
}
