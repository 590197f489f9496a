/*
 * Shows an invoice's line items in a grid and routes the toolbar, keyboard and mouse actions on
 * them to add, edit and delete dialogs. Each change follows one pattern: begin an edit on the
 * grid, run a dialog or change the invoice, check the attached discount's restrictions, save
 * through the base class, then apply the grid edit. RefreshInvoiceItems rebinds the grid from the
 * shared invoice and re-derives which toolbar buttons are enabled. HandleLineItemLogic fills the
 * discount highlight list that the cell painting handler reads, so selection changes must run
 * before painting. When a discount check fails, CheckDiscountRestrictions reloads the invoice and
 * discards in-memory changes.
 */
using System;
using Norvedex.Pms.Business;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;
using InvoiceItemDisplay = Norvedex.Pms.UI.Win.LineItemDisplay;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using ItemType = Norvedex.Pms.UI.Win.LineItemDisplay.LineItemType;

namespace Norvedex.Pms.Client
{
    public partial class LineItemsActions : ReservationActions
    {
        /// <summary>
        /// Strikeout copy of the amount column's font for cancelled items; it is created once in
        /// the constructor and disposed in Dispose.
        /// </summary>
        private readonly Font _strikeFont;
        /// <summary>
        /// Product ID of the special gratuity extra, or null when none is configured; it is
        /// compared with line item product IDs to block the generic edit path for gratuity lines.
        /// </summary>
        private readonly double? _GratuityExtra = SpecialEntities.GratuityExtra.Get(Session.State.Token);
        /// <summary>
        /// Maps room ID to its display label; it stays null unless the server asks for room code
        /// and name, and RefreshInvoiceItems picks the display overload by checking for null.
        /// </summary>
        private Dictionary<double, string> _roomsCollection;

        /// <summary>
        /// Wires the designer controls into the base class: the toolbar and grid are handed over,
        /// and AddBindings is registered to run when the base raises its data-binding step.
        /// </summary>
        public LineItemsActions(InvoiceLockableForm owner)
            : base(owner)
        {
            InitializeComponent();
            gridLineItems.User = Session.UserSettings;
            // Without this the grid would add a column for every public property of the display
            // items.
            gridLineItems.AutoGenerateColumns = false; // the designer's columns only
            gridLineItems.ParentForm = this.Name;
            this.onDataBindings += new ReservationActions.ExecuteAction(AddBindings);
            Toolbar = toolbarLineItems;
            GridView = gridLineItems;
            // Falls back to the grid's default font when the column style resolves no font, so the
            // strikeout font is never built from null.
            _strikeFont = new Font(colLineItemAmount.InheritedStyle.Font ?? gridLineItems.DefaultCellStyle.Font, FontStyle.Strikeout);
            if (Session.State.Server.ShowRoomsCodeAndName)
            {
                _roomsCollection = new Dictionary<double, string>();
                foreach (Room room in RoomCollection.Get(Session.State.Token))
                {
                    // Label is "Code - Name", or just the name when the code is empty; for example
                    // code "101" and name "Garden" give "101 - Garden". Dictionary.Add throws if
                    // two rooms share an ID.
                    _roomsCollection.Add(room.ID, (String.IsNullOrEmpty(room.Code) ? room.Name : room.Code + " - " + room.Name));
                }
            }

        }

        /// <summary>
        /// IDs of the discount line and its discounted product; CellPainting highlights any row
        /// whose ID or container ID is in this list.
        /// </summary>
        private List<double> discountItems = new List<double>();
        /// <summary>
        /// Rebuilds the grid from the invoice after taxes and pending or confirmed status are
        /// recalculated. The expand checkbox is passed negated, so an unchecked box asks for
        /// collapsed rows.
        /// </summary>
        public override void RefreshInvoiceItems()
        {
            gridLineItems.BeginEdit();
            _invoice.RecalculateTaxes();
            _invoice.RefreshPendingConfirmedStatus(Session.State.Property, _transManager);
            if (_roomsCollection != null)
                gridLineItems.DataSource = LineItemDisplay.GetLineItemsForDisplay(_invoice, !cbExpandLineItems.Checked, _roomsCollection);
            else
                gridLineItems.DataSource = LineItemDisplay.GetLineItemsForDisplay(_invoice, !cbExpandLineItems.Checked);

            // Called directly so the toolbar state and discount highlight match the new data
            // source before the base refresh runs.
            gridLineItems_SelectionChanged(null, null);
            toolbarLineItems.Refresh();
            base.RefreshInvoiceItems();
            gridLineItems.ApplyEdit();
            gridLineItems.Refresh();
            // Runs again after ApplyEdit and Refresh because those can reset the selection the
            // earlier call was based on.
            HandleLineItemLogic();
        }

