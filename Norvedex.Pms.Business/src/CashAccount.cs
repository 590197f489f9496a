/*
 * Provides the cash payment account: Get loads one by ID through the client data portal and
 * returns null when no row exists, GetByUser fetches a user's single cash account and creates and
 * saves one on first use, and GetRow builds an already stored child account from a loaded row.
 */
using System;
using Norvedex.Common;
using static Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class CashAccount : PaymentAccountBase
	{
		internal override bool IsValidPaymentAccountType(PaymentAccountType type)
		{
			return (type == PaymentAccountType.Cash);
		}

		#region Factory Methods

		private CashAccount() { }
		public static CashAccount Get(double paymentAccountID)
		{
			CashAccount obj = (CashAccount)ClientDataPortal.Fetch(
				new Criteria(paymentAccountID, typeof(CashAccount)));

			// A fetch that finds no row returns an object still marked new, so it is turned into
			// null instead of handing back an empty unsaved account.
			if (obj.IsNew)
			{
				obj = null;
			}

			return obj;
		}

		public static CashAccount GetByUser(StateToken state, User user)
		{
			CashAccount obj = (CashAccount)ClientDataPortal.Fetch(
				new SingleAccountCriteria(user.ID, typeof(CashAccount), PaymentAccountType.Cash));

			// When the user has no cash account yet, one is created, filled from the user and
			// saved, so the next call finds the stored row instead of creating another.
			if (obj.IsNew)
			{
				obj = (CashAccount)ClientDataPortal.Create(
					new CreateCriteriaBase(state, typeof(CashAccount)));

				obj.ReferenceID = user.ID;
				obj.Name = "Cash Account";
				obj.NameOnAccount = user.FullName;
				obj._type = PaymentAccountType.Cash;

				obj = (CashAccount)obj.Save();
			}

			return obj;
		}

		internal static CashAccount GetRow(PaymentAccountsRow row)
		{
			CashAccount p = new CashAccount();
			SetFields(p, row);
			// The object is marked as existing and as a child, so it is updated rather than
			// inserted and is saved through its parent.
			p.MarkOld();
			p.MarkAsChild();
			return p;
		}

		#endregion
	}
}
