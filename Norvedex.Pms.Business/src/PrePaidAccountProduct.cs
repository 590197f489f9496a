using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// The product used to open Pre-Paid accounts
	/// </summary>
	[Serializable]
	public class PrePaidAccountProduct : ProductBase
	{
		#region Ctor Overloads
		//-----------------------

		// constructors are marked protected to force
		// developers to use DataPortal.Create() &
		// DataPortal.Fetch().
		protected PrePaidAccountProduct()
		{
			// Price is set non-null here because the Price getter reads _price.Value; the value
			// from the row replaces it in SetFields if present.
			_price = 0;
		}

		#endregion
		//***********************

		#region Class Members
		//------------------------

		public static PrePaidAccountProduct New(StateToken state)
		{
			return (PrePaidAccountProduct)
				ClientDataPortal.Create(new CreateCriteria(state,
														 typeof(PrePaidAccountProduct),
														ProductBaseType.PrePaidAccount));
		}

		public static PrePaidAccountProduct Get(double productId)
		{
			PrePaidAccountProduct t = (PrePaidAccountProduct)
				ClientDataPortal.Fetch(new Criteria(productId, typeof(PrePaidAccountProduct)));
			// A fetch that found no row comes back still new, and that is turned into null.
			if (t.IsNew) t = null;
			return t;
		}

		#endregion
		//***********************

		#region Properties
		//---------------------

        public decimal Price
        {
            get
            {
                // Throws if _price is null.
                return _price.Value;
            }
            set
            {
                SetProperty("Price", ref _price, value);
            }
        }

		#endregion
		//***********************

        #region Class Logic
        //----------------------

		internal static PrePaidAccountProduct GetRow(Model.ProductsRow row)
		{
			PrePaidAccountProduct product = new PrePaidAccountProduct();
			SetFields(product, row);
			// Marked old and as a child because the row came from a parent load rather than a
			// direct fetch.
			product.MarkOld();
			product.MarkAsChild();
			return product;
		}

		/// <summary>
		/// This passes work on to the work type.
		/// For the sake of consistency in using prepaids,
		/// use this option versus the overload.
		/// </summary>
		public static void Delete(double id)
		{
			// A missing ID does nothing.
			PrePaidAccountProduct product = PrePaidAccountProduct.Get(id);

			if (product != null)
				product.Delete();
		}

		/// <summary>
		/// When a pre-paid account is deleted, all future prepaid accounts
		/// must hide this product because it is no longer an offering.  
		/// However, any account opened under this product should be still
		/// available.
		/// </summary>
		public void Delete()
		{
			PaymentAccountBase account = PrePaidAccount.GetByProductID(this.ID);
			// This is a soft delete; the row stays so existing accounts can still refer to it.
			this.Status = Status.Deleted;
			// Child marking and validation are suppressed so that this object can save itself on
			// its own.
			this.SuppressMarkAsChild();
			this.SupressIsValid();
			this.Save();

			// Update the accounts still attached to this product...
			// GetByProductID can return null (GetLastTimeUsed checks for it), in which case there
			// is no account to update.
			if (account != null)
			{
				account.Status = AccountStatus.Deleted;
				account.Save();
			}
		}

		/// <summary>
		/// Used to determine if the product has been used
		/// and thus, if it is safe to delete
		/// </summary>
		public DateTime? GetLastUsed()
		{
			// Runs GetLastTimeUsed through the data portal by method name, so renaming that method
			// breaks this call.
			return (DateTime?)ClientDataPortal.Invoke(this, "GetLastTimeUsed", null);
		}

		public DateTime? GetLastTimeUsed()
		{
			PaymentAccountBase account = PrePaidAccount.GetByProductID(this.ID);
			if (account != null)
			{
				// Returns null when the account has no transactions.
				return Db.SelectNullableDateTime(
								"SELECT MAX(InsertDate) FROM Transactions as T " +
								"WHERE T.PaymentAccountID = " + account.ID
							);
			}
		   else
		    	return null;
		}

		#endregion
	}
}