        /// <summary>
        /// Runs once the base class has its invoice wrapper and binding helper ready; it loads the
        /// rows first, then binds the tax flag, totals and toolbar states.
        /// </summary>
        private void AddBindings()
        {
            RefreshInvoiceItems();
            gridLineItems.ContextMenuStrip = toolbarLineItems.DerivedContextMenuStrip;
            cbTaxExempt.DataBindings.Add("Checked", this._invoiceWrapper, "IsTaxExempt", false, DataSourceUpdateMode.OnPropertyChanged);
            // The amount due is shown formatted as currency ("C2"), while the previous amount due
            // label gets no format string.
            lblCharges.DataBindings.Add("Text", _bindHelp, "AmountDue", true, DataSourceUpdateMode.OnPropertyChanged, "", "C2");
            lblDiscounts.DataBindings.Add("Text", _bindHelp, "PreviousAmountDue", true, DataSourceUpdateMode.OnPropertyChanged);
            toolbarLineItems.AddEnabled = _bindHelp.IsEditable;
            // Kept in variables so the rate branch below can remove these exact bindings again.
            var CanAdd = new Binding("AddRoomEnabled", _invoiceWrapper, "CanAddRoom");
            toolbarLineItems.DataBindings.Add(CanAdd);
            var InvEditable = new Binding("EditEnabled", this, "EditEnabled");
            toolbarLineItems.DataBindings.Add(InvEditable);
            // For this booking source the two bindings are dropped so they cannot re-enable room
            // adding or editing, and only extras and add-on packages may be added; tax exemption
            // is locked.
            if (_invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
            {
                toolbarLineItems.DataBindings.Remove(CanAdd);
                toolbarLineItems.DataBindings.Remove(InvEditable);
                toolbarLineItems.AddExtraEnabled = true;
                toolbarLineItems.AddAddOnPackageEnabled = true;
                toolbarLineItems.AddGCEnabled = false;
                toolbarLineItems.AddPrePaidAcctEnabled = false;
                cbTaxExempt.Enabled = false;
            }
            // Retail sales never add rooms. When a sale type is set, only that kind of account may
            // be added: a prepaid account sale allows prepaid accounts, and any other type allows
            // gift certificates.
            if (_invoice.Type == Invoice.InvoiceType.RetailSale)
            {
                // With no sale type set, the account buttons keep whatever state the earlier steps
                // left them in.
                toolbarLineItems.AddRoomVisible = false;
                if (this.RetailSaleType != null)
                {
                    toolbarLineItems.AddAddOnPackageEnabled = false;
                    toolbarLineItems.AddExtraEnabled = false;
                    if (RetailSaleType.Value != PaymentAccountBase.PaymentAccountType.PrePaid)
                    {
                        toolbarLineItems.AddPrePaidAcctEnabled = false;
                        toolbarLineItems.AddGCEnabled = true;
                    }
                    else
                    {
                        toolbarLineItems.AddPrePaidAcctEnabled = true;
                        toolbarLineItems.AddGCEnabled = false;
                    }

                }

            }
            else
            {
                toolbarLineItems.AddRoomVisible = true;
            }


        }


        /// <summary>
        /// Recomputes delete and edit availability for the selected row and rebuilds the discount
        /// highlight list; with no row selected both buttons are disabled.
        /// </summary>
        private void HandleLineItemLogic()
        {
            toolbarLineItems.DeleteEnabled = true;
            toolbarLineItems.EditEnabled = true;

            if (gridLineItems.SelectedRows.Count > 0)
            {
                InvoiceItemDisplay selectedLineItem = gridLineItems.SelectedRows[0].DataBoundItem as InvoiceItemDisplay;
                // For online and booking-engine reservations this block is skipped, so delete
                // stays enabled even on room rows.
                if (_invoice.BookedOn != ReservationBookedOn.AvailabilityOnline &&
                    _invoice.BookedOn != ReservationBookedOn.BookingEngine)
                {
                    if (selectedLineItem != null)
                    {
                        if (selectedLineItem.Type != ItemType.Room)
                        {
                            toolbarLineItems.DeleteEnabled = true;
                        }
                        else
                        {
                            toolbarLineItems.DeleteEnabled = false;
                        }
                    }
                }

                // When the selected extra, normal or discount row belongs to the discount's
                // container, the discount line and its discounted product are added for
                // highlighting; any other selection clears the list.
                if (selectedLineItem != null &&
                    (selectedLineItem.Type == ItemType.Extra ||
                    selectedLineItem.Type == ItemType.Normal ||
                    selectedLineItem.Type == ItemType.Discount))
                {
                    LineItem discount = Discount.GetDiscountLineItem(_invoice);
                    if (discount != null && selectedLineItem.ContainerID == discount.ContainerID)
                    {
                        discountItems.Add(discount.ID);
                        if (discount.DiscountedProductID.HasValue)
                            discountItems.Add(discount.DiscountedProductID.Value);
                    }
                    else
                        discountItems.Clear();
                }
                else
                {
                    discountItems.Clear();
                }

                // Gratuity extras are edited only through their own dialog, so the generic edit
                // button is turned off for them.
                if (selectedLineItem != null && selectedLineItem.Type == ItemType.Extra &&
                    _GratuityExtra.HasValue && _GratuityExtra.Value == selectedLineItem.ProductID)
                {
                    toolbarLineItems.EditEnabled = false;
                }
            }
            else
            {
                toolbarLineItems.DeleteEnabled = false;
                toolbarLineItems.EditEnabled = false;
            }



        }

        /// <summary>
        /// Invalidate forces every visible cell to repaint, since the highlight of unselected rows
        /// depends on the new selection.
        /// </summary>
        private void gridLineItems_SelectionChanged(object sender, EventArgs e)
        {

            HandleLineItemLogic();
            gridLineItems.Invalidate();
        }

        /// <summary>
        /// Recolors cells with the selection colors in two cases: rows tied to the selected
        /// discount, and other room rows in the same container as a selected room row. Changing
        /// e.CellStyle affects only this paint pass.
        /// </summary>
        private void gridLineItems_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (discountItems.Count > 0)
            {
                InvoiceItemDisplay anItem = gridLineItems.Rows[e.RowIndex].DataBoundItem as InvoiceItemDisplay;
                if (anItem != null && (discountItems.Contains(anItem.ID) || discountItems.Contains(anItem.ContainerID)))
                {
                    e.CellStyle.BackColor = gridLineItems.DefaultCellStyle.SelectionBackColor;
                    e.CellStyle.ForeColor = gridLineItems.DefaultCellStyle.SelectionForeColor;
                }
            }
            // The room grouping below needs a selected row; with none, only the discount highlight
            // applies.
            if (gridLineItems.SelectedRows.Count <= 0) return;
            InvoiceItemDisplay selectedItem = gridLineItems.SelectedRows[0].DataBoundItem as InvoiceItemDisplay;
            if (selectedItem != null && selectedItem.Type == ItemType.Room)
            {
                InvoiceItemDisplay temp = gridLineItems.Rows[e.RowIndex].DataBoundItem as InvoiceItemDisplay;
                if (temp == null) return;
                // The selected row already paints as selected, so it is left alone.
                if (temp.ID == selectedItem.ID) return;
                if (selectedItem.ContainerID == temp.ContainerID &&
                    temp.Type == ItemType.Room)
                {
                    e.CellStyle.BackColor = gridLineItems.DefaultCellStyle.SelectionBackColor;
                    e.CellStyle.ForeColor = gridLineItems.DefaultCellStyle.SelectionForeColor;
                }
            }

        }

