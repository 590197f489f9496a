/*
 * Every entry point opens the same private dialog over a RevenueAccount. Editing works on an
 * existing account, while adding and merging first add a new account to the collection inside an
 * edit scope, which is applied only when the dialog returns OK and cancelled otherwise. The OK
 * handler checks the trimmed name against the collection before copying the three text boxes into
 * the account.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds, edits or merges revenue accounts (name, number, type). Changes go into the account
    /// (and its collection) only on OK; the caller saves.
    /// </summary>
    public class RevenueAccountEdit : PmsForm
    {
        private readonly RevenueAccount _account;
        private readonly RevenueAccountCollection _accounts;
        private readonly XTextBox txtName, txtNumber, txtType;

        private RevenueAccountEdit(RevenueAccount account, RevenueAccountCollection accounts, string title)
        {
            _account = account;
            _accounts = accounts;
            DialogLayout layout = new DialogLayout(this, title, btnOK_Click);
            txtName = layout.AddText("Name:", account.Name);
            txtNumber = layout.AddText("Number:", account.Number);
            txtType = layout.AddText("Type:", account.Type);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            bool taken = false;
            // The name check ignores case under the current culture and skips the account itself,
            // so keeping an account's own name is allowed. With no collection, only the empty-name
            // check applies.
            if (_accounts != null)
                foreach (RevenueAccount other in _accounts)
                    taken |= other != _account && String.Equals(other.Name, name, StringComparison.CurrentCultureIgnoreCase);
            if (CheckForError(name.Length == 0, Messages.NameRequired) || CheckForError(taken, Messages.DuplicateNameFound))
                return;
            _account.Name = name;
            _account.Number = txtNumber.Text.Trim();
            _account.Type = txtType.Text.Trim();
            Save(_account);
        }

        private static DialogResult Show(RevenueAccount account, RevenueAccountCollection accounts, string title, Control owner)
        {
            using (RevenueAccountEdit form = new RevenueAccountEdit(account, accounts, title))
            {
                return form.ShowDialog(owner);
            }
        }

        public static DialogResult ShowRevenueAccountEdit(RevenueAccount account, Control owner)
        {
            // The collection for the duplicate check is the account's parent, or none when the
            // parent is not a RevenueAccountCollection.
            return Show(account, account.Parent as RevenueAccountCollection, GenerateFormTitle(false, Messages.RevenueAccount, account.Name), owner);
        }

        public static DialogResult ShowRevenueAccountAdd(RevenueAccountCollection accounts, Control owner)
        {
            // Adding and merging share Add; here its returned account is reduced to OK when one
            // was kept, Cancel otherwise.
            return Add(accounts, GenerateFormTitle(true, Messages.RevenueAccount, null), owner) != null ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>
        /// The account the selected accounts are merged into: a new account added to the
        /// collection, or null when the user cancels.
        /// </summary>
        public static RevenueAccount ShowRevenueAccountMerge(RevenueAccountCollection accounts, Control owner)
        {
            return Add(accounts, "Merge Revenue Accounts", owner);
        }

        private static RevenueAccount Add(RevenueAccountCollection accounts, string title, Control owner)
        {
            // The edit scope opened here is closed on both paths below: ApplyEdit keeps the new
            // account when the dialog returns OK, and CancelEdit is called on any other result.
            accounts.BeginEdit();
            RevenueAccount account = accounts.AddNew(Session.State.Token);
            if (Show(account, accounts, title, owner) == DialogResult.OK)
            {
                accounts.ApplyEdit();
                return account;
            }
            accounts.CancelEdit();
            return null;
        }
    }
}
