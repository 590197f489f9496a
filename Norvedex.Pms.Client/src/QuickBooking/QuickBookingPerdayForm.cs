/*
 * Builds the whole dialog in its constructor: a read-only grid filled from the container's line
 * items, a totals label and a Close button. Nothing is kept in fields, so the form only shows what
 * the container held when it was opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.QuickBooking
{
    /// <summary>
    /// The night-by-night charges of a quick-booking row: one line per line item of the stay's
    /// container (date, charge, amount before tax, tax, total) and the totals below. Read only.
    /// </summary>
    public class QuickBookingPerdayForm : PmsForm
    {
        public QuickBookingPerdayForm(string name, ContainerLite container)
        {
            Text = "Daily Charges - " + name;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Size = new Size(520, 340);
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            grid.Columns.Add("colDate", "Date");
            grid.Columns.Add("colName", "Charge");
            grid.Columns.Add("colAmount", "Before Tax");
            grid.Columns.Add("colTax", "Tax");
            grid.Columns.Add("colTotal", "Total");
            // A null container leaves the grid with its headings only and the totals label empty.
            if (container != null)
            {
                foreach (LineItemLite item in container.LineItems)
                    grid.Rows.Add(item.Date.ToShortDateString(), item.Name, item.Amount.ToString("c"), item.Tax.ToString("c"), item.Total.ToString("c"));
            }
            XLabel lblTotals = new XLabel { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleRight,
                Text = container == null ? "" : String.Format("Before tax: {0:c}    Tax: {1:c}    Total: {2:c}", container.Total - container.Tax, container.Tax, container.Total) };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnClose = new XButton { Text = "&Close", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(btnClose);
            // Added in this order so the docking puts the buttons at the very bottom and the
            // totals above them, and the grid fills whatever is left.
            Controls.Add(grid);
            Controls.Add(lblTotals);
            Controls.Add(buttons);
            // Pressing Escape closes the dialog as well.
            CancelButton = btnClose;
        }
    }
}