        /// <summary>
        /// Rebinding is needed because collapsed and expanded views come from different display
        /// lists, not just formatting.
        /// </summary>
        private void cbExpandLineItems_CheckedChanged(object sender, EventArgs e)
        {
            RefreshInvoiceItems();
        }

        private void gridLineItems_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which has no item to edit.
            if (e.RowIndex < 0) return;
            EditLineItem();
        }

        /// <summary>
        /// Opens the edit dialog matching the selected row's type; on OK the discount is re-checked
        /// and the invoice saved. Rows tied to the discount open the discount dialog instead of
        /// their own.
        /// </summary>
        private void EditLineItem()
        {
            // Verify a row is selected and that its item may be edited.
            InvoiceItemDisplay selectedItem = VerifySelectedLineItemIsEditable();
            // Null means nothing is selected or the row is a gratuity extra.
            if (selectedItem == null) return;
            if (selectedItem.Status == LineItem.LineItemStatus.Cancelled)
            {
                _owner.ShowError(Messages.NotEditableTitle, "Cannot edit cancelled line items");
                return;
            }
            // Paired with ApplyEdit at the end, which runs on every path that gets past the
            // cancelled check, including cancelled dialogs.
            gridLineItems.BeginEdit();

            // Find the backing line item.
            LineItem selectedLineItem = _invoice.Containers.GetByID(selectedItem.ContainerID).LineItems.GetByID(selectedItem.ID);
            // Assigned only in the Extra case; the Normal case uses its own lookup.
            LineItem discount;

            // Determine the type of the selected item and route to the appropriate behavior.
            switch (selectedItem.Type)
            {
                case ItemType.PrepaidAccount:
                    // The dialog receives the invoice and line by ref and can replace either.
                    if (AddPrePaidAccount.ShowEditPrePaidAccount(_autoCompleteUsers, ref _invoice, ref selectedLineItem, this) == DialogResult.OK)
                    {
                        if (CheckDiscountRestrictions())
                            onSaveInvoice();
                    }
                    break;
                case ItemType.GiftCertificate:
                    if (AddGiftCertificate.ShowEditGiftCertificate(ref _invoice, ref selectedLineItem, this) == DialogResult.OK)
                    {
                        if (CheckDiscountRestrictions())
                            onSaveInvoice();
                    }
                    break;
                case ItemType.Extra:
                    // Extras need a primary contact; the check uses PrimaryContactID, while the
                    // add handlers check PrimaryContact.
                    if (!_invoice.PrimaryContactID.HasValue)
                    {
                        MessageBox.Show("Please assign a Primary Guest on the reservation in order to edit the Extras ",
                            "Edit Extras", MessageBoxButtons.OK, MessageBoxIcon.Error
                            );
                        break;
                    }
                    discount = Discount.GetDiscountLineItem(_invoice);
                    // An extra that is itself the discounted product, or sits in the discounted
                    // product's container, is edited through the discount dialog.
                    if (discount != null &&
                        discount.DiscountedProductID != null &&
                        (
                        selectedItem.ID == discount.DiscountedProductID ||
                        selectedItem.ContainerID == discount.DiscountedProductID
                        )
                        )
                        goto case ItemType.Discount;

                    if (_GratuityExtra.HasValue && selectedLineItem.ProductID == _GratuityExtra.Value)
                    {
                        if (AddGratuity.ShowDialog(this, this._invoice, selectedLineItem) == DialogResult.OK)
                        {
                            // The owner is given the current invoice before saving so it holds the
                            // same object the dialog changed.
                            this._owner.InvoiceBridge = _invoice;
                            onSaveInvoice();
                        }
                    }
                    else
                    {
                        if (AddExtra.ShowEditExtra(ref _invoice, ref selectedLineItem, _autoCompleteUsers, this) == DialogResult.OK)
                        {
                            if (CheckDiscountRestrictions())
                                onSaveInvoice();
                        }
                    }
                    break;
                case ItemType.Room:
                    // The room form is built from the whole invoice, so this container lookup is
                    // not passed on.
                    Container container = _invoice.Containers.GetByID(selectedItem.ContainerID);
                    AddRoomForm editRoon = new AddRoomForm(_invoice);
                    // The form's booked invoice replaces the current one only after the discount
                    // check passes; if it fails the form's result is dropped.
                    if (editRoon.ShowDialog(this) == DialogResult.OK)
                    {
                        if (CheckDiscountRestrictions())
                        {
                            _invoice = editRoon.BookedInvoice;
                            _owner.InvoiceBridge = _invoice;
                            onSaveInvoice();
                        }
                    }
                    break;
                case ItemType.Discount:
                    // Refresh the invoice after editing the discount.
                    if (DialogResult.OK == ApplyDiscount.ShowDialog(this, _invoice, false))
                    {
                        if (CheckDiscountRestrictions())
                        {
                            _owner.InvoiceBridge = _invoice;
                            onSaveInvoice();
                        }
                    }
                    break;
                // Normal rows are package lines; only the discounted package routes to the
                // discount dialog, any other shows an error, adding the expand hint when rows are
                // collapsed.
                case ItemType.Normal:
                    LineItem discountline = Discount.GetDiscountLineItem(_invoice);
                    if (discountline != null
                        && discountline.DiscountedProductID.HasValue
                        && selectedItem.ContainerID == discountline.DiscountedProductID.Value)
                        goto case ItemType.Discount;

                    _owner.ShowError(Messages.NotEditableTitle,
                        string.Format(Messages.PackageNotEditable, (cbExpandLineItems.Checked ? "" : "check \"Expand Items\" and ")));
                    break;
            }

            // Apply edit on the grid.
            gridLineItems.ApplyEdit();

        }

