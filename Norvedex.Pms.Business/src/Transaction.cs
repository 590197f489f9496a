/*
 * Represents one stored payment transaction and moves it between the database and memory. Plain
 * fields map to table columns through the static QueryBuilder, while many properties live only
 * inside one MetaXml string that CreateParameters writes and SetFields reads back. Objects come
 * from New (a fresh entity bound to a payment account), Get(id) through the data portal and
 * DataPortal_Fetch, or Get(row) for an already loaded row; both loading paths fill fields through
 * SetFields. Update chooses INSERT or UPDATE from IsNew and marks the object old afterwards, and
 * RedeemUsedAmounts returns a committed amount to accounts that keep a balance.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class Transaction : PmsBusinessBase<Transaction>
    {
        /// <summary>
        /// Carries only the ID; DataPortal_Fetch casts the criteria object back to this type, so
        /// Get(double) must pass a Criteria.
        /// </summary>
        [Serializable]
        class Criteria
        {
            public Criteria(double transactionId)
            {
                ID = transactionId;
            }

            public double ID;
        }

        #region enums

        /// <summary>
        /// All three enums are stored as member names through ToString and read back with
        /// Enum.Parse, so renaming a member makes existing rows with the old name fail to load.
        /// </summary>
        public enum TransactionEvent
        {
            Begin,
            Commit,
            Rollback
        }

        public enum TransactionStatus
        {
            Success,
            Failure,
            Deleted
        }

        public enum TransactionType
        {
            Payment,
            Authorization,
            Refund,
            Void,
            Hold
        }

        #endregion

        #region fields

        /// <summary>
        /// Built once in the static constructor and shared by every instance; internal, so it is
        /// reachable anywhere in the assembly.
        /// </summary>
        internal static QueryBuilder QueryBuilder;
        /// <summary>
        /// Its property setter writes this field directly instead of going through SetProperty,
        /// unlike the column-backed properties around it.
        /// </summary>
        private string _authorizationCode;

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
            set { _authorizationCode = value; }
        }

        #region Intuit Add-on

        /// <summary>
        /// Identifies the batch the transaction was reconciled in.
        /// Saved into the MetaXML.
        /// </summary>
        public string ReconBatchId
        {
            // Kept only inside MetaXml, not in a column of its own; it is saved with the rest of
            // the meta properties as @MetaXml and restored by SetMetaXml in SetFields.
            get { return GetMetaProperty<string>("ReconBatchId"); }
            set { SetMetaProperty("ReconBatchId", value); }
        }

        /// <summary>
        /// Saved into the MetaXML.
        /// </summary>
        public string PaymentGroupingCode
        {
            get { return GetMetaProperty<string>("PaymentGroupingCode"); }
            set { SetMetaProperty("PaymentGroupingCode", value); }
        }

        /// <summary>
        /// Saved into the MetaXML
        /// </summary>
        public string TxnAuthorizationStamp
        {
            get { return GetMetaProperty<string>("TxnAuthorizationStamp"); }
            set { SetMetaProperty("TxnAuthorizationStamp", value); }
        }

        private string _intuitSessionTicket;

        /// <summary>
        /// Saved into the IntuitSessionTicket field of Transaction table
        /// </summary>
        public string IntuitSessionTicket
        {
            get { return _intuitSessionTicket; }
            // Unlike the meta properties above, this one has its own IntuitSessionTicket column in
            // both the select list and CreateParameters.
            set { SetProperty("IntuitSessionTicket", ref _intuitSessionTicket, value); }
        }

        private bool _isCardPresent;

        /// <summary>
        /// Indicates a card-driven transaction.
        /// Saved into the IsCardPresent field
        /// </summary>
        public bool IsCardPresent
        {
            get { return _isCardPresent; }
            // Loaded as false when the column is null.
            set { SetProperty("IsCardPresent", ref _isCardPresent, value); }
        }

        private string _creditCardTransactionId;

        /// <summary>
        /// ID of the credit card-driven transaction
        /// </summary>
        public string CreditCardTransactionId
        {
            get { return _creditCardTransactionId; }
            set { SetProperty("CreditCardTransactionId", ref _creditCardTransactionId, value); }
        }
        
		/// <summary>
        /// Result code from the credit card processing gateway
        /// </summary>
        private int _resultCode;
		
		    public int ResultCode 
		    {
			    get { return _resultCode; }
			    // Loaded as 0 when the column is null.
			    set { SetProperty("ResultCode", ref _resultCode, value); }
		    }

        /// <summary>
        /// Result message from the credit card processing gateway
        /// </summary>
        private string _resultMessage;

        public string ResultMessage 
		    {
			    get { return _resultMessage; }
			    set { SetProperty("ResultMessage", ref _resultMessage, value); }
		    }

        /// <summary>
        /// Time of the authorization
        /// </summary>
        private DateTime? _txnAuthorizationTime;

		    public DateTime? TxnAuthorizationTime 
		    {
			    get { return _txnAuthorizationTime; }
			    // Null is kept as null both when saving and when loading.
			    set { SetProperty("TxnAuthorizationTime", ref _txnAuthorizationTime, value); }
		    }

        #endregion

        private TransactionType _type;

        public TransactionType Type
        {
            get { return _type; }
            set { SetProperty("Type", ref _type, value); }
        }

        private TransactionEvent _event;

        public TransactionEvent Event
        {
            get { return _event; }
            set { SetProperty("Event", ref _event, value); }
        }

        private TransactionStatus _status;

        public TransactionStatus Status
        {
            get { return _status; }
            set { SetProperty("Status", ref _status, value); }
        }

        /// <summary>
        /// Joins date, currency amount, card type, display account number, name on account, gateway
        /// transaction ID and Intuit batch ID with single spaces; e.g. Amount 25 shows as $25.00
        /// under an en-US culture. It reads the _paymentAccount field, not the lazy PaymentAccount
        /// property, and casts it to CreditCardAccount, so the account must already be loaded and
        /// be a credit card account.
        /// </summary>
        public string DdlDisplayValue
        {
            get
            {
                return InsertDate.ToShortDateString() + " " +
                    Amount.ToString("c") + " " +
                    ((CreditCardAccount)this._paymentAccount).CardType + " " +
                    this._paymentAccount.DisplayAccountNumber + " " +
                    this._paymentAccount.NameOnAccount + " " +
                    this.CreditCardTransactionId + " " +
                    this.IntuitBatchId;
            }
        }

        private decimal _amount;

        public decimal Amount
        {
            get { return _amount; }
            set { SetProperty("Amount", ref _amount, value); }
        }

        /// <summary>
        /// Set to local time when the object is constructed; SetFields replaces it with the stored
        /// value for loaded rows.
        /// </summary>
        private DateTime _insertDate = DateTime.Now;

        public DateTime InsertDate
        {
            get { return _insertDate; }
            set { SetProperty("InsertDate", ref _insertDate, value); }
        }

        private double? _userId;

        /// <summary>
        /// Saved as the InsertedByUserID column; null when no user is recorded.
        /// </summary>
        public double? UserId
        {
            get { return _userId; }
            // ID and cached User are handed to the dual helpers together; New writes _userId
            // directly, which skips this setter.
            set { SetDualID(ref _user, "UserID", ref _userId, value); }
        }

        private User _user;

        public User User
        {
            get { return GetDualEntity(ref _user, "UserID", ref _userId, User.Get); }
            set { SetDualEntity<User>(ref _user, "UserID", ref _userId, value); }
        }

        private PaymentAccountBase _paymentAccount;

        public PaymentAccountBase PaymentAccount
        {
            // The ID field and the cached entity are both passed to the helper, with
            // PaymentAccount.Get supplied for loading by ID.
            get { return GetDualEntity(ref _paymentAccount, "PaymentAccountId", ref _paymentAccountId, PaymentAccountBase.Get); }
            set { SetDualEntity(ref _paymentAccount, "PaymentAccountId", ref _paymentAccountId, value); }
        }

        /// <summary>
        /// Stays -1 until an account is assigned or a row is loaded, and is written to
        /// PaymentAccountID as is.
        /// </summary>
        private double _paymentAccountId = -1;

        public double PaymentAccountId
        {
            get { return _paymentAccountId; }
            set { SetDualID(ref _paymentAccount, "PaymentAccountId", ref _paymentAccountId, value); }
        }

        /// <summary>
        /// Empty string and -1 are the defaults written for a transaction with no reference set.
        /// </summary>
        private string _referenceTable = "";

        public string ReferenceTable
        {
            get { return _referenceTable; }
            set { SetProperty("ReferenceTable", ref _referenceTable, value); }
        }

        private double _referenceId = -1;

        public double ReferenceID
        {
            get { return _referenceId; }
            set { SetProperty("ReferenceID", ref _referenceId, value); }
        }

        /// <summary>
        /// Null means no begin transaction is linked; null is saved and loaded as null.
        /// </summary>
        private double? _beginTransactionId = null;

        public double? BeginTransactionID
        {
            get { return _beginTransactionId; }
            set { SetProperty("BeginTransactionID", ref _beginTransactionId, value); }
        }

        private string _notes;

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 2000)]
        public string Notes
        {
            get { return _notes; }
            // The value passes through Str.TrimAt with the same 2000 limit that the LengthRule
            // checks.
            set { SetProperty("Notes", ref _notes, Str.TrimAt(value, 2000)); }
        }


        /// <summary>
        /// Separate from Notes and kept in MetaXml, so neither the LengthRule nor TrimAt applies to
        /// it.
        /// </summary>
        public string UserNotes
        {
            get { return GetMetaProperty<string>("UserNotes"); }
            set { SetMetaProperty("UserNotes", value); }
        }

        #region MerchantAccount Gateway

        /// <summary>
        /// Absent from CreateParameters and SetFields, so it is never saved or loaded and exists
        /// only on the in-memory object.
        /// </summary>
        private CommerceGateway _gateway;
        public CommerceGateway Gateway
        {
            get { return _gateway; }
            set { _gateway = value; }
        }

        /// <summary>
        /// GatewayReferenceID gets or sets MetaProperty "GatewayReferenceID". Reference ID passed by the gateway to track execution.
        /// </summary>
        public string GatewayReferenceID
        {
            get { return GetMetaProperty<string>("GatewayReferenceID"); }
            set { SetMetaProperty("GatewayReferenceID", value); }
        }

        /// <summary>
        /// ReferencingTransactionID gets or sets MetaProperty "ReferencingTransactionID". The ID of another transaction - such as the one to refund.
        /// </summary>
        public string ReferencingTransactionID
        {
            get { return GetMetaProperty<string>("ReferencingTransactionID"); }
            set { SetMetaProperty("ReferencingTransactionID", value); }
        }

        /// <summary>
        /// IncAuthCreditCardTransactionId gets or sets MetaProperty "IncAuthCreditCardTransactionId". Transaction ID from the
        /// incremental authorization.
        /// </summary>
        public string IncAuthCreditCardTransactionId
        {
            get { return GetMetaProperty<string>("IncAuthCreditCardTransactionId"); }
            set { SetMetaProperty("IncAuthCreditCardTransactionId", value); }
        }

        /// <summary>
        /// IncAuthCreditCardAuthCode gets or sets MetaProperty "IncAuthCreditCardAuthCode". Authorization code from the transaction.
        /// </summary>
        public string IncAuthCreditCardAuthCode
        {
            get { return GetMetaProperty<string>("IncAuthCreditCardAuthCode"); }
            set { SetMetaProperty("IncAuthCreditCardAuthCode", value); }
        }

        /// <summary>
        /// IncAuthAmount gets or sets MetaProperty "IncAuthAmount". Transaction amount.
        /// </summary>
        public string IncAuthAmount
        {
            get { return GetMetaProperty<string>("IncAuthAmount"); }
            set { SetMetaProperty("IncAuthAmount", value); }
        }

        #endregion

        #region PmsEntityMonitor

        /// <summary>
        /// ClientTransId. Client transaction identifier, saved into the MetaXML.
        /// </summary>
        public string ClientTransId
        {
            get { return GetMetaProperty<string>("ClientTransId"); }
            set { SetMetaProperty("ClientTransId", value); }
        }

        #endregion

        /// <summary>
        /// Indicates that the card was swiped.
        /// Saved into the MetaXML.
        /// </summary>
        public bool WasSwiped
        {
            // Also kept in MetaXml, as a bool meta property.
            get { return GetMetaProperty<bool>("WasSwiped"); }
            set { SetMetaProperty("WasSwiped", value); }
        }

        #region INTUIT

        /// <summary>
        /// Batch ID of the transaction.
        /// Saved into the MetaXML.
        /// </summary>
        public string IntuitBatchId
        {
            get { return GetMetaProperty<string>("IntuitBatchId"); }
            set { SetMetaProperty("IntuitBatchId", value); }
        }

        #endregion

        #endregion

        #region Properties
        public bool IsSuccessfulCommit {
            get { 
                // True only for a Commit event with Success status; a successful Begin or a failed
                // Commit gives false.
                return this.Event == TransactionEvent.Commit && this.Status == TransactionStatus.Success; 
            }
        }

        public string Description {
            get { 
                // The Type member name, e.g. Refund.
                return this.Type.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Private, so outside code gets instances from New or Get.
        /// </summary>
        private Transaction() { }

        #region factory-methods

        /// <summary>
        /// account must not be null because its ReferenceTable is read right after assignment. For
        /// company accounts the inserting user becomes the system user, written straight into
        /// _userId and so bypassing SetDualID and leaving _user untouched.
        /// </summary>
        public static Transaction New(StateToken state, PaymentAccountBase account)
        {
            Transaction transaction = (Transaction)ClientDataPortal.Create(
                new CreateCriteriaBase(state));

            transaction.PaymentAccount = account;
            if (account.ReferenceTable == PaymentAccountBase.AccountReferenceTable.Companies)
                transaction._userId = State.GetSystemUserID(state);

            return transaction;
        }

        /// <summary>
        /// Builds the object from a row that is already loaded, with no database call, then marks
        /// it old so Update issues an UPDATE, and marks it as a child.
        /// </summary>
        public static Transaction Get(Model.TransactionsRow row)
        {
            Transaction transaction = new Transaction();
            SetFields(transaction, row);

            transaction.MarkOld();
            transaction.MarkAsChild();
            return transaction;
        }

        /// <summary>
        /// When no row matches, DataPortal_Fetch never calls MarkOld, so the object still reports
        /// IsNew and this method returns null instead of an empty transaction.
        /// </summary>
        public static Transaction Get(double id)
        {
            Transaction transaction = (Transaction)ClientDataPortal.Fetch(
                new Criteria(id));
            if (transaction.IsNew)
            {
                transaction = null;
            }
            return transaction;
        }

        #endregion

        #region db i/o

        /// <summary>
        /// Every column listed here has a parameter of the same name with @ in CreateParameters (20
        /// each), so adding a column means adding it in both places and in SetFields.
        /// </summary>
        static Transaction()
        {
            QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(Transaction)));
            QueryBuilder.AddSimpleFields(new string[] { 
                "ID", 
                "Event", 
                "Status", 
                "Amount", 
                "InsertDate", 
                "Type", 
                "CreditCardTransactionId", 
                "AuthorizationCode",
                "IntuitSessionTicket",
                "IsCardPresent" });
            QueryBuilder.AddSimpleFields(new string[] { 
                "InsertedByUserID", 
                "PaymentAccountID", 
                "ReferenceTable", 
                "ReferenceID", 
                "BeginTransactionID", 
                "Notes", 
                "MetaXml",
                "ResultCode",
                "ResultMessage",
                "TxnAuthorizationTime" });
            QueryBuilder.Generate();
        }

        /// <summary>
        /// Selects by ID and uses only the first row; MarkOld runs before SetFields, and with no
        /// row nothing is changed.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            using (Model.TransactionsDataTable dt = new Model.TransactionsDataTable())
            {
                Db.Select(dt,
                    QueryBuilder.Select("ID = @ID"),
                    DbParam.DoubleIn("@ID", crit.ID));
                if (dt.Rows.Count > 0)
                {
                    MarkOld();
                    Transaction.SetFields(this, dt[0]);
                }
            }
        }

        /// <summary>
        /// Shortcut for callers inside an outer database transaction: parameters are built later by
        /// the full overload, and no entity history date is passed.
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // Skips both base.Update and the SQL statement when nothing changed.
            if (!IsDirty)
                return;

            // Parameters are built once and shared by base.Update and the INSERT or UPDATE below.
            parameters = parameters == null ? CreateParameters() : parameters;

            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
            // IsNew is read after base.Update has run, and it picks INSERT or UPDATE; both
            // statements are wrapped by RowLockActivator for this table and query type.
            if (IsNew)
            {
                Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert()), parameters);
            }
            else
            {
                Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID")), parameters);
            }

            // Marked old so a later Update after more edits issues an UPDATE on the same ID
            // instead of a second INSERT.
            MarkOld();
            return;
        }

        protected override DbParam[] CreateParameters()
        {
            // Enums go in as their names, nullable fields such as _userId, _beginTransactionId and
            // _txnAuthorizationTime go in as nullable values, and all meta properties travel
            // together in the single GetMetaXml string.
            return new DbParam[] {
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Event", _event.ToString()),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.StringIn("@Type", _type.ToString()),
                DbParam.StringIn("@CreditCardTransactionId", _creditCardTransactionId),
                DbParam.StringIn("@AuthorizationCode", _authorizationCode),
                DbParam.DecimalIn("@Amount", _amount),
                DbParam.DateTimeIn("@InsertDate", _insertDate),
                DbParam.DoubleIn("@InsertedByUserID", _userId),
                DbParam.DoubleIn("@PaymentAccountID", _paymentAccountId),
                DbParam.StringIn("@ReferenceTable", _referenceTable),
                DbParam.DoubleIn("@ReferenceID", _referenceId),
                DbParam.DoubleIn("@BeginTransactionID", _beginTransactionId),
                DbParam.StringIn("@Notes", _notes),
                DbParam.StringIn("@MetaXml", GetMetaXml()),
                DbParam.StringIn("@IntuitSessionTicket", _intuitSessionTicket),
                DbParam.BooleanIn("@IsCardPresent", _isCardPresent),
                DbParam.IntegerIn("@ResultCode", _resultCode),
                DbParam.StringIn("@ResultMessage", _resultMessage),
                DbParam.DateTimeIn("@TxnAuthorizationTime", _txnAuthorizationTime)
            };
        }
        #endregion

        public void RedeemUsedAmounts()
        {
            // Only committed transactions return money; Begin and Rollback events leave every
            // balance unchanged.
            if (this.Event != TransactionEvent.Commit)
                return;

            // For a prepaid or group account the account is reloaded by ID and Amount is added to
            // its balance, e.g. balance 50 and Amount 20 give 70; other account types are left
            // alone.
            if (this.PaymentAccount is PrePaidAccount)
            {
                // A fresh copy is loaded by ID instead of editing the cached PaymentAccount, and
                // each reloaded account is edited, has SuppressMarkAsChild called, then is saved
                // on its own.
                PrePaidAccount oPrePaidAccount = PrePaidAccount.Get(this.PaymentAccount.ID);
                oPrePaidAccount.BeginEdit();
                oPrePaidAccount.Balance += this.Amount;
                oPrePaidAccount.ApplyEdit();
                oPrePaidAccount.SuppressMarkAsChild();
                oPrePaidAccount.Save();
            }
            if (this.PaymentAccount is GroupAccount)
            {
                GroupAccount oGroupAccount = GroupAccount.Get(this.PaymentAccount.ID);
                oGroupAccount.BeginEdit();
                oGroupAccount.Balance += this.Amount;
                oGroupAccount.ApplyEdit();
                oGroupAccount.SuppressMarkAsChild();
                oGroupAccount.Save();
            }
            GiftCertificateAccount oGiftCertificateAccount = this.PaymentAccount as GiftCertificateAccount;
            // Gift certificates are credited only when their type is House; other gift certificate
            // types are skipped.
            if (oGiftCertificateAccount != null && oGiftCertificateAccount.GiftCertificateType == GiftCertificateAccount.GcType.House)
            {
                oGiftCertificateAccount = GiftCertificateAccount.Get(oGiftCertificateAccount.ID);
                oGiftCertificateAccount.BeginEdit();
                // The new balance is set through OverrideBalance, using the reloaded balance plus
                // Amount.
                oGiftCertificateAccount.OverrideBalance(oGiftCertificateAccount.Balance + this.Amount);
                oGiftCertificateAccount.ApplyEdit();
                oGiftCertificateAccount.SuppressMarkAsChild();
                oGiftCertificateAccount.Save();
            }
        }

        #region helpers

        /// <summary>
        /// Copies every column straight into the fields, bypassing the property setters, then
        /// restores MetaXml and reruns the validation rules.
        /// </summary>
        private static void SetFields(Transaction transaction, Model.TransactionsRow row)
        {
            transaction._id = row.ID;
            // Enum.Parse is case-sensitive here and throws when the stored text is not a member
            // name of the enum.
            transaction._event = (TransactionEvent)Enum.Parse(typeof(TransactionEvent), row.Event);
            transaction._status = (TransactionStatus)Enum.Parse(typeof(TransactionStatus), row.Status);
            transaction._type = (TransactionType)Enum.Parse(typeof(TransactionType), row.Type);
            transaction._creditCardTransactionId = row.IsCreditCardTransactionIdNull() ? null : row.CreditCardTransactionId;
            transaction._authorizationCode = row.IsAuthorizationCodeNull() ? null : row.AuthorizationCode;
            transaction._amount = row.Amount;
            transaction._insertDate = row.InsertDate;
            transaction._userId = row.IsInsertedByUserIDNull() ? (double?)null : row.InsertedByUserID;
            // PaymentAccountID, ReferenceTable and ReferenceID are read without null checks, so
            // stored rows must have values in those columns.
            transaction._paymentAccountId = row.PaymentAccountID;
            transaction._referenceTable = row.ReferenceTable;
            // Intuit Add-on
            transaction._intuitSessionTicket = row.IsIntuitSessionTicketNull() ? null : row.IntuitSessionTicket;
            // Null columns fall back to defaults: false for IsCardPresent, 0 for ResultCode, and
            // null for the text and time fields.
            transaction._isCardPresent = (row.IsIsCardPresentNull()) ? false : row.IsCardPresent;
            transaction._referenceId = row.ReferenceID;
            transaction._beginTransactionId = row.IsBeginTransactionIDNull() ? (double?)null : row.BeginTransactionID;
            transaction._notes = row.IsNotesNull() ? null : row.Notes;
            transaction._resultCode = row.IsResultCodeNull() ? 0 : row.ResultCode;
            transaction._resultMessage = row.IsResultMessageNull() ? null : row.ResultMessage;
            transaction._txnAuthorizationTime = row.IsTxnAuthorizationTimeNull() ? (DateTime?)null : row.TxnAuthorizationTime;
            
            // When MetaXml is null SetMetaXml is skipped, so the meta properties are not loaded
            // from the row.
            if (!row.IsMetaXmlNull())
                transaction.SetMetaXml(row.MetaXml);

            // Rules are checked only after every field is set, so the broken-rule state, including
            // the Notes length, matches the loaded values.
            transaction.BrokenRules.CheckRules();
        }
        #endregion

    }
}
