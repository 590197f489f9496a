using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The wait-listed reservations: all of them (from the menu), or, after rooms were freed by a
    /// cancellation or a deletion, those for the freed nights that can now be booked. A
    /// reservation is opened from the list to book it; the list can be printed.
    /// </summary>
    public class WaitList : PmsForm
    {
        private readonly XDataGridView gridInvoices;
        private readonly DateTime? _startDate, _endDate;
        private readonly bool _reservable;
        private InvoiceCollectionRO _invoices;

        private WaitList(InvoiceCollectionRO invoices, DateTime? startDate, DateTime? endDate, bool reservable)
        {
            _startDate = startDate;
            _endDate = endDate;
            _reservable = reservable;
            Text = startDate == null ? "Wait List" : String.Format("Wait List - {0:d} to {1:d}", startDate, endDate ?? startDate);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(720, 400);

            gridInvoices = new XDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            AddColumn("ContactName", "Name");
            AddColumn("GroupName", Messages.Group);
            AddColumn("CheckInDate", "Arrival").DefaultCellStyle.Format = "d";
            AddColumn("CheckOutDate", "Departure").DefaultCellStyle.Format = "d";
            AddColumn("Rooms", "Rooms");
            AddColumn("GuestNotes", "Notes");
            gridInvoices.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) OpenSelected(); };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnClose = new XButton { Text = "&Close", DialogResult = DialogResult.Cancel };
            XButton btnOpen = new XButton { Text = "&Open" };
            XButton btnPrint = new XButton { Text = "&Print..." };
            btnOpen.Click += delegate { OpenSelected(); };
            btnPrint.Click += delegate { WaitListPrint.ShowWaitList(this, _invoices); };
            buttons.Controls.AddRange(new Control[] { btnClose, btnOpen, btnPrint });
            Controls.Add(gridInvoices);
            Controls.Add(buttons);
            CancelButton = btnClose;
            SetInvoices(invoices);
        }

        private DataGridViewColumn AddColumn(string property, string header)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header };
            gridInvoices.Columns.Add(column);
            return column;
        }

        private void SetInvoices(InvoiceCollectionRO invoices)
        {
            _invoices = invoices;
            gridInvoices.DataSource = invoices;
        }

        /// <summary>Opens the selected reservation, then reads the list again (it may be booked now).</summary>
        private void OpenSelected()
        {
            if (gridInvoices.SelectedRows.Count == 0)
                return;
            InvoiceCollectionRO.InvoiceCollectionROInfo info = _invoices[gridInvoices.SelectedRows[0].Index];
            ReservationEdit.ShowReservationEdit(Invoice.Get(info.ID), false, this);
            SetInvoices(GetInvoices(_startDate, _endDate, _reservable));
        }

        /// <summary>
        /// The wait-listed reservations whose stay overlaps the dates (all when they are null);
        /// when reservable, only those that the free rooms can now take.
        /// </summary>
        public static InvoiceCollectionRO GetInvoices(DateTime? startDate, DateTime? endDate, bool reservable)
        {
            return InvoiceCollectionRO.Get(new InvoiceCollectionRO.WaitListFilterCriteria(Session.State.Token, startDate, endDate, reservable));
        }

        public static void ShowWaitList(Control owner, DateTime? startDate, DateTime? endDate, bool reservable)
        {
            ShowWaitList(owner, GetInvoices(startDate, endDate, reservable), startDate, endDate, reservable);
        }

        /// <summary>
        /// Shows the given list. After a cancellation (reservable) an empty list is not shown:
        /// nothing on the wait list can take the freed rooms.
        /// </summary>
        public static void ShowWaitList(Control owner, InvoiceCollectionRO invoices, DateTime? startDate, DateTime? endDate, bool reservable)
        {
            if (reservable && invoices.Count == 0)
                return;
            using (WaitList form = new WaitList(invoices, startDate, endDate, reservable))
            {
                form.ShowDialog(owner);
            }
        }
    }
}
