/*
 * Holds the reservation form's actions: correspondence add, edit and delete, static check-in,
 * check-out, change-dates, cancel and delete workflows that take the invoice by ref, the dialog
 * launcher, and the payments tree logic. Each static workflow checks the invoice lock through
 * AssertNotLocked, and all of them except delete first check the user's update permission. They
 * then ask the user where needed and replace the caller's invoice with the object the business
 * call returns. The check-in, check-out, date and cancel buttons save through
 * SaveInvoiceAfterLineItemEdit(true) when their workflow returns true. Payment nodes are nested by
 * referencing transaction ID, and the selected node decides which payment buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.PaymentControls;
using Norvedex.Pms.UI.Win;


namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Reservation Edit Form
    /// </summary>
    public partial class ReservationEdit : InvoiceLockableForm
    {
        #region Methods

        /// <summary>
        /// Insert Transaction node.
        /// </summary>
        private bool InsertNode(TreeNodeCollection collection, TreeNode node)
        {
            // Searches the collection, and recursively every subtree, for the first node the new
            // transaction node relates to, and puts the new node in that node's place. It returns
            // true once the node is placed and false if nothing matched, leaving the tree
            // unchanged. A node whose Tag is not a Transaction is never matched but its children
            // are still searched.
            Transaction nodeTrans = node.Tag as Transaction;

            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i] != null)
                {
                    Transaction existingTrans = collection[i].Tag as Transaction;
                    if (existingTrans != null && nodeTrans != null)
                    {
                        // First case: the new transaction references the existing one directly,
                        // comparing the string reference with the existing ID's string form.
                        if (nodeTrans.ReferencingTransactionID == existingTrans.ID.ToString())
                        {
                            TreeNode existingNode = collection[i];
                            // Removing and reinserting at index i keeps the new node in the same
                            // position the existing node had among its siblings.
                            collection.Remove(existingNode);
                            collection.Insert(i, node);
                            node.Nodes.Add(existingNode);
                            // An authorization that refers to a payment is relabelled as a payment
                            // capture by swapping the type name in its text.
                            if (nodeTrans.Type == Transaction.TransactionType.Authorization
                                && existingTrans.Type == Transaction.TransactionType.Payment)
                            {
                                node.Text = node.Text.Replace(Transaction.TransactionType.Authorization.ToString(), "Payment Capture");
                            }

                            // The existing node drops to child level, so its text is reset to its
                            // short form from _shortTransaction, keyed by transaction ID. If it
                            // was already labelled "Payment Capture", that label is reapplied to
                            // the short text.
                            if (existingNode.Text.StartsWith("Payment Capture"))
                            {
                                existingNode.Text = _shortTransaction[((Transaction)existingNode.Tag).ID];
                                existingNode.Text = existingNode.Text.Replace(Transaction.TransactionType.Authorization.ToString(), "Payment Capture");
                            }
                            else
                            {
                                existingNode.Text = _shortTransaction[((Transaction)existingNode.Tag).ID];
                            }

                            return true;
                        }
                    }

                    // Second case: both transactions reference the same non-null transaction, so
                    // they are siblings. The new node takes the existing node's place, and the
                    // existing node becomes its first child.
                    if (nodeTrans != null && existingTrans != null && nodeTrans.ReferencingTransactionID != null &&
                        nodeTrans.ReferencingTransactionID == existingTrans.ReferencingTransactionID)
                    {
                        TreeNode existingNode = collection[i];
                        collection.Remove(existingNode);
                        collection.Insert(i, node);
                        node.Nodes.Insert(0, existingNode);
                        existingNode.Text = _shortTransaction[((Transaction)existingNode.Tag).ID];
                        // Moves the existing node's children up under the new node, walking from
                        // last to first and always inserting at index 1 so their order is kept.
                        // Example: with children A, B, C the new node's children go [E, C], then
                        // [E, B, C], then [E, A, B, C].
                        for (int j = existingNode.Nodes.Count - 1; j >= 0; j--)
                        {
                            TreeNode childNode = existingNode.Nodes[j];
                            existingNode.Nodes.RemoveAt(j);
                            node.Nodes.Insert(1, childNode);
                        }
                        return true;
                    }

                    // No match at this level, so the search descends into this node's children and
                    // stops at the first successful insert.
                    if (collection[i].Nodes.Count > 0)
                    {
                        if (InsertNode(collection[i].Nodes, node))
                            return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// CorresAddEdDelAddClick.
        /// </summary>
        private void CorresAddEdDelAddClick(object sender, EventArgs e)
        {
            // The add dialog is bracketed by the grid's BeginEdit and ApplyEdit so the change made
            // to _invoice.Correspondence is applied to the grid.
            gridCorrespondence.BeginEdit();

            CorrespondenceEdit.ShowCorrespondenceAdd(_invoice.Correspondence, _invoice.ID, _invoice.GetType(), this);

            gridCorrespondence.ApplyEdit();
        }

        /// <summary>
        /// GridCorrespondenceCellDoubleClick.
        /// </summary>
        private void GridCorrespondenceCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header was double-clicked, which opens no editor.
            if (e.RowIndex >= 0)
                EditCorrespondence();
        }

        /// <summary>
        /// GridCorrespondenceKeyDown.
        /// </summary>
        private void GridCorrespondenceKeyDown(object sender, KeyEventArgs e)
        {
            // Handling Return here, and only with a selected row, is what EditCorrespondence
            // needs, since it reads SelectedRows[0].
            if (e.KeyCode == Keys.Return && gridCorrespondence.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditCorrespondence();

            }
        }

        /// <summary>
        /// CorresAddEdDelEditClick.
        /// </summary>
        private void CorresAddEdDelEditClick(object sender, EventArgs e)
        {
            EditCorrespondence();
        }

        /// <summary>
        /// EditCorrespondence.
        /// </summary>
        private void EditCorrespondence()
        {
            // Expects at least one selected row and that its bound item is an Activity. The edit
            // dialog changes that activity between the grid's BeginEdit and ApplyEdit.
            gridCorrespondence.BeginEdit();

            Activity selectedActivity = (Activity)gridCorrespondence.SelectedRows[0].DataBoundItem;
            CorrespondenceEdit.ShowCorrespondenceEdit(selectedActivity, this);

            gridCorrespondence.ApplyEdit();
        }

        /// <summary>
        /// CorresAddEdDelDeleteClick.
        /// </summary>
        private void CorresAddEdDelDeleteClick(object sender, EventArgs e)
        {
            if (gridCorrespondence.SelectedRows.Count > 0)
            {
                // Nothing is removed unless the user confirms. The Contains check makes a row
                // whose activity is not in the invoice's correspondence list a no-op.
                if (ShowDefaultDeleteConfirmation(Messages.Correspondence) == DialogResult.Yes)
                {
                    gridCorrespondence.BeginEdit();

                    Activity selectedActivity = (Activity)gridCorrespondence.SelectedRows[0].DataBoundItem;

                    if (_invoice.Correspondence.Contains(selectedActivity))
                        _invoice.Correspondence.Remove(selectedActivity);

                    gridCorrespondence.ApplyEdit();
                }
            }
        }

        /// <summary>
        /// BtnActionsClick.
        /// </summary>
        private void BtnActionsClick(object sender, EventArgs e)
        {
            // Opens the actions menu at the button's bottom-left corner, dropping down and to the
            // right.
            menuActions.Show(btnActions, new Point(0, btnActions.Height), ToolStripDropDownDirection.BelowRight);
        }

        #region Methods Invoice specific

        #region Check In

        /// <summary>
        /// CheckInInvoice.
        /// </summary>
        public static bool CheckInInvoice(ref Invoice invoice, PmsForm parentForm, bool suppressWarnings)
        {
            // Starts true, so with suppressWarnings the invoice is checked in without any prompt
            // once the permission and lock checks pass.
            bool shouldCheckIn = true;
            if (!AssertUpdatePmsDataPermission(parentForm, Session.ActiveUser))
            {
                return false;
            }

            // A locked invoice skips all prompts and returns false.
            if (AssertNotLocked(parentForm, Session.ActiveUser, invoice))
            {

                if (!suppressWarnings)
                {
                    // An invoice that is already checked out first asks whether to check in again.
                    // If the user declines, no further prompts appear.
                    if (invoice.Status == Invoice.InvoiceStatus.CheckedOut)
                    {
                        shouldCheckIn = InfoBoxWithMemory.ShowDialog(parentForm, Messages.GenericErrorTitle, Messages.HideCheckinAgainConfirmation, "HideCheckinAgainConfirmation", Session.UserSettings, MessageBoxButtons.YesNo);
                    }

                    if (shouldCheckIn)
                    {
                        DateTime now = DateTime.Now;
                        // Warns when today is before the planned check-in date. Example: check-in
                        // on the 10th and today the 8th shows the warning with the 10th. A null
                        // check-in date becomes DateTime.MinValue here, so that case falls through
                        // to the later branches.
                        if (now.Date < invoice.CheckInDate.GetValueOrDefault().Date)
                        {
                            string msg = string.Format(Messages.CheckInWarningMessage, invoice.CheckInDate.GetValueOrDefault().ToShortDateString());
                            shouldCheckIn = PmsForm.ShowDefaultYesNoWarning(parentForm, Messages.CheckInWarningTitle, msg) == DialogResult.Yes;
                        }
                        else if (invoice.Status == Invoice.InvoiceStatus.Pending)
                        {
                            // Pending and normal invoices each use their own confirmation, and
                            // each keeps its remembered choice under its own key in
                            // Session.UserSettings.
                            shouldCheckIn = InfoBoxWithMemory.ShowDialog(parentForm, Messages.ConfirmCheckInTitle, Messages.ConfirmCheckInPending, "HideCheckInPendingConfirmation", Session.UserSettings);
                        }
                        else
                        {
                            shouldCheckIn = InfoBoxWithMemory.ShowDialog(parentForm, Messages.ConfirmCheckInTitle, Messages.ConfirmCheckInMessage, "HideCheckInConfirmation", Session.UserSettings);
                        }
                    }
                }
                if (shouldCheckIn)
                {
                    // CheckIn returns the invoice object to keep. Assigning it through ref hands
                    // it back to the caller, who then saves that object.
                    invoice = invoice.CheckIn();
                }
            }
            else
            {
                shouldCheckIn = false;
            }
            return shouldCheckIn;
        }

        /// <summary>
        /// BtnCheckInClick.
        /// </summary>
        private void BtnCheckInClick(object sender, EventArgs e)
        {
            // On success the refreshed _invoice, set through ref, is saved by
            // SaveInvoiceAfterLineItemEdit.
            if (CheckInInvoice(ref this._invoice, this, false))
            {
                SaveInvoiceAfterLineItemEdit(true);
            }
        }
        #endregion

        #region Check Out
        /// <summary>
        /// CheckOutInvoice.
        /// </summary>
        public static bool CheckOutInvoice(ref Invoice invoice, PmsForm parentForm, bool suppressWarnings)
        {
            // Mark the room of each lodging or room container of this reservation as dirty as of today.
            foreach (Container container in invoice.Containers)
            {
                // Marks rooms dirty as of today for lodging packages and lodging containers. This
                // runs first, before the permission, lock and confirmation steps.
                if (container.IsLodgingPackage || container.Type == Norvedex.Pms.Business.Container.ContainerType.Lodging)
                {
                    foreach (LineItem item in container.LineItems)
                    {
                        if (item.Type == LineItem.LineItemType.Room)
                        {
                            // Only the first room line item with a product ID in each container is
                            // marked. The break leaves the inner loop, and the outer loop moves on
                            // to the next container.
                            if (item.ProductID.HasValue)
                            {
                                Room room = Room.Get(item.ProductID.Value);
                                room.IsRoomDirty = DateTime.Today;
                                room.Save();
                                break;
                            }
                        }
                    }
                }
            }

            // Starts false and is set only by a prompt or by suppressWarnings, so a locked invoice
            // returns false.
            bool shouldCheckOut = false;
            if (!AssertUpdatePmsDataPermission(parentForm, Session.ActiveUser))
            {
                return false;
            }


            if (AssertNotLocked(parentForm, Session.ActiveUser, invoice))
            {
                if (!suppressWarnings)
                {
                    DateTime now = DateTime.Now;
                    // Warns when today is past the planned check-out date. Example: check-out on
                    // the 12th and today the 14th shows the warning with the 12th. A null
                    // check-out date becomes DateTime.MinValue, so it always takes this branch.
                    if (now.Date > invoice.CheckOutDate.GetValueOrDefault().Date)
                    {
                        string msg = string.Format(Messages.CheckOutWarningMessage, invoice.CheckOutDate.GetValueOrDefault().ToShortDateString());
                        shouldCheckOut = PmsForm.ShowDefaultYesNoWarning(parentForm, Messages.CheckOutWarningTitle, msg) == DialogResult.Yes;
                    }
                    else
                    {
                        shouldCheckOut = InfoBoxWithMemory.ShowDialog(parentForm, Messages.ConfirmCheckOutTitle, Messages.ConfirmCheckOutMessage, "HideCheckOutConfirmation", Session.UserSettings);
                    }
                }
                else
                {
                    shouldCheckOut = true;
                }

                if (shouldCheckOut)
                {
                    // As with check-in, the returned invoice replaces the caller's reference
                    // through ref.
                    invoice = invoice.CheckOut();
                }
            }
            return shouldCheckOut;
        }

        /// <summary>
        /// BtnCheckOutClick.
        /// </summary>
        private void BtnCheckOutClick(object sender, EventArgs e)
        {
            if (CheckOutInvoice(ref this._invoice, this, false))
            {
                SaveInvoiceAfterLineItemEdit(true);
            }
        }

        #endregion

        #region Change Dates
        /// <summary>
        /// BtnChangeDatesClick.
        /// </summary>
        private void BtnChangeDatesClick(object sender, EventArgs e)
        {
            if (ChangeInvoiceDates(ref this._invoice, this))
            {
                SaveInvoiceAfterLineItemEdit(true);
            }
        }

        /// <summary>
        /// Change Invoice Dates.
        /// </summary>
        public static bool ChangeInvoiceDates(ref Invoice invoice, PmsForm parentForm)
        {
            // Any exception from the permission check, the lock check or the dates dialog is
            // caught, shown as a generic error and reported as false.
            try
            {
                if (!AssertUpdatePmsDataPermission(parentForm, Session.ActiveUser))
                {
                    return false;
                }

                if (AssertNotLocked(parentForm, Session.ActiveUser, invoice))
                {
                    // True only when the dates dialog closes with OK. The dialog can replace the
                    // invoice through the same ref.
                    return InvoiceChangeDates.ShowInvoiceChangeDates(ref invoice, parentForm) == DialogResult.OK;
                }
            }
            catch (Exception)
            {
                PmsForm.ShowError(parentForm, Messages.GenericErrorTitle, Messages.CannotChangeInvoiceDates);
            }
            return false;
        }
        #endregion

        #region Cancel Invoice

        /// <summary>
        /// Cancel Invoice.
        /// </summary>
        public static bool CancelInvoice(ref Invoice invoice, PmsForm parentForm, bool suppressWaitlist)
        {
            // Starts true, so an invoice booked in PMS that is not checked in goes straight to the
            // cancel dialog.
            bool allowCancellation = true;
            if (!AssertUpdatePmsDataPermission(parentForm, Session.ActiveUser))
            {
                return false;
            }

            if (AssertNotLocked(parentForm, Session.ActiveUser, invoice))
            {
                // Reservations booked at the EvdaRia net rate are always refused. Other non-PMS
                // sources get a remembered warning that names the booking source.
                if (invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
                {
                    parentForm.ShowError(Messages.CannotCancelInvoiceTitle, Messages.CannotCancelEvdaRiaMessage);
                    allowCancellation = false;
                }
                else if (invoice.BookedOn != ReservationBookedOn.PMS)
                {
                    allowCancellation = InfoBoxWithMemory.ShowDialog(parentForm, Messages.WarningCancelInvoiceTitle,
                       String.Format(Messages.WarningCancelInvoiceMessage, NameAttribute.GetValue(invoice.BookedOn)), "HideCancelViaOnlineConfirm",
                       Session.UserSettings);
                }
                // Make sure the user wants to cancel if the invoice is already checked in
                else if (invoice.Status == Invoice.InvoiceStatus.CheckedIn)
                    allowCancellation = (parentForm.ShowDefaultYesNoWarning(Messages.WarningCancelInvoiceTitle, Messages.WarningCancelInvoiceCheckedIn) == DialogResult.Yes);
                
                if (allowCancellation)
                {
                    // The cancel dialog does the cancellation itself, and its OK result is what
                    // the method returns.
                    bool canceled = InvoiceCancel.ShowInvoiceCancel(ref invoice, parentForm) == DialogResult.OK;

                    /// Proceed with the waitlist for invoice checkin and out dates.
                    /// If invoice is not a retail sale
                    if (invoice.Type != Invoice.InvoiceType.RetailSale && !suppressWaitlist)
                    {
                        // The waitlist opens after the cancel dialog whatever its result, as long
                        // as both dates are present. The range ends one day before check-out.
                        // Example: check-in on the 10th and check-out on the 13th gives the 10th
                        // to the 12th.
                        if (invoice.CheckInDate != null && invoice.CheckOutDate != null)
                        {
                            WaitList.ShowWaitList(parentForm, invoice.CheckInDate.Value, invoice.CheckOutDate.Value.AddDays(-1), true);    
                        } 
                    }

                    return canceled;
                }
            }
            return false;
        }

        /// <summary>
        /// BtnCancelResClick.
        /// </summary>
        private void BtnCancelResClick(object sender, EventArgs e)
        {
            if (CancelInvoice(ref this._invoice, this, false))
            {
                // After cancellation the reservation info, primary guest and line-item add and
                // delete controls are disabled before saving.
                grpReservationInfo.Enabled = false;
                grpPrimaryGuest.Enabled = false;

                _toolbarLineItems.AddEnabled = false;
                _toolbarLineItems.DeleteEnabled = false;

                SaveInvoiceAfterLineItemEdit(true);
            }
        }

        #endregion

        #region DeleteInvoice
        /// <summary>
        /// BtnDeleteResClick.
        /// </summary>
        private void BtnDeleteResClick(object sender, EventArgs e)
        {
            // A deleted invoice closes the form with OK. Nothing is saved here, because
            // DeleteInvoice has already deleted it.
            if (DeleteInvoice(ref _invoice, this, false, false))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// BtnWaitlistResClick.
        /// </summary>
        private void BtnWaitlistResClick(object sender, EventArgs e)
        {
            // Waitlist changes the invoice's state in memory, and the save persists it.
            _invoice.Waitlist();
            SaveInvoiceAfterLineItemEdit(true);
        }

        /// <summary>
        /// Delete Invoice.
        /// </summary>
        public static bool DeleteInvoice(ref Invoice invoice, PmsForm parentForm, bool suppressWarnings, bool suppressWaitList)
        {
            // Starts false. If the lock check fails the list stays null, but the delete block
            // below never runs, so it is never read.
            bool shouldDelete = false;
            List<ProductBase> prePaidAndGiftCertificates = null;

            if (AssertNotLocked(parentForm, Session.ActiveUser, invoice))
            {
                // Any gift certificate or prepaid account whose balance no longer matches its face
                // value blocks the delete. It does so silently when suppressWarnings is set.
                prePaidAndGiftCertificates = GetGiftCertificatesAndPrePaids(invoice, true); //check if any used GCs or PPs
                if (prePaidAndGiftCertificates.Count > 0)
                {
                    if (!suppressWarnings)
                    {
                        parentForm.ShowError(Messages.CannotDeleteInvoiceTitle, Messages.CannotDeleteInvoiceWithUsedGiftCertificates);
                    }
                    return false;
                }
                // Collects every gift certificate and prepaid product on the invoice, used or not.
                // These are deleted along with the invoice.
                prePaidAndGiftCertificates = GetGiftCertificatesAndPrePaids(invoice, false);

                // EvdaRia net-rate bookings leave shouldDelete false, so they are never deleted,
                // even with suppressWarnings.
                if (invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
                {
                    if (!suppressWarnings)
                    {
                        parentForm.ShowError(Messages.CannotDeleteInvoiceTitle, Messages.CannotDeleteEvdaRiaMessage);
                    }
                }
                else if (!suppressWarnings)
                {
                    // Only the first matching case prompts. Checked-in invoices, then each invoice
                    // type, then unused gift certificates on any other type. A type that matches
                    // none and has no certificates is not deleted.
                    if (invoice.Status == Invoice.InvoiceStatus.CheckedIn)
                    {
                        shouldDelete = parentForm.ShowDefaultYesNoWarning(Messages.ConfirmCancellationTitle, Messages.ConfirmCheckInCancellationMessage) == DialogResult.Yes;
                    }
                    else if (invoice.Type == Invoice.InvoiceType.Reservation)
                    {
                        shouldDelete = parentForm.ShowDefaultYesNoWarning(Messages.DeleteInvoiceTitle, Messages.DeleteInvoiceMessage) == DialogResult.Yes;
                    }
                    else if (invoice.Type == Invoice.InvoiceType.RetailSale)
                    {
                        shouldDelete = parentForm.ShowDefaultYesNoWarning(Messages.DeleteRetailSaleTitle, Messages.DeleteRetailSaleMessage) == DialogResult.Yes;
                    }
                    else if (invoice.Type == Invoice.InvoiceType.Group)
                    {
                        shouldDelete = parentForm.ShowDefaultYesNoWarning(Messages.DeleteGroupTitle, Messages.DeleteGroupMessage) == DialogResult.Yes;
                    }
                    else if (prePaidAndGiftCertificates.Count > 0)
                    {
                        shouldDelete = parentForm.ShowDefaultYesNoWarning(Messages.DeleteGCsTitle, Messages.DeleteGCsMessage) == DialogResult.Yes;
                    }
                }
                else
                {
                    shouldDelete = true;
                }
            }
            if (shouldDelete)
            {
                try
                {
                    // Gift certificate and prepaid products are deleted before the invoice. Other
                    // product types in the list are skipped by the switch.
                    foreach (ProductBase item in prePaidAndGiftCertificates)
                    {
                        switch (item.Type)
                        {
                            case ProductBaseType.GiftCertificate:
                                ((GiftCertificate)item).Delete();
                                break;
                            case ProductBaseType.PrePaidAccount:
                                ((PrePaidAccountProduct)item).Delete();
                                break;
                        }
                    }

                    // Now cancel the invoice
                    invoice.CancelEdit();
                    // CancelEdit drops pending in-memory edits before Delete. The returned object
                    // replaces the caller's invoice and supplies the type and dates used for the
                    // waitlist.
                    invoice = invoice.Delete();
                    
                    /// Proceed with the waitlist for invoice checkin and out dates.
                    /// If invoice is not a retail sale
                    if (invoice.Type != Invoice.InvoiceType.RetailSale && !suppressWaitList)
                    {
                        // Same waitlist range as cancellation: check-in to the day before
                        // check-out.
                        if (invoice.CheckInDate != null && invoice.CheckOutDate != null)
                        {
                            WaitList.ShowWaitList(parentForm, invoice.CheckInDate.Value, invoice.CheckOutDate.Value.AddDays(-1), true);    
                        } 
                    }
                    
                }
                catch (Exception ex)
                {
                    // Any failure during the product or invoice deletes is shown with its message
                    // and reported as false.
                    parentForm.ShowError("Error", ex.Message);
                    return false;
                }
            }
            return shouldDelete;
        }

        /// <summary>
        /// Get Gift Certificates and PrePaidAccounts.
        /// </summary>
        private static List<ProductBase> GetGiftCertificatesAndPrePaids(Invoice invoice, bool usedOnly)
        {
            // Builds the list by scanning every line item's product, keeping only gift certificate
            // and prepaid account types.
            List<ProductBase> GCs = new List<ProductBase>();
            foreach (Container container in invoice.Containers)
            {
               foreach (LineItem item in container.LineItems)
               {
                  ProductBase prod = item.Product;
                  ProductBaseType type = prod.Type;
                  if (type == ProductBaseType.GiftCertificate || type == ProductBaseType.PrePaidAccount)
                  {
                     // In used-only mode, a product counts as used when its account's face value
                     // differs from its balance. Example: face value 100 and balance 60 is kept,
                     // while 100 and 100 is not. An account lookup that throws leaves the product
                     // out.
                     if (usedOnly)
                     {
                        // check for existing account
                        decimal faceValue;
                        decimal balance;
                        try
                        {
                           if (type == ProductBaseType.GiftCertificate)
                           {
                              GiftCertificateAccount acct = GiftCertificateAccount.GetByProductID(prod.ID);
                              faceValue = acct.FaceValue;
                              balance = acct.Balance;
                           }
                           else
                           {
                              PrePaidAccount acct = PrePaidAccount.GetByProductID(prod.ID);
                              faceValue = acct.FaceValue;
                              balance = acct.Balance;
                           }
                           if (faceValue != balance)
                           {
                              GCs.Add(prod);
                           }
                        }
                        catch (Exception) { }
                     }
                     else
                     {
                        GCs.Add(prod);
                     }
                  }
               }
            }
            return GCs;
        }
        #endregion

        #endregion

        #region Show Form
        /// <summary>
        /// ShowReservationEdit.
        /// </summary>
        public static DialogResult ShowReservationEdit(Invoice invoice, bool isAdd, Control owner)
        {
            // Opens the editor without a retail-sale payment type, so the title comes from the
            // invoice type.
            return ShowReservationEdit(invoice, isAdd, owner, null);
        }

        /// <summary>
        /// ShowReservationEdit.
        /// </summary>
        public static DialogResult ShowReservationEdit(Invoice invoice, bool isAdd, Control owner, PaymentAccountBase.PaymentAccountType? retailSaleType)
        {
            // Stays Abort if the invoice is null or an exception is thrown before the dialog
            // returns.
            DialogResult res = DialogResult.Abort;
            Log.InfoFormat("starting ShowReservationEdit()");
            try
            {
                if (invoice != null)
                {
                    // Read before the dialog so the parent's edit is applied or cancelled to match
                    // the dialog result.
                    bool invoiceHasParent = (invoice.Parent != null);

                    owner.Cursor = Cursors.WaitCursor;

                    using (ReservationEdit edit = new ReservationEdit())
                    {
                        if (isAdd)
                        {
                            // New invoices record the active user's full name as the person who
                            // took them.
                            invoice.TakenBy = Session.ActiveUser.FullNameFirstFirst;
                        }

                        edit.IsAdd = isAdd;
                        edit._retailSaleType = retailSaleType;
                        edit.SelectedInvoice = invoice;

                        // A retail-sale payment type gives the form its title from the payment
                        // account list. Otherwise the title follows the invoice type, and an
                        // unlisted type leaves the default title.
                        if (retailSaleType.HasValue)
                        {
                            edit.Text = PmsForm.GenerateFormTitle(isAdd, PaymentAccountList.GetTitle(retailSaleType.Value), "");
                        }
                        else
                        {
                            switch (invoice.Type)
                            {
                                case Invoice.InvoiceType.RetailSale:
                                    {
                                        edit.Text = PmsForm.GenerateFormTitle(isAdd, Messages.RetailSale, "");
                                        break;
                                    }
                                case Invoice.InvoiceType.Reservation:
                                    {
                                        edit.Text = PmsForm.GenerateFormTitle(isAdd, Messages.Reservation, "");
                                        break;
                                    }
                                case Invoice.InvoiceType.Group:
                                    {
                                        edit.Text = PmsForm.GenerateFormTitle(isAdd, Messages.Group, "");
                                        break;
                                    }
                            }
                        }

                        // The dialog is shown under the invoice lock. Only OK saves the form's
                        // _invoice, and the saved object replaces the local invoice.
                        res = edit.ShowDialogWithLock(owner, Session.ActiveUser, Session.UserSettings, invoice);

                        if (res == DialogResult.OK)
                        {
                            if (invoiceHasParent)
                            {
                                invoice.Parent.ApplyEdit();
                            }
                            invoice = edit._invoice.Save();
                        }
                        else
                        {
                            if (invoiceHasParent)
                            {
                                invoice.Parent.CancelEdit();
                            }
                        }
                    }

                    owner.Cursor = Cursors.Default;

                    // The static _splitIntoGroup flag is cleared before use, so the follow-up runs
                    // once. A group invoice is created from the saved invoice and opened in a new
                    // editor, whose result becomes the return value.
                    if (ReservationEdit._splitIntoGroup)
                    {
                        ReservationEdit._splitIntoGroup = false;
                        GroupInvoice gInvoice = GroupInvoice.Get(invoice.CreateGroupInvoice());
                        res = ShowReservationEdit(gInvoice, false, owner);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown, and the method returns whatever result it had
                // reached.
                Log.ErrorFormat("Problem showing the reservation edit. {0}", ex.Message);
            }
            Log.InfoFormat("ending ShowReservationEdit()");
            return res;
        }

        #endregion

        #region Payments

        /// <summary>
        /// TreePaymentsAfterSelect.
        /// </summary>
        private void TreePaymentsAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Each selection starts from the action button hidden and edit and delete enabled. The
            // rules below only take permissions away, except a refund, which can give delete back.
            btnPaymentAction.Visible = false;
            toolbarPayments.UnbindableDeleteEnabled = true;
            toolbarPayments.DeleteEnabled = true;
            toolbarPayments.UnbindableEditEnabled = true;
            toolbarPayments.EditEnabled = true;

            if (treePayments.SelectedNode != null)
            {
                Transaction selectedTransaction = treePayments.SelectedNode.Tag as Transaction;
                if (selectedTransaction == null)
                    return;

                // The credit card rules apply only when the CreditCardQuickbooksEnabled property
                // setting is on.
                if (_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksEnabled"].BoolValue)
                {
                    if (selectedTransaction.PaymentAccount is CreditCardAccount)
                    {
                        //if you have an capture or authorization with a Authnet id, we can't delete it...
                        if (!String.IsNullOrEmpty(selectedTransaction.CreditCardTransactionId))
                        {
                            // A credit card transaction with a processor transaction ID cannot be
                            // deleted.
                            toolbarPayments.UnbindableDeleteEnabled = false;
                            toolbarPayments.DeleteEnabled = false;

                            //if it is an authorization, and contains an authnet id, then it can be voided or refunded
                            if (selectedTransaction.Type == Transaction.TransactionType.Authorization &&
                                !String.IsNullOrEmpty(selectedTransaction.CreditCardTransactionId))
                            {
                                // Sums the amounts of successful Begin-event refunds and voids
                                // that reference this authorization. The button shows only while
                                // the authorization amount plus that sum stays above zero.
                                // Example: 100 with children totalling -40 gives 60 and shows
                                // "Void/Refund", while -100 gives 0 and hides it.
                                decimal refundedOrVoided = 0;
                                //get the desired capture transaction
                                foreach (Transaction child in _transManager.Transactions)
                                {
                                    if (child.ReferencingTransactionID == selectedTransaction.ID.ToString() &&
                                        child.Status == Transaction.TransactionStatus.Success &&
                                        child.Event == Transaction.TransactionEvent.Begin)
                                    {
                                        if (child.Type == Transaction.TransactionType.Refund ||
                                            child.Type == Transaction.TransactionType.Void)
                                        {
                                            refundedOrVoided += child.Amount;
                                        }
                                    }
                                }
                                if ((selectedTransaction.Amount + refundedOrVoided) > 0)
                                {
                                    btnPaymentAction.Text = "Void/Refund";
                                    btnPaymentAction.Visible = true;
                                }
                            }
                            else if (selectedTransaction.Type == Transaction.TransactionType.Payment &&
                                !String.IsNullOrEmpty(selectedTransaction.CreditCardTransactionId))
                            {
                                //don't show the capture action button in the root node of the tree (backtrack 1)
                                if (!(treePayments.SelectedNode.Parent != null &&
                                    treePayments.SelectedNode.Parent.Tag is Transaction &&
                                    (treePayments.SelectedNode.Parent.Tag as Transaction).ReferencingTransactionID ==
                                    selectedTransaction.ID.ToString()))
                                {
                                    btnPaymentAction.Text = "Capture";
                                    btnPaymentAction.Visible = true;
                                }
                            }
                        }

                        // A refund without an Intuit session ticket can still be deleted, even
                        // after the ID rule above disabled delete.
                        if (selectedTransaction.Type == Transaction.TransactionType.Refund &&
                            String.IsNullOrEmpty(selectedTransaction.IntuitSessionTicket))
                        {
                            toolbarPayments.UnbindableDeleteEnabled = true;
                            toolbarPayments.DeleteEnabled = true;
                        }
                    }
                }

                //direct deposit transactions can be neither edited nor deleted
                if (selectedTransaction.PaymentAccount is DirectDepositAccount)
                {
                    // Direct deposit always wins. Edit and delete are both turned off regardless
                    // of the earlier rules.
                    toolbarPayments.DeleteEnabled = false;
                    toolbarPayments.UnbindableDeleteEnabled = false;
                    toolbarPayments.UnbindableEditEnabled = false;
                    toolbarPayments.EditEnabled = false;

                    return;
                }
            }
            else
            {
                // With no selected node, nothing can be edited or deleted.
                toolbarPayments.DeleteEnabled = false;
                toolbarPayments.UnbindableDeleteEnabled = false;
                toolbarPayments.UnbindableEditEnabled = false;
                toolbarPayments.EditEnabled = false;
            }
        }

        /// <summary>
        /// BtnPaymentActionClick.
        /// </summary>
        private void BtnPaymentActionClick(object sender, EventArgs e)
        {
            // The button acts only on credit card transactions. Any other selection does nothing.
            Transaction selectedTransaction = null;

            if (treePayments.SelectedNode != null)
            {
                selectedTransaction = treePayments.SelectedNode.Tag as Transaction;
            }

            if (selectedTransaction != null && selectedTransaction.PaymentAccount is CreditCardAccount)
            {
                if (selectedTransaction.Type == Transaction.TransactionType.Authorization &&
                    !String.IsNullOrEmpty(selectedTransaction.CreditCardTransactionId))
                {
                    //you have an authorization being voided...
                    if (DialogResult.OK == AddTransactionBaseForm.ShowTransaction(_invoice,_transManager, _autoCompleteUsers,
                        TransactionRequestType.CreditCardHold, TransactionActionType.Edit, this, selectedTransaction))
                    {
                        SaveInvoiceAfterLineItemEdit(true);
                        _bindHelp.TransactionManager = _transManager;
                        RefreshPayments();
                    }
                }
                else if (selectedTransaction.Type == Transaction.TransactionType.Payment &&
                    !String.IsNullOrEmpty(selectedTransaction.CreditCardTransactionId))
                {
                    //you have a capture being captured...
                    if (DialogResult.OK == TransactionCaptureDialog.ShowCaptureDialog(this, selectedTransaction,_transManager, _invoice))
                    {
                        SaveInvoiceAfterLineItemEdit(true);
                        _bindHelp.TransactionManager = _transManager;

                        Norvedex.Pms.Business.GroupInvoice group = _invoice as Norvedex.Pms.Business.GroupInvoice;
                        if (group != null)
                        {
                            // For group invoices, the captured amount is added to the group fund
                            // balance. Example: a balance of 50 and an amount of -80 gives -30, so
                            // the update is refused and the method returns before RefreshPayments.
                            decimal newBalance = group.GroupAccount.Balance + selectedTransaction.Amount;
                            if (newBalance < 0)
                            {
                                MessageBox.Show(this,
                                "Cannot update, the transaction would bring a negative balance in the Group Funds.");
                                return;
                            } 
                            else
                            {
                                // The balance change is saved again after the save that followed
                                // the capture dialog.
                                group.UpdateBalance(newBalance, selectedTransaction.Amount);
                                SaveInvoiceAfterLineItemEdit(true);
                            }

                        }
                        RefreshPayments();
                    }
                }
            }
        }

        #endregion
        #endregion

    }
}
