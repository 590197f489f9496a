/*
 * Shows a modal picker over the group reservations, loaded once when the form is built. Each edit
 * of the search box filters that full list again and rebinds the grid to the result. The dialog
 * closes with OK through the OK button, Enter or a double-click on a data row, and ShowGroupList
 * then reads the selected row's ID before disposing the form. The constructor is private, so
 * ShowGroupList is the only way to open it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Picks a group reservation: the groups are listed and narrowed by the start of a last,
    /// first or group name typed in the search box.
    /// </summary>
    public class GroupInvoiceSearch : PmsForm
    {
        /// <summary>
        /// _allGroups stays the full list, so clearing the search box brings every group back.
        /// _groups is the collection the grid is bound to at the moment, and SelectedGroupID
        /// indexes into it.
        /// </summary>
        private readonly GroupInvoiceCollectionROLite _allGroups;
        private GroupInvoiceCollectionROLite _groups;
        private readonly XTextBox txtSearch;
        private readonly XDataGridView gridGroups;

        private GroupInvoiceSearch()
        {
            Text = "Select Group";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Size = new Size(600, 400);

            txtSearch = new XTextBox { Dock = DockStyle.Top };
            // The filter always starts from _allGroups rather than the shown _groups, so filters
            // never stack and deleting characters widens the list again.
            txtSearch.TextChanged += delegate { SetGroups(_allGroups.QuickSearchFilter(txtSearch.Text)); };
            gridGroups = new XDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            AddColumn("GroupName", Messages.Group);
            AddColumn("ContactName", "Contact");
            AddColumn("CheckInDate", "Arrival").DefaultCellStyle.Format = "d";
            AddColumn("CheckOutDate", "Departure").DefaultCellStyle.Format = "d";
            AddColumn("NumberInvoices", "Reservations");
            // RowIndex is -1 for a header cell, so a double-click on a column header does not
            // close the dialog as OK.
            gridGroups.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) DialogResult = DialogResult.OK; };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnCancel = new XButton { Text = "&Cancel", DialogResult = DialogResult.Cancel };
            XButton btnOK = new XButton { Text = "&OK", DialogResult = DialogResult.OK };
            // With RightToLeft flow, Cancel sits at the right edge and OK to its left.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            // The grid is added first so its Fill docking takes only the space left over after the
            // later controls dock. The label, added after the search box, lands above it, and the
            // buttons take the bottom.
            Controls.Add(gridGroups);
            Controls.Add(txtSearch);
            Controls.Add(new XLabel { Text = "Search by name or group:", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 4, 0, 2) });
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // The groups are fetched here, before the dialog is shown, and are not fetched again
            // while it is open.
            _allGroups = GroupInvoiceCollectionROLite.Get();
            SetGroups(_allGroups);
        }

        private DataGridViewColumn AddColumn(string property, string header)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header };
            gridGroups.Columns.Add(column);
            return column;
        }

        private void SetGroups(GroupInvoiceCollectionROLite groups)
        {
            _groups = groups;
            gridGroups.DataSource = groups;
        }

        /// <summary>The chosen group's ID, null when none is selected.</summary>
        private double? SelectedGroupID
        {
            // With MultiSelect off there is at most one selected row. Its index is used directly
            // as a position in _groups, the collection the grid is bound to.
            get { return gridGroups.SelectedRows.Count == 0 ? (double?)null : _groups[gridGroups.SelectedRows[0].Index].ID; }
        }

        public static DialogResult ShowGroupList(Control owner, out double? groupID)
        {
            using (GroupInvoiceSearch form = new GroupInvoiceSearch())
            {
                DialogResult result = form.ShowDialog(owner);
                // Any result other than OK gives a null ID, even when a row is selected. An OK
                // with no selected row also gives null.
                groupID = result == DialogResult.OK ? form.SelectedGroupID : null;
                return result;
            }
        }
    }
}
