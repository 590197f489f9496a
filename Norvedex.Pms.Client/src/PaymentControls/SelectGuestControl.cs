/*
 * A WinForms user control for choosing the guest a payment is assigned to: either a guest on the
 * reservation, picked from a combo box, or any other guest, found, created or edited through an
 * autocomplete panel. AddBindings must run before the control is used, because it supplies the
 * form, the reservation guests and the autocomplete source that later members dereference. Every
 * change of selection ends in OnRaiseGuestSelectedEvent, which reads SelectedGuest at that moment
 * and hands it to GuestSelected subscribers. While AddBindings runs, _isLoading holds back the
 * events that binding the combo and toggling the radio buttons would otherwise raise.
 */
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System;
using System.Drawing;

namespace Norvedex.Pms.Client.PaymentControls
{
    public class SelectGuestControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// True only inside AddBindings, so binding the combo does not fire a burst of
        /// GuestSelected events; AddBindings raises a single event when it finishes.
        /// </summary>
        private bool _isLoading;
        private PmsForm _baseForm;
        private UserCollection _guestsOnRes;
        /// <summary>
        /// Returned by SelectedGuest whenever rbGuestOnRes is unchecked, even when it is null after
        /// a search is started.
        /// </summary>
        protected User _otherGuest;
        public event EventHandler<SelectGuestControlEventArgs> GuestSelected;

        public SelectGuestControl()
        {
            InitializeComponent();
        }

        public void AddBindings(PmsForm baseForm, UserCollection guestsOnRes, UserCollectionROLite autoCompleteUsers)
        {
            _isLoading = true;
            _baseForm = baseForm;
            _guestsOnRes = guestsOnRes;
            autoComplete.AutocompleteSource = new UserAutocompleteSearchCached(autoCompleteUsers);
            this._baseForm.BindComboBox(ddlGuests, "FullName", "ID", _guestsOnRes);
            // The panel's Enabled follows rbOtherGuest.Checked, so the panel can only be used in
            // other-guest mode.
            this.autoComplete.DataBindings.Add("Enabled", this.rbOtherGuest, "Checked");
            this.autoComplete.QueryDropdownVerticalExtent = new AutocompleteNamePanel.QueryDropdownVerticalExtentDelegate(QueryDropdownVerticalExtent);
            _isLoading = false;
            // rbGuestOnRes starts checked, so this first event reports the reservation guest the
            // combo selected during binding.
            OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
        }

        public void LockForEdit()
        {
            Enabled = false;
            ddlGuests.Enabled = false;
        }

        /// <summary>
        /// Setting the control's Text retitles the group box frame.
        /// </summary>
        public override string Text
        {
            get { return grpAssignPayment.Text; }
            set { grpAssignPayment.Text = value; }
        }

        /// <summary>
        /// Gets the Value of the currently Selected Guest.  If no Selected Guest Exists will return null
        /// </summary>
        public User SelectedGuest
        {
            // In reservation mode the combo's value is parsed as a double ID and looked up, e.g.
            // "42" becomes GetByID(42.0); with no combo selection the result is null.
            get
            {
                if (rbGuestOnRes.Checked)
                {
                    if (ddlGuests.SelectedValue != null)
                        return _guestsOnRes.GetByID(Double.Parse(ddlGuests.SelectedValue.ToString()));
                }
                else
                {
                    return _otherGuest;
                }

                return null;
            }
        }

        public bool EditGuestEnabled
        {
            get { return this.rbGuestOnRes.Enabled; }
            // The getter reports only rbGuestOnRes, while the setter switches both radio buttons
            // and the combo.
            set { rbGuestOnRes.Enabled = value; rbOtherGuest.Enabled = value; ddlGuests.Enabled = value; }
        }

