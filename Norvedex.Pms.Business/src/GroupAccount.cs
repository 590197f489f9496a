/*
 * Models a prepaid group account together with a paired product whose ID the account stores and
 * whose price is set from the opening amount. New creates the account through the client data
 * portal, which assigns a sequence-based account number, and then attaches a product priced at the
 * starting balance. Update saves the product first, marking it deleted when the account is
 * deleted, and then saves the account row in the same transaction. Payment flows call
 * CreateBeginTransaction to check the balance against an amount, then CreateCommitTransaction to
 * deduct it and save. Both report failure through the message and the transaction status instead
 * of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using System.Data;
using Norvedex.Pms.ImmediateJobs;
namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Carries no data of its own; the third constructor rebuilds an instance from serialized data,
    /// which serialization of a Serializable exception relies on.
    /// </summary>
    [Serializable]
    public class GroupException : Exception
    {
        public GroupException()
        {
        }
        public GroupException( string message ):base( message )
        {            
        }
        public GroupException( SerializationInfo info,StreamingContext context ):base( info,context )
        {
        }
    }

    [Serializable]
    public class GroupAccount : PaymentAccountBase
    {
        /// <summary>
        /// The product paired with this account. It is null until CreateProduct runs or a deleting
        /// Update loads it, and GetRow does not set it.
        /// </summary>
        GroupAccountProduct groupAccountProduct;
        internal override bool IsValidPaymentAccountType( PaymentAccountBase.PaymentAccountType type )
        {
            return type == PaymentAccountBase.PaymentAccountType.GroupAccount;
        }
        /// <summary>
        /// The number is required and limited to 200 characters, with messages read from the
        /// business resources.
        /// </summary>
        [ LengthRule( "Norvedex.Pms.Business.Resources.Messages","Norvedex.Pms.Business","TextLengthInvalid",200 ) ]
        [ RequiredRule( "Norvedex.Pms.Business.Resources.Messages","Norvedex.Pms.Business","PrePaidNumberRequired" ) ]
        public override string AccountNumber
        {
            get { return base.AccountNumber; }
            set
            {
                base.AccountNumber = value;
                if (groupAccountProduct != null)
                {
                    // The product's name is kept equal to the account number.
                    groupAccountProduct.Name = value;
                }
            }
        }
        public decimal Balance
        {
            get
            {
                return (decimal)_balance;
            }
            set
            {
                // Writes go through SetProperty with the property name, and
                // CreateCommitTransaction relies on this setter before it calls Save.
                this.SetProperty( "Balance",ref _balance,value );
            }
        }

        public double GroupAccountProductID
        {
            // This throws if no product has been created or loaded.
            get { return _productId.Value; }
        }
        /// <summary>
        /// The class name is captured once by reflection and used in the log messages written by
        /// the catch blocks below.
        /// </summary>
        private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Private, so instances come only from the portal or GetRow. The account type and a zero
        /// balance are set before any row fields are loaded.
        /// </summary>
        private GroupAccount()
        {
            _type = PaymentAccountType.GroupAccount;
            _balance = new decimal( 0 );
        }
        /// <summary>
        /// CreateProduct is also called inside the ownerID overload, so this overload creates a
        /// second product and replaces the first.
        /// </summary>
        public static GroupAccount New(StateToken state, User owner, decimal amount)
        {
            // Delegates creation, the reference ID and the balance to the ownerID overload, then
            // adds the owner's first-name-first full name.
            GroupAccount ret = GroupAccount.New( state, owner.ID, amount );
            ret.NameOnAccount = owner.FullNameFirstFirst;            

            ret.CreateProduct(state, amount);
            return ret;
        }
        /// <summary>
        /// Amount is used as both the opening balance and the product price, so an amount of 100
        /// gives a balance of 100 and a product priced at 100.
        /// </summary>
        public static GroupAccount New(StateToken state, double ownerID, decimal amount)
        {
            // The portal create runs DataPortal_Create below, which assigns the account number
            // before this method continues.
            GroupAccount ret =( GroupAccount )ClientDataPortal.Create( new CreateCriteriaBase( state,typeof( GroupAccount) ) );
            ret.ReferenceID = ownerID;
            ret.Balance = amount;
            ret.CreateProduct( state, amount );
            return ret;
        }
        /// <summary>
        /// Replaces any earlier product reference and copies the new product's ID into _productId,
        /// which GroupAccountProductID and Update read.
        /// </summary>
        private void CreateProduct(StateToken token, decimal value)
        {
            groupAccountProduct = GroupAccountProduct.New(token);
            groupAccountProduct.Price = value;
            _productId = groupAccountProduct.ID;
        }
        protected override void DataPortal_Create( object criteria )
        {
            base.DataPortal_Create( criteria );
            // The number comes from the portal's prepaid-accounts sequence, and the name is set to
            // match it.
            this.AccountNumber = PmsIDGenerator.Get(Sequence.PrepaidAccounts.ToString(),StateToken.PortalAccountId ).GetNextID().ToString();
            Name = AccountNumber;
        }
		public static GroupAccount Get(double paymentAccountID) 
		{
			GroupAccount temp =(GroupAccount)ClientDataPortal.Fetch( new Criteria( paymentAccountID,typeof( GroupAccount ) ) );			
			// The fetch returns a new object when no record exists, and callers get null instead.
			if(temp.IsNew)
			{
				temp = null;
			}
			return temp;
		}
        /// <summary>
        /// Finds the account that owns the given product and follows the same null-on-missing rule
        /// as Get.
        /// </summary>
        public static GroupAccount GetByProductID(double productID)
        {
            GroupAccount temp = (GroupAccount)ClientDataPortal.Fetch(new AccountByProductCriteria(productID,typeof(GroupAccount)));
            if (temp.IsNew)
            {
                temp = null;
            }
            return temp;
        }

        /// <summary>
        /// Builds an account from an already fetched row without a portal call, and marks it as an
        /// existing child object.
        /// </summary>
        internal static GroupAccount GetRow(PaymentAccountsRow row)
        {
            GroupAccount t = new GroupAccount();
            SetFields(t,row);
            t.MarkOld();
            t.MarkAsChild();
            return t;
        }
	
        internal override void Update(bool saveEntityHistory,bool ignoreCascade,DbParam[] parameters,IDbTransaction trans,DateTime? entityHistoryDate)
        {
            // An unchanged account skips the save, so its product is not saved either.
            if (!IsDirty)
            {
                return;
            }
            if (this.Status == Norvedex.Pms.Business.AccountStatus.Deleted)
            {
                // Deleting an account also marks its product deleted, loading the product first if
                // needed.
                if (this.groupAccountProduct == null && this._productId.HasValue)
                {
                    // If the product record no longer exists, Get returns null, and the deletion
                    // goes ahead without a product.
                    this.groupAccountProduct = Norvedex.Pms.Business.GroupAccountProduct.Get(this._productId.Value);
                }
                if (this.groupAccountProduct != null)
                {
                    this.groupAccountProduct.Status = Norvedex.Pms.Business.Status.Deleted;
                }
            }
            // The product is saved in the same transaction before the account row.
            if (this.groupAccountProduct != null)
            {
                this.groupAccountProduct.Update(saveEntityHistory, ignoreCascade, trans);
            }

            // Parameters are built from this account only when the caller passed none.
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory,ignoreCascade,parameters,trans,entityHistoryDate);
            // MarkOld follows the base save, so this object is then treated as an existing record.
            MarkOld();
        }

        /// <summary>
        /// Builds the begin transaction through the base, then sets its status from the balance
        /// checks below, without changing the balance.
        /// </summary>
        public override Transaction CreateBeginTransaction(Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage)
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
            {
                Transaction trans = base.CreateBeginTransaction(type, amount, gateway, out errorMessage);
                try
                {
                    // The later check overwrites this message when the balance does not cover the
                    // amount.
                    if (this.Balance <= 0 && amount >= 0)
                    {
                        // With a balance of 0 and an amount of 0, only this check fires, because 0
                        // - 0 is not below zero, so the no-value message is kept.
                        errorMessage = Resources.Messages.PrePaidNoValue;
                    }
                    // For example, with a balance of 50 and an amount of 80, the result is -30, so
                    // the transaction fails for not enough value.
                    if (this.Balance - amount < 0)
                    {
                        // A negative amount, such as -20 against a balance of 50, gives 70, so
                        // this check sets no message.
                        errorMessage = Resources.Messages.PrePaidNotEnoughValue;
                    }
                    // The transaction succeeds only when no message was set, including any set by
                    // the base call.
                    trans.Status = string.IsNullOrEmpty(errorMessage) ? Transaction.TransactionStatus.Success : Transaction.TransactionStatus.Failure;
                }
                catch (Exception ex)
                {
                    // Errors from the checks are logged with their type, class and method, then
                    // stored in the notes before AutoCorrectRulesForProperty runs on Notes.
                    Norvedex.Common.Log.Error(string.Format("{0} while executing {1}.{2}",
                        ex.GetType().Name,
                        LogContext,
                        MethodBase.GetCurrentMethod().Name),
                        ex);
                    errorMessage = "CreateBeginTransaction failed. Exception was: " + ex;
                    trans.Notes = errorMessage;
                    trans.AutoCorrectRulesForProperty("Notes");
                    trans.Status = Transaction.TransactionStatus.Failure;
                }
                // Returned on both paths, and callers read the outcome from Status and
                // errorMessage.
                return trans;
            }
        }

        /// <summary>
        /// The deduction uses the amount on the commit transaction the base builds from
        /// beginTransaction.
        /// </summary>
        public override Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage)
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
            {
                Transaction trans;
                trans = base.CreateCommitTransaction(beginTransaction, out errorMessage);
                try
                {
                    // The balance is lowered and saved at commit; at begin time it is only
                    // checked.
                    this.Balance = this.Balance - trans.Amount;
                    Save();
                    // Status here depends only on the deduction and the save completing, and it
                    // does not consult an errorMessage set by the base.
                    trans.Status = Transaction.TransactionStatus.Success;
                }
                catch (Exception ex)
                {
                    Norvedex.Common.Log.Error(string.Format("{0} while executing {1}.{2}",
                        ex.GetType().Name, LogContext,
                        MethodBase.GetCurrentMethod().Name),
                        ex);
                    errorMessage = "CreateCommitTransaction failed. Exception was: " + ex;
                    trans.Notes = errorMessage;
                    trans.AutoCorrectRulesForProperty("Notes");
                    // Any failure in the deduction or the save marks the commit as failed instead
                    // of throwing.
                    trans.Status = Transaction.TransactionStatus.Failure;
                }

                return trans;
            }
        }
    }
    /// <summary>
    /// A product paired with a group account that adds only a price to ProductBase. GroupAccount
    /// creates, prices, loads and saves it.
    /// </summary>
    [Serializable]
    public class GroupAccountProduct : ProductBase
    {
        public decimal Price
        {
            // The getter reads _price through Value, so it throws if _price holds no value.
            get { return _price.Value; }
            set { this.SetProperty("Price", ref this._price,value); }
        }
        /// <summary>
        /// The price starts at zero, so the getter does not throw on a new or row-built product.
        /// </summary>
        protected GroupAccountProduct()
        {
            _price = new decimal(0);
        }
        public static GroupAccountProduct New(StateToken state)
        {
            // CreateCriteria tags the new product with the GroupAccount product type.
            return (GroupAccountProduct)ClientDataPortal.Create(new CreateCriteria(state, typeof(GroupAccountProduct), ProductBaseType.GroupAccount));
        }
        /// <summary>
        /// Follows the same null-on-missing rule as GroupAccount.Get.
        /// </summary>
        public static GroupAccountProduct Get(double productId)
        {
            GroupAccountProduct temp = (GroupAccountProduct)ClientDataPortal.Fetch(new Criteria(productId, typeof(GroupAccountProduct)));
            if (temp.IsNew)
            {
                temp = null;
            }
            return temp;
        }

        /// <summary>
        /// Mirrors GroupAccount.GetRow for product rows.
        /// </summary>
        internal static GroupAccountProduct GetRow(ProductsRow row)
        {
            GroupAccountProduct t = new GroupAccountProduct();
            SetFields(t, row);
            t.MarkOld();
            t.MarkAsChild();
            return t;
        }
    }
}
