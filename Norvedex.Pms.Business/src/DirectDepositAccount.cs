/*
 * A payment account of type DirectDeposit owned by a company, whose account number is stored
 * encrypted and decrypted on read. New builds an unsaved account through the data portal. The Get
 * overloads fetch by id or by role and reference and return null when nothing is found. GetRow
 * builds an already-stored child instance from a data row.
 */
using System;
using System.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A Direct Deposit Account links a Payment Method to a Company.
    /// </summary>
    [Serializable]
    public class DirectDepositAccount
        : PaymentAccountBase
    {
        /// <summary>
        /// No-arg constructor
        /// </summary>
        private DirectDepositAccount() { }

        internal override bool IsValidPaymentAccountType(PaymentAccountType type)
        {
            return type == PaymentAccountType.DirectDeposit;
        }

        /// <summary>
        /// Accounts in the BePropertyPayments role skip the base recreation logic entirely; all
        /// other roles defer to the base class.
        /// </summary>
        protected override void ConsiderRecreatingEntityForChangedAccountNumber(IDbTransaction trans)
        {
            // Do not recreate a global BE payments account number if updated.
            if (_role == AccountRole.BePropertyPayments)
                return;

            base.ConsiderRecreatingEntityForChangedAccountNumber(trans);
        }

        public override string AccountNumber
        {
            #region Getter

            get
            {
                // An empty stored value yields an empty string without calling Decrypt.
                return !Common.Str.IsEmpty(_accountNum) ? Common.Lib.Decrypt(_accountNum) : "";
            }

            #endregion

            #region Setter

            set
            {
                // The plain value is encrypted before SetProperty stores it, and the changed flag
                // is set on every assignment, even one with the same number.
                SetProperty("AccountNumber", ref _accountNum, Common.Lib.Encrypt(value));
                _accountNumHasChanged = true;
            }
            #endregion
        }

        #region Factory Methods

        public static DirectDepositAccount New(StateToken state, Company owner)
        {
            var acct = (DirectDepositAccount)Common.ClientDataPortal.Create(new CreateCriteriaBase(state, typeof(DirectDepositAccount)));

            acct.ReferenceTable = AccountReferenceTable.Companies;
            acct.ReferenceID = owner.ID;
            acct.Name = "Direct Deposit Account";
            acct._type = PaymentAccountType.DirectDeposit;

            return acct;
        }

        public static DirectDepositAccount Get(Double paymentAccountID)
        {
            var acct = (DirectDepositAccount)Common.ClientDataPortal.Fetch(new Criteria(paymentAccountID, typeof(DirectDepositAccount)));

            // The data portal returns a new, unsaved object when no record matches, which is
            // turned into null here.
            if (acct.IsNew)
                acct = null;

            return acct;
        }

        public static DirectDepositAccount Get(AccountRole role, AccountReferenceTable table, Double referenceID)
        {
            var acct =
                (DirectDepositAccount)
                Common.ClientDataPortal.Fetch(new AccountByRoleCriteria(typeof(DirectDepositAccount), PaymentAccountType.DirectDeposit, role, table, referenceID));

            if (acct.IsNew)
                return null;

            return acct;
        }

        internal static DirectDepositAccount GetRow(Model.PaymentAccountsRow row)
        {
            var acct = new DirectDepositAccount();

            SetFields(acct, row);

            // MarkOld flags the instance as already stored, so IsNew is false, and MarkAsChild
            // flags it as belonging to a parent.
            acct.MarkOld();
            acct.MarkAsChild();

            return acct;
        }

        #endregion
    }
}
