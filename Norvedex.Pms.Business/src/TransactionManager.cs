/*
 * Holds the payment transactions of one referenced record, identified by an ID and a table name.
 * They are loaded once at construction and kept in Transactions, which the total and balance
 * properties scan on each read. CreateTransaction asks a payment account for a begin transaction,
 * saves it, and queues it in _newTransactions when it succeeds. CommitTransactions or
 * RollbackTransactions must then be called to create and save the matching commit or rollback
 * records; a full pass clears the queue. When TransactionTimestamp is set, it overrides the insert
 * dates of the begin and commit records created afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
	/// <summary />
	public class TransactionManager
	{
		/// <summary>
		/// Resolves to "TransactionManager" through reflection on the declaring type.
		/// </summary>
		static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		/// <summary>
		/// Null means each record keeps its own recording date. When set, this value replaces the
		/// insert date of every begin and commit record created afterwards.
		/// </summary>
		private DateTime? _transactionTimestamp;
		private double _referenceId;
		private string _referenceTable;
		
		/// <summary />
		public double ReferenceId
		{
			get { return _referenceId; }
		}

		public DateTime? TransactionTimestamp {
			get { return _transactionTimestamp; }
			set { _transactionTimestamp = value; }
		}

        #region TotalPaidOnCancel
        /// <summary>
		/// Gets the total paid on way out.
		/// </summary>
		/// <value>The total paid.</value>
		public decimal TotalPaid {
			// Net sum of successful commits, excluding authorizations, so refunds subtract.
			// Example: commits of +100 and -30 plus a 50 authorization give 70.
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					if (t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		} 
		#endregion

        #region NonPrepaids 
        /// <summary />
		public decimal TotalPaidNonPrepaids
		{
			get
			{
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions)
				{
					// Same sum as TotalPaid, but transactions with a negative ID are left out.
					if (t.ID >= 0 && t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		}
		/// <summary />
		public decimal TotalPaymentsNonPrepaids
		{
			get
			{
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions)
				{
					// Counts only positive amounts, and unlike TotalPaidNonPrepaids it does not
					// exclude authorizations.
					if (t.ID >= 0 && t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Amount > 0)
						r += t.Amount;
				}
				return r;
			}
		}

		/// <summary />
		public decimal TotalRefunds
		{
			get
			{
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions)
				{
					// Collects the negative amounts and the return negates the sum, so the result
					// is positive. Example: -20 and -5 return 25.
					if (t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Amount < 0)
						r += t.Amount;
				}
				return -r;
			}
		} 

		/// <summary />
		public decimal TotalRefundsNonPrepaids
		{
			get
			{
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions)
				{
					if (t.ID >= 0 && t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Amount < 0)
						r += t.Amount;
				}
				return -r;
			}
		} 
		#endregion

		/// <summary />
		public decimal TotalPayments {
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					// Counts positive successful commits of every type, authorizations included.
					if (t.Event == Transaction.TransactionEvent.Commit && t.Status == Transaction.TransactionStatus.Success && t.Amount > 0)
						r += t.Amount;
				}
				return r;
			}
		}  


		/// <summary />
		public decimal Balance {
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					// Net balance of successful commits, with authorizations excluded.
					if (t.IsSuccessfulCommit && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		}

		/// <summary />
		public decimal BalanceWithoutPrepaids {
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					// Same as Balance, but transactions with a negative ID are skipped.
					if (t.ID >= 0 && t.IsSuccessfulCommit && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		}

		/// <summary />
		public decimal BalanceWithoutCommissions {
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					// Same as Balance, but transactions whose payment account has the
					// BeCommissions role are skipped.
					if (t.IsSuccessfulCommit && t.PaymentAccount.Role != PaymentAccountBase.AccountRole.BeCommissions && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		}


		/// <summary />
		public decimal BalanceWithoutPrepaidsAndCommissions {
			get {
				decimal r = decimal.Zero;
				foreach (Transaction t in Transactions) {
					// Applies both exclusions: negative IDs and BeCommissions accounts.
					if (t.ID >= 0 && t.IsSuccessfulCommit && t.PaymentAccount.Role != PaymentAccountBase.AccountRole.BeCommissions && t.Type != Transaction.TransactionType.Authorization)
						r += t.Amount;
				}
				return r;
			}
		}

		/// <summary />
		public List<Transaction> Transactions = new List<Transaction>();
		/// <summary>
		/// Holds successfully saved begin transactions keyed by ID until they are committed or
		/// rolled back. Adding the same ID twice throws.
		/// </summary>
		private Dictionary<double, Transaction> _newTransactions = new Dictionary<double, Transaction>();
		
		/// <summary>
		/// The list is filled once from the database here; changes saved elsewhere later are not
		/// reflected.
		/// </summary>
		private TransactionManager(double referenceId, string referenceTable) {
			_referenceId = referenceId;
			_referenceTable = referenceTable;
			TransactionCollection tc = TransactionCollection.Get(referenceId, referenceTable);
			foreach (Transaction t in tc) {
				Transactions.Add(t);
			}
		}

		/// <summary />
		public static TransactionManager Get(double referenceId, Type referenceType) {
			// Converts the entity type to its table name so that loaded and newly created
			// transactions carry the same ReferenceTable.
			return new TransactionManager(referenceId, EntityTypeMap.GetTableNameByEntityType(referenceType));
		}

		/// <summary />
		public Transaction CreateAndCommitCreditCardHoldTransaction(PaymentAccountBase account, out string errorMessage) {

			// Records a zero-amount Hold through a non-charging gateway and then commits every
			// pending begin transaction, not only this one. The errorMessage the caller sees comes
			// from CommitTransactions.
			Transaction beginTransaction = CreateTransaction(account, Transaction.TransactionType.Hold, decimal.Zero, new NonChargingCardGateway(), null, DateTime.Now, out errorMessage, null, null, null, false, false);
			CommitTransactions(out errorMessage);
			return beginTransaction;
		}

		/// <summary />
		public Transaction GetCreditCardHoldTransaction(Invoice invoice)
		{
			// Reads the invoice's transactions from the database rather than from Transactions,
			// and returns the first committed Hold found, or null.
			TransactionCollection tc = TransactionCollection.Get(invoice.ID, EntityTypeMap.GetTableNameByEntityType(invoice.GetType()));
			foreach (Transaction t in tc) {
				if (t.Type == Transaction.TransactionType.Hold && t.Event == Transaction.TransactionEvent.Commit) return t;
			}
			return null;
		}

		/// <summary />
		public Transaction UpdateCreditCardHoldTransaction(Invoice invoice, PaymentAccountBase account)
		{
			// Expects a committed hold to exist; a null result would fail on the next line.
			Transaction t = GetCreditCardHoldTransaction(invoice);
			t.PaymentAccount = account;
			
			// Passed by ref so t becomes the instance returned by the save.
			UpdateCommittedTransaction(ref t);
			return t;
		}

		/// <summary />
		public Transaction CreateTransaction(PaymentAccountBase account, Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage)
		{
			// Shorthand overload: no notes, the current time, no reference IDs or auth code, card
			// neither present nor swiped.
			return CreateTransaction(account, type, amount, gateway, null, DateTime.Now, out errorMessage, null, null, null, false, false);
		}

		/// <summary />
		/// <param name="account">Stored or Non Stored account.</param>
		/// <param name="type"></param>
		/// <param name="amount"></param>
		/// <param name="gateway"></param>
		/// <param name="userNotes"></param>
		/// <param name="recordingDate">This is a used for reauthorizations to indicate the original auth date</param>
		/// <param name="errorMessage"></param>
		/// <param name="refCreditCardTransactionId"></param>
		/// <param name="refTransactionId"></param>
		/// <param name="authCode"></param>
		/// <param name="isCardPresent"></param>
		/// <param name="isCardSwiped"></param>
		/// <returns></returns>
		public Transaction CreateTransaction(PaymentAccountBase account, Transaction.TransactionType type, decimal amount, CommerceGateway gateway, string userNotes, DateTime recordingDate, out string errorMessage, string refCreditCardTransactionId, string refTransactionId, string authCode, bool isCardPresent, bool isCardSwiped)
		{
			if (account == null)
				throw new ArgumentNullException("account");
			if (gateway == null)
				throw new ArgumentNullException("gateway");

			// The account builds the begin transaction and reports any gateway error through
			// errorMessage.
			Transaction t = account.CreateBeginTransaction(type, amount, gateway, out errorMessage);
			// The record is added to Transactions whatever its status; the totals ignore it
			// because they count only commit events.
			Transactions.Add(t);
			t.InsertDate = recordingDate;
			// A set TransactionTimestamp replaces recordingDate.
			if (_transactionTimestamp.HasValue)
			{
				t.InsertDate = _transactionTimestamp.Value;
			}
			t.IsCardPresent = isCardPresent;
			t.AuthorizationCode = authCode;
			t.PaymentAccount = account;
			t.ReferenceTable = _referenceTable;
			t.ReferenceID = _referenceId;			
			t.WasSwiped = isCardSwiped;
			if (!string.IsNullOrEmpty(userNotes)) 
				t.UserNotes = userNotes;
			if (!string.IsNullOrEmpty(refTransactionId))
				t.ReferencingTransactionID = refTransactionId;
			// A gateway error is kept on the record as Notes.
			if (!Str.IsEmpty(errorMessage))
				t.Notes = errorMessage;
			if (!string.IsNullOrEmpty(refCreditCardTransactionId))
				t.CreditCardTransactionId = refCreditCardTransactionId;
			if (!string.IsNullOrEmpty(authCode))
				t.AuthorizationCode = authCode;
			
			t.Save();
			// Only successful begins are queued, so a failed begin stays in Transactions but is
			// never committed.
			if (t.Status == Transaction.TransactionStatus.Success) {
				this._newTransactions.Add(t.ID, t);
			}
			return t;
		}

		/// <summary>
		/// This commits the new transactions, because inside DataPortal_Execute, 
		/// we do not have a Database Transaction to participate in.
		/// </summary>
		/// <param name="errorMessage"></param>
		/// <returns>True if all transactions were successfully committed</returns>
		public bool CommitTransactions(out string errorMessage) {
			return CommitTransactions(out errorMessage, null);
		}

		/// <summary />
		public bool CommitTransactions(out string errorMessage, Invoice invoice) {
			// Cleared first so the method reports "" on success, even when no commit is created.
			errorMessage = "";
			TransactionCollection tc = TransactionCollection.New();
			// The loop removes from _newTransactions only just before returning, so enumeration
			// never continues after the dictionary changes.
			foreach (Transaction t in this._newTransactions.Values) {

				if (t.Event == Transaction.TransactionEvent.Begin) {
					Transaction t2 = null;
					// Only credit card accounts receive the invoice when building the commit.
					if (t.PaymentAccount is CreditCardAccount) {
						t2 = ((CreditCardAccount)t.PaymentAccount).CreateCommitTransaction(t, out errorMessage, invoice);
					}
					else {
						t2 = t.PaymentAccount.CreateCommitTransaction(t, out errorMessage);
					}
					// The commit inherits the begin record's date unless TransactionTimestamp
					// overrides it.
					t2.InsertDate = t.InsertDate;
					if (_transactionTimestamp.HasValue) {
						t2.InsertDate = _transactionTimestamp.Value;
					}
					// Links the commit to its begin record; DeleteTransaction and
					// UpdateCommittedTransaction follow this link.
					t2.BeginTransactionID = t.ID;
					if (!Str.IsEmpty(errorMessage)) {

						// This gateway text is matched after trimming and lower-casing and is
						// replaced with the declined-card resource message.
						if(errorMessage.Trim().ToLower().Equals("this transaction cannot be accepted."))
						{
							errorMessage = Messages.CreditCardDeclined;
						}
                        else if (errorMessage == "INTUIT_IS_DOWN")
                        {
                            // This error is already handled by the message system.
                        }
						else
                        {
							// Known result codes map to fixed messages. Any other code prefixes a
							// generic retry prompt to the gateway's own text.
							switch (t2.ResultCode)  {
							case 10200:
                                errorMessage = "There was an error while communicating with the payment system.";
								break;
							case 10301:
								errorMessage = "The credit card number is incorrect.";
								break;
							case 10400:
								errorMessage = "There are insufficient funds for processing the transaction.";
								break;
							case 10401:
                                errorMessage = "The request to process this transaction has been declined.";
								break;
							case 10409:
								errorMessage = "A validation error occurred while processing the transaction.";
								break;
							default:
								errorMessage = "We were unable to charge your credit card. Please re-enter your card information and try again. " + errorMessage;
								break;
							}
                        }

						// On failure, the begin record leaves both collections, the failed commit
						// is saved with the message, and the call returns false. Other pending
						// begins stay queued for a later call.
						this.Transactions.Remove(t);
						this._newTransactions.Remove(t.ID);
						t2.Notes = errorMessage;
						t2.Save();
						return false;
					}
					this.Transactions.Add(t2);
					tc.Add(t2);
				}
			}
			// The queue is cleared only after every entry has produced a commit.
			this._newTransactions.Clear();
			// All commits built in the loop are saved together.
			tc.Save();
			return true;
		}

		/// <summary />
		public bool RollbackTransactions(out string errorMessage) {
			// Mirrors CommitTransactions for rollback records, but passes no invoice and does not
			// rewrite error messages.
			errorMessage = "";
			TransactionCollection tc = TransactionCollection.New();
			foreach (Transaction t in this._newTransactions.Values) {
				if (t.Event == Transaction.TransactionEvent.Begin) {
					Transaction t2 = t.PaymentAccount.CreateRollbackTransaction(t, out errorMessage);
					t2.BeginTransactionID = t.ID;
					// This default note is replaced by the error text when the rollback fails.
					t2.Notes = "Rolled back via TransactionManager.RollbackTransactions";
					if (!Str.IsEmpty(errorMessage)) {
						this.Transactions.Remove(t);
						this._newTransactions.Remove(t.ID);
						t2.Notes = errorMessage;
						t2.Save();
						return false;
					}
					this.Transactions.Add(t2);
					tc.Add(t2);
				}
			}
			this._newTransactions.Clear();
			tc.Save();
			return true;
		}

		/// <summary />
		public void DeleteTransaction( Transaction transaction )
		{
			// A commit or other non-begin record is swapped for its begin record.
			// BeginTransactionID must have a value, or .Value throws.
			if (transaction.Event != Transaction.TransactionEvent.Begin)
				transaction = Transaction.Get(transaction.BeginTransactionID.Value);
			
			// Loads the transactions returned for the begin ID; the log messages call them
			// related.
			TransactionCollection transactions = TransactionCollection.Get(transaction.ID);

			foreach (Transaction child in transactions)
			{
				Log.Debug("DeleteTransaction(): removing a related transaction");
				this.Transactions.Remove( child );

				// Each related record is marked Deleted and has RedeemUsedAmounts run on it before
				// the batch save.
				child.Status = Transaction.TransactionStatus.Deleted;
				child.RedeemUsedAmounts();

			}

			transaction.Status = Transaction.TransactionStatus.Deleted;
			transaction.RedeemUsedAmounts();

			Log.Debug("DeleteTransaction(): Saving related transactions");
			// Related records are saved before the begin record, which then goes through the same
			// ApplyEdit, SuppressMarkAsChild and Save sequence as UpdateCommittedTransaction.
			transactions.Save();
			transaction.ApplyEdit();
			transaction.SuppressMarkAsChild();
			Log.Debug("DeleteTransaction(): Saving transaction");
			transaction.Save();
			Log.Debug("DeleteTransaction(): removing transaction");
			this.Transactions.Remove( transaction );
			Log.Debug("DeleteTransaction(): done");
		}

		/// <summary />
		public void UpdateCommittedTransaction(ref Transaction transaction) {
			// Only a successful commit may be edited; anything else throws before any save
			// happens.
			if (!transaction.IsSuccessfulCommit) throw new InvalidOperationException("Cannot update transactions that have not been successfully committed.");
			TransactionCollection tc = TransactionCollection.Get(transaction.ID);
			foreach (Transaction t in tc) {
				// Only records whose BeginTransactionID equals this transaction's ID receive the
				// new account, amount and notes.
				if (t.BeginTransactionID != transaction.ID) continue;
				t.PaymentAccount = transaction.PaymentAccount;
				t.Amount = transaction.Amount;
				t.UserNotes = transaction.UserNotes;
			}
			tc.Save();
			transaction.ApplyEdit();
			transaction.SuppressMarkAsChild();
			// Save returns a new instance. The ref parameter hands it back to the caller, and the
			// loop below swaps it into Transactions at the first entry with the same ID.
			transaction = (Transaction)transaction.Save();
			for (int i = 0; i < Transactions.Count; i++) {
				if (Transactions[i].ID == transaction.ID) {
					Transactions[i] = transaction;
					break;
				}
			}
		}
	}
}
