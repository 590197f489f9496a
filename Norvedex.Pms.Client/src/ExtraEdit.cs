/*
 * Builds an extra dialog on DialogLayout with drop-downs of the given tax plans and revenue
 * accounts. On OK it validates the input, copies it into the Extra and calls Save. Adding and
 * merging share one path: it wraps the collection in BeginEdit, adds a new extra, then applies or
 * cancels the edit depending on the dialog result, returning the new extra or null. Editing shows
 * the dialog on an existing extra without that wrapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds, edits or merges extras (the products sold besides rooms): name, code, description,
    /// price, tax plan and revenue account. Changes go into the extra (and its collection) only on
    /// OK; the caller saves.
    /// </summary>
    public class ExtraEdit : PmsForm
    {
        /// <summary>
        /// First entry of the account list. Choosing it stores no revenue account, because it is a
        /// string and not a RevenueAccount.
        /// </summary>
        private const string NoAccount = "(none)";
        private readonly Extra _extra;
        private readonly XTextBox txtName, txtCode, txtDescription, txtPrice;
        private readonly XComboBox ddlTaxPlan, ddlAccount;

        private ExtraEdit(Extra extra, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, string title)
        {
            _extra = extra;
            DialogLayout layout = new DialogLayout(this, title, btnOK_Click);
            txtName = layout.AddText("Name:", extra.Name);
            txtCode = layout.AddText("Code:", extra.Code);
            txtDescription = layout.Add("Description:", new XTextBox { Multiline = true, Height = 48, Text = extra.Description ?? "" });
            // The price is shown with two decimals in the current culture; for example, a price of
            // 12.5 shows as 12.50 where the decimal separator is a point.
            txtPrice = layout.AddText("Price:", extra.Price.ToString("0.00"));
            txtPrice.Validating += ValidateDecimalText;

            List<object> plans = new List<object>();
            TaxPlan selectedPlan = null;
            foreach (TaxPlan plan in taxPlans)
            {
                plans.Add(plan);
                if (plan.ID == extra.TaxPlanID) selectedPlan = plan;
            }
            ddlTaxPlan = layout.AddList(Messages.TaxPlan + ":", plans.ToArray(), null);
            ddlTaxPlan.DisplayMember = "Name";
            // Selects the extra's own plan when it is in the list, else the first plan, else
            // nothing when there are no plans, which OK then rejects.
            ddlTaxPlan.SelectedItem = selectedPlan ?? (plans.Count > 0 ? plans[0] : null);

            List<object> accountItems = new List<object> { NoAccount };
            object selectedAccount = NoAccount;
            foreach (RevenueAccount account in accounts)
            {
                accountItems.Add(account);
                if (extra.RevenueAccountID == account.ID) selectedAccount = account;
            }
            ddlAccount = layout.AddList(Messages.RevenueAccount + ":", accountItems.ToArray(), null);
            ddlAccount.DisplayMember = "Name";
            ddlAccount.SelectedItem = selectedAccount;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            decimal price;
            // Runs the checks in order and stops at the first failure, leaving the extra
            // unchanged. The duplicate check is skipped when the name is unchanged, so an extra is
            // not flagged for its own name. The price accepts currency style in the current
            // culture, so under en-US "$1,234.50" parses as 1234.50.
            if (CheckForError(name.Length == 0, Messages.NameRequired)
                || CheckForError(name != _extra.Name && _extra.IsNameTaken(name), Messages.DuplicateNameFound)
                || CheckForError(!decimal.TryParse(txtPrice.Text.Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out price), Messages.InvalidMoney)
                || CheckForError(ddlTaxPlan.SelectedItem == null, "Please choose a tax plan."))
                return;
            _extra.Name = name;
            _extra.Code = txtCode.Text.Trim();
            _extra.Description = txtDescription.Text;
            _extra.Price = price;
            _extra.TaxPlanID = ((TaxPlan)ddlTaxPlan.SelectedItem).ID;
            RevenueAccount account = ddlAccount.SelectedItem as RevenueAccount;
            // The (none) entry, or no selection at all, gives a null account ID.
            _extra.RevenueAccountID = account == null ? (double?)null : account.ID;
            Save(_extra);
        }

        private static DialogResult Show(Extra extra, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, string title, Control owner)
        {
            using (ExtraEdit form = new ExtraEdit(extra, taxPlans, accounts, title))
            {
                return form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Editing uses no BeginEdit, so the extra's fields change only through btnOK_Click, which
        /// runs only on OK.
        /// </summary>
        public static DialogResult ShowExtraEdit(Extra extra, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, Control owner)
        {
            return Show(extra, taxPlans, accounts, GenerateFormTitle(false, Messages.Extra, extra.Name), owner);
        }

        /// <summary>Adds a new extra to the collection; it is dropped again unless the user confirms.</summary>
        public static DialogResult ShowExtraAdd(ExtraCollection extras, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, Control owner)
        {
            // Reports OK only when Add returns the new extra.
            return Add(extras, taxPlans, accounts, GenerateFormTitle(true, Messages.Extra, null), owner) != null ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>
        /// The extra the selected extras are merged into: a new extra added to the collection, or
        /// null when the user cancels. The caller removes the merged extras and moves their charges.
        /// </summary>
        public static Extra ShowExtraMerge(ExtraCollection extras, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, Control owner)
        {
            return Add(extras, taxPlans, accounts, "Merge Extras", owner);
        }

        private static Extra Add(ExtraCollection extras, TaxPlanCollection taxPlans, RevenueAccountCollection accounts, string title, Control owner)
        {
            // BeginEdit comes before AddNew so that CancelEdit, which runs on any result other
            // than OK, removes the new extra again.
            extras.BeginEdit();
            Extra extra = extras.AddNew(Session.State.Token);
            if (Show(extra, taxPlans, accounts, title, owner) == DialogResult.OK)
            {
                extras.ApplyEdit();
                return extra;
            }
            extras.CancelEdit();
            return null;
        }
    }
}
