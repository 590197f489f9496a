using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;

using Norvedex.Pms.Business.Resources;
using Norvedex.Pms.Business.Settings;


namespace Norvedex.Pms.Business
{
    public class QuickBooksExport
    {
        /// <summary>
        /// Used as the logging context name; it resolves to the declaring type's name at type
        /// initialization.
        /// </summary>
        static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// These statics are shared by every call and replaced on each export, so calls that use
        /// them are serialised by _exportLock.
        /// </summary>
        private static readonly object _exportLock = new object();
        private static object _settingsPortalAccountId;
        private static RevenueAccountCollection _revenueAccounts;
        private static Accounting _settings;
        private static TaxCollection _taxes;

        #region Main Entry Point

        /// <summary>
        ///  Generates the QuickBooks iif data capture.
        /// </summary>
        ///<exception cref="UserReadableException">Thrown when account to export the Accounts Receivable into is not specified.</exception>
        ///<exception cref="UserReadableException">Thrown when account to export Advance Deposits into is not specified.</exception>
        public static string GetQuickBooksData(StateToken token, DateTime from, DateTime to, DateTime? lastExportDate, DateTime? lastExportStartDate, DateTime? lastExportEndDate)
        {
            Log.Info("GetQuickBooksData invoked with date range " + from.ToShortDateString() + " - " + to.ToShortDateString());

            lock (_exportLock)
            {
            // Setup services
            RefreshSettings(token);

            // Assert that the QuickBooks configuration is properly set up
            if (Str.IsEmpty(_settings.QuickBooksAccount4AccountsReceivable))
                throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing, "Accounts Receivable"));
            // Both the receivable and the deposit mappings are required; the receivable check runs
            // first, so its message wins when both are missing.
            if (Str.IsEmpty(_settings.QuickBooksAccount4Deposits))
                throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing, "Advance Deposits"));

            // Retrieve matching exportable Invoices
            _taxes = TaxCollection.GetIncludingDeleted(token);
            // Taxes and revenue accounts must be loaded before the invoices, because each
            // QuickBooksInvoice is built with these collections.
            _revenueAccounts = RevenueAccountCollection.Get(token.PortalAccountId);
            List<QuickBooksInvoice> qbInvoices = LoadInvoicesToBeExported(from, to);

            // Generate QuickBooks Data
            StringBuilder body = new StringBuilder();

            Log.Info("3. EMITTING INVOICES --------------------");
            foreach (QuickBooksInvoice qbi in qbInvoices)
            {
                // Each invoice appends its own transaction records; the last-export values are
                // passed through so the invoice can decide what to emit.
                body.Append(qbi.GenerateQuickBooksRecords(from, lastExportDate, lastExportStartDate, lastExportEndDate));
            }
            // Declarations are built after the body but placed first in the returned text, because
            // the accounts and column layout must precede the transactions in the iif file.
            string headers = GenerateAccountDeclarations();
            string body1 = GenerateTransactionDeclaration();

            Log.Info("GetQuickBooksData is finished!");

            // Output order is account table, then transaction header, then transaction records.
            return headers + body1 + body;
            }
        }

        /// <summary>
        /// Determines whether QuickBooks has the minimum required setup and mappings.
        /// </summary>
        /// <param name="error">Null or Empty if QuickBooks IS setup otherwise a user readable error message is returned.</param>
        public static bool isQuickBooksSetup(StateToken token, out string error)
        {
            // Both mappings are checked; when both are missing, error holds only the deposits
            // message because it is assigned last.
            error = null;

            lock (_exportLock)
            {
            // Setup services
            RefreshSettings(token);

            // Assert that the QuickBooks configuration is properly set up
            if (Str.IsEmpty(_settings.QuickBooksAccount4AccountsReceivable))
                error = string.Format(Messages.QuickBooksMappingMissing, "Accounts Receivable");
            if (Str.IsEmpty(_settings.QuickBooksAccount4Deposits))
                error = string.Format(Messages.QuickBooksMappingMissing, "Advance Deposits");

            // Returns true only when neither mapping check set an error.
            return String.IsNullOrEmpty(error);
            }
        }

        /// <summary>
        /// The Accounting instance is created for the token's portal account and kept while that
        /// account is used. Refresh runs on every call so changed mappings are picked up before
        /// validation. Callers hold _exportLock.
        /// </summary>
        private static void RefreshSettings(StateToken token)
        {
            if (_settings == null || !Equals(_settingsPortalAccountId, token.PortalAccountId))
            {
                _settings = new Accounting(token);
                _settingsPortalAccountId = token.PortalAccountId;
            }
            _settings.Refresh();
        }

        #endregion

        #region Helper Functions

        /// <summary>
        ///  Loads the list of invoices that are relevant to the specified date range.
        /// </summary>
        private static List<QuickBooksInvoice> LoadInvoicesToBeExported(DateTime from, DateTime to)
        {
            List<QuickBooksInvoice> qbi = new List<QuickBooksInvoice>();
            List<string> invoices = new List<string>();

            string sqlQuery;
            // The revenue recognition setting decides which date marks an invoice as belonging to
            // the range: check-out date, each night's line item date, or payment date.
            switch (_settings.RevenueRecognized)
            {
                case RevenueRecognizeOption.DepartureDate:
                    // An invoice not deleted matches if it checks out in the range or has a successful
                    // commit transaction in the range; GROUP BY removes duplicates from the join.
                    sqlQuery = @"SELECT I.ID 
                        FROM Invoices as I LEFT JOIN Transactions as T ON I.ID = T.ReferenceID
                          AND T.Event='Commit' AND T.Status='Success' AND T.ReferenceTable='Invoices'
                        WHERE I.Status <> @Deleted AND ((I.CheckOutDate >= @DateFrom AND I.CheckOutDate <= @DateTo) OR
                          (T.InsertDate >= @DateFrom AND T.InsertDate <= @DateTo))
                        GROUP BY I.ID";
                    break;

                case RevenueRecognizeOption.EachNight:
                    // An invoice not deleted matches if any line item falls in the range or a commit
                    // transaction does, so multi-night stays can be picked up by several exports.
                    sqlQuery = @"
                        SELECT I.ID 
                        FROM (Invoices as I LEFT JOIN LineItems as LI ON I.ID = LI.InvoiceID)
                          LEFT JOIN Transactions as T ON I.ID = T.ReferenceID
                          AND LI.Status IN ('Active', 'Cancelled') AND LI.Type <> 'OutOfService'
                          AND T.Event='Commit' AND T.Status='Success' AND T.ReferenceTable='Invoices'
                        WHERE I.Status <> @Deleted AND ((LI.Date >= @DateFrom AND LI.Date <= @DateTo) OR
                          (T.InsertDate >= @DateFrom AND T.InsertDate <= @DateTo))
                        GROUP BY I.ID";
                    break;

                case RevenueRecognizeOption.FinalPayment:
                    // Only invoices with at least one line item paid in the range, or a
                    // cancellation fee dated in the range, are kept by the HAVING clause.
                    sqlQuery = @"SELECT I.ID
                        FROM (Invoices as I LEFT JOIN Transactions as T ON I.ID = T.ReferenceID)
                          LEFT JOIN LineItems as LI ON I.ID = LI.InvoiceID
                          AND ((LI.DatePaid >= @DateFrom AND LI.DatePaid <= @DateTo) OR
	                        (LI.Name = 'Cancellation Fee' AND LI.Date >= @DateFrom AND LI.Date <= @DateTo))
                          AND LI.Status IN ('Active', 'Cancelled')
                          AND T.Event='Commit' AND T.Status='Success' AND T.ReferenceTable='Invoices'
                        GROUP BY I.ID
                        HAVING (COUNT(LI.ID) > 0)";
                    break;

                default:
                    // An unrecognised option stops the export instead of running with no query.
                    throw new SwitchCaseNotFoundException(_settings.RevenueRecognized);
            }

            // Get the list of invoices that are associated to LineItems with Dates relative to the from date
            using (IDataReader rs = Db.ExecuteReader(sqlQuery,
                                            DbParam.DateTimeIn("@DateFrom", from),
                                            DbParam.DateTimeIn("@DateTo", to),
                                            DbParam.StringIn("@Deleted", Invoice.InvoiceStatus.Deleted.ToString()),
                                            DbParam.StringIn("@Active", Status.Active),
                                            DbParam.StringIn("@OutOfService", LineItem.LineItemType.OutOfService)))
            {
                while (rs.Read())
                {
                    // The ID column is read as a double, and every invoice receives the same
                    // settings, taxes and revenue accounts.
                    QuickBooksInvoice invoice = new QuickBooksInvoice(rs.GetDouble(0), from, to, _settings, _taxes, _revenueAccounts);
                    qbi.Add(invoice);
                    invoices.Add(invoice.ID.ToString());
                }
            }

            Log.Info("Successfully loaded " + qbi.Count + " invoices: " + Str.CommaSeparatedList(invoices));
            return qbi;
        }

        /// <summary>
        /// Generates a table of accounts that need to be setup in QuickBooks prior to the loading of the transaction information.
        /// </summary>
        private static string GenerateAccountDeclarations()
        {
            StringBuilder accounts = new StringBuilder();

            // The header line defines the columns that each ACCNT line below fills.
            accounts.Append("!ACCNT\tNAME\tACCNTTYPE" + Environment.NewLine);

            if (!Str.IsEmpty(_settings.QuickBooksAccount4Cash))
            {
                accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4Cash, _settings.AccountType4Cash));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4Checks))
            {
                accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4Checks, _settings.AccountType4Checks));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4Cards))
            {
                // With sub-accounts enabled, one account per card type is declared as "Cards:
                // Type", for example "Undeposited Funds: Visa".
                if (_settings.QuickBooksUseCCSubAccounts)
                {
                    foreach (string ccType in Enum.GetNames(typeof(CreditCardAccount.CreditCardType)))
                    {
                        accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4Cards + ": " + ccType, _settings.AccountType4Cards));
                    }
                }
                else
                {
                    accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4Cards, _settings.AccountType4Cards));
                }
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4DirectDeposits))
            {
                accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4DirectDeposits, _settings.AccountType4DirectDeposits));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4GCPayments))
            {
                accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4GCPayments, _settings.AccountType4GCPayments));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4Other))
            {
                accounts.Append(PrintPaymentAccountDeclaration(_settings.QuickBooksAccount4Other, _settings.AccountType4Other));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4Deposits))
            {
                accounts.Append(PrintLiabilityAccountDeclaration(_settings.QuickBooksAccount4Deposits));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4GCLiability))
            {
                accounts.Append(PrintLiabilityAccountDeclaration(_settings.QuickBooksAccount4GCLiability));
            }
            if (!Str.IsEmpty(_settings.QuickBooksAccount4PrepaidLiability))
            {
                accounts.Append(PrintLiabilityAccountDeclaration(_settings.QuickBooksAccount4PrepaidLiability));
            }

            if (!Str.IsEmpty(_settings.QuickBooksAccount4GCLiability))
            {
                accounts.Append(PrintLiabilityAccountDeclaration(_settings.QuickBooksAccount4GCLiability));
            }
            if (!Str.IsEmpty(_settings.QuickBooksAccount4GCLiability))
            {
                accounts.Append(PrintLiabilityAccountDeclaration(_settings.QuickBooksAccount4GCLiability));
            }
            // Tax accounts are taken from the collection that includes deleted taxes, so accounts
            // that older invoices still use are declared.
            foreach (Tax tax in _taxes)
            {
                if (!Str.IsEmpty(tax.QuickBooksExportAccount))
                {
                    accounts.Append(PrintLiabilityAccountDeclaration(tax.QuickBooksExportAccount));
                }
            }
            foreach (RevenueAccount rac in _revenueAccounts)
            {
                if (!Str.IsEmpty(rac.QuickBooksExportAccount))
                {
                    accounts.Append(PrintRevenueAccountDeclaration(rac.QuickBooksExportAccount));
                }
            }
            return accounts.ToString();
        }

        #region Account Table Declaration

        /// <summary>
        /// Emits a table declaration line for a gl account that appears in the body of the iif file.
        /// </summary>
        private static string PrintPaymentAccountDeclaration(string name, QuickBooksAccountType accountType)
        {
            // Asset-type payment accounts are declared as OCASSET; every other type is declared as
            // BANK.
            return string.Format(
                "ACCNT\t{0}\t{1}{2}",
                name, (accountType == QuickBooksAccountType.Asset ? "OCASSET" : "BANK"),
                Environment.NewLine);
        }

        private static string PrintRevenueAccountDeclaration(string name)
        {
            return string.Format(
                "ACCNT\t{0}\tINC{1}",
                name, Environment.NewLine);
        }

        private static string PrintLiabilityAccountDeclaration(string name)
        {
            return string.Format(
                "ACCNT\t{0}\tOCLIAB{1}",
                name, Environment.NewLine);
        }

        #endregion

        /// <summary>
        /// Generates a simple table statement that describes the format of the columns of the Transaction and Split lines that follow.
        /// </summary>
        private static string GenerateTransactionDeclaration()
        {
            // These header rows set the column order that the generated TRNS and SPL lines must
            // follow.
            return "!TRNS\tTRNSTYPE\tDATE\tACCNT\tNAME\tAMOUNT\tDOCNUM\tMEMO" + Environment.NewLine +
                           "!SPL\tTRNSTYPE\tDATE\tACCNT\tNAME\tAMOUNT\tDOCNUM\tMEMO" + Environment.NewLine +
                           "!ENDTRNS" + Environment.NewLine;
        }

        #endregion


    }//end class

}//end namespace
