/*
 * Shows a modal dialog that creates or edits a prepaid account and the invoice line item that
 * sells it. A static entry point sets the invoice and assigns the line item through a setter. That
 * setter loads the existing account or builds a new one, and the entry point then binds the fields
 * and shows the dialog. On OK the dialog checks for an owner and for unique name and number,
 * creates a line item if none exists, copies the account's values onto it, and saves the account
 * and then the invoice. Cancelling rolls back both entities, and the entry point then applies or
 * cancels the edit on the invoice's parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class AddPrePaidAccount : PmsForm
	{
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes the designer components only on an explicit Dispose, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the layout and wires events: the name and number boxes share Number_Validating,
		/// the amount box uses Amount_Validating, OK runs btnSave_Click, and Cancel is both the
		/// form's CancelButton and a Cancel dialog result.
		/// </summary>
		private void InitializeComponent()
        {
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOk = new Norvedex.Common.UI.Win.XButton();
            this.grpDetails = new Norvedex.Common.UI.Win.XGroupBox();
            this.lblBalance = new Norvedex.Common.UI.Win.XLabel();
            this.tblDetails = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblAccountOwner = new Norvedex.Common.UI.Win.XLabel();
            this.lblAccountName = new Norvedex.Common.UI.Win.XLabel();
            this.lblAccountNumber = new Norvedex.Common.UI.Win.XLabel();
            this.lblAmount = new Norvedex.Common.UI.Win.XLabel();
            this.txtAccountName = new Norvedex.Common.UI.Win.XTextBox();
            this.txtAccountNumber = new Norvedex.Common.UI.Win.XTextBox();
            this.txtAmount = new Norvedex.Common.UI.Win.XTextBox();
            this.autoComplete = new AutocompleteNamePanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpDetails.SuspendLayout();
            this.tblDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(384, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(303, 152);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpDetails
            // 
            this.grpDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDetails.AutosizeWidth = true;
            this.grpDetails.Controls.Add(this.tblDetails);
            this.grpDetails.Location = new System.Drawing.Point(12, 10);
            this.grpDetails.Name = "grpDetails";
            this.grpDetails.Size = new System.Drawing.Size(446, 132);
            this.grpDetails.TabIndex = 2;
            this.grpDetails.TabStop = false;
            this.grpDetails.Text = "Account Information";
            // 
            // lblBalance
            // 
            this.lblBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new System.Drawing.Point(9, 162);
            this.lblBalance.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(141, 13);
            this.lblBalance.TabIndex = 3;
            this.lblBalance.Text = "Created on {0}, Balance: {1}";
            // 
            // tblDetails
            // 
            this.tblDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblDetails.ColumnCount = 2;
            this.tblDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDetails.Controls.Add(this.lblAccountOwner, 0, 0);
            this.tblDetails.Controls.Add(this.autoComplete, 1, 0);
            this.tblDetails.Controls.Add(this.lblAccountName, 0, 1);
            this.tblDetails.Controls.Add(this.lblAccountNumber, 0, 2);
            this.tblDetails.Controls.Add(this.lblAmount, 0, 3);
            this.tblDetails.Controls.Add(this.txtAccountName, 1, 1);
            this.tblDetails.Controls.Add(this.txtAccountNumber, 1, 2);
            this.tblDetails.Controls.Add(this.txtAmount, 1, 3);
            this.tblDetails.Location = new System.Drawing.Point(8, 19);
            this.tblDetails.Name = "tblDetails";
            this.tblDetails.RowCount = 4;
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDetails.Size = new System.Drawing.Size(432, 102);
            this.tblDetails.TabIndex = 4;
            // 
            // lblAccountOwner
            // 
            this.lblAccountOwner.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAccountOwner.AutoSize = true;
            this.lblAccountOwner.Location = new System.Drawing.Point(0, 5);
            this.lblAccountOwner.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAccountOwner.Name = "lblAccountOwner";
            this.lblAccountOwner.Size = new System.Drawing.Size(84, 13);
            this.lblAccountOwner.TabIndex = 5;
            this.lblAccountOwner.Text = "Account Owner:";
            // 
            // lblAccountName
            // 
            this.lblAccountName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAccountName.AutoSize = true;
            this.lblAccountName.Location = new System.Drawing.Point(0, 29);
            this.lblAccountName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAccountName.Name = "lblAccountName";
            this.lblAccountName.Size = new System.Drawing.Size(81, 13);
            this.lblAccountName.TabIndex = 8;
            this.lblAccountName.Text = "Account Name:";
            // 
            // lblAccountNumber
            // 
            this.lblAccountNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAccountNumber.AutoSize = true;
            this.lblAccountNumber.Location = new System.Drawing.Point(0, 55);
            this.lblAccountNumber.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAccountNumber.Name = "lblAccountNumber";
            this.lblAccountNumber.Size = new System.Drawing.Size(90, 13);
            this.lblAccountNumber.TabIndex = 9;
            this.lblAccountNumber.Text = "Account Number:";
            // 
            // lblAmount
            // 
            this.lblAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(0, 82);
            this.lblAmount.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(46, 13);
            this.lblAmount.TabIndex = 10;
            this.lblAmount.Text = "Amount:";
            // 
            // txtAccountName
            // 
            this.txtAccountName.Location = new System.Drawing.Point(96, 26);
            this.txtAccountName.Name = "txtAccountName";
            this.txtAccountName.Size = new System.Drawing.Size(100, 20);
            this.txtAccountName.TabIndex = 11;
            this.ruleValidationProvider.SetValidateRules(this.txtAccountName, true);
            this.txtAccountName.Validating += new System.ComponentModel.CancelEventHandler(this.Number_Validating);
            // 
            // txtAccountNumber
            // 
            this.txtAccountNumber.Location = new System.Drawing.Point(96, 52);
            this.txtAccountNumber.Name = "txtAccountNumber";
            this.txtAccountNumber.Size = new System.Drawing.Size(100, 20);
            this.txtAccountNumber.TabIndex = 12;
            this.ruleValidationProvider.SetValidateRules(this.txtAccountNumber, true);
            this.txtAccountNumber.Validating += new System.ComponentModel.CancelEventHandler(this.Number_Validating);
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(96, 78);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(100, 20);
            this.txtAmount.TabIndex = 13;
            this.ruleValidationProvider.SetValidateRules(this.txtAmount, true);
            this.txtAmount.Validating += new System.ComponentModel.CancelEventHandler(this.Amount_Validating);
            // 
            // autoComplete
            // 
            this.autoComplete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.autoComplete.AutocompleteSource = null;
            this.autoComplete.Checked = false;
            this.autoComplete.CreateLabel = "Create New";
            this.autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Searching;
            this.autoComplete.EditLabel = "Edit";
            this.autoComplete.IsDropdownResizeable = false;
            this.autoComplete.IsRadioButton = false;
            this.autoComplete.Label = "";
            this.autoComplete.Location = new System.Drawing.Point(93, 0);
            this.autoComplete.Margin = new System.Windows.Forms.Padding(0);
            this.autoComplete.MaximumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.MinimumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.Name = "autoComplete";
            this.autoComplete.SearchLabel = "Search";
            this.autoComplete.ShowLocationColumns = false;
            this.autoComplete.Size = new System.Drawing.Size(339, 23);
            this.autoComplete.TabIndex = 7;
            this.autoComplete.WaitText = "";
            this.autoComplete.ItemActivated += new AutocompleteNamePanel.ItemActivatedHandler(this.autoComplete_ItemActivated);
            this.autoComplete.CreateClicked += new System.EventHandler(this.autoComplete_CreateClicked);
            this.autoComplete.EditClicked += new System.EventHandler(this.autoComplete_EditClicked);
            // 
            // AddPrePaidAccount
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(471, 185);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.grpDetails);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddPrePaidAccount";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddPrePaidAccount_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpDetails.ResumeLayout(false);
            this.tblDetails.ResumeLayout(false);
            this.tblDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XButton btnOk;
        private Norvedex.Common.UI.Win.XGroupBox grpDetails;
        private Norvedex.Common.UI.Win.XLabel lblBalance;
        private Norvedex.Common.UI.Win.XLabel lblAccountOwner;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblDetails;
        private AutocompleteNamePanel autoComplete;
        private Norvedex.Common.UI.Win.XLabel lblAccountName;
        private Norvedex.Common.UI.Win.XLabel lblAccountNumber;
        private Norvedex.Common.UI.Win.XLabel lblAmount;
        private Norvedex.Common.UI.Win.XTextBox txtAccountName;
        private Norvedex.Common.UI.Win.XTextBox txtAccountNumber;
        private Norvedex.Common.UI.Win.XTextBox txtAmount;

        /// <summary>
        /// _invoice must be set before LineItem is assigned, because the new-account branch of the
        /// setter reads the invoice's primary contact.
        /// </summary>
        private Invoice _invoice;
        private LineItem _lineItem;
        private PrePaidAccount _account;
        private UserCollectionROLite _autoCompleteUsers;
        private User _selectedUser;
        /// <summary>
        /// When true, the name and number uniqueness checks in btnSave_Click run even if the
        /// account reports no name change.
        /// </summary>
        public bool IsAdd; //Set by calling form

        /// <summary>
        /// Write-only setter that picks the account to edit. Both branches then load the owner from
        /// the account's ReferenceID.
        /// </summary>
        private LineItem LineItem
        {
            set
            {
                _lineItem = value;
                if (_lineItem != null)
                {
                    // An existing line item leads to its account through the line item's product
                    // ID.
                    _account = PrePaidAccount.GetByProductID((double)_lineItem.ProductID);
                }
                else
                {
                    // With no line item a new account is created, and its face value is taken from
                    // the DefaultFaceValue entry of the gift certificate settings category.
                    _account = PrePaidAccount.New(Session.State.Token, _invoice.PrimaryContact, 0);
                    MetaAttributeCollection attributes = MetaAttributeCollection.Get(
                        new MetaAttributeCollection.Criteria(
                            Session.State.Token,
                            MetaCategory.GiftCertificateSettings));
                    _account.FaceValue = attributes.ByCategoryByName[MetaCategory.GiftCertificateSettings]["DefaultFaceValue"].NumberValue.Value;
                }
                _selectedUser = User.Get((double)_account.ReferenceID);
            }
        }

        public AddPrePaidAccount()
            : base()
        {
            InitializeComponent();
            // Restores the saved layout and hands the autocomplete a callback so its dropdown can
            // size itself to the room below it.
            this.LoadFormPositions("AddPrePaidAccountPositions", Session.UserSettings);
            autoComplete.QueryDropdownVerticalExtent = QueryDropdownVerticalExtent;
        }

        /// <summary>
        /// Must run after the LineItem setter, since it reads _account and _selectedUser. The
        /// balance label is shown only for an existing line item. FaceValue is bound with
        /// OnPropertyChanged and the F2 format, so the account updates as the user types.
        /// </summary>
        private void AddBindings()
        {
            if (_lineItem == null)
            {
                lblBalance.Visible = false;
            }
            else
            {
                lblBalance.Text = string.Format("Created on {0}, balance: {1}",
                    _account.GetCreationDate().ToShortDateString(),
                    _account.Balance.ToString("C2"));
            }

            // AccountOwner
            autoComplete.AutocompleteSource = new UserAutocompleteSearchCached(_autoCompleteUsers);
            // Name
            DefaultBind(txtAccountName, _account, "Name");
            // Number
            DefaultBind(txtAccountNumber, _account, "AccountNumber");
            // FaceValue
            txtAmount.DataBindings.Add(
                "Text",
                _account,
                "FaceValue",
                true,
                DataSourceUpdateMode.OnPropertyChanged,
                null,
                "F2");

            // AccountOwner
            SetOwner(_selectedUser);
        }

        //UI Events
        private void autoComplete_ItemActivated(IAutocompleteSearch search, int index)
        {
            // Column 4 of the search result holds the user ID as a double, which is used to load
            // the full user.
            double userID = (double)search.GetObject(index, 4);
            SetOwner(User.Get(userID));
        }

        /// <summary>
        /// Switches the autocomplete from searching to Waiting mode so that it shows the chosen
        /// owner's full name.
        /// </summary>
        private void SetOwner(User user)
        {
            _selectedUser = user;
            // Update Autocomplete
            autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
            autoComplete.WaitText = _selectedUser.FullName;
        }

        private void autoComplete_CreateClicked(object sender, EventArgs e)
        {// Ask the end user to create a new User
            // The new user is passed by ref to the editor and becomes the owner only if the editor
            // returns OK.
            User newUser = User.New(Session.State.Token);
            if (CustomerEdit.ShowCustomerEdit(ref newUser, true, this) == DialogResult.OK)
            {
                SetOwner(newUser);
            }
        }

        private void autoComplete_EditClicked(object sender, EventArgs e)
        {// Ask the end user to edit the User
            // The editor may replace _selectedUser through the ref, so the display is refreshed
            // from it on OK.
            if (CustomerEdit.ShowCustomerEdit(ref _selectedUser, false, this) == DialogResult.OK)
            {
                SetOwner(_selectedUser);
            }
        }

        /// <summary>
        /// Returns the pixel distance from the top of the autocomplete to the bottom of the client
        /// area, less the bottom padding. For example, a client bottom at screen Y 600, the
        /// autocomplete at 420 and padding 5 give 175.
        /// </summary>
        private int QueryDropdownVerticalExtent(AutocompleteNamePanel sender)
        {
            int x = 0;
            Size clientSize = this.ClientSize;
            Point screenPtBottom = this.PointToScreen( new Point( x, clientSize.Height) );
            x = screenPtBottom.Y - autoComplete.PointToScreen(Point.Empty).Y;
            x -= this.Padding.Bottom;

            return x;
        }

        private void Amount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateDecimalText(sender, e);
        }

        /// <summary>
        /// Each failed check returns before the account or invoice is touched.
        /// </summary>
        private void btnSave_Click( object sender, EventArgs e )
        {
            if( _selectedUser == null )
            {
                MessageBox.Show(this, "An account owner must be selected.", "Account Owner not selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The name is checked for uniqueness against other prepaid accounts when adding, or
            // when the account reports a name change.
            if (IsAdd || _account.NameHasChanged)
            {
                if (!AddGiftCertificate.IsNameUnique(txtAccountName.Text, PaymentAccountBase.PaymentAccountType.PrePaid))
                {
                    ShowError("PrePaid Name Not Unique", "Prepaid name already is used on a different  prepaid account.");
                    return;
                }
            }

            if (IsAdd || _account.NameHasChanged)
            {
                if (!AddGiftCertificate.IsNameUnique(txtAccountNumber.Text, PaymentAccountBase.PaymentAccountType.PrePaid))
                {
                    ShowError("PrePaid Number Not Unique", "Prepaid number already is used on a different prepaid account.");
                    return;
                }
            }

            // Save is guarantted to be good; do "paperwork" Entity Status setting
            _account.ReferenceID = _selectedUser.ID;
            // For a new sale the line item goes into the invoice's extras container. If the
            // invoice has packages, it goes into whichever container the user picks in
            // AddExtraToPackage instead.
            if (_lineItem == null)
            {
                Container extrId;
                extrId = _invoice.ExtrasContainer;
                if (_invoice.HasPackages)
                {
                    AddExtraToPackage.ShowAddExtraToPackage(_invoice, this, out extrId);
                }
                _lineItem = extrId.LineItems.AddNew(Session.State.Token);
            }

            // Line item values are set before saving so that the invoice save carries them. The
            // account is saved first, then the invoice, and any result other than OK stops the
            // sequence before the final account save.
            SetLineItemValues(_lineItem);
            DialogResult result = Save(_account);
            if (result != DialogResult.OK)
            {
                return;
            }
            result = Save(_invoice);
            if (result != DialogResult.OK)
            {
                return;
            }
            _account.Save();
        }

        /// <summary>
        /// Copies the account onto the line item with quantity 1 and a unit price parsed from the
        /// amount text, and creates a tax breakdown for the current time. For example, account
        /// number 1001 gives the name "Pre-Paid Account 1001".
        /// </summary>
        private void SetLineItemValues(LineItem li)
        {
            li.Type = LineItem.LineItemType.PrePaidAccount;
            li.InvoiceID = _invoice.ID;
            li.Date = DateTime.Now;
            li.ProductID = _account.PrePaidAccountProductID;
            li.AssignedToUserID = _selectedUser.ID;
            li.UnitPrice = Norvedex.Common.Str.ToDecimal(txtAmount.Text);
            li.Quantity = 1;
            li.TaxBreakdown = TaxBreakdown.New(li.Date);
            li.Name = "Pre-Paid Account " + _account.AccountNumber;
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            CancelEntities();
        }

        /// <summary>
        /// Closing with a Cancel result also rolls back the entities, so the Cancel button path can
        /// reach CancelEntities twice.
        /// </summary>
        private void AddPrePaidAccount_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                CancelEntities();
            }
        }

        private void CancelEntities()
        {
            Cancel(_invoice);
            Cancel(_account);
        }

        public static DialogResult ShowAddPrePaidAccount(
            UserCollectionROLite autoCompleteUsers,
            ref Invoice invoice,
            Control owner)
        {
            // A null line item makes the setter build a new account.
            LineItem temp = null;
            return ShowAddPrePaidAccountForm(autoCompleteUsers, ref invoice, ref temp, owner, true);
        }
        public static DialogResult ShowEditPrePaidAccount(
            UserCollectionROLite autoCompleteUsers,
            ref Invoice invoice,
            ref LineItem lineItem,
            Control owner)
        {
            return ShowAddPrePaidAccountForm(autoCompleteUsers, ref invoice, ref lineItem, owner, false);
        }
        /// <summary>
        /// Shows the dialog with a wait cursor on the owner control. When the invoice has a parent,
        /// an OK result applies the parent's edit and any other result cancels it. The result stays
        /// Abort until ShowDialog returns.
        /// </summary>
        private static DialogResult ShowAddPrePaidAccountForm(
            UserCollectionROLite autoCompleteUsers,
            ref Invoice invoice,
            ref LineItem lineItem,
            Control owner,
            bool isAdd)
        {
            DialogResult result = DialogResult.Abort;
            owner.Cursor = Cursors.WaitCursor;
            bool needToApplyEditToEntity = invoice.Parent != null;

            using (AddPrePaidAccount form = new AddPrePaidAccount())
            {
                form._autoCompleteUsers = autoCompleteUsers;
                form._invoice = invoice;
                // The order matters: _invoice first, then LineItem, then AddBindings, since each
                // step reads what the one before it set.
                form.LineItem = lineItem;
                form.AddBindings();
                form.Text = GenerateFormTitle(isAdd, Messages.PrePaidAccount, "");
                form.IsAdd = isAdd;
                result = form.ShowDialog(owner);

                if (result == DialogResult.OK && needToApplyEditToEntity != false)
                {
                    invoice.Parent.ApplyEdit();
                }
                else if (needToApplyEditToEntity)
                {
                    invoice.Parent.CancelEdit();
                }
            }
            owner.Cursor = Cursors.Default;

            return result;
        }

        /// <summary>
        /// Shared by the name and number boxes. Empty text, or text already used by another prepaid
        /// account, cancels validation, which keeps focus on the field.
        /// </summary>
        private void Number_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string val = ((TextBox)sender).Text;

            if (string.IsNullOrEmpty(val) == true)
            {
                ShowError("PrePaid Name Or Number Empty", "PrePaid name and number can not be empty");
                e.Cancel = true;
            }
            else
            {
                if (!AddGiftCertificate.IsNameUnique(val, PaymentAccountBase.PaymentAccountType.PrePaid))
                {
                    ShowError("PrePaid Name Or Number Not Unique", "PrePaid name or number already is used on a different prepaid account.");
                    e.Cancel = true;
                }
            }
        }
    }
}