        /// <summary>
        /// Adjusts displayed text and font per cell without changing the bound data.
        /// </summary>
        private void gridLineItems_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            InvoiceItemDisplay item = gridLineItems.Rows[e.RowIndex].DataBoundItem as InvoiceItemDisplay;
            if (item == null) return;
            // In the expanded view, non-normal rows inside a lodging container are indented four
            // spaces so they read as children of their room.
            if (e.ColumnIndex == colLineItemName.Index &&
                cbExpandLineItems.Checked &&
                (
                    item.Type != ItemType.Normal
                    && item.ContainerType == Norvedex.Pms.Business.Container.ContainerType.Lodging
                )
                )
            {
                e.Value = "    " + item.Name;
            }

            // With post-tax prices on, the bound Amount is replaced by the item's Total; when
            // Total is null the cell keeps the bound amount and its font is not touched.
            if (e.ColumnIndex == colLineItemAmount.Index)
            {
                if (item.Total != null)
                {
                    if (cbShowPostTax.Checked)
                        e.Value = item.Total;
                    if (item.Status == LineItem.LineItemStatus.Cancelled)
                    {
                        // Setting the font on the cell's own style also covers the case where the
                        // item stops being cancelled, since the else branch restores the column
                        // font.
                        gridLineItems[e.ColumnIndex, e.RowIndex].Style.Font = _strikeFont;
                    }
                    else
                    {
                        gridLineItems[e.ColumnIndex, e.RowIndex].Style.Font = colLineItemAmount.InheritedStyle.Font;
                    }
                }
            }

        }

        /// <summary>
        /// Enter edits the selected row. In the expanded view, Up and Down on a room row skip the
        /// rows of that room's container and land on the first row of another container.
        /// </summary>
        private void gridLineItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (gridLineItems.SelectedRows.Count <= 0)
                return;

            // Marking the key handled stops the grid from moving to the next row.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                EditLineItem();
                return;
            }

            InvoiceItemDisplay selectedItem = gridLineItems.SelectedRows[0].DataBoundItem as InvoiceItemDisplay;

            // If it isn't the room item, short circuit.
            if (!cbExpandLineItems.Checked || selectedItem == null || selectedItem.Type != ItemType.Room)
                return;

            // If the key is neither Up nor Down these stay at -1, 0 and -1, so the loop below
            // starts at its halt index and never runs.
            int jumpIndex = -1;
            int jumpDirection = 0;
            int haltIndex = -1;

            // Example of Down: rows 0 to 2 belong to room container A and row 3 to container B;
            // with row 0 selected the scan checks rows 1 and 2, skips them, and selects row 3.
            if (e.KeyCode == Keys.Down && gridLineItems.SelectedRows[0].Index >= 0)
            {
                jumpIndex = gridLineItems.SelectedRows[0].Index + 1;
                jumpDirection = 1;
                haltIndex = gridLineItems.Rows.Count;
            }
            else if (e.KeyCode == Keys.Up && gridLineItems.SelectedRows[0].Index < gridLineItems.Rows.Count - 1)
            {
                jumpIndex = gridLineItems.SelectedRows[0].Index - 1;
                jumpDirection = -1;
                haltIndex = -1;
            }

            // If no row from another container is found, e.Handled stays false and the grid's
            // normal arrow handling runs.
            for (int index = jumpIndex; index != haltIndex; index += jumpDirection)
            {
                InvoiceItemDisplay temp = gridLineItems.Rows[index].DataBoundItem as InvoiceItemDisplay;
                if (temp != null && temp.ContainerID != selectedItem.ContainerID)
                {
                    e.Handled = true;
                    gridLineItems.Rows[index].Selected = true;
                    break;
                }
            }


        }

        /// <summary>
        /// Refresh re-runs CellFormatting, which switches the amount shown between Amount and
        /// Total.
        /// </summary>
        private void cbShowPostTax_CheckedChanged(object sender, EventArgs e)
        {
            gridLineItems.Refresh();
        }

        /// <summary>
        /// A full refresh is needed because the tax flag changes the recalculated totals.
        /// </summary>
        private void cbTaxExempt_CheckStateChanged(object sender, EventArgs e)
        {
            RefreshInvoiceItems();
        }

        /// <summary>
        /// Every add handler needs a primary contact first; the invoice is saved only when the
        /// dialog returns OK.
        /// </summary>
        private void toolbarLineItems_AddAddOnPackageClick(object sender, EventArgs e)
        {
            if (this._invoice.PrimaryContact == null)
            {
                _owner.ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
                return;
            }
            gridLineItems.BeginEdit();

            if (AddExtra.ShowAddAddOnPackage(ref _invoice, _autoCompleteUsers, this) == DialogResult.OK)
                onSaveInvoice();

            gridLineItems.ApplyEdit();
        }

        private void toolbarLineItems_AddExtraClick(object sender, EventArgs e)
        {
            if (this._invoice.PrimaryContact == null)
            {
                _owner.ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
                return;
            }
            // Retry means the dialog added an extra and asks to add another: the invoice is saved
            // and the dialog reopens. OK saves and stops; any other result stops without saving.
            DialogResult result = DialogResult.Retry;
            while (result == DialogResult.Retry)
            {
                gridLineItems.BeginEdit();
                result = AddExtra.ShowAddExtra(ref _invoice, _autoCompleteUsers, this);
                if (result == DialogResult.OK || result == DialogResult.Retry)
                    onSaveInvoice();
                gridLineItems.ApplyEdit();
            }
        }

        private void toolbarLineItems_AddGiftCertificateClick(object sender, EventArgs e)
        {
            if (this._invoice.PrimaryContact == null)
            {
                _owner.ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
                return;
            }
            gridLineItems.BeginEdit();
            if (AddGiftCertificate.ShowAddGiftCertificate(ref _invoice, this) == DialogResult.OK)
                onSaveInvoice();
            gridLineItems.ApplyEdit();
        }

        private void toolbarLineItems_AddPrePaidAccountClick(object sender, EventArgs e)
        {
            if (this._invoice.PrimaryContact == null)
            {
                _owner.ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
                return;
            }
            gridLineItems.BeginEdit();
            if (AddPrePaidAccount.ShowAddPrePaidAccount(_autoCompleteUsers, ref _invoice, this) == DialogResult.OK)
                onSaveInvoice();
            gridLineItems.ApplyEdit();
        }

        /// <summary>
        /// Refuses to open the room dialog when the stay falls outside the server's date matrix
        /// range. Unlike the other add handlers, ApplyEdit is called here only when a room was
        /// booked.
        /// </summary>
        private void toolbarLineItems_AddRoomClick(object sender, EventArgs e)
        {
            if (this._invoice.PrimaryContact == null)
            {
                _owner.ShowError(Messages.NoPrimaryContactTitle, Messages.NoPrimaryContactMessage);
                return;
            }


            if (_invoice.CheckOutDate != null && _invoice.CheckOutDate > Session.State.Server.MaxDateInMatrixes)
            {
                PmsForm.ShowMessage(_owner, Messages.InvoiceDateToFarInFuture);
                return;
            }
            if (_invoice.CheckInDate != null && _invoice.CheckInDate < Session.State.Server.MinDateInMatrixes)
            {
                PmsForm.ShowMessage(_owner, Messages.InvoiceDateToFarInPast);
                return;
            }
            bool refreshPendingConfirmedStatistics = false;


            gridLineItems.BeginEdit();
            AddRoomForm results = new AddRoomForm(_invoice);
            results.ShowAllRooms = true;
            if (results.ShowDialog(this) == DialogResult.OK)
            {
                // The form returns a new invoice object, so both this control and the owner are
                // pointed at it before saving.
                _invoice = results.BookedInvoice;

                _owner.InvoiceBridge = _invoice;
                onSaveInvoice();

                refreshPendingConfirmedStatistics = true;
            }
            if (refreshPendingConfirmedStatistics) 
                gridLineItems.ApplyEdit();
        }

        /// <summary>
        /// Deletes the selected row after confirmation. Items tied to the discount remove the
        /// discount instead, and the result is saved only if the discount rules still hold.
        /// </summary>
        private void toolbarLineItems_DeleteClick(object sender, EventArgs e)
        {
            InvoiceItemDisplay selectedItem = VerifySelectedLineItemIsDeletable();
            if (selectedItem == null) return;
            gridLineItems.BeginEdit();

            string message = String.Format("Are you sure you want to delete '{0}'?", selectedItem.Name);
            if (_owner.ShowDeleteConfirmation(message, "Confirm Delete") == DialogResult.Yes)
            {
                Container lineItemContainer = _invoice.Containers.GetByID(selectedItem.ContainerID);
                // Holds a gift certificate or prepaid account marked deleted, so it can be saved
                // only after the invoice passes the discount check.
                PaymentAccountBase deletedAccount = null;

                switch (selectedItem.Type)
                {
                    // Normal and room rows remove their whole container, not just the line.
                    case ItemType.Normal:
                    case ItemType.Room:
                        LineItem discount = Discount.GetDiscountLineItem(_invoice);
                        if (discount != null && discount.DiscountedProductID != null
                            && selectedItem.ID == discount.DiscountedProductID.Value)
                            goto case ItemType.Discount;

                        // The pending edit is committed and saved first; the saved invoice is a
                        // new object, so the container is looked up again by ID before removal.
                        _invoice.ApplyEdit();

                        // when deleting containers, save the invoice, assign it, 
                        // start editing again and then remove the container
                        _invoice = _invoice.Save();
                        _owner.InvoiceBridge = _invoice;
                        _invoice.BeginEdit();

                        // Remove the container that has the selected line item in it.
                        _invoice.Containers.Remove(_invoice.Containers.GetByID(lineItemContainer.ID));

                        break;
                    case ItemType.Discount:
                        Discount.RemoveDiscount(_invoice);
                        break;
                    case ItemType.Extra:
                        LineItem discountline = Discount.GetDiscountLineItem(_invoice);
                        if (discountline != null
                            && discountline.DiscountedProductID != null
                                && (selectedItem.ID == discountline.DiscountedProductID
                                || selectedItem.ContainerID == discountline.DiscountedProductID)
                        )
                            goto case ItemType.Discount;

                        lineItemContainer.LineItems.Remove(lineItemContainer.LineItems.GetByID(selectedItem.ID));
                        break;
                    case ItemType.GiftCertificate:
                        LineItem giftCert = lineItemContainer.LineItems.GetByID(selectedItem.ID);
                        double? gcProdID = giftCert.ProductID;
                        // Deleting a gift certificate or prepaid account line also expires the
                        // linked account, saved below only once the invoice is kept;
                        // Value throws if the line has no product ID.
                        GiftCertificateAccount gca = GiftCertificateAccount.GetByProductID(gcProdID.Value);
                        gca.Status = AccountStatus.Deleted;
                        deletedAccount = gca;
                        lineItemContainer.LineItems.Remove(giftCert);
                        break;
                    case ItemType.PrepaidAccount:
                        // Like the gift certificate case, the account is found through the line's
                        // product ID and marked deleted.
                        LineItem PrepaidAcct = lineItemContainer.LineItems.GetByID(selectedItem.ID);
                        PrePaidAccount ppa = PrePaidAccount.GetByProductID(PrepaidAcct.ProductID.Value);
                        ppa.Status = AccountStatus.Deleted;
                        deletedAccount = ppa;
                        lineItemContainer.LineItems.Remove(PrepaidAcct);
                        break;


                }
                // If the deletion breaks the discount's rules, CheckDiscountRestrictions reloads
                // the invoice, discarding the in-memory removal, and the account is left as it was.
                if (CheckDiscountRestrictions())
                {
                    if (deletedAccount != null)
                        deletedAccount.Save();
                    onSaveInvoice();
                }
            }
            gridLineItems.ApplyEdit();

        }

        /// <summary>
        /// Same path as double-click and Enter.
        /// </summary>
        private void toolbarLineItems_EditClick(object sender, EventArgs e)
        {
            EditLineItem();
        }

        /// <summary>
        /// Returns the selected display item, or null when nothing is selected or the row is a
        /// gratuity extra.
        /// </summary>
        private InvoiceItemDisplay VerifySelectedLineItemIsEditable()
        {
            if (gridLineItems.SelectedRows.Count == 0)
            {
                return null;
            }
            InvoiceItemDisplay theItem = gridLineItems.SelectedRows[0].DataBoundItem as InvoiceItemDisplay;

            if (theItem != null &&
                theItem.Type == ItemType.Extra &&
                _GratuityExtra.HasValue && _GratuityExtra.Value == theItem.ProductID
                )
                return null;

            return theItem;
        }

        /// <summary>
        /// Returns the selected display item, or null when nothing is selected or the row is a room
        /// on a rate-booked reservation, which also shows an error.
        /// </summary>
        private InvoiceItemDisplay VerifySelectedLineItemIsDeletable()
        {
            if (gridLineItems.SelectedRows.Count == 0)
            {
                return null;
            }
            InvoiceItemDisplay theItem = gridLineItems.SelectedRows[0].DataBoundItem as InvoiceItemDisplay;
            if (this._invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate && theItem.Type == ItemType.Room)
            {
                _owner.ShowError(Messages.CannotModifyTitle, Messages.CannotDeleteEvdaRiaRoomMessage);
                theItem = null;
            }
            return theItem;
        }

        /// <summary>
        /// Adds a discount only when the reservation has a primary contact and no discount yet.
        /// </summary>
        private void toolbarLineItems_AddDiscountClick(object sender, EventArgs e)
        {
            if (!_invoice.PrimaryContactID.HasValue)
            {
                MessageBox.Show("Please assign a Primary Guest on the reservation in order to edit the Extras ",
                    "Edit Extras", MessageBoxButtons.OK, MessageBoxIcon.Error
                    );
                return;
            }

            // If a discount already exists, do not allow adding another one.
            if (Discount.GetDiscount(this._invoice) != null)
            {
                this._owner.ShowError("Discounts", "You can not apply more than one discount per reservation.");
                return;
            }
            gridLineItems.BeginEdit();
            // Refresh the invoice after adding the discount.
            if (DialogResult.OK == ApplyDiscount.ShowDialog(this, _invoice, true))
            {
                _owner.InvoiceBridge = _invoice;
                onSaveInvoice();
            }
            gridLineItems.ApplyEdit();

        }


        /// <summary>
        /// Passing null as the line item makes the gratuity dialog add a new one rather than edit.
        /// </summary>
        private void toolbarLineItems_AddGratuityClick(object sender, EventArgs e)
        {
            if (!_invoice.PrimaryContactID.HasValue)
            {
                MessageBox.Show("Please assign a Primary Guest on the reservation in order to edit the Extras ",
                    "Edit Extras", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            gridLineItems.BeginEdit();
            if (AddGratuity.ShowDialog(this, _invoice, null) == DialogResult.OK)
            {
                _owner.InvoiceBridge = _invoice;
                onSaveInvoice();
            }
            gridLineItems.ApplyEdit();
        }

        /// <summary>
        /// Checks discount restrictions and shows a message if restrictions
        /// can't be met.
        /// </summary>
        /// <returns>True if discount is accepted.</returns>
        protected bool CheckDiscountRestrictions()
        {
            Discount discount = Discount.GetDiscount(this._invoice);
            if (discount != null)
            {
                // The creation date and the discount's use count feed the restriction check;
                // blackout dates are checked separately.
                if (discount.PassesRestrictions(_invoice, _invoice.GetCreationDate(), discount.Uses)
                    && discount.BlackOuts.FreeOfBlackOuts(_invoice, false))
                    return true;
                MessageBox.Show("Sorry, you cannot edit this invoice because it would cause the attached discount \"" + discount.Name + "\"" +
                    Environment.NewLine + "to become invalid.Please delete the discount and then try again.", "Discount Restrictions");
                // Reloading by ID drops every unsaved change, and the owner and grid are refreshed
                // to the stored copy so callers skip their save when this returns false.
                _invoice = Invoice.Get(_invoice.ID);
                _owner.InvoiceBridge = _invoice;
                this.RefreshInvoiceItems();
                return false;
            }
            return true;
        }


    }
}
