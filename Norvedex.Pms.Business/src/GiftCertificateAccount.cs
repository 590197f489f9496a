/*
 * Models a gift certificate as a payment account of two kinds. A house certificate has a face
 * value and a balance, copies its account number into Name, and owns a linked GiftCertificate
 * product whose Number and Price the AccountNumber and FaceValue setters keep in step. A
 * third-party certificate carries only an issuer ID and gets no product. New accounts come from
 * the static factories through NewInternal, and fetches return null when the data portal hands
 * back a new object. CreateBeginTransaction checks the balance before a charge,
 * CreateCommitTransaction deducts it and saves, and Update writes the linked product before the
 * account row.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;
using System.Reflection;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Payment account object for gift certificates.
    /// </summary>    
    [Serializable]
    public class GiftCertificateAccount : PaymentAccountBase {
        /// <summary>
        /// The chosen member is stored as its name in _subType and parsed back by
        /// GiftCertificateType, so renaming a member stops existing stored values from parsing.
        /// </summary>
        public enum GcType { House, ThirdParty };
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Linked product record. In this class it is assigned only by NewInternal for house
        /// certificates and by Update when a deleted account's product must be loaded; otherwise it
        /// stays null and the setters below skip syncing.
        /// </summary>
        private GiftCertificate _giftCert;
        #region Properties
        /// <summary>
        /// The number is required and limited to 100 characters, with both error texts taken from
        /// the Messages resource.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", nameof(Messages.GCNumberRequired))]
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", nameof(Messages.TextLengthInvalid), 100)]
        public override string AccountNumber
        {
            get
            {
                return base.AccountNumber;
            }
            set
            {
                base.AccountNumber = value;
                // Only house certificates copy the number into Name; third-party ones keep
                // whatever Name they already had.
                if (GiftCertificateType == GcType.House) {
                    Name = value;
                }
                if (_giftCert != null)
                {
                    _giftCert.Number = value;
                }
            }
        }

        public override string Name {
            get {
                return base.Name;
            }
            set {
                base.Name = value;
            }
        }

        public decimal FaceValue {
            get { return GetMetaProperty<decimal>("FaceValue"); }
            set {
                //  fix the balance to keep it in sync when trying to update a Gift Certificate! 
                Balance = value - (FaceValue - Balance);
                // This must come after the Balance line, because the FaceValue getter there has to
                // return the old value.
                SetMetaProperty("FaceValue", value);
                if (_giftCert != null) {
                    _giftCert.Price = value;
                }
            }
        }

        public GcType GiftCertificateType
        {
            // Enum.Parse throws if _subType is null or is not the name of a GcType member.
            get { return (GcType)Enum.Parse(typeof(GcType), _subType); }
            set { SetProperty(nameof(GiftCertificateType), ref _subType, value.ToString()); }
        }

        public string To  {
            get { return GetMetaProperty<string>("To"); }
            set { SetMetaProperty("To", value); }
        }

        public string From  {
            get { return GetMetaProperty<string>("From"); }
            set { SetMetaProperty("From", value); }
        }

        public string Message  {
            get { return GetMetaProperty<string>("Message"); }
            set { SetMetaProperty("Message", value); }
        }

        public string IssuerID  {
            get { return GetMetaProperty<string>("IssuerID"); }
            set { SetMetaProperty("IssuerID", value); }
        }

        public string ValueMessage {
            get { return GetMetaProperty<string>("ValueMessage"); }
            set { SetMetaProperty("ValueMessage", value); }
        }

        public string OrderNumber {
            get { return GetMetaProperty<string>("OrderNumber"); }
            set { SetMetaProperty("OrderNumber", value); }
        }

        public double GiftCertificateID {
            // _productId is nullable, so reading this on an account without a product, such as a
            // third-party certificate, throws.
            get { return _productId.Value; }
        }

        public decimal Balance {
            get { return _balance.Value; }
            // The private setter means outside code can change the balance only through
            // OverrideBalance; CreateCommitTransaction lowers it internally.
            private set { SetProperty(nameof(Balance), ref _balance, value); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Used directly by GetRow and GetSample. The defaults are a zero balance and the House
        /// type.
        /// </summary>
        private GiftCertificateAccount() {
            _type = PaymentAccountType.GiftCertificate;
            _balance = 0;
            GiftCertificateType = GcType.House;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the balance without touching FaceValue, so the two can differ. A later FaceValue
        /// change keeps that difference as the spent amount.
        /// </summary>
        public void OverrideBalance(decimal balance) {
            Balance = balance;
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Determins if the type passed in is valid for this PaymentAccountSubclass
        /// </summary>
        /// <param name="type">PaymentAccountType</param>
        /// <returns>true if valid</returns>
        internal override bool IsValidPaymentAccountType(PaymentAccountType type) {
            return type == PaymentAccountType.GiftCertificate;
        }
        #endregion

        #region Statics

        /// <summary>
        /// Unlike the ID overload, this one also fills NameOnAccount from the owner's full name.
        /// </summary>
        public static GiftCertificateAccount New(StateToken state, User owner, decimal faceValue) {
            var newGC = NewInternal(state, owner.ID, faceValue, GcType.House);
            newGC.NameOnAccount = owner.FullNameFirstFirst;
            return newGC;
        }

        public static GiftCertificateAccount New(StateToken state, double ownerID, decimal faceValue) {
            return NewInternal(state, ownerID, faceValue, GcType.House);
        }

        public static GiftCertificateAccount NewThirdParty(StateToken state, User owner, string issuerId) {
            // No face value is passed, so NewInternal creates no product, and the issuer ID is the
            // only extra data kept.
            var newGC = NewInternal(state, owner.ID, null, GcType.ThirdParty);
            newGC.NameOnAccount = owner.FullNameFirstFirst;
            newGC.IssuerID = issuerId;
            return newGC;
        }

        /// <summary>
        /// faceValue may be null only for ThirdParty; a House call with null throws at
        /// faceValue.Value. The type is set first so the setters that follow behave as for that
        /// type. Balance is then set outright, overriding the value the FaceValue setter derived.
        /// Name is copied by hand because the AccountNumber setter mirrors it only when the number
        /// is assigned.
        /// </summary>
        private static GiftCertificateAccount NewInternal(StateToken state, double ownerID, decimal? faceValue, GcType type) {
            
            var gift = (GiftCertificateAccount)ClientDataPortal.Create(new CreateCriteriaBase(state, typeof(GiftCertificateAccount)));
            gift.ReferenceID = ownerID;
            gift.GiftCertificateType = type;
            if (type == GcType.House) {
                gift.FaceValue = faceValue.Value;
                gift.Balance = faceValue.Value;
                gift.Name = gift.AccountNumber;
                gift._giftCert = GiftCertificate.New(state);
                gift._giftCert.Price = faceValue.Value;
                // Links the account to the new product's ID, which GiftCertificateID and Update
                // later rely on.
                gift._productId = gift._giftCert.ID;
            }
            return gift;
        }

        protected override void DataPortal_Create(object criteria) {
            base.DataPortal_Create(criteria);
        }

        /// <summary>
        /// Gets a GiftCertificateAccount from a PaymentAccountID that points to a GiftCertificateAccount.
        /// </summary>
        /// <param name="paymentAccountID"></param>
        /// <returns></returns>
        public static GiftCertificateAccount Get(double paymentAccountID) {
            // A fetch that finds no record yields an object still marked new, and that case is
            // reported to the caller as null.
            var account = (GiftCertificateAccount)ClientDataPortal.Fetch(new PaymentAccountBase.Criteria(paymentAccountID, typeof(GiftCertificateAccount)));
            if (account.IsNew) {
                account = null;
            }
            return account;
        }

        /// <summary>
        /// Get a Gift Certificate by a Gift Certificate ID.
        /// </summary>
        /// <param name="productID">The Gift Certificate ID.</param>
        /// <returns>The Gift Certificate for the ID.</returns>
        public static GiftCertificateAccount GetByProductID(double productID)
        {
            // Same not-found rule as Get, but the lookup is by the linked product's ID.
            var account = (GiftCertificateAccount)ClientDataPortal.Fetch(new PaymentAccountBase.AccountByProductCriteria(productID, typeof(GiftCertificateAccount)));
            if (account.IsNew)
            {
                account = null;
            }
            return account;
        }

        /// <summary>
        /// Builds from a row that is already loaded. MarkOld makes a later save an update rather
        /// than an insert, and MarkAsChild marks it as a child object.
        /// </summary>
        internal static new GiftCertificateAccount GetRow(Model.PaymentAccountsRow row)
        {
            GiftCertificateAccount giftAccount = new GiftCertificateAccount();
            SetFields(giftAccount, row);
            giftAccount.MarkOld();
            giftAccount.MarkAsChild();
            return giftAccount;
        }

        #endregion
        #region DataPortal Methods
        /// <summary>
        /// Left empty, so a changed account number does not trigger any recreation step for this
        /// type.
        /// </summary>
        protected override void ConsiderRecreatingEntityForChangedAccountNumber(IDbTransaction trans) {
        }
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
            // Clean objects skip the product and account writes completely.
            if (!IsDirty) {
                return;
            }
            // A deleted account whose product was never loaded fetches it by _productId and marks
            // it Deleted, so the product is retired in the same transaction.
            if (Status == AccountStatus.Deleted && _giftCert == null) {
                if (_productId != null) {
                    _giftCert = GiftCertificate.Get(_productId.Value);
                    _giftCert.Status = Norvedex.Pms.Business.Status.Deleted;
                }
            }
            if (_giftCert != null) {
                _giftCert.Update(saveEntityHistory, ignoreCascade, trans);
            }
            // Caller-supplied parameters win; otherwise they are built from this object.
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
            MarkOld();
        }
        protected GiftCertificateAccount GetSampleInvoice() {
            double id = 0;
            // Picks one active gift certificate account, and Get turns a missing record into null.
            id = Db.SelectDouble("select top 1 ID from PaymentAccounts where Type='GiftCertificate' and Status = 'Active'");
            return Get(id);
        }
        #endregion
        #region Public SampleData
        public static GiftCertificateAccount GetSample()
        {
            // Calls GetSampleInvoice by its string name on a blank instance, so renaming that
            // method breaks this call.
            var obj = ClientDataPortal.Invoke(new GiftCertificateAccount(), "GetSampleInvoice", null);
            if (obj == null) {
                return null;
            }
            return (GiftCertificateAccount) obj;
        }

        #endregion

        #region Transactions

        /// <summary>
        /// The base call creates the transaction and may already set errorMessage. For house
        /// certificates the two checks run in order and the second overwrites the first. Example:
        /// Balance 0 and amount 10 first sets the no-value message, then 0 - 10 &lt; 0 replaces it
        /// with not-enough-value. Balance 50 and amount 20 passes both. A negative amount on a zero
        /// balance passes both checks. Third-party certificates get their status from the base
        /// result alone.
        /// </summary>
        public override Transaction CreateBeginTransaction(Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage) {
            using (Log.PushContext(LogContext, MethodInfo.GetCurrentMethod().Name)) {
                // Since the gc when not house type does not have an associated real-time transaction we need to do these check ourselves.
                var transaction = base.CreateBeginTransaction(type, amount, gateway, out errorMessage);
                try {
                    if (GiftCertificateType == GcType.House) {
                        if (Balance <= 0 && amount > 0) {
                            errorMessage = Messages.GiftCertificateNoValue;
                        }
                        if ((Balance - amount) < 0) {
                            errorMessage = Messages.GiftCertificateNotEnoughValue;
                        }
                    }
                    transaction.Status = string.IsNullOrEmpty(errorMessage) ? Transaction.TransactionStatus.Success : Transaction.TransactionStatus.Failure;
                } catch (Exception e) {
                    Log.Error(string.Format("{0} while executing {1}.{2}", e.GetType().Name, LogContext, MethodInfo.GetCurrentMethod().Name), e);
                    errorMessage = "CreateBeginTransaction failed. Exception was: " + e;
                    transaction.Notes = errorMessage;
                    transaction.AutoCorrectRulesForProperty("Notes");
                    transaction.Status = Transaction.TransactionStatus.Failure;
                }
                return transaction;
            }
        }

        public override Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage) {
            using (Log.PushContext(LogContext, MethodInfo.GetCurrentMethod().Name)) {
                var committransaction = base.CreateCommitTransaction(beginTransaction, out errorMessage);
                try {
                    //Apply to GC
                    if (string.IsNullOrEmpty(errorMessage) && GiftCertificateType == GcType.House) {
                        Balance -= committransaction.Amount;
                        Save();
                    }
                    committransaction.Status = string.IsNullOrEmpty(errorMessage) ? Transaction.TransactionStatus.Success : Transaction.TransactionStatus.Failure;
                } catch (Exception e) {
                    Log.Error(string.Format("{0} while executing {1}.{2}", e.GetType().Name, LogContext, MethodInfo.GetCurrentMethod().Name), e);
                    errorMessage = "CreateCommitTransaction failed. Exception was: " + e;
                    committransaction.Notes = errorMessage;
                    committransaction.AutoCorrectRulesForProperty("Notes");
                    committransaction.Status = Transaction.TransactionStatus.Failure;
                }
                return committransaction;
            }
        }
        #endregion
    }
}
