/*
 * Runs a modal dialog for keeping a list of revenue accounts, choosing when revenue is recognized,
 * and picking the account that the fixed and manual percent discounts post to.
 * ShowRevenueAccountsList loads the accounting settings and assigns the account collection and
 * recognition setting to a new form. It then calls AddBindings and shows the form, saving the
 * settings only on an OK result. Add, edit and merge save the collection through
 * SaveAndUpdateDataSource, which rebinds the grid and the discounts box and restores the box's
 * earlier account. Merge also moves extras and product types from the merged accounts to the
 * result account. The OK handler saves both discounts with the chosen account and holds the dialog
 * open when none is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.UI.Win;
using System.Threading;

namespace Norvedex.Pms.Client
{
	public class RevenueAccountList : PmsForm
	{
		/// <summary>
		/// Reassigned by SaveAndUpdateDataSource and SetCollection, so the grid and combo must be
		/// rebound to whichever instance this holds.
		/// </summary>
		private RevenueAccountCollection _accounts;
	    /// <summary>
	    /// Bound to the recognition radio group. Cancel, Save and the caller's settings.Save all
	    /// act on this same instance.
	    /// </summary>
	    private MetaAttribute _recRevSetting;
	    /// <summary>
	    /// FixedDiscount and PercentDiscount stay null until AddBindings loads them. The OK handler
	    /// saves both with the same account.
	    /// </summary>
	    Discount FixedDiscount;
        Discount PercentDiscount;

		private System.ComponentModel.IContainer components = null;
		private AddEditDeletePanel toolbarAddEdDel;
		private XButton btnOk;
		private PmsDataGridView gridAccounts;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAccountID;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAccountName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAccountNum;
		private XRadioGroupBox grpRecognize;
		private XGroupBox grpAccounts;
		private XRadioButton rbEachNight;
		private XRadioButton rbDeparture;
		private XButton btnCancel;
		private XRadioButton rbFinalPayment;
		private PmsToolbar button1;
		private System.Windows.Forms.ToolStripButton mergeButton;
		private XGroupBox xRadioGroupBox1;
		private System.Windows.Forms.ComboBox cbRevenueAccounts;
		private System.Windows.Forms.Label label1;

		#region Constructor(s)

		/// <summary>
		/// Only grid setup happens here, because no data is assigned yet. Binding is left to
		/// AddBindings.
		/// </summary>
		public RevenueAccountList()
		{
			InitializeComponent();

			gridAccounts.User = Session.UserSettings;
			gridAccounts.ParentForm = Name;
			gridAccounts.MultiSelect = true;


			// Positions are restored before the grid is sorted, so the persisted column layout is
			// in place first.
			LoadFormPositions("RevenueAccountsEditPositions", Session.UserSettings);

			gridAccounts.Select();
			gridAccounts.Sort(colAccountName, ListSortDirection.Ascending);
		}

		#endregion

		/// <summary>
		/// Must run once, after _accounts and _recRevSetting are set. The discounts are read here,
		/// so each opening of the dialog shows the stored discount accounts.
		/// </summary>
		private void AddBindings()
		{
			// The tags are the option names, so the radio group can bind to the setting's
			// StringValue and check the button whose tag matches.
			rbDeparture.Tag = RevenueRecognizeOption.DepartureDate.ToString();
			rbEachNight.Tag = RevenueRecognizeOption.EachNight.ToString();
			rbFinalPayment.Tag = RevenueRecognizeOption.FinalPayment.ToString();
            DefaultBind(grpRecognize, _recRevSetting, "StringValue");
			gridAccounts.AutoGenerateColumns = false;
			gridAccounts.DataSource = _accounts;
			toolbarAddEdDel.DataBindings.Add("EditEnabled", gridAccounts, "HasSingleSelectedRow");
			toolbarAddEdDel.DataBindings.Add("DeleteEnabled", this, "IsDeletable");
			gridAccounts.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;

            // Merge needs at least two selected rows. Edit needs exactly one.
            DataBindings.Add("MergeEnabled", gridAccounts, "HasMultipleSelectedRows");

			// Listen to the event fired when an account is added or removed, so the IsDeletable property
			// gets consulted.
			ListenToPropertyChanged(gridAccounts);
            // The casts need both special entities to hold a value. Each value is then used to
            // load its Discount.
            double manualPercentDiscount = (double)SpecialEntities.ManualPercentDiscount.Get(Session.State.Token);

            double fixedDiscount = (double)SpecialEntities.ManualFixedDiscount.Get(Session.State.Token);
            FixedDiscount = Discount.Get(fixedDiscount);
            PercentDiscount = Discount.Get(manualPercentDiscount);

            // The combo shares _accounts with the grid and exposes ID as SelectedValue. Every
            // handler reads that value as the account ID.
            cbRevenueAccounts.DataSource = _accounts;
            cbRevenueAccounts.DisplayMember = "Name";
            cbRevenueAccounts.ValueMember = "ID";
            // Only the fixed discount's account preselects the combo. With no account set, it
            // keeps its default selection.
            if (FixedDiscount.RevenueAccountID != null)
                cbRevenueAccounts.SelectedValue = FixedDiscount.RevenueAccountID.Value;
		}

		public bool IsDeletable
		{
			get
			{
				// Allow deletion to take place only on rows that aren't special.
				if (gridAccounts.SelectedRows.Count != 1)
				{
					return false;
				}
				// The hidden ID column is read as a double, so the row's bound ID must be one.
				double revAccountId = (double)gridAccounts.SelectedRows[0].Cells[colAccountID.Name].Value;
				double? id = SpecialEntities.LodgingRevenueAccount.Get(Session.State.Token);
				// Any single row can be deleted except the lodging revenue account. When no
				// lodging account is configured (id is null), every single row is deletable.
				return revAccountId != id || id == null;
			}
		}

		protected override void OnPropertyChanged(
				object sender,
				PropertyChangedEventArgs e)
		{
			// Any property change on the grid (add, remove, selection) re-evaluates IsDeletable so
			// the Delete button stays in step.
			FirePropertyChanged("IsDeletable");
		}

        /// <summary>
        /// Driven by the HasMultipleSelectedRows binding from AddBindings. Its setter turns the
        /// Merge toolbar button on or off.
        /// </summary>
        public bool MergeEnabled
        { get { return mergeButton.Enabled; } set { mergeButton.Enabled = value; } }


		private void toolbarAddEdDel_AddClick(object sender, EventArgs e)
		{
			// BeginEdit and ApplyEdit bracket the dialog so the grid's state is restored whether
			// or not the add is accepted.
			// The new row blanks the discounts' box while the dialog is open, so its value is read first.
			object discountAccount = cbRevenueAccounts.SelectedValue;
			gridAccounts.BeginEdit();
			if (RevenueAccountEdit.ShowRevenueAccountAdd(_accounts, this) == DialogResult.OK)
			{
				SaveAndUpdateDataSource();
			}
			// This runs whether or not the add was accepted, so the box shows its earlier account
			// again after the dialog.
			ShowDiscountAccount(discountAccount);
			gridAccounts.ApplyEdit();
		}

		private void gridAccounts_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter edits only when some row is selected, since EditAccount reads SelectedRows[0].
			// Setting Handled keeps the grid from also moving to the next row.
			if (e.KeyCode == Keys.Return && gridAccounts.SelectedRows.Count > 0)
			{
				e.Handled = true;
				EditAccount();
			}
		}

		private void gridAccounts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
            // Don't allow editing of the header or any row filter rows.
            if (e.RowIndex >= 0)
            {
			    EditAccount();
            }
		}

		private void toolbarAddEdDel_EditClick(object sender, EventArgs e)
		{
			EditAccount();
		}

		private void EditAccount()
		{
			gridAccounts.BeginEdit();
			// Only the first selected row is edited. Enter with several rows selected still edits
			// just that one.
			RevenueAccount editAccount = _accounts.GetByID((double)gridAccounts.SelectedRows[0].Cells[colAccountID.Name].Value);

			// The dialog edits the account object taken from _accounts. The collection is saved
			// only when the result is OK.
			if (RevenueAccountEdit.ShowRevenueAccountEdit(editAccount, this) == DialogResult.OK)
			{
				SaveAndUpdateDataSource();
			}
			gridAccounts.ApplyEdit();
		}

		private void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
		{
			object discountAccount = cbRevenueAccounts.SelectedValue;
			// The box is rebound only when DeleteEntityFromGrid returns true. Its value is read
			// beforehand so the same account can be selected again.
			if (DeleteEntityFromGrid<RevenueAccount>(gridAccounts, colAccountID.Name, _accounts, Messages.RevenueAccount))
				ShowDiscountAccount(discountAccount);
		}

		/// <summary>
		/// btnCancel carries DialogResult.Cancel, so the form then closes, and FormClosing calls
		/// Cancel on the setting as well.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancel(_recRevSetting);
		}

        /// <summary>
        /// Reset at the start of every OK click and set only when no account ID parses. One blocked
        /// attempt therefore does not block later ones.
        /// </summary>
        private bool _CancelClose = false;

        private void RevenueAccountList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the form looses focus, the first click is not always reflected by the control when it has focus within a longer operation and 
            // strangely the cancel button sometimes closes the form.
            if (this.DialogResult == DialogResult.Cancel)
            {
                // Closing with a Cancel result, whether from the button or the window, leaves the
                // recognition setting unsaved.
                Cancel(_recRevSetting);
            }
            else
            {
                // _CancelClose is set by the OK handler when no discount account is chosen. It
                // keeps the dialog open so the user can pick one.
                if (_CancelClose) e.Cancel = true;
            }
        }

		private void btnClose_Click(object sender, EventArgs e)
		{
            _CancelClose = false;
            double accountID;
            // A null SelectedValue becomes an empty string, so TryParse fails and the close is
            // blocked rather than saving a discount with no account.
            if (Double.TryParse(Convert.ToString(cbRevenueAccounts.SelectedValue), out accountID))
            {
                // The fixed and manual percent discounts always share the same revenue account.
                FixedDiscount.RevenueAccountID = accountID;
                // Each discount is saved as soon as its account is assigned, before the collection
                // and the recognition setting are saved below.
                FixedDiscount.Save();
                PercentDiscount.RevenueAccountID = accountID;
                PercentDiscount.Save();
            }
            else
            {
                MessageBox.Show("Select a Revenue Account for built-in discounts");
                _CancelClose = true;
            }
			// The check comes first: under Mono setting the result raises the closing events at once.
			Save(_accounts);
		    Save(_recRevSetting);
		}

		private void SaveAndUpdateDataSource()
		{
		    // Save returns a new collection instance. It must replace _accounts and be rebound, or
		    // the grid and later edits would use the stale list.
		    object discountAccount = cbRevenueAccounts.SelectedValue;
		    // The cast requires Save to hand back a RevenueAccountCollection.
		    _accounts = (RevenueAccountCollection) _accounts.Save();
			gridAccounts.DataSource = _accounts;
			ShowDiscountAccount(discountAccount);
		}

		/// <summary>Binds the discounts' box to the saved list with the account it showed before, or blank as it was.</summary>
		private void ShowDiscountAccount(object discountAccount)
		{
			// Setting DataSource lists the saved collection. A null account sets SelectedIndex to
			// -1, so the box stays blank instead of showing the first account.
			cbRevenueAccounts.DataSource = _accounts;
			if (discountAccount != null)
				cbRevenueAccounts.SelectedValue = discountAccount;
			else
				cbRevenueAccounts.SelectedIndex = -1;
		}

		protected override void SetCollection(BusinessCollectionBase collection)
		{
			// Only the field is replaced. The grid and combo keep their current binding until
			// something rebinds them.
			_accounts = (RevenueAccountCollection)collection;
		}

		public static void ShowRevenueAccountsList(RevenueAccountCollection accounts, Control owner)
		{
			owner.Cursor = Cursors.WaitCursor;

			// Get the attribute settings from the hotel needed for this screen
			MetaAttributeCollection settings = MetaAttributeCollection.Get(
				new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.AccountingSettings));
			// The indexers require an AccountingSettings category that contains a
			// RevenueRecognized entry.
			MetaAttribute recRevSetting = settings.ByCategoryByName[MetaCategory.AccountingSettings]["RevenueRecognized"];

			// The collection and setting must be assigned before AddBindings, which binds to them.
			using (RevenueAccountList form = new RevenueAccountList())
			{
				form._accounts = accounts;
                form._recRevSetting = recRevSetting;

				form.AddBindings();
				// Save attributes on OK only: Cancel or the window's close leaves them as stored.
				if (form.ShowDialog(owner) == DialogResult.OK)
					settings.Save();
			}

			// The wait cursor is set before the settings are loaded and reset only after the
			// dialog closes.
			owner.Cursor = Cursors.Default;
		}

        private void mergeButton_Click(object sender, EventArgs e)
        {
            // The selected IDs are copied first, because the grid's data source is cleared later
            // and the selection is lost with it.
            List<double> selectedAccounts = new List<double>();
            // Every selected row's ID is copied. With Merge enabled, that is at least two IDs.
            for (int i = 0; i < gridAccounts.SelectedRows.Count; i++)
            {
                selectedAccounts.Add((double)gridAccounts.SelectedRows[i].Cells[colAccountID.Name].Value);
            }
            object discountAccount = cbRevenueAccounts.SelectedValue;
            gridAccounts.BeginEdit();
            // A null result means the merge dialog was declined, and nothing is removed or moved.
            RevenueAccount result = RevenueAccountEdit.ShowRevenueAccountMerge(this._accounts, this);
            if (result != null)
            {
                // The work is handed to BeginLongGuiOperation as a delegate that captures
                // selectedAccounts, discountAccount and result.
                ThreadStart ts = delegate()
                {
                    // The grid is detached so it does not react to each removal.
                    // SaveAndUpdateDataSource binds it again.
                    gridAccounts.DataSource = null;
                    foreach (double accountID in selectedAccounts)
                    {
                        // Each copied ID is looked up in _accounts and that account is removed
                        // from the collection.
                        RevenueAccount raRemoveAccount = _accounts.GetByID(accountID);
                        this._accounts.Remove(raRemoveAccount);
                    }
                    // The old accounts are removed and saved before any extras or product types
                    // are moved to the merged account.
                    this.SaveAndUpdateDataSource();
                    // The built-in discounts follow their account into the merged one (saved on OK).
                    if (discountAccount is double && selectedAccounts.Contains((double)discountAccount))
                        cbRevenueAccounts.SelectedValue = result.ID;
                    // Extras are loaded fresh and saved once after the loop. Any extra pointing at
                    // a merged account now points at result.ID.
                    ExtraCollection extraCollection = ExtraCollection.Get(Session.State.Token);
                    foreach (Extra extra in extraCollection)
                    {
                        foreach (double accountID in selectedAccounts)
                        {
                            // Extras with no account are skipped. For example, when accounts 5 and
                            // 8 are merged, an extra on 5 moves to the merged account's ID.
                            if (extra.RevenueAccountID != null && extra.RevenueAccountID == accountID)
                            {
                                extra.RevenueAccountID = result.ID;
                                // Each extra has only one account, so the first matching ID is
                                // enough.
                                break;
                            }

                        }
                    }
                    extraCollection.Save();
                    // Product types follow the same steps as extras. They are loaded, matched
                    // against the merged IDs, repointed to result.ID and saved once.
                    ProductTypeCollection productTypeCollection = ProductTypeCollection.Get(Session.State.Token);
                    foreach (ProductType productType in productTypeCollection)
                    {
                        foreach (double accountID in selectedAccounts)
                        {
                            if (productType.RevenueAccountID != null && productType.RevenueAccountID == accountID)
                            {
                                productType.RevenueAccountID = result.ID;
                                // The same rule applies to product types: one match per item, so
                                // the scan stops there.
                                break;
                            }
                        }
                    }
                    productTypeCollection.Save();
                };
                BeginLongGuiOperation(ts);
            }

            // Reached both after BeginLongGuiOperation is called and when the merge was declined.
            gridAccounts.ApplyEdit();
        }

		protected override void Dispose(bool disposing)
		{
			// The designer's component container is released before the base form disposes.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The grid is read-only with full-row selection, so every change goes through the add,
		/// edit, delete and merge handlers. btnOk is wired to btnClose_Click, and btnCancel carries
		/// DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevenueAccountList));
			this.btnOk = new XButton();
			this.gridAccounts = new PmsDataGridView();
			this.colAccountID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAccountName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAccountNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.grpRecognize = new XRadioGroupBox();
			this.rbEachNight = new XRadioButton();
			this.rbDeparture = new XRadioButton();
			this.rbFinalPayment = new XRadioButton();
			this.grpAccounts = new XGroupBox();
			this.button1 = new PmsToolbar();
			this.mergeButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarAddEdDel = new AddEditDeletePanel();
			this.btnCancel = new XButton();
			this.xRadioGroupBox1 = new XGroupBox();
			this.cbRevenueAccounts = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAccounts)).BeginInit();
			this.grpRecognize.SuspendLayout();
			this.grpAccounts.SuspendLayout();
			this.button1.SuspendLayout();
			this.xRadioGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(297, 421);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// gridAccounts
			// 
			this.gridAccounts.AllowUserToAddRows = false;
			this.gridAccounts.AllowUserToDeleteRows = false;
			this.gridAccounts.AllowUserToOrderColumns = true;
			this.gridAccounts.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridAccounts.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gridAccounts.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridAccounts.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridAccounts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.gridAccounts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridAccounts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colAccountID,
				this.colAccountName,
				this.colAccountNum});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridAccounts.DefaultCellStyle = dataGridViewCellStyle3;
			this.gridAccounts.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridAccounts.FilterName = null;
			this.gridAccounts.Location = new System.Drawing.Point(6, 44);
			this.gridAccounts.Name = "gridAccounts";
			this.gridAccounts.ParentForm = null;
			this.controlPositionProvider.SetPersistLayout(this.gridAccounts, true);
			this.gridAccounts.ReadOnly = true;
			this.gridAccounts.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridAccounts.RowHeadersVisible = false;
			this.gridAccounts.RowTemplate.Height = 17;
			this.gridAccounts.SaveColumnFormatData = false;
			this.gridAccounts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridAccounts.ShowCellErrors = false;
			this.gridAccounts.ShowCellToolTips = false;
			this.gridAccounts.ShowEditingIcon = false;
			this.gridAccounts.ShowRowErrors = false;
			this.gridAccounts.Size = new System.Drawing.Size(428, 226);
			this.gridAccounts.TabIndex = 29;
			this.gridAccounts.User = null;
			this.gridAccounts.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridAccounts_CellDoubleClick);
			this.gridAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridAccounts_KeyDown);
			// 
			// colAccountID
			// 
			this.colAccountID.DataPropertyName = "ID";
			this.colAccountID.HeaderText = "ID";
			this.colAccountID.Name = "colAccountID";
			this.colAccountID.ReadOnly = true;
			this.colAccountID.Visible = false;
			// 
			// colAccountName
			// 
			this.colAccountName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAccountName.DataPropertyName = "Name";
			this.colAccountName.FillWeight = 101F;
			this.colAccountName.HeaderText = "Account Name";
			this.colAccountName.Name = "colAccountName";
			this.colAccountName.ReadOnly = true;
			// 
			// colAccountNum
			// 
			this.colAccountNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAccountNum.DataPropertyName = "Number";
			this.colAccountNum.HeaderText = "Account Number";
			this.colAccountNum.Name = "colAccountNum";
			this.colAccountNum.ReadOnly = true;
			// 
			// grpRecognize
			// 
			this.grpRecognize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpRecognize.Columns = 1;
			this.grpRecognize.Controls.Add(this.rbEachNight);
			this.grpRecognize.Controls.Add(this.rbDeparture);
			this.grpRecognize.Controls.Add(this.rbFinalPayment);
			this.grpRecognize.Location = new System.Drawing.Point(12, 7);
			this.grpRecognize.Name = "grpRecognize";
			this.grpRecognize.Padding = new System.Windows.Forms.Padding(1);
			this.grpRecognize.SelectedIndex = 0;
			this.grpRecognize.SelectedValue = null;
			this.grpRecognize.Size = new System.Drawing.Size(441, 75);
			this.grpRecognize.TabIndex = 30;
			this.grpRecognize.TabStop = false;
			this.grpRecognize.Text = "Recognize revenue";
			// 
			// rbEachNight
			// 
			this.rbEachNight.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbEachNight.AutoSize = true;
			this.rbEachNight.Checked = true;
			this.rbEachNight.Location = new System.Drawing.Point(10, 20);
			this.rbEachNight.Margin = new System.Windows.Forms.Padding(1);
			this.rbEachNight.Name = "rbEachNight";
			this.rbEachNight.Size = new System.Drawing.Size(177, 17);
			this.rbEachNight.TabIndex = 0;
			this.rbEachNight.TabStop = true;
			this.rbEachNight.Text = "On each night of the reservation";
			this.rbEachNight.UseVisualStyleBackColor = true;
			// 
			// rbDeparture
			// 
			this.rbDeparture.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbDeparture.AutoSize = true;
			this.rbDeparture.Location = new System.Drawing.Point(10, 37);
			this.rbDeparture.Margin = new System.Windows.Forms.Padding(1);
			this.rbDeparture.Name = "rbDeparture";
			this.rbDeparture.Size = new System.Drawing.Size(196, 17);
			this.rbDeparture.TabIndex = 1;
			this.rbDeparture.TabStop = true;
			this.rbDeparture.Text = "On departure date of the reservation";
			this.rbDeparture.UseVisualStyleBackColor = true;
			// 
			// rbFinalPayment
			// 
			this.rbFinalPayment.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbFinalPayment.AutoSize = true;
			this.rbFinalPayment.Location = new System.Drawing.Point(10, 54);
			this.rbFinalPayment.Margin = new System.Windows.Forms.Padding(1);
			this.rbFinalPayment.Name = "rbFinalPayment";
			this.rbFinalPayment.Size = new System.Drawing.Size(173, 17);
			this.rbFinalPayment.TabIndex = 2;
			this.rbFinalPayment.TabStop = true;
			this.rbFinalPayment.Text = "When final payment is received";
			this.rbFinalPayment.UseVisualStyleBackColor = true;
			// 
			// grpAccounts
			// 
			this.grpAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpAccounts.AutosizeWidth = true;
			this.grpAccounts.Controls.Add(this.button1);
			this.grpAccounts.Controls.Add(this.toolbarAddEdDel);
			this.grpAccounts.Controls.Add(this.gridAccounts);
			this.grpAccounts.Location = new System.Drawing.Point(12, 86);
			this.grpAccounts.Name = "grpAccounts";
			this.grpAccounts.Size = new System.Drawing.Size(440, 276);
			this.grpAccounts.TabIndex = 31;
			this.grpAccounts.TabStop = false;
			this.grpAccounts.Text = "Revenue accounts";
			// 
			// button1
			// 
			this.button1.Dock = System.Windows.Forms.DockStyle.None;
			this.button1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.button1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mergeButton});
			this.button1.Location = new System.Drawing.Point(6, 16);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(60, 25);
			this.button1.TabIndex = 30;
			this.button1.Text = "button1";
			// 
			// mergeButton
			// 
			this.mergeButton.Image = ((System.Drawing.Image)(resources.GetObject("mergeButton.Image")));
			this.mergeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mergeButton.Margin = new System.Windows.Forms.Padding(0);
			this.mergeButton.Name = "mergeButton";
			this.mergeButton.Size = new System.Drawing.Size(57, 25);
			this.mergeButton.Text = "Merge";
			this.mergeButton.Click += new System.EventHandler(this.mergeButton_Click);
			// 
			// toolbarAddEdDel
			// 
			this.toolbarAddEdDel.AddEnabled = true;
			this.toolbarAddEdDel.AddVisible = true;
			this.toolbarAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
			this.toolbarAddEdDel.DeleteEnabled = true;
			this.toolbarAddEdDel.DeleteVisible = true;
			this.toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
			this.toolbarAddEdDel.EditEnabled = true;
			this.toolbarAddEdDel.EditVisible = true;
			this.toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolbarAddEdDel.Location = new System.Drawing.Point(282, 16);
			this.toolbarAddEdDel.Name = "toolbarAddEdDel";
			this.toolbarAddEdDel.Size = new System.Drawing.Size(152, 25);
			this.toolbarAddEdDel.TabIndex = 4;
			this.toolbarAddEdDel.UnbindableAddEnabled = true;
			this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
			this.toolbarAddEdDel.UnbindableEditEnabled = true;
			this.toolbarAddEdDel.AddClick += new System.EventHandler(this.toolbarAddEdDel_AddClick);
			this.toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClick);
			this.toolbarAddEdDel.DeleteClick += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(377, 421);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 32;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// xRadioGroupBox1
			// 
			this.xRadioGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.xRadioGroupBox1.AutosizeWidth = true;
			this.xRadioGroupBox1.Controls.Add(this.cbRevenueAccounts);
			this.xRadioGroupBox1.Controls.Add(this.label1);
			this.xRadioGroupBox1.Location = new System.Drawing.Point(12, 366);
			this.xRadioGroupBox1.Name = "xRadioGroupBox1";
			this.xRadioGroupBox1.Size = new System.Drawing.Size(441, 48);
			this.xRadioGroupBox1.TabIndex = 33;
			this.xRadioGroupBox1.TabStop = false;
			this.xRadioGroupBox1.Text = "Discounts";
			// 
			// cbRevenueAccounts
			// 
			this.cbRevenueAccounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRevenueAccounts.FormattingEnabled = true;
			this.cbRevenueAccounts.Location = new System.Drawing.Point(240, 19);
			this.cbRevenueAccounts.Name = "cbRevenueAccounts";
			this.cbRevenueAccounts.Size = new System.Drawing.Size(195, 21);
			this.cbRevenueAccounts.TabIndex = 3;
			this.ruleValidationProvider.SetValidateRules(this.cbRevenueAccounts, true);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(224, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select revenue account for manual discounts:";
			// 
			// RevenueAccountList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(464, 450);
			this.Controls.Add(this.xRadioGroupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpAccounts);
			this.Controls.Add(this.grpRecognize);
			this.Controls.Add(this.btnOk);
			this.MinimumSize = new System.Drawing.Size(472, 477);
			this.Name = "RevenueAccountList";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Revenue Accounts";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RevenueAccountList_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAccounts)).EndInit();
			this.grpRecognize.ResumeLayout(false);
			this.grpRecognize.PerformLayout();
			this.grpAccounts.ResumeLayout(false);
			this.grpAccounts.PerformLayout();
			this.button1.ResumeLayout(false);
			this.button1.PerformLayout();
			this.xRadioGroupBox1.ResumeLayout(false);
			this.xRadioGroupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
