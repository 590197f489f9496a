/*
 * A payment account whose type is always Other, created, fetched or built only through static
 * factories that go through ClientDataPortal. New fills in the owner, name and type after the
 * portal has created the object. Get and GetByUserID return null when the portal hands back an
 * object still flagged IsNew. GetRow builds an account from an already loaded PaymentAccountsRow
 * and marks it old and as a child.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class OtherAccount : PaymentAccountBase
	{
		#region Constructors

		/// <summary>
		/// Private so that instances come only from the factories below.
		/// </summary>
		private OtherAccount() { }

        #endregion

        /// <summary>
        /// Only the Other type passes this check.
        /// </summary>
        internal override bool IsValidPaymentAccountType(PaymentAccountBase.PaymentAccountType type)
        {
            return type == PaymentAccountBase.PaymentAccountType.Other;
        }

        /// <summary>
        /// Delegates to the ID overload, so owner must not be null.
        /// </summary>
        public static OtherAccount New(StateToken state, User owner, string name)
        {
            return New(state, owner.ID, name);
        }

        public static OtherAccount New(StateToken state, double ownerID, string name)
        {
            OtherAccount newOtherAccount = (OtherAccount)ClientDataPortal.Create(new CreateCriteriaBase(state, typeof(OtherAccount)));
            newOtherAccount.ReferenceID = ownerID;
            newOtherAccount.Name = name;
            // The type is set after creation so that every account built here is of type Other.
            newOtherAccount._type = PaymentAccountType.Other;

            return newOtherAccount;
        }

        public static OtherAccount Get(double paymentAccountID)
        {
            OtherAccount account = (OtherAccount)ClientDataPortal.Fetch(new Criteria(paymentAccountID, typeof(OtherAccount)));
            // Callers get null instead of an object that is still flagged new, so they must check
            // the result for null.
            if (account.IsNew)
            {
                account = null;
            }

            return account;
        }

        public static OtherAccount GetByUserID(double userID)
        {
            OtherAccount account = (OtherAccount)ClientDataPortal.Fetch(new SingleAccountCriteria(userID, typeof(OtherAccount), PaymentAccountType.Other));
            if (account.IsNew)
            {
                return null;
            }
            return account;
        }

        /// <summary>
        /// Builds the account straight from a row without going through the data portal. SetFields
        /// copies the columns, and then the account is marked old and as a child.
        /// </summary>
        internal static OtherAccount GetRow(Model.PaymentAccountsRow row)
        {
            OtherAccount account = new OtherAccount();
            SetFields(account, row);
            account.MarkOld();
            account.MarkAsChild();

            return account;
        }
	}
}
