/*
 * Lets the user pick a contact from a search panel, create a new one or edit the chosen one, and
 * hands the choice back once OK is pressed. Every path ends in SetUser, which stores the id in
 * _id, loads the record and shows or removes the detail labels; UserID, UserName and ExtraInfo
 * then read that state back. In group mode a group-name table is shown, and btnOk_Click can
 * require both a group name and a contact before it sets DialogResult. Both constructors build the
 * search list with RefreshUsers before SetUser applies the starting id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Dialog for choosing, creating or editing one contact; after OK, read UserID, UserName and
    /// ExtraInfo. UserID stays 0 when nothing was chosen.
    /// </summary>
    public class AssignGuestForm : PmsForm
    {
        #region Code
        #region Constructors
        /// <summary>
        /// Plain mode: the group-name table is hidden and _required stays false, so OK closes
        /// without any checks.
        /// </summary>
        public AssignGuestForm(double userId)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // Both constructors share this settings key, so the saved position is the same whether
            // the dialog opens in group mode or not.
            LoadFormPositions("AssingAddRoomGuest", Session.UserSettings);
            // Gives the panel a callback that it calls with itself as sender to get the drop-down
            // height, which here is always 240.
            autoComplete.QueryDropdownVerticalExtent = QueryDropdownVerticalExtent;

            // These detail labels are taken out of tblGuest and put back as a unit, so they show
            // only while a contact is selected.
            _showHideGuest = new List<Control>(new Control[] {
                lblAddressLabel, lblAddress,
                lblPhoneLabel, lblPhone,
                lblEmailLabel, lblEmail,
                lblCompanyLabel, lblCompany });
            AdditionalInfoTable.Visible = false;

            // The search source is set first because SetUser(0) puts the panel straight into
            // searching mode.
            RefreshUsers();
            SetUser(userId);
        }

        /// <summary>
        /// Group mode: shows the group-name table, and when required is true, OK will not close the
        /// dialog until a group name and a contact are both given.
        /// </summary>
        public AssignGuestForm(double userId, bool required)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            LoadFormPositions("AssingAddRoomGuest", Session.UserSettings);
            autoComplete.QueryDropdownVerticalExtent = QueryDropdownVerticalExtent;

            _showHideGuest = new List<Control>(new Control[] {
                lblAddressLabel, lblAddress,
                lblPhoneLabel, lblPhone,
                lblEmailLabel, lblEmail,
                lblCompanyLabel, lblCompany });
            // Shown only in this constructor; the form docks it at the top, above the guest box.
            AdditionalInfoTable.Visible = true;

            RefreshUsers();
            SetUser(userId);
            // Set after SetUser, which never changes this caption, so it stays for the life of the
            // dialog.
            xGuest.Text = "Group contact";
            _required = required;

            // Uses the same Messages.Group text that btnOk_Click uses as the caption of its error
            // box.
            Text = "Add " + Messages.Group;
        }
        #endregion

        #region Overrides
        #region Dispose
        /// <summary>
        /// The designer container is released only on an explicit Dispose, not from a finalizer,
        /// and PmsForm then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion



        #endregion

        #region Methods
        #region Load
        /// <summary>
        /// Fixed drop-down height in pixels for the search list.
        /// </summary>
        private int QueryDropdownVerticalExtent(AutocompleteNamePanel sender)
        {
            return 240;
        }

        private void RefreshUsers()
        {
            // Reloads the whole lite user list into a cached search, so a contact that was created
            // or renamed can be found only after this runs again.
            autoComplete.AutocompleteSource = new UserAutocompleteSearchCached(Norvedex.Pms.Business.UserCollectionROLite.Get());
        }

        /// <summary>
        /// Zero means no contact: the panel goes back to searching and the detail rows are removed.
        /// Any other id loads that user and fills the labels.
        /// </summary>
        private void SetUser(double id)
        {
            _id = id;

            if (id != 0)
            {
                // Loaded afresh each time, so the labels show the saved values after an edit.
                Norvedex.Pms.Business.User user = Norvedex.Pms.Business.User.Get(id);

                _name = user.FullNameFirstFirst;
                lblAddress.Text = user.Address1;
                lblPhone.Text = user.PhoneList;
                lblCompany.Text = user.CompanyName;
                lblEmail.Text = user.EmailList;
                autoComplete.WaitText = user.FullNameFirstFirst;
                // Waiting mode shows the chosen name as WaitText in place of the search box.
                autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
                lblFindExisting.Text = "Name:";
                // The labels were added to tblGuest at design time, so calling AddRange again
                // while they are still there does not add a second copy.
                tblGuest.Controls.AddRange(_showHideGuest.ToArray());
            }
            else
            {
                autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Searching;
                lblFindExisting.Text = "Find Existing:";

                foreach (Control control in _showHideGuest)
                    tblGuest.Controls.Remove(control);
            }
        }
        #endregion
        #endregion

        #region Properties
        public double UserID
        {
            get { return _id; }
        }

        public string UserName
        {
            get { return _name; }
        }

        public string ExtraInfo { get; protected set; }
        #endregion

        #region Events
        #region Controls
        #region Autocomplete
        private void autoComplete_ItemActivated(IAutocompleteSearch search, int index)
        {
            // Column 4 of the search result must hold the user id as a double; any other type
            // makes this cast throw.
            SetUser((double)search.GetObject(index, 4));
        }

        /// <summary>
        /// Starts a new contact from the first and last name typed into the panel. The list is
        /// rebuilt even on cancel, so a contact saved in the editor can still be searched for.
        /// </summary>
        private void autoComplete_CreateClicked(object sender, EventArgs e)
        {
            // The record is built with the session token, and the first and last names come from
            // what was typed in the panel.
            User user = User.New(Session.State.Token);
            user.FirstName = autoComplete.FirstName;
            user.LastName = autoComplete.LastName;

            // ShowCustomerEdit takes the user by ref, so user.ID is read from whatever object the
            // editor leaves there after OK.
            if ( CustomerEdit.ShowCustomerEdit(ref user,true,this) == DialogResult.OK)
                SetUser(user.ID);

            RefreshUsers();
        }

        /// <summary>
        /// Edits the contact now selected; the Edit button is reached only after SetUser has given
        /// _id a nonzero value.
        /// </summary>
        private void autoComplete_EditClicked(object sender, EventArgs e)
        {
            // Fetched again instead of reusing the object from SetUser, so the editor starts from
            // the stored record.
            User user = User.Get(_id);
            if ( CustomerEdit.ShowCustomerEdit(ref user,false,this) == DialogResult.OK)
                SetUser(user.ID);
        }

        /// <summary>
        /// Clears the selection so the user can search again.
        /// </summary>
        private void autoComplete_SearchClicked(object sender, EventArgs e)
        {
            SetUser(0);
        }

        #endregion
        #endregion

        /// <summary>
        /// Write-only text at the left of the OK/Cancel row; the label sizes itself to the text, so
        /// empty text takes no width.
        /// </summary>
        public string WarningLabel
        {
            set { lblWarning.Text = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The group name is checked first, so when both are missing only the name error shows.
            // An empty name counts as missing.
            if (_required)
            {
                string error = null;
                // Example: the name "Smith party" with _id 0 gives the contact error, and a blank
                // name with _id 42 gives the name error.
                if (string.IsNullOrEmpty(txtInfo.Text))
                    error = "Group name is required";
                else if (_id == 0)
                    error = "Group Contact is required.";

                if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(error,
                        Messages.Group,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    // Returning here keeps the dialog open and DialogResult unchanged.
                    return;
                }
            }


            // The text is copied even outside group mode, where the box is hidden and normally
            // empty.
            ExtraInfo = txtInfo.Text;

            // Setting DialogResult ends a modal ShowDialog with OK; Close also closes the form
            // when it was not shown modally.
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Holds the name of the declaring type, resolved once by reflection when the class is
        /// first used.
        /// </summary>
        private readonly static string LogContext = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name;

        private System.ComponentModel.IContainer components ;
        private XButton btnOk;
        private XTableLayoutPanel xTableLayoutPanel1;
        private XButton btnCancel;
        private XTableLayoutPanel tblGuest;
        private AutocompleteNamePanel autoComplete;
        private XLabel lblFindExisting;
        private XLabel lblCompanyLabel;
        private XLabel lblEmailLabel;
        private XLabel lblPhoneLabel;
        private XLabel lblAddressLabel;
        private XLabel lblCompany;
        private XLabel lblEmail;
        private XLabel lblPhone;
        private XLabel lblAddress;
        private XTableLayoutPanel AdditionalInfoTable;
        private XLabel lblWarning;
        private XLabel xLabel2;
        private XGroupBox xGroupBox1;
        private XTextBox txtInfo;
        private XLabel lblExtraInfo;
        private XGroupBox xGuest;
        
        /// <summary>
        /// Built once in each constructor and read by SetUser every time the selection changes.
        /// </summary>
        private List<Control> _showHideGuest;
        private bool _required;

        /// <summary>
        /// 0 means no contact; it is read by UserID, by the Edit handler and by the OK check.
        /// </summary>
        private double _id;
        private string _name;
        #endregion
        #endregion

        /// <summary>
        /// Docks the button row at the bottom and the group-name table at the top, and lets the
        /// guest box fill the rest; it also wires the four panel events and OK to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent() 
		{
            this.btnOk = new Norvedex.Common.UI.Win.XButton();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.lblWarning = new Norvedex.Common.UI.Win.XLabel();
            this.tblGuest = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.autoComplete = new Norvedex.Pms.Client.AutocompleteNamePanel();
            this.lblFindExisting = new Norvedex.Common.UI.Win.XLabel();
            this.lblCompanyLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblEmailLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblPhoneLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblAddressLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblCompany = new Norvedex.Common.UI.Win.XLabel();
            this.lblEmail = new Norvedex.Common.UI.Win.XLabel();
            this.lblPhone = new Norvedex.Common.UI.Win.XLabel();
            this.lblAddress = new Norvedex.Common.UI.Win.XLabel();
            this.AdditionalInfoTable = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xGroupBox1 = new Norvedex.Common.UI.Win.XGroupBox();
            this.txtInfo = new Norvedex.Common.UI.Win.XTextBox();
            this.lblExtraInfo = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
            this.xGuest = new Norvedex.Common.UI.Win.XGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.xTableLayoutPanel1.SuspendLayout();
            this.tblGuest.SuspendLayout();
            this.AdditionalInfoTable.SuspendLayout();
            this.xGroupBox1.SuspendLayout();
            this.xGuest.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(480, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.AutoSize = true;
            this.xTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel1.ColumnCount = 3;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.xTableLayoutPanel1.Controls.Add(this.btnOk, 1, 0);
            this.xTableLayoutPanel1.Controls.Add(this.lblWarning, 0, 0);
            this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(0, 195);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 1;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(639, 29);
            this.xTableLayoutPanel1.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(561, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWarning.AutoSize = true;
            this.lblWarning.Location = new System.Drawing.Point(3, 8);
            this.lblWarning.Margin = new System.Windows.Forms.Padding(3);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(0, 13);
            this.lblWarning.TabIndex = 3;
            this.lblWarning.UseMnemonic = false;
            this.lblWarning.UseTransparentPainting = false;
            // 
            // tblGuest
            // 
            this.tblGuest.AutoSize = true;
            this.tblGuest.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblGuest.ColumnCount = 2;
            this.tblGuest.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGuest.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblGuest.Controls.Add(this.autoComplete, 1, 0);
            this.tblGuest.Controls.Add(this.lblFindExisting, 0, 0);
            this.tblGuest.Controls.Add(this.lblCompanyLabel, 0, 4);
            this.tblGuest.Controls.Add(this.lblEmailLabel, 0, 3);
            this.tblGuest.Controls.Add(this.lblPhoneLabel, 0, 2);
            this.tblGuest.Controls.Add(this.lblAddressLabel, 0, 1);
            this.tblGuest.Controls.Add(this.lblCompany, 1, 4);
            this.tblGuest.Controls.Add(this.lblEmail, 1, 3);
            this.tblGuest.Controls.Add(this.lblPhone, 1, 2);
            this.tblGuest.Controls.Add(this.lblAddress, 1, 1);
            this.tblGuest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblGuest.Location = new System.Drawing.Point(3, 16);
            this.tblGuest.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.tblGuest.Name = "tblGuest";
            this.tblGuest.RowCount = 5;
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblGuest.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblGuest.Size = new System.Drawing.Size(633, 99);
            this.tblGuest.TabIndex = 5;
            // 
            // autoComplete
            // 
            this.autoComplete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.autoComplete.AutocompleteSource = null;
            this.autoComplete.Checked = false;
            this.autoComplete.CreateLabel = "Create New";
            this.autoComplete.CurrentMode = Norvedex.Pms.Client.AutocompleteNamePanel.Mode.Searching;
            this.autoComplete.DisableUserChanges = false;
            this.autoComplete.EditLabel = "Edit";
            this.autoComplete.IsDropdownResizeable = true;
            this.autoComplete.IsRadioButton = false;
            this.autoComplete.Label = "Find existing contact:";
            this.autoComplete.Location = new System.Drawing.Point(114, 0);
            this.autoComplete.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.autoComplete.MaximumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.MinimumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.Name = "autoComplete";
            this.autoComplete.SearchLabel = "Search";
            this.autoComplete.ShowLocationColumns = true;
            this.autoComplete.Size = new System.Drawing.Size(516, 23);
            this.autoComplete.TabIndex = 1;
            this.autoComplete.WaitText = "";
            this.autoComplete.CreateClicked += new System.EventHandler(this.autoComplete_CreateClicked);
            this.autoComplete.ItemActivated += new Norvedex.Pms.Client.AutocompleteNamePanel.ItemActivatedHandler(this.autoComplete_ItemActivated);
            this.autoComplete.EditClicked += new System.EventHandler(this.autoComplete_EditClicked);
            this.autoComplete.SearchClicked += new System.EventHandler(this.autoComplete_SearchClicked);
            // 
            // lblFindExisting
            // 
            this.lblFindExisting.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFindExisting.AutoSize = true;
            this.lblFindExisting.Location = new System.Drawing.Point(7, 5);
            this.lblFindExisting.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.lblFindExisting.Name = "lblFindExisting";
            this.lblFindExisting.Size = new System.Drawing.Size(104, 13);
            this.lblFindExisting.TabIndex = 2;
            this.lblFindExisting.Text = "Find existing contact";
            this.lblFindExisting.UseMnemonic = false;
            this.lblFindExisting.UseTransparentPainting = false;
            // 
            // lblCompanyLabel
            // 
            this.lblCompanyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCompanyLabel.AutoSize = true;
            this.lblCompanyLabel.Location = new System.Drawing.Point(7, 83);
            this.lblCompanyLabel.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.lblCompanyLabel.Name = "lblCompanyLabel";
            this.lblCompanyLabel.Size = new System.Drawing.Size(54, 13);
            this.lblCompanyLabel.TabIndex = 6;
            this.lblCompanyLabel.Text = "Company:";
            this.lblCompanyLabel.UseMnemonic = false;
            this.lblCompanyLabel.UseTransparentPainting = false;
            // 
            // lblEmailLabel
            // 
            this.lblEmailLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmailLabel.AutoSize = true;
            this.lblEmailLabel.Location = new System.Drawing.Point(7, 64);
            this.lblEmailLabel.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.lblEmailLabel.Name = "lblEmailLabel";
            this.lblEmailLabel.Size = new System.Drawing.Size(35, 13);
            this.lblEmailLabel.TabIndex = 5;
            this.lblEmailLabel.Text = "Email:";
            this.lblEmailLabel.UseMnemonic = false;
            this.lblEmailLabel.UseTransparentPainting = false;
            // 
            // lblPhoneLabel
            // 
            this.lblPhoneLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPhoneLabel.AutoSize = true;
            this.lblPhoneLabel.Location = new System.Drawing.Point(7, 45);
            this.lblPhoneLabel.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.lblPhoneLabel.Name = "lblPhoneLabel";
            this.lblPhoneLabel.Size = new System.Drawing.Size(41, 13);
            this.lblPhoneLabel.TabIndex = 4;
            this.lblPhoneLabel.Text = "Phone:";
            this.lblPhoneLabel.UseMnemonic = false;
            this.lblPhoneLabel.UseTransparentPainting = false;
            // 
            // lblAddressLabel
            // 
            this.lblAddressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAddressLabel.AutoSize = true;
            this.lblAddressLabel.Location = new System.Drawing.Point(7, 26);
            this.lblAddressLabel.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.lblAddressLabel.Name = "lblAddressLabel";
            this.lblAddressLabel.Size = new System.Drawing.Size(48, 13);
            this.lblAddressLabel.TabIndex = 3;
            this.lblAddressLabel.Text = "Address:";
            this.lblAddressLabel.UseMnemonic = false;
            this.lblAddressLabel.UseTransparentPainting = false;
            // 
            // lblCompany
            // 
            this.lblCompany.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(114, 83);
            this.lblCompany.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(21, 13);
            this.lblCompany.TabIndex = 10;
            this.lblCompany.Text = "{0}";
            this.lblCompany.UseMnemonic = false;
            this.lblCompany.UseTransparentPainting = false;
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(114, 64);
            this.lblEmail.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(21, 13);
            this.lblEmail.TabIndex = 9;
            this.lblEmail.Text = "{0}";
            this.lblEmail.UseMnemonic = false;
            this.lblEmail.UseTransparentPainting = false;
            // 
            // lblPhone
            // 
            this.lblPhone.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(114, 45);
            this.lblPhone.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(21, 13);
            this.lblPhone.TabIndex = 8;
            this.lblPhone.Text = "{0}";
            this.lblPhone.UseMnemonic = false;
            this.lblPhone.UseTransparentPainting = false;
            // 
            // lblAddress
            // 
            this.lblAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(114, 26);
            this.lblAddress.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(21, 13);
            this.lblAddress.TabIndex = 7;
            this.lblAddress.Text = "{0}";
            this.lblAddress.UseMnemonic = false;
            this.lblAddress.UseTransparentPainting = false;
            // 
            // AdditionalInfoTable
            // 
            this.AdditionalInfoTable.ColumnCount = 2;
            this.AdditionalInfoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdditionalInfoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.AdditionalInfoTable.Controls.Add(this.xGroupBox1, 0, 1);
            this.AdditionalInfoTable.Controls.Add(this.xLabel2, 0, 0);
            this.AdditionalInfoTable.Dock = System.Windows.Forms.DockStyle.Top;
            this.AdditionalInfoTable.Location = new System.Drawing.Point(0, 0);
            this.AdditionalInfoTable.Name = "AdditionalInfoTable";
            this.AdditionalInfoTable.RowCount = 2;
            this.AdditionalInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.AdditionalInfoTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F)); // what the instruction leaves (Mono gave the table's spare height to the instruction, leaving the group name 20 px)
            this.AdditionalInfoTable.Size = new System.Drawing.Size(639, 77);
            this.AdditionalInfoTable.TabIndex = 3;
            // 
            // xGroupBox1
            // 
            this.xGroupBox1.AutosizeWidth = true;
            this.AdditionalInfoTable.SetColumnSpan(this.xGroupBox1, 2);
            this.xGroupBox1.Controls.Add(this.txtInfo);
            this.xGroupBox1.Controls.Add(this.lblExtraInfo);
            this.xGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xGroupBox1.Location = new System.Drawing.Point(0, 27);
            this.xGroupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.xGroupBox1.Name = "xGroupBox1";
            this.xGroupBox1.Size = new System.Drawing.Size(639, 50);
            this.xGroupBox1.TabIndex = 6;
            this.xGroupBox1.TabStop = false;
            this.xGroupBox1.Text = "Group name";
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtInfo.Location = new System.Drawing.Point(120, 20);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(145, 20);
            this.txtInfo.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.txtInfo, true);
            // 
            // lblExtraInfo
            // 
            this.lblExtraInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblExtraInfo.AutoSize = true;
            this.lblExtraInfo.Location = new System.Drawing.Point(10, 23);
            this.lblExtraInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblExtraInfo.Name = "lblExtraInfo";
            this.lblExtraInfo.Size = new System.Drawing.Size(94, 13);
            this.lblExtraInfo.TabIndex = 2;
            this.lblExtraInfo.Text = "Enter group name:";
            this.lblExtraInfo.UseMnemonic = false;
            this.lblExtraInfo.UseTransparentPainting = false;
            // 
            // xLabel2
            // 
            this.xLabel2.AutoSize = true;
            this.AdditionalInfoTable.SetColumnSpan(this.xLabel2, 2);
            this.xLabel2.Location = new System.Drawing.Point(8, 7);
            this.xLabel2.Margin = new System.Windows.Forms.Padding(8, 7, 7, 7);
            this.xLabel2.Name = "xLabel2";
            this.xLabel2.Size = new System.Drawing.Size(524, 13);
            this.xLabel2.TabIndex = 3;
            this.xLabel2.Text = "First enter a group name, and select the group contact. You can then add individu" +
                "al reservations to the group.";
            this.xLabel2.UseMnemonic = false;
            this.xLabel2.UseTransparentPainting = false;
            // 
            // xGuest
            // 
            this.xGuest.AutosizeWidth = true;
            this.xGuest.Controls.Add(this.tblGuest);
            this.xGuest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xGuest.Location = new System.Drawing.Point(0, 77);
            this.xGuest.Name = "xGuest";
            this.xGuest.Size = new System.Drawing.Size(639, 118);
            this.xGuest.TabIndex = 6;
            this.xGuest.TabStop = false;
            this.xGuest.Text = "Select guest";
            // 
            // AssignGuestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 224);
            this.Controls.Add(this.xGuest);
            this.Controls.Add(this.xTableLayoutPanel1);
            this.Controls.Add(this.AdditionalInfoTable);
            this.MaximumSize = new System.Drawing.Size(670, 900);
            this.MinimumSize = new System.Drawing.Size(647, 251);
            this.Name = "AssignGuestForm";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftRight);
            this.Text = "Assign Guest";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.tblGuest.ResumeLayout(false);
            this.tblGuest.PerformLayout();
            this.AdditionalInfoTable.ResumeLayout(false);
            this.AdditionalInfoTable.PerformLayout();
            this.xGroupBox1.ResumeLayout(false);
            this.xGroupBox1.PerformLayout();
            this.xGuest.ResumeLayout(false);
            this.xGuest.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
    }
}
