/*
 * The constructor fills the grid from the group's member list and pre-fills the Apply column from
 * the group balance; ReadPayments parses that column back after each finished cell edit to refresh
 * the totals label, and again on Apply to validate it. Accepted amounts go into _payments, which
 * the static ShowPaymentDialog hands out after the modal dialog closes, giving an empty dictionary
 * on any other result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Spreads the group account's funds over the group's member reservations: one row per member
    /// with what it owes and the amount to apply, which starts at what it owes while the funds
    /// last. OK hands back the member invoice IDs with the amounts above zero; the caller makes the
    /// payments.
    /// </summary>
    public class ApplyGroupPayments : PmsForm
    {
        private readonly DataGridView gridMembers;
        private readonly XLabel lblRemaining;
        private readonly decimal _balance;
        private readonly List<GroupInvoice.InvoicesInfo> _members;
        /// <summary>
        /// Set only when Apply passes every check.
        /// </summary>
        private Dictionary<double, decimal> _payments;

        private ApplyGroupPayments(GroupInvoice group)
        {
            _balance = group.GroupAccount.Balance;
            _members = group.SubInvoicesInfo;
            Text = "Apply Group Funds - " + group.GroupName;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(640, 360);

            gridMembers = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.CellSelect };
            gridMembers.Columns.Add("colName", "Name");
            gridMembers.Columns.Add("colRoom", "Room");
            gridMembers.Columns.Add("colArrival", "Arrival");
            gridMembers.Columns.Add("colDue", "Due");
            gridMembers.Columns.Add("colApply", "Apply");
            foreach (DataGridViewColumn column in gridMembers.Columns)
                column.ReadOnly = column.Name != "colApply";
            // Greedy fill in member order: with 100 in funds and members owing 60, 70 and 30, the
            // rows start at 60, 40 and 0; Math.Max keeps a negative Due or an exhausted balance at
            // 0.
            decimal left = _balance;
            foreach (GroupInvoice.InvoicesInfo member in _members)
            {
                decimal apply = Math.Max(0, Math.Min(member.Due, left));
                left -= apply;
                gridMembers.Rows.Add(member.Name, member.RoomName, member.Arrival, member.Due.ToString("N2"), apply.ToString("N2"));
            }
            gridMembers.CellEndEdit += delegate { ShowRemaining(); };

            lblRemaining = new XLabel { Dock = DockStyle.Top, AutoSize = false, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnCancel = new XButton { Text = "&Cancel", DialogResult = DialogResult.Cancel };
            XButton btnOK = new XButton { Text = "&Apply" };
            btnOK.Click += btnOK_Click;
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            // The grid is added first so that it is docked last and fills the space left by the
            // top label and bottom buttons.
            Controls.Add(gridMembers);
            Controls.Add(lblRemaining);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ShowRemaining();
        }

        /// <summary>The amounts to apply by member invoice ID; null when one is not a valid amount.</summary>
        private Dictionary<double, decimal> ReadPayments(out decimal total)
        {
            total = 0;
            Dictionary<double, decimal> payments = new Dictionary<double, decimal>();
            // Row i is paired with _members[i], the order in which the constructor added the rows.
            for (int i = 0; i < _members.Count; i++)
            {
                decimal amount;
                // Convert.ToString turns an empty cell into an empty string, which fails to parse;
                // one unparseable or negative amount makes the whole result null, while zero is
                // accepted but kept out of the dictionary.
                if (!decimal.TryParse(Convert.ToString(gridMembers.Rows[i].Cells["colApply"].Value), NumberStyles.Currency, CultureInfo.CurrentCulture, out amount) || amount < 0)
                    return null;
                if (amount > 0)
                    payments[_members[i].ID] = amount;
                total += amount;
            }
            return payments;
        }

        private void ShowRemaining()
        {
            decimal total;
            // With any invalid cell only the funds are shown, since no total can be computed.
            lblRemaining.Text = ReadPayments(out total) == null
                ? "Group funds: " + _balance.ToString("c")
                : String.Format("Group funds: {0:c}    To apply: {1:c}    Remaining: {2:c}", _balance, total, _balance - total);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal total;
            Dictionary<double, decimal> payments = ReadPayments(out total);
            // The || chain stops at the first failing check, so payments is known not to be null
            // before Count is read; a total equal to the balance is accepted.
            if (CheckForError(payments == null, Messages.InvalidMoney)
                || CheckForError(total > _balance, "The amounts to apply are more than the group funds (" + _balance.ToString("c") + ").")
                || CheckForError(payments.Count == 0, "Please enter an amount to apply."))
                return;
            _payments = payments;
            // The Apply button has no DialogResult of its own, so setting it here is what closes
            // the form.
            DialogResult = DialogResult.OK;
        }

        public static DialogResult ShowPaymentDialog(Control owner, GroupInvoice group, out Dictionary<double, decimal> payments)
        {
            using (ApplyGroupPayments form = new ApplyGroupPayments(group))
            {
                DialogResult result = form.ShowDialog(owner);
                payments = result == DialogResult.OK ? form._payments : new Dictionary<double, decimal>();
                return result;
            }
        }
    }
}
