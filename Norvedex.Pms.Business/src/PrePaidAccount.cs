/*
 * Represents a prepaid payment account that is paired with a product record whose name and price
 * follow the account number and face value. New creates the account through the data portal, which
 * assigns the next number from the prepaid sequence, then sets the owner and amounts and creates
 * the product. Saving goes through Update, which first saves the product, loading and marking it
 * deleted when the account itself is deleted. Payments run in two steps: CreateBeginTransaction
 * only checks that the balance covers the amount, and CreateCommitTransaction subtracts the amount
 * and saves the account.
 */
using System;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class PrePaidAccount : PaymentAccountBase
	{
		/// <summary>
		/// Type name computed once and reused in log messages.
		/// </summary>
		private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "PrePaidNumberRequired")]
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 200)]
		public override string AccountNumber
		{
			get{return base.AccountNumber;}
			// The paired product, when one is loaded or created, takes the account number as its
			// name.
			set
			{
				base.AccountNumber = value;
				if(_prePaidProduct != null)
				{
					_prePaidProduct.Name = value;
				}
			}
		}

		private PrePaidAccountProduct _prePaidProduct;

		/// <summary>
		/// Face value is kept in the account's meta properties rather than in a dedicated field.
		/// </summary>
		public decimal FaceValue
		{
			get { return GetMetaProperty<decimal>("FaceValue");}
			set
			{
				// Keeps the amount already spent constant while the face value changes: face 100
				// with balance 60 means 40 spent, so setting face 150 gives a balance of 150 - 40
				// = 110.
				Balance = value - (FaceValue - Balance);
				SetMetaProperty("FaceValue", value);
				if(_prePaidProduct != null)
				{
					_prePaidProduct.Price = value;
				}
			}
		}

		public decimal Balance
		{
			get{ return (decimal)_balance;}
			set
			{
				SetProperty("Balance", ref _balance, value);
			}
		}

		/// <summary>
		/// The cast makes this throw when no product ID has been assigned yet.
		/// </summary>
		public double PrePaidAccountProductID
		{
			get { return (double) _productId;}
		}

		#region Constructors

		private PrePaidAccount()
		{
			_type = PaymentAccountType.PrePaid;
			_balance = 0M;
		}

		/// <summary>
		/// Only the PrePaid account type is accepted.
		/// </summary>
		internal override bool IsValidPaymentAccountType(PaymentAccountType type)
		{
			return type == PaymentAccountType.PrePaid;
		}

		public static PrePaidAccount New(StateToken state, User owner, decimal amount)
		{
			// Builds the account through the ID-based overload, then adds the owner's name.
			PrePaidAccount account = New(state, owner.ID, amount);
			account.NameOnAccount = owner.FullNameFirstFirst;
			account.CreateProduct(state, amount);
			return account;
		}

		public static PrePaidAccount New(StateToken state, double ownerID, decimal amount)
		{
			PrePaidAccount account = (PrePaidAccount)ClientDataPortal.Create(new CreateCriteriaBase(state, typeof(PrePaidAccount)));
			account.ReferenceID = ownerID;
			// Face value is set before balance; the following Balance assignment then makes the
			// balance equal the amount whatever the FaceValue setter derived.
			account.FaceValue = amount;
			account.Balance = amount;
			account.CreateProduct(state, amount);
			return account;
		}

		/// <summary>
		/// The product is created with the account's value as its price, and its ID is stored so
		/// that Update can load it later by ID.
		/// </summary>
		private void CreateProduct(StateToken token, decimal value)
		{
			_prePaidProduct = PrePaidAccountProduct.New(token);
			_prePaidProduct.Price = value;
			_productId = _prePaidProduct.ID;
		}

		protected override void DataPortal_Create(object criteria)
		{
			base.DataPortal_Create(criteria);
            // The account number is the next value of the prepaid sequence for the portal account,
            // cast to int and turned into text, and the display name copies it.
            this.AccountNumber = ((int)PmsIDGenerator.Get(Business.Sequence.PrepaidAccounts.ToString(),StateToken.PortalAccountId).GetNextID()).ToString();
			this.Name = AccountNumber;
		}

        protected override void ConsiderRecreatingEntityForChangedAccountNumber(IDbTransaction trans)
        {
            //No need to do recreate anything for gift card.
        }

		#endregion

		#region DataPortal

		public static PrePaidAccount Get(double paymentAccountID)
		{
			PrePaidAccount obj = (PrePaidAccount)ClientDataPortal.Fetch(
				new PaymentAccountBase.Criteria(paymentAccountID, typeof(PrePaidAccount)));

			// A fetch that finds no row returns an object still marked new; callers get null
			// instead.
			if (obj.IsNew)
			{
				obj = null;
			}
			return obj;
		}

		public static PrePaidAccount GetByProductID(double productID)
		{
			PrePaidAccount obj = (PrePaidAccount)ClientDataPortal.Fetch(
				new PaymentAccountBase.AccountByProductCriteria(productID, typeof(PrePaidAccount)));

			if (obj.IsNew)
			{
				obj = null;
			}
			return obj;
		}

		/// <summary>
		/// Builds an account from a row that is already loaded, marked as existing and as a child
		/// so its parent controls saving.
		/// </summary>
		internal static PrePaidAccount GetRow(Model.PaymentAccountsRow row)
		{
			PrePaidAccount account = new PrePaidAccount();
			SetFields(account, row);
			account.MarkOld();
			account.MarkAsChild();
			return account;
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			if (!IsDirty)
			{
				return;
			}
			// When a deleted account's product is not in memory but its ID is known, the product
			// is loaded and marked deleted so the deletion carries over to it.
			if (Status == AccountStatus.Deleted &&
				_prePaidProduct == null &&
				_productId.HasValue)
			{
				_prePaidProduct = PrePaidAccountProduct.Get(_productId.Value);
				_prePaidProduct.Status = Business.Status.Deleted;
			}
			if(_prePaidProduct != null)
			{
				// The product is saved first, inside the same transaction as the account.
				_prePaidProduct.Update(saveEntityHistory, ignoreCascade, trans);
			}

			// Parameters supplied by the caller are used as given; otherwise they are built from
			// this account's current values.
			parameters = parameters ?? CreateParameters();
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
            MarkOld();
		}

        public override Transaction CreateBeginTransaction(Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage)
        {
            using (Log.PushContext(MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name))
            {
                Transaction transaction = base.CreateBeginTransaction(type, amount, gateway, out errorMessage);
                try
                {
                    // The two checks run in order and the second message overwrites the first:
                    // balance 0 and amount 10 hit both, so the caller gets PrePaidNotEnoughValue.
                    if (Balance <= 0 && amount >= 0)
                    {
                        errorMessage = Messages.PrePaidNoValue;
                    }
                    if ((Balance - amount) < 0)
                    {
                        errorMessage = Messages.PrePaidNotEnoughValue;
                    }
                    // Any message, including one set by the base call, marks the transaction as
                    // failed; only an empty message gives Success.
                    transaction.Status = string.IsNullOrEmpty(errorMessage) ? Transaction.TransactionStatus.Success : Transaction.TransactionStatus.Failure;
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("{0} while executing {1}.{2}", ex.GetType().Name, LogContext, MethodInfo.GetCurrentMethod().Name), ex);
                    // The full exception text goes into the error message and the transaction
                    // notes, and AutoCorrectRulesForProperty is then applied to Notes.
                    errorMessage = "CreateBeginTransaction failed. Exception was: " + ex;
                    transaction.Notes = errorMessage;
                    transaction.AutoCorrectRulesForProperty("Notes");
                    transaction.Status = Transaction.TransactionStatus.Failure;
                }
                return transaction;
            }
        }
        public override Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage)
        {
            using (Log.PushContext(MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name))
            {
                Transaction transaction = base.CreateCommitTransaction(beginTransaction, out errorMessage);
                // Captured before the try so the catch block can restore it when the save fails.
                decimal previousBalance = Balance;
                try
                {
                    // The balance is only reduced at commit, and the account is saved here; a
                    // failed save marks the transaction failed and puts the previous balance back
                    // on the object.
                    Balance -= transaction.Amount;
                    Save();
                    transaction.Status = Transaction.TransactionStatus.Success;
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("{0} while executing {1}.{2}", ex.GetType().Name, LogContext, MethodInfo.GetCurrentMethod().Name), ex);
                    Balance = previousBalance;
                    errorMessage = "CreateCommitTransaction failed. Exception was: " + ex;
                    transaction.Notes = errorMessage;
                    transaction.AutoCorrectRulesForProperty("Notes");
                    transaction.Status = Transaction.TransactionStatus.Failure;
                }
                return transaction;
            }
        }
		#endregion
	}
}