        public bool OtherGuestEnabled
        {
            get { return this.rbOtherGuest.Enabled; }
            // Checking rbGuestOnRes unchecks rbOtherGuest, whose handler dismisses the panel and
            // raises GuestSelected.
            set { this.rbOtherGuest.Enabled = value; if (!rbOtherGuest.Enabled) this.rbGuestOnRes.Checked = true; }
        }

        private void SetOtherGuest()
        {
            // Requires a non-null _otherGuest; the panel stops searching and shows the guest's
            // name.
            this.autoComplete.CurrentMode = Norvedex.Pms.Client.AutocompleteNamePanel.Mode.Waiting;
            this.autoComplete.WaitText = this._otherGuest.FullName;
            OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
        }

        private void OnRaiseGuestSelectedEvent(SelectGuestControlEventArgs e)
        {
            // The delegate is copied first so that an unsubscribe between the null check and the
            // call cannot leave it null.
            EventHandler<SelectGuestControlEventArgs> handler = GuestSelected;
            if (handler != null)
            {
                e.SelectedGuest = SelectedGuest;
                handler(this, e);
            }
        }

        /// <summary>
        /// The panel calls this to learn how tall its dropdown may grow. For example, with this
        /// control's top at screen Y 300, a form client height of 600, the panel's top at Y 327 and
        /// no bottom padding, the result is 900 - 327 = 573.
        /// </summary>
        private int QueryDropdownVerticalExtent(AutocompleteNamePanel sender)
        {
            int x = 0;
            // Get point 0,0 of panel in client coordinates
            // Subtract point 0,0 of panel in screen coordinates
            // Result should be the size available from the controls screen X,Y location to the max client point
            int available;
            // Map container size into client coordinates (i.e. size our child will have once attached)
            Size clientSize = _baseForm.ClientSize;

            // Get screen point of 0,size.height (i.e. exactly the point beyond which we must not go any further)
            Point availableScreenPoll = this.PointToScreen(new Point(x, clientSize.Height));

            // find the screen location of 0,0, and subtract from the client point converted to screen coordinates
            available = availableScreenPoll.Y - autoComplete.PointToScreen(Point.Empty).Y;
            available -= Padding.Bottom;
            return available;

        }

        #region Events

        private void autoComplete_CreateClicked(object sender, EventArgs e)
        {
            // The new customer is prefilled with the names typed into the search panel. It becomes
            // _otherGuest only on OK, and the dialog may replace it through the ref parameter. If the
            // dialog is cancelled, the previous other guest is kept.
            User newGuest = User.New(Session.State.Token);
            newGuest.LastName = autoComplete.LastName;
            newGuest.FirstName = autoComplete.FirstName;
            if (CustomerEdit.ShowCustomerEdit(ref newGuest, true, this) == System.Windows.Forms.DialogResult.OK)
            {
                _otherGuest = newGuest;
                SetOtherGuest();
                OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
            }
        }

        private void autoComplete_EditClicked(object sender, EventArgs e)
        {
            // Because the field is passed by ref, any replacement the dialog makes goes straight
            // into _otherGuest; the panel is refreshed only on OK.
            if (CustomerEdit.ShowCustomerEdit(ref _otherGuest, false, this) == System.Windows.Forms.DialogResult.OK)
            {
                SetOtherGuest();
                OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
            }
        }

        private void autoComplete_ItemActivated(IAutocompleteSearch search, int index)
        {
            // Column 4 of the activated row is unboxed as a double user ID, so any other boxed
            // type there throws; User.Get then loads the full user.
            double userId = (double)search.GetObject(index, 4);
            _otherGuest = User.Get(userId);
            SetOtherGuest();
            this.OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
        }

