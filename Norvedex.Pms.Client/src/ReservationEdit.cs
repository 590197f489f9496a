/*
 * Runs the edit window for a single invoice: a reservation, a group invoice or a retail sale.
 * Assigning SelectedInvoice fetches the invoice's transaction manager and binding helper, adds a
 * zero-amount authorization for a held card that lacks one, picks the guest panel and report
 * templates, and then binds the controls. The Load handler runs later. It builds the line-items
 * panel that matches the invoice type and passes it the same manager, helper, binding source and
 * invoice. The invoice must therefore be assigned before the form loads, because the Load handler,
 * GroupActions and HelpMapId all read _invoice without a null check.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.HAPI;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;

namespace Norvedex.Pms.Client
{
    public partial class ReservationEdit : InvoiceLockableForm
    {
        /// <summary>
        /// Marks the form as creating a new invoice. GroupActions reads it to hide the
        /// group-reservation button for ungrouped invoices and to disable the group link for every
        /// invoice type.
        /// </summary>
        public bool IsAdd
        {
            get { return _isAdd; }
            set { _isAdd = value; }
        }

        /// <summary>
        /// The setter runs only when a different reference is assigned, so reassigning the same
        /// instance does not rebuild anything. The value must be non-null, because its ID is read
        /// at once. Each new invoice gets a fresh transaction manager, binding helper, transaction
        /// list and set of bindings.
        /// </summary>
        private Invoice SelectedInvoice
        {
            get { return _invoice; }
            set
            {
                if (_invoice != value)
                {
                    _invoice = value;
                    // The manager is looked up by invoice ID and the Invoice type. The binding
                    // helper wraps both, and the balance labels, the toolbar and the action
                    // buttons later bind to that helper.
                    _transManager =
                        TransactionManager.Get(_invoice.ID, typeof(Invoice));
                    _bindHelp = new InvoiceTransactionBindingHelper(_invoice,
                        _transManager);
                    lblCreatedOn.Text = @"Created On " +
                        _invoice.CreationDate.ToShortDateString();
                    lblCreatedOn.Visible = true;
                    // Only the transactions that pass FilteredForDisplay are kept, and this list
                    // is what the hold check below scans.
                    _displayTransactions =
                        TransactionCollection.Get(_invoice.ID,
                            EntityTypeMap.GetTableNameByEntityType(
                                _invoice.GetType())).FilteredForDisplay;

                    // A card on hold needs one Authorization entry. For example, an invoice with a
                    // held card and only cash payments gets a zero-amount authorization through
                    // NonChargingCardGateway, which is committed at once. If an Authorization is
                    // already in the displayed list, nothing is created.
                    if (_invoice.CardOnHold != null)
                    {
                        bool onhold = false;
                        foreach (Transaction t in _displayTransactions)
                        {
                            if (t.Type == Transaction.TransactionType.Authorization
                            )
                            {
                                onhold = true;
                                break;
                            }
                        }

                        if (!onhold)
                        {
                            // The card gets the company's card encryption key before it is handed
                            // to CreateTransaction.
                            _invoice.CardOnHold.EncryptionKey =
                                Session.State.Company.CreditCardEncryptionKey;
                            string msg;
                            _transManager.CreateTransaction(
                                                _invoice.CardOnHold,
                                                Transaction.TransactionType.Authorization,
                                                0,
                                                new NonChargingCardGateway(),
                                                "", DateTime.Now, out msg, null, null, null, false, false);
                            _transManager.CommitTransactions(out msg, _invoice);
                            // The list is reloaded after the commit so that the new authorization
                            // is part of the displayed transactions.
                            _displayTransactions =
                                TransactionCollection.Get(_invoice.ID,
                            EntityTypeMap.GetTableNameByEntityType(
                                _invoice.GetType())).FilteredForDisplay;
                        }
                    }

                    // SwitchPrimaryGuest may write PrimaryContact and Source onto the invoice. It
                    // runs before the binding source receives the invoice, so the bound controls
                    // read those values afterward.
                    RefreshAccounts();
                    SwitchInvoiceViewMode(_invoice.Type);
                    SwitchPrimaryGuest(_invoice.PrimaryContact);
                    // The binding source gets its data before AddBindings, because most of the
                    // bindings added there point at _invoiceWrapper.
                    _invoiceWrapper.DataSource = _invoice;
                    AddBindings();

                }
            }
        }

        /// <summary>
        /// Unlike SelectedInvoice, this setter only replaces the field. It does not fetch a
        /// transaction manager, rebuild bindings or refresh the panels.
        /// </summary>
        public override Invoice InvoiceBridge
        {
            get { return _invoice; }
            set { _invoice = value; }
        }

        /// <summary>
        /// The lookup key is the form Name followed by the invoice type name. With a Name of
        /// ReservationEdit and a Group invoice, the key is ReservationEditGroup. If the enum
        /// defines that name, its value is returned; otherwise the base class value is used.
        /// </summary>
        public override HelpMapId HelpMapId
        {
            get
            {
                if (Enum.IsDefined(typeof(HelpMapId),
                    Name + _invoice.Type.ToString()))
                    return (HelpMapId)Enum.Parse(typeof(HelpMapId),
                        Name + _invoice.Type.ToString());
                return base.HelpMapId;
            }
        }

        /// <summary>
        /// The binding source and dictionary are created before InitializeComponent, and the stored
        /// positions are loaded right after it.
        /// </summary>
        public ReservationEdit()
        {
            _invoiceWrapper = new BindingSource();
            _shortTransaction = new Dictionary<double, string>();

            InitializeComponent();
            gridCorrespondence.User = Session.UserSettings;
            gridCorrespondence.ParentForm = Name;
            LoadFormPositions(@"ReservationEditPositions",
                Session.UserSettings);
            // The resize handler is called directly, with a null sender, so the layout follows the
            // size restored by LoadFormPositions.
            ReservationEdit_ResizeEnd(null, new EventArgs());

            // These guest detail controls are removed from and re-added to tblPrimaryGuest as the
            // primary guest changes.
            _showHideGuest = new List<Control>(new Control[]
            {
                lblAddressLabel, lblAddress, lblPhoneLabel, lblPhone,
                lblEmailLabel, lblEmail, lblCompanyLabel, lblCompany
            });
            // When the invoice is a retail sale, these controls are taken out of tblAdditional.
            _showHideInvoiceType = new List<Control>(new Control[]
            {
                lblStatus, txtStatus, lblGroupName, txtGroupName,
                linkSource, ddlSource, linkReason, ddlReason
            });
            // When the invoice is a retail sale, these actions are hidden.
            _hideActions = new List<ToolStripMenuItem>(new ToolStripMenuItem[]
            {
                btnCheckIn, btnCheckOut, btnChangeDates, btnCancelRes
            });
            // The same criteria object serves two queries. Sources are fetched first, ordered by
            // StringValue.
            var criteria =
                new MetaAttributeCollection.Criteria(
                    recordId: null, category: MetaCategory.Enumerators.ToString(),
                    name:
                        EnumeratorType
                            .SourceType.ToString());
            criteria.OrderBy = @"StringValue";
            _sources = MetaAttributeCollection.Get(criteria);
            // Only Name changes for the reasons query, so reasons keep the same category and
            // StringValue ordering.
            criteria.Name = EnumeratorType.ReasonType
                .ToString();
            _reasons = MetaAttributeCollection.Get(criteria);
            _settings = MetaAttributeCollection.Get(
                 new MetaAttributeCollection.Criteria(
                Session.State.Token,
                 MetaCategory.PropertySettings,
                 MetaCategory.PropertySettings));
            RefreshUsers();
            autoComplete.QueryDropdownVerticalExtent =
                QueryDropdownVerticalExtent;
            // QueryDropdownVerticalExtent is handed to the autocomplete panel so it can size its
            // dropdown.
            autoComplete.ItemActivated +=
                AutocompleteItemActivated;
            btnPaymentAction.Visible = false;
            // ShowNotesError is static, so this subscription to the Invoice-level event does not
            // hold a reference to the form.
            Invoice.NotifyOnNotesTruncated +=
                ShowNotesError;

            // The Load handler reads _invoice, so SelectedInvoice has to be set before the form is
            // shown.
            Load += ReservationEditLoad;
        }

        /// <summary>
        /// Group invoices get an InvoicesActions panel whose save callback goes to
        /// GroupInvoiceSaveUpdate. Every other type gets a LineItemsActions panel whose save
        /// callback goes to SaveInvoiceAfterLineItemEdit. Both panels share the same
        /// RefreshLineItems handler.
        /// </summary>
        private void ReservationEditLoad(object sender, EventArgs e)
        {
            if (_invoice.Type == Invoice.InvoiceType.Group)
            {
                _lineItems = new InvoicesActions(this);
                _lineItems.RefreshLineItems +=
                    RefreshLineItems;
                _lineItems.SaveInvoice +=
                    GroupInvoiceSaveUpdate;
                grpPrimaryGuest.Text = @"2. Group Contact";

                // Only group invoices show the available-funds label and the apply-funds button.
                lblAvFunds.Visible = true;
                lblFunds.Visible = true;
                btnApplyFunds.Visible = true;
            }
            else
            {
                _lineItems = new LineItemsActions(this);
                _lineItems.RefreshLineItems +=
                    RefreshLineItems;
                _lineItems.SaveInvoice +=
                    SaveInvoiceAfterLineItemEdit;

            }



            GroupActions();

            // The panel fills grpLineItems. Its toolbar is then kept in _toolbarLineItems.
            _lineItems.Dock = DockStyle.Fill;
            grpLineItems.Controls.Add(_lineItems);
            _toolbarLineItems = _lineItems.Toolbar;
            _lineItems.AutoCompleteUsers = _autoCompleteUsers;
            // The panel works on the same manager, helper and binding source as the form, so a
            // change made through either side shows in both.
            _lineItems.TransactionManager = _transManager;
            _lineItems.BindingHelper = _bindHelp;
            _lineItems.RetailSaleType = _retailSaleType;
            _lineItems.InvoiceWrapper = _invoiceWrapper;
            _lineItems.SelectedInvoice = _invoice;

            // Owner is dereferenced here, so the form needs an owner when it loads. When that
            // owner is another ReservationEdit, the new window opens 10 pixels right of and below
            // it rather than directly on top of it.
            if (Owner.GetType() == GetType())
            {
                Location = new System.Drawing.Point(Owner.Location.X + 10, Owner.Location.Y + 10);
            }
        }

        /// <summary>
        /// Sets up the group-related controls for one of three cases: the invoice is itself a
        /// group, it belongs to a group, or it has no group. Payment and refund items added in the
        /// second case are removed again in the third, so switching an invoice out of a group
        /// undoes them.
        /// </summary>
        private void GroupActions()
        {
            // A group invoice hides the per-reservation actions and relabels its group boxes for
            // group totals.
            if (_invoice.Type == Invoice.InvoiceType.Group)
            {
                linkGroupLabel.Visible = false;
                grpLineItems.Text = @"Reservations in this Group";
                grpTransactions.Text = @"Transactions for this Group";
                lblPaymentsLabel.Text = @"Total Group Payments";

                btnCheckIn.Visible = false;
                btnCheckOut.Visible = false;
                btnChangeDates.Visible = false;
                btnCancelRes.Visible = false;
                btnDeleteRes.Text = @"Delete Group";
                btnWaitlistRes.Visible = false;
                btnGroupReservation.Visible = false;
            }
            else
            {
                // A member of a group cannot edit the group name. It gets a Group entry under both
                // the payment and the refund dropdowns.
                if (_invoice.GroupInvoiceID.HasValue)
                {
                    txtGroupName.Enabled = false;
                    btnGroupReservation.Visible = false;
                    linkGroupLabel.Text = @"Group: " + _invoice.GroupName;
                    var dpi =
                        toolbarPayments.Items["_addPaymentBtn"] as
                        ToolStripDropDownButton;

                    // The check uses the payment item's key only, so repeated calls do not add the
                    // items twice. The refund item is added whenever the payment item is.
                    if ((dpi != null) && (!dpi.DropDownItems.ContainsKey
                            ("_addGroupAccountPaymentBtn")))
                    {
                        var paymentButton = new XToolStripMenuItem();
                        paymentButton.Name = @"_addGroupAccountPaymentBtn";
                        paymentButton.Overflow = ToolStripItemOverflow.Never;
                        paymentButton.Size = new System.Drawing.Size(46, 22);
                        paymentButton.Text = @"Group";
                        paymentButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        // The tag carries the request type that GroupButtonClick receives through
                        // the sender.
                        paymentButton.Tag = TransactionRequestType
                            .PaymentGroup;
                        dpi.DropDownItems.Add(paymentButton);
                        paymentButton.Click += GroupButtonClick;

                        // dpi is reused, and now holds the refund dropdown.
                        dpi =
                            toolbarPayments.Items["_addRefundBtn"] as
                            ToolStripDropDownButton;
                        var refundButton = new XToolStripMenuItem();
                        refundButton.Name = @"_addGroupAccountRefundBtn";
                        refundButton.Overflow = ToolStripItemOverflow.Never;
                        refundButton.Size = new System.Drawing.Size(46, 22);
                        refundButton.Text = @"Group";
                        refundButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        refundButton.Tag = TransactionRequestType
                            .RefundGroup;

                        // The refund item is built and given its click handler even when the
                        // refund dropdown is missing. In that case it is simply never shown.
                        if (dpi != null)
                            dpi.DropDownItems.Add(refundButton);
                        refundButton.Click += GroupButtonClick;
                    }
                }
                else
                {
                    txtGroupName.Enabled = true;
                    linkGroupLabel.Text = @"Add to Group";

                    if (IsAdd)
                    {
                        btnGroupReservation.Visible = false;
                    }

                    // Each Group item is removed by key only if it exists, so running this for an
                    // invoice that never had them changes nothing.
                    var dpi = toolbarPayments.Items["_addPaymentBtn"] as ToolStripDropDownButton;
                    if (dpi != null)
                    {
                        var index = dpi.DropDownItems.IndexOfKey("_addGroupAccountPaymentBtn");
                        if (index >= 0)
                        {
                            dpi.DropDownItems.RemoveAt(index);
                        }
                        dpi =
                            toolbarPayments.Items["_addRefundBtn"] as ToolStripDropDownButton;
                        if (dpi != null)
                        {
                            index = dpi.DropDownItems.IndexOfKey("_addGroupAccountRefundBtn");
                            if (index >= 0)
                            {
                                dpi.DropDownItems.RemoveAt(index);
                            }
                        }
                    }
                }
            }

            // A new invoice cannot follow the group link, whatever its type.
            if (IsAdd)
            {
                linkGroupLabel.Enabled = false;
            }
        }

        /// <summary>
        /// Runs after the group line-items panel saves. A saved invoice is saved again here, and
        /// Save's result replaces _invoice. Every holder of the old reference is then re-pointed:
        /// the panel, the binding source, the binding helper and the correspondence grid.
        /// </summary>
        private void GroupInvoiceSaveUpdate(bool condition)
        {
            _groupadded = true;
            RefreshUsers();
            if (!_invoice.IsNew)
            {
                // ApplyEdit is called before Save, and the object Save returns is kept in place of
                // the old one.
                _invoice.ApplyEdit();
                _invoice = _invoice.Save();
            }
            _lineItems.InvoiceBridge = _invoice;
            _invoiceWrapper.DataSource = _invoice;
            _bindHelp.Invoice = _invoice;
            gridCorrespondence.DataSource = _invoice.Correspondence;
        }

        private static void ShowNotesError(string message)
        {
            MessageBox.Show(message);
        }

        private void SwitchInvoiceViewMode(Invoice.InvoiceType type)
        {
            // New print and email managers are built on each call from the templates of their
            // buttons. Exactly one pair of Populate methods then fills them.
            _printManager = new InvoiceReportManager(btnPrint.TemplateManager);
            _emailManager = new InvoiceReportManager(btnEmail.TemplateManager);

            if (type == Invoice.InvoiceType.RetailSale)
            {
                grpReservationInfo.Visible = false;
                tblDateOfSale.Dock = DockStyle.Top;
                tblDateOfSale.Visible = true;
                grpPrimaryGuest.Text = @"Customer";
                grpLineItems.Text = @"Select Extras";
                grpTransactions.Text = @"Payments";
                // Layout is suspended while several controls are removed, so the table lays itself
                // out once.
                tblAdditional.SuspendLayout();
                foreach (Control c in _showHideInvoiceType)
                {
                    tblAdditional.Controls.Remove(c);
                }
                tblAdditional.ResumeLayout();

                foreach (ToolStripMenuItem tsmi in _hideActions)
                {
                    tsmi.Visible = false;
                }

                lblConfirmNum.Text = @"Order #";
                btnDeleteRes.Text = @"Delete Retail Sale";

                _printManager.PopulatePrintRetail();
                _emailManager.PopulateEmailRetail();
                
            }
            else
            {
                // This choice follows the runtime class, GroupInvoice, rather than the InvoiceType
                // value tested above.
                if (_invoice is GroupInvoice)
                {
                    _printManager.PopulatePrintGroupReservation();
                    _emailManager.PopulateEmailGroupReservation();
                }
                else
                {
                    _printManager.PopulatePrintReservation();
                    _emailManager.PopulateEmailReservation();
                }
            }
        }

        /// <summary>
        /// Sets the invoice's primary contact and shows either a search box or that guest's
        /// details. A guest with unsaved changes is saved first. If Save throws, the error is
        /// logged and the unsaved guest object is still used.
        /// </summary>
        private void SwitchPrimaryGuest(User guest)
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod()))
            {
                if (guest != null && guest.IsDirty)
                {
                    try
                    {
                        guest.ApplyEdit();
                        guest = guest.Save();
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("Problem saving changes to user", ex);
                    }
                }
                _invoice.PrimaryContact = guest;
                // The guest's source is copied only when the invoice has none, so a source already
                // on the invoice is kept.
                if (guest != null
                    && !string.IsNullOrEmpty(guest.Source)
                    && string.IsNullOrEmpty(_invoice.Source))
                {
                    _invoice.Source = guest.Source;
                }

                // With no guest, the panel switches to searching and every detail control is taken
                // out of the table.
                if (guest == null)
                {
                    autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Searching;
                    lblFindExisting.Text = @"Find Existing:";
                    foreach (Control c in _showHideGuest)
                    {
                        tblPrimaryGuest.Controls.Remove(c);
                    }
                }
                else
                {
                    autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
                    lblFindExisting.Text = @"Name:";

                    // All eight detail controls are added back, company ones included. The company
                    // pair is removed again below when the guest has no company.
                    tblPrimaryGuest.Controls.AddRange(_showHideGuest.ToArray());
                    // Other names follow a semicolon. A guest named Ann Lee with other names Bob
                    // Lee shows as "Ann Lee; Bob Lee". Without other names, only the full name is
                    // shown.
                    autoComplete.WaitText = guest.FullName +
                                            (string.IsNullOrEmpty(guest.OtherNames)
                                                ? ""
                                                : "; " +
                                                  guest.OtherNames);
                    lblAddress.Text = guest.Address1;
                    lblPhone.Text = guest.PhoneList;
                    lblEmail.Text = guest.EmailList;

                    // The name cannot be changed when the client manager reports a lock on this
                    // guest's record.
                    autoComplete.DisableUserChanges = ClientManager.Current.LockExists(0,
                        guest.ID, EntityTypeMap.GetTableNameByEntityType(guest.GetType()));

                    // A company name adds a fifth row to the table. Without one, the table shrinks
                    // to four rows.
                    if (!string.IsNullOrEmpty(guest.CompanyName))
                    {
                        tblPrimaryGuest.RowCount = 5;
                        lblCompany.Text = guest.CompanyName;
                    }
                    else
                    {
                        tblPrimaryGuest.Controls.Remove(lblCompanyLabel);
                        tblPrimaryGuest.Controls.Remove(lblCompany);
                        tblPrimaryGuest.RowCount = 4;
                    }

                }
            }
        }

        #region Properties

        /// <summary>
        /// Reads from the line-items panel, which exists only after the Load handler has run.
        /// </summary>
        public bool EditEnabled
        {
            get { return _lineItems.EditEnabled; }
        }

        /// <summary>
        /// Both checks must pass: the invoice allows another room, and the binding helper reports
        /// the invoice as editable.
        /// </summary>
        public bool AddRoomEnabled
        {
            get
            {
                return _invoice.CanAddRoom &&
                       _bindHelp.IsEditable;
            }
        }

        #endregion

        #region Form Functions


        /// <summary>
        /// Binds the form's controls to the binding source and to the binding helper. Retail sales,
        /// and any form with _retailSaleType set, bind only a sale date with a minimal range of 0.
        /// Reservations bind arrival and departure with a minimal range of 1. Payment tags are
        /// assigned by position, so the tags depend on the designer's order of toolbar and dropdown
        /// items.
        /// </summary>
        private void AddBindings()
        {
            if (_invoice.Type == Invoice.InvoiceType.RetailSale ||
                _retailSaleType != null)
            {
                DefaultBind(
                    dateOfSale,
                    _invoiceWrapper,
                    "CheckInDate");
                dateRangeController.MinimalRange = 0;
            }
            else
            {
                // Both date pickers are enabled only while CanChangeCheckinCheckoutDates is true.
                // That binding updates as soon as the property changes.
                dateRangeController.ApplyIfMasterDisabled = true;
                DefaultBind(
                    dateArrival,
                    _invoiceWrapper,
                    "CheckInDate");
                DefaultBind(
                    dateDeparture,
                    _invoiceWrapper,
                    "CheckOutDate");
                dateArrival.DataBindings.Add(
                    "Enabled",
                    _invoiceWrapper,
                    "CanChangeCheckinCheckoutDates", false,
                    DataSourceUpdateMode.OnPropertyChanged);
                dateDeparture.DataBindings.Add(
                    "Enabled",
                    _invoiceWrapper,
                    "CanChangeCheckinCheckoutDates", false,
                    DataSourceUpdateMode.OnPropertyChanged);
                DefaultBind(
                    txtArrivalTime,
                    _invoiceWrapper,
                    "ArrivalTime");
                DefaultBind(
                    txtDepartureTime,
                    _invoiceWrapper,
                    "DepartureTime");
                dateRangeController.MinimalRange = 1;
            }

            // The reservation and guest groups follow the helper's IsEditable. The line-items
            // group stays enabled either way.
            grpReservationInfo.DataBindings.Add(
                "Enabled",
                _bindHelp,
                "IsEditable");
            grpPrimaryGuest.DataBindings.Add(
                "Enabled",
                _bindHelp,
                "IsEditable");
            grpLineItems.Enabled = true;
            RefreshPayments();

            toolbarPayments.DataBindings.Add(
                "AddCreditCardHoldEnabled",
                _bindHelp,
                "CanAddHoldCard");

            // Item 0 is taken to be the payment dropdown with at least seven entries. Reordering
            // them in the designer changes which request type each entry sends.
            var dpi =
                (ToolStripDropDownButton)toolbarPayments.Items[0];

            // Set tags on account buttons
            dpi.DropDownItems[0].Tag =
                TransactionRequestType.PaymentCreditCard;
            dpi.DropDownItems[1].Tag =
                TransactionRequestType.PaymentCash;
            dpi.DropDownItems[2].Tag =
                TransactionRequestType.PaymentCheck;
            dpi.DropDownItems[3].Tag =
                TransactionRequestType.PaymentHouseGift;
            dpi.DropDownItems[4].Tag =
                TransactionRequestType.PaymentThirdParty;
            dpi.DropDownItems[5].Tag =
                TransactionRequestType.PaymentPrePaid;
            dpi.DropDownItems[6].Tag =
                TransactionRequestType.PaymentOther;

            // The third toolbar item is the card hold button.
            toolbarPayments.Items[2].Tag = TransactionRequestType.CreditCardHold;


            // Item 1 is taken to be the refund dropdown, with the same seven-entry order as the
            // payment list.
            dpi =
                (ToolStripDropDownButton)toolbarPayments.Items[1];
            // Set tags on refund buttons

            dpi.DropDownItems[0].Tag =
                TransactionRequestType.RefundCreditCard;
            dpi.DropDownItems[1].Tag =
                TransactionRequestType.RefundCash;
            dpi.DropDownItems[2].Tag =
                TransactionRequestType.RefundCheck;
            dpi.DropDownItems[3].Tag =
                TransactionRequestType.RefundHouseGift;
            dpi.DropDownItems[4].Tag =
                TransactionRequestType.RefundThirdParty;
            dpi.DropDownItems[5].Tag =
                TransactionRequestType.RefundPrePaid;
            dpi.DropDownItems[6].Tag =
                TransactionRequestType.RefundOther;
            // BindSettings runs after every tag is set.
            toolbarPayments.BindSettings();

            // Add balance bindings
            lblPayments.DataBindings.Add("Text",
                _bindHelp, "Balance", true,
                DataSourceUpdateMode.OnPropertyChanged, "",
                "C2");
            lblBalance.DataBindings.Add("Text",
                _bindHelp, "BalanceDue", true,
                DataSourceUpdateMode.OnPropertyChanged, "",
                "C2");
            lblFunds.DataBindings.Add("Text",
                _bindHelp, "AvailableFunds", true,
                DataSourceUpdateMode.OnPropertyChanged, "",
                "C2");
            lblBalance.DataBindings.Add("ForeColor",
                _bindHelp, "BalanceColor");

            DefaultBind(
                txtConfirmNum,
                _invoiceWrapper,
                "ConfirmationNumber");

            // The first three BookedOn branches fill Taken By with the channel's name, disable it
            // and make the confirmation number read-only. Taken By is bound to the invoice only in
            // the final branch.
            if (_invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
            {
                ddlTakenBy.Text =
                    NameAttribute.GetValue(_invoice.BookedOn);
                ddlTakenBy.Enabled = false;
                ((TextBoxBase)txtConfirmNum).ReadOnly = true;
                ddlSource.DropDownStyle =
                    ComboBoxStyle.DropDown;
                // The source box is switched to DropDown, so it can display the channel name
                // without a list. It is then disabled.
                ddlSource.Text =
                    NameAttribute.GetValue(_invoice.BookedOn);
                ddlSource.Enabled = false;


            }
            else if (_invoice.BookedOn ==
                ReservationBookedOn.GDS)
            {
                ddlTakenBy.Text =
                    NameAttribute.GetValue(_invoice.BookedOn);
                ddlTakenBy.Enabled = false;
                ((TextBoxBase)txtConfirmNum).ReadOnly = true;
                ddlSource.DropDownStyle =
                    ComboBoxStyle.DropDown;
                // Here the source text is set once from the invoice rather than bound to it.
                ddlSource.Text = _invoice.Source;
            }
            else if (_invoice.BookedOn ==
                        ReservationBookedOn.Webervations ||
                        _invoice.BookedOn ==
                        ReservationBookedOn.BookingEngine)
            {
                ddlTakenBy.Text =
                    NameAttribute.GetValue(_invoice.BookedOn);
                ddlTakenBy.Enabled = false;
                ((TextBoxBase)txtConfirmNum).ReadOnly = true;
                // These channels keep the list of sources bound to the invoice's Source, but Taken
                // By stays fixed.
                BindComboBox(ddlSource, "StringValue",
                    "StringValue", _sources);
                DefaultBind(
                    ddlSource,
                    _invoiceWrapper,
                    "Source");
            }
            else
            {
                // The list is filled before binding, so the bound TakenBy value has an entry to
                // match.
                PopulateTakenByList();
                DefaultBind(
                    ddlTakenBy,
                    _invoiceWrapper,
                    "TakenBy");

                BindComboBox(ddlSource, "StringValue",
                             "StringValue", _sources);
                DefaultBind(
                    ddlSource,
                    _invoiceWrapper,
                    "Source");
            }

            DefaultBind(
                txtStatus,
                _invoiceWrapper,
                "DerivedStatus");

            DefaultBind(
                txtGroupName,
                _invoiceWrapper,
                "GroupName");

            BindComboBox(ddlReason, "StringValue",
                "StringValue", _reasons);
            DefaultBind(
                ddlReason,
                _invoiceWrapper,
                "Reason");

            // The custom-fields control receives both text and boolean values, and it writes back
            // as they change.
            customFields.DataBindings.Add("FieldValues",
                _invoiceWrapper, "CustomFields", true,
                DataSourceUpdateMode.OnPropertyChanged, null);
            customFields.DataBindings.Add("CheckValues",
                _invoiceWrapper, "CustomBooleans", true,
                DataSourceUpdateMode.OnPropertyChanged, null);
            DefaultBind(
                txtGuestNotes,
                _invoiceWrapper,
                "GuestNotes");
            DefaultBind(
                txtInternalNotes,
                _invoiceWrapper,
                "Notes");
            gridCorrespondence.DataSource = _invoice.Correspondence;
            // Edit is enabled for exactly one selected row, and Delete for any selection.
            toolbarCorrespondence.DataBindings.Add(
                "EditEnabled", gridCorrespondence,
                "HasSingleSelectedRow");
            toolbarCorrespondence.DataBindings.Add(
                "DeleteEnabled", gridCorrespondence,
                "HasSelectedRows");
            gridCorrespondence.ContextMenuStrip =
                toolbarCorrespondence.DerivedContextMenuStrip;

            // The menu items take the form's context, so the form's re-reads of the helper's bindings cover them
            foreach (var item in new[] { btnCheckIn, btnCheckOut, btnChangeDates, btnCancelRes, btnDeleteRes, btnWaitlistRes })
                item.BindingContext = BindingContext;
            btnCheckIn.DataBindings.Add("Enabled",
                _bindHelp, "CanCheckIn");
            btnCheckOut.DataBindings.Add("Enabled",
                _bindHelp, "CanCheckOut");
            btnChangeDates.DataBindings.Add("Enabled",
                _bindHelp, "CanChangeDates");
            btnCancelRes.DataBindings.Add("Enabled",
                _bindHelp, "CanCancel");
            btnDeleteRes.DataBindings.Add("Enabled",
                _bindHelp, "CanDelete");
            btnWaitlistRes.DataBindings.Add("Enabled",
                _bindHelp, "CanWaitlist");

            // For the first BookedOn value tested above, print and email are enabled and cancel
            // and delete are disabled.
            if (_invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate
            )
            {
                btnPrint.Enabled = true;
                btnEmail.Enabled = true;
                btnCancelRes.Enabled = false;
                btnDeleteRes.Enabled = false;
            }

            // Visibility follows the active user's permissions, separately from the Enabled
            // bindings on the same buttons.
            btnDeleteRes.Visible = Session.ActiveUser.DeletePermission;
            btnCancelRes.Visible = Session.ActiveUser.CancelPermission;
        }

        /// <summary>
        /// Fills Taken By with the innkeepers' names, first name first. The invoice's current value
        /// is appended when it is not among them. For example, a TakenBy of "Front Desk" with no
        /// matching innkeeper is added at the end, so the DropDownList style can still show it.
        /// </summary>
        private void PopulateTakenByList()
        {
            var source = new AutoCompleteStringCollection();
            UserCollection users =
                UserCollection.Get(UserType.Innkeeper);
            if (users != null)
            {
                foreach (User user in users)
                {
                    source.Add(user.FullNameFirstFirst);
                }
            }

            if (!string.IsNullOrEmpty(_invoice.TakenBy) &&
                !source.Contains(_invoice.TakenBy))
            {
                source.Add(_invoice.TakenBy);
            }

            ddlTakenBy.DataSource = source;
            ddlTakenBy.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            ddlTakenBy.AutoCompleteSource = AutoCompleteSource.ListItems;
            ddlTakenBy.DropDownStyle = ComboBoxStyle.DropDownList;

            // Selecting a value can throw, and any exception is swallowed. The list is left with
            // no forced selection.
            try
            {
                ddlTakenBy.SelectedItem = _invoice.TakenBy;
            }
            catch (Exception)
            {
                // Ignore, most likely this user has not yet been added
            }
        }
        #endregion

    }
}