        protected virtual void ddlGuests_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isLoading)
            {
                OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
            }
        }

        #endregion

        private void rbOtherGuest_CheckedChanged(object sender, EventArgs e)
        {
            if(!_isLoading)
            {
                if (!this.rbOtherGuest.Checked)
                {
                    this.autoComplete.Dismiss();
                }
                // The event fires in both directions, which also covers switching to rbGuestOnRes,
                // since that button has no handler of its own.
                OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());            
            }
        }

        private void autoComplete_SearchClicked(object sender, EventArgs e)
        {
            // SelectedGuest returns null until a guest is activated or created again.
            _otherGuest = null;
            OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
        }

        /// <summary>
        /// A reservation guest is selected in the combo; any other ID is loaded and shown in the
        /// panel. _otherGuest is assigned before the radio button is checked so that the event
        /// raised by that check already carries the guest.
        /// </summary>
        public void SetSelectedGuest(double userId)
        {
            User guest = _guestsOnRes.GetByID(userId);
            if (guest == null)
            {
                guest = User.Get(userId);
                _otherGuest = guest;
                rbOtherGuest.Checked = true;
                autoComplete.ForceUser = guest;
            }
            else
            {
                ddlGuests.SelectedValue = guest.ID;
            }
            OnRaiseGuestSelectedEvent(new SelectGuestControlEventArgs());
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private XRadioButton rbOtherGuest;
        private XComboBox ddlGuests;
        private AutocompleteNamePanel autoComplete;
        private XRadioButton rbGuestOnRes;
        private XTableLayoutPanel xTableLayoutPanel1;
        protected XGroupBox grpAssignPayment;
        private XTextBox txtGuestName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row table inside a group box that fills the control. The control starts
        /// in reservation-guest mode, and the panel starts searching with a null source until
        /// AddBindings sets one.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbOtherGuest = new Norvedex.Common.UI.Win.XRadioButton();
            this.ddlGuests = new Norvedex.Common.UI.Win.XComboBox();
            this.autoComplete = new Norvedex.Pms.Client.AutocompleteNamePanel();
            this.rbGuestOnRes = new Norvedex.Common.UI.Win.XRadioButton();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.txtGuestName = new Norvedex.Common.UI.Win.XTextBox();
            this.grpAssignPayment = new Norvedex.Common.UI.Win.XGroupBox();
            this.xTableLayoutPanel1.SuspendLayout();
            this.grpAssignPayment.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbOtherGuest
            // 
            this.rbOtherGuest.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbOtherGuest.AutoSize = true;
            this.rbOtherGuest.Location = new System.Drawing.Point(3, 30);
            this.rbOtherGuest.Name = "rbOtherGuest";
            this.rbOtherGuest.Size = new System.Drawing.Size(83, 17);
            this.rbOtherGuest.TabIndex = 2;
            this.rbOtherGuest.Text = "Other guest:";
            this.rbOtherGuest.UseVisualStyleBackColor = true;
            this.rbOtherGuest.CheckedChanged += new System.EventHandler(this.rbOtherGuest_CheckedChanged);
            // 
            // ddlGuests
            // 
            this.ddlGuests.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlGuests.FormattingEnabled = true;
            this.ddlGuests.Location = new System.Drawing.Point(156, 3);
            this.ddlGuests.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.ddlGuests.Name = "ddlGuests";
            this.ddlGuests.Size = new System.Drawing.Size(248, 21);
            this.ddlGuests.TabIndex = 1;
            this.ddlGuests.SelectedIndexChanged += new System.EventHandler(this.ddlGuests_SelectedIndexChanged);
            // 
            // autoComplete
            // 
            this.autoComplete.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.autoComplete.AutocompleteSource = null;
            this.autoComplete.Checked = false;
            this.autoComplete.CreateLabel = "Create New";
            this.autoComplete.CurrentMode = Norvedex.Pms.Client.AutocompleteNamePanel.Mode.Searching;
            this.autoComplete.EditLabel = "Edit";
            this.autoComplete.IsDropdownResizeable = false;
            this.autoComplete.IsRadioButton = false;
            this.autoComplete.Label = "";
            this.autoComplete.Location = new System.Drawing.Point(150, 27);
            this.autoComplete.Margin = new System.Windows.Forms.Padding(0, 0, 55, 0);
            this.autoComplete.MaximumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.MinimumSize = new System.Drawing.Size(0, 23);
            this.autoComplete.Name = "autoComplete";
            this.autoComplete.SearchLabel = "Search";
            this.autoComplete.ShowLocationColumns = false;
            this.autoComplete.Size = new System.Drawing.Size(344, 23);
            this.autoComplete.TabIndex = 3;
            this.autoComplete.WaitText = "";
            this.autoComplete.ItemActivated += new Norvedex.Pms.Client.AutocompleteNamePanel.ItemActivatedHandler(this.autoComplete_ItemActivated);
            this.autoComplete.CreateClicked += new System.EventHandler(this.autoComplete_CreateClicked);
            this.autoComplete.SearchClicked += new System.EventHandler(this.autoComplete_SearchClicked);
            this.autoComplete.EditClicked += new System.EventHandler(this.autoComplete_EditClicked);
            // 
            // rbGuestOnRes
            // 
            this.rbGuestOnRes.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbGuestOnRes.AutoSize = true;
            this.rbGuestOnRes.Checked = true;
            this.rbGuestOnRes.Location = new System.Drawing.Point(3, 5);
            this.rbGuestOnRes.Name = "rbGuestOnRes";
            this.rbGuestOnRes.Size = new System.Drawing.Size(144, 17);
            this.rbGuestOnRes.TabIndex = 0;
            this.rbGuestOnRes.TabStop = true;
            this.rbGuestOnRes.Text = "Guest on the reservation:";
            this.rbGuestOnRes.UseVisualStyleBackColor = true;
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.xTableLayoutPanel1.ColumnCount = 2;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel1.Controls.Add(this.txtGuestName, 0, 2);
            this.xTableLayoutPanel1.Controls.Add(this.rbOtherGuest, 0, 1);
            this.xTableLayoutPanel1.Controls.Add(this.ddlGuests, 1, 0);
            this.xTableLayoutPanel1.Controls.Add(this.autoComplete, 1, 1);
            this.xTableLayoutPanel1.Controls.Add(this.rbGuestOnRes, 0, 0);
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(6, 19);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 3;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(549, 55);
            this.xTableLayoutPanel1.TabIndex = 0;
            // 
            // txtGuestName
            // 
            this.txtGuestName.Location = new System.Drawing.Point(3, 53);
            this.txtGuestName.Name = "txtGuestName";
            this.txtGuestName.Size = new System.Drawing.Size(143, 20);
            this.txtGuestName.TabIndex = 13;
            this.txtGuestName.Visible = false;
            // 
            // grpAssignPayment
            // 
            this.grpAssignPayment.AutosizeWidth = true;
            this.grpAssignPayment.Controls.Add(this.xTableLayoutPanel1);
            this.grpAssignPayment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAssignPayment.Location = new System.Drawing.Point(0, 0);
            this.grpAssignPayment.Name = "grpAssignPayment";
            this.grpAssignPayment.Size = new System.Drawing.Size(576, 86);
            this.grpAssignPayment.TabIndex = 9;
            this.grpAssignPayment.TabStop = false;
            this.grpAssignPayment.Text = "[This Group Box Has No Title]";
            // 
            // SelectGuestControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAssignPayment);
            this.Name = "SelectGuestControl";
            this.Size = new System.Drawing.Size(576, 86);
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.grpAssignPayment.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
    /// <summary>
    /// OnRaiseGuestSelectedEvent fills SelectedGuest just before raising; it is null when no guest
    /// is selected.
    /// </summary>
    public class SelectGuestControlEventArgs : EventArgs
    {
        private User _selectedGuest;

        public SelectGuestControlEventArgs()
        {
        }

        public User SelectedGuest
        {
            get { return _selectedGuest; }
            set { _selectedGuest = value; }
        }
    }
}
