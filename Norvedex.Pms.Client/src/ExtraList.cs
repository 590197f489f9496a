/*
 * Shows a modal, read-only grid of extras and lets the user add, edit, delete and merge them. The
 * Extras setter binds the grid to an ExtraCollection, and CellFormatting fills the availability,
 * revenue account and tax plan text by looking up each row's ID. Toolbar enable states are bound
 * to IsDeletable, IsMergeable and the grid's HasSingleSelectedRow, and OnPropertyChanged re-raises
 * the first two so the bindings re-read them. Add, edit and merge each open a dialog between
 * BeginEdit and ApplyEdit, and on success they save the collection and rebind the grid to the
 * saved result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class ExtraList : PmsForm
    {
        private ExtraCollection _extras;
        private TaxPlanCollection _taxPlans;
        private RevenueAccountCollection _accounts;
        private static readonly string LogContext = System.Reflection
            .MethodBase.GetCurrentMethod().DeclaringType.Name;
        
        /// <summary>
        /// ID of the gratuity special extra, or 0.0 when Get returns null. It is read once, when
        /// the form is built, and used only to show "-" for an inactive gratuity extra.
        /// </summary>
        private double _GratuityExtra = SpecialEntities.GratuityExtra.Get(Session.State.Token) ?? 0.0;

        private IContainer components;
        private PmsDataGridView gridExtras;
        private AddEditDeletePanel toolbarAddEdDel;
        private XButton btnClose;
        private DataGridViewTextBoxColumn colExtraID;
        private DataGridViewTextBoxColumn colExtraName;
        private DataGridViewTextBoxColumn colExtraPrice;
        private DataGridViewTextBoxColumn colExtraAvail;
        private DataGridViewTextBoxColumn colRevenueAccount;
        private DataGridViewTextBoxColumn colTaxPlan;
        private PmsToolbar mergeToolbar;
        private ToolStripButton _mergeButton;
        
        public Norvedex.Pms.Business.ExtraCollection Extras
        {
            get { return _extras; }
            set
            {
                // Bindings are added only when a different collection reference is assigned, so
                // setting the same collection again does nothing.
                if (_extras != value)
                {
                    _extras = value;
                    AddBindings();
                }
            }
        }

        public ExtraList()
        {
            InitializeComponent();
            gridExtras.User = Session.UserSettings;
            gridExtras.ParentForm = Name;
            // Overrides the designer's MultiSelect = false so that several rows can be selected,
            // which merging needs.
            gridExtras.MultiSelect = true;
            LoadFormPositions("ExtrasListPositions", Session.UserSettings);

            gridExtras.Select();
            // Accounts and tax plans are loaded once here, then used for cell text and passed to
            // every edit dialog.
            _accounts = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId);
            _taxPlans = TaxPlanCollection.Get(Session.State.Token);
        }

        private void gridExtras_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Rows with no ID value keep their default formatting.
                if (gridExtras.Rows[e.RowIndex].Cells[this.colExtraID.Name].Value == null)
                {
                    return;
                }
                // The ID cell is cast to double, and any cast or lookup failure lands in the catch
                // below.
                Norvedex.Pms.Business.Extra extra = _extras.GetByID((double)gridExtras.Rows[e.RowIndex].Cells[this.colExtraID.Name].Value);
                if (e.ColumnIndex == this.colExtraAvail.Index)
                {
                    // For example, an inactive extra whose ProductTypeID equals _GratuityExtra
                    // shows "-", while an active one shows "Available". Any other status leaves
                    // the cell value unchanged.
                    if (extra.Status == Status.Active)
                        e.Value = "Available";
                    else if (extra.Status == Status.Inactive && extra.ProductTypeID == _GratuityExtra)
                        e.Value = "-";
                    else if (extra.Status == Status.Inactive)
                        e.Value = "Out of Stock";
                }
                else
                {
                    RevenueAccount account;
                    TaxPlan taxPlan;
                    if (e.ColumnIndex == this.colRevenueAccount.Index)
                    {
                        // These two columns have no data property, so this lookup is their only
                        // source of text. A missing account or plan shows an empty string.
                        account = _accounts.GetByID((double)extra.RevenueAccountID);
                        e.Value = (account == null) ? "" : account.Name;
                    }
                    else if (e.ColumnIndex == this.colTaxPlan.Index)
                    {
                        taxPlan = _taxPlans.GetByID(extra.TaxPlanID);
                        e.Value = (taxPlan == null) ? "" : taxPlan.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported per formatted cell instead of being rethrown to the grid.
                MessageBox.Show(ex.Message);
            }
        }

        public bool IsDeletable
        {
            get
            {
                // Deletion needs exactly one selected row, and that row must not be the
                // cancellation fee or gratuity extra.
                if (gridExtras.SelectedRows.Count != 1)
                    return false;
                //do not allow cancellation fee extra to be deleted.
                if ((double)gridExtras.SelectedRows[0].Cells[colExtraID.Name].Value
                    == SpecialEntities.CancellationFeeExtra.Get(Session.State.Token)
                    && SpecialEntities.CancellationFeeExtra.Get(Session.State.Token) != null)
                    return false;

                // When a special ID is null, comparing it with the row's double is false, so that
                // check never blocks deletion.
                if ((double)gridExtras.SelectedRows[0].Cells[colExtraID.Name].Value
                    == SpecialEntities.GratuityExtra.Get(Session.State.Token)
                    && SpecialEntities.GratuityExtra.Get(Session.State.Token) != null)
                    return false;

                return true;
            }
        }

        public bool IsMergeable
        {
            get
            {
                // Merging needs at least two selected rows.
                if (gridExtras.SelectedRows.Count < 2)
                    return false;

                //do not allow cancellation fee extra to be merged.
                double? cancelExtraId = SpecialEntities.CancellationFeeExtra.Get(Session.State.Token);
                // Only the cancellation fee extra blocks a merge; the gratuity extra is not
                // checked here.
                foreach (DataGridViewRow row in gridExtras.SelectedRows)
                {
                    if ((double)row.Cells[colExtraID.Name].Value == cancelExtraId)
                        return false;
                }

                return true;
            }
        }

        private void AddBindings()
        {
            gridExtras.AutoGenerateColumns = false; // the designer's columns only
            gridExtras.DataSource = _extras;
            // The Delete button follows IsDeletable, and the form's MergeEnabled forwards to the
            // merge button.
            toolbarAddEdDel.DataBindings.Add("EditEnabled", gridExtras, "HasSingleSelectedRow");
            toolbarAddEdDel.DataBindings.Add("DeleteEnabled", this, "IsDeletable");
            this.DataBindings.Add("MergeEnabled", this, "IsMergeable");
            gridExtras.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;
            ListenToPropertyChanged(gridExtras);
        }

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both values are computed from the selection, so they must be re-announced or the
            // bound buttons would keep stale states.
            FirePropertyChanged("IsDeletable");
            FirePropertyChanged("IsMergeable");
        }

        #region Events
        public bool MergeEnabled { get { return _mergeButton.Enabled; } set { _mergeButton.Enabled = value; } }
        
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close saves the whole collection through the base form.
            Save(this._extras);
        }

        private void ExtrasList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel runs only when the dialog result is Cancel.
            if (this.DialogResult == DialogResult.Cancel)
            {
                Cancel(this._extras);
            }
        }

        private void toolbarAddEdDel_AddClick(object sender, EventArgs e)
        {
            // ApplyEdit runs whether or not the dialog returned OK.
            this.gridExtras.BeginEdit();
            if (ExtraEdit.ShowExtraAdd(this._extras, this._taxPlans, this._accounts, this) == DialogResult.OK)
            {
                SaveAndUpdateDataSource();
            }
            gridExtras.ApplyEdit();
        }

        private void gridExtras_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header double-clicks (RowIndex -1) and modified clicks used for multi-selection do
            // not open the editor.
            if (e.RowIndex >= 0 && gridExtras.HasSingleSelectedRow
                && ModifierKeys == Keys.None)
            {
                EditExtra();
            }
        }

        private void gridExtras_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && gridExtras.SelectedRows.Count > 0)
            {
                // Marking the key handled stops the grid's default Enter behaviour of moving to
                // the next row.
                e.Handled = true;
                EditExtra();
            }
        }

        private void toolbarAddEdDel_EditClick(object sender, EventArgs e)
        {
            EditExtra();
        }

        private void EditExtra()
        {
            this.gridExtras.BeginEdit();
            // With several rows selected, the first entry of SelectedRows is the one edited.
            Extra extra = _extras.GetByID((double)gridExtras.SelectedRows[0].Cells[colExtraID.Name].Value);
            if (ExtraEdit.ShowExtraEdit(extra, this._taxPlans, this._accounts, this) == DialogResult.OK)
            {
                SaveAndUpdateDataSource();
            }
            gridExtras.ApplyEdit();
        }

        private void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
        {
            // The shared base helper does the deletion for the row's ID column in this collection.
            DeleteEntityFromGrid<ProductBase>(this.gridExtras, this.colExtraID.Name,
                this._extras, Messages.Extra);
        }
        #endregion Events

        protected override void SetCollection(BusinessCollectionBase collection)
        {
            // Unlike the Extras setter, this replaces the collection without rebinding the grid or
            // adding bindings.
            _extras = (ExtraCollection)collection;
        }


        private void SaveAndUpdateDataSource()
        {
            // Save returns a collection that replaces the reference, and the grid is pointed at it
            // directly so the bindings in AddBindings are not added again.
            _extras = (ExtraCollection)_extras.Save();
            this.gridExtras.DataSource = _extras;
        }

        public static void ShowExtrasList(ExtraCollection extras, Control owner)
        {
            try
            {
                owner.Cursor = Cursors.WaitCursor;
                // The using block disposes the form once the modal dialog closes.
                using (ExtraList form = new ExtraList())
                {
                    form.Extras = extras;
                    form.ShowDialog(owner);
                }

                owner.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void _mergeButton_Click(object sender, EventArgs e)
        {
            // IDs are copied before the dialog opens, because the dialog and rebinding can change
            // the grid's selection.
            List<double> selectedExtras = new List<double>();
            for (int i = 0; i < gridExtras.SelectedRows.Count; i++)
            {
                selectedExtras.Add((double)gridExtras.SelectedRows[i].Cells[colExtraID.Name].Value);
            }
            this.gridExtras.BeginEdit();
            // A null result means the merge dialog was dismissed, and nothing is changed.
            Extra result = ExtraEdit.ShowExtraMerge(this._extras, this._taxPlans, this._accounts, this);
            if (result != null)
            {
                this.BeginLongGuiOperation(delegate()
                {
                    // The grid is detached while rows are removed, so it does not format extras
                    // that are gone.
                    gridExtras.DataSource = null;
                    foreach (double extraId in selectedExtras)
                    {
                        Extra extra = this.Extras.GetByID(extraId);
                        Extras.Remove(extra);
                    }
                    // The removed extras are saved first. Then every line item that used any old
                    // ID is pointed at the merged extra and saved.
                    SaveAndUpdateDataSource();
                    LineItemCollection lineItems = LineItemCollection
                        .GetLineItemsUsingProductIds(Session.State.Token, selectedExtras);
                    foreach (LineItem item in lineItems)
                    {
                        item.ProductID = result.ID;
                    }
                    lineItems.Save();
                });
            }
            gridExtras.ApplyEdit();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on an explicit Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid's MultiSelect = false is later overridden in the constructor,
        /// and the Availability column's bound value is replaced in CellFormatting.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.gridExtras = new PmsDataGridView();
            this.colExtraID = new DataGridViewTextBoxColumn();
            this.colExtraName = new DataGridViewTextBoxColumn();
            this.colExtraPrice = new DataGridViewTextBoxColumn();
            this.colExtraAvail = new DataGridViewTextBoxColumn();
            this.colRevenueAccount = new DataGridViewTextBoxColumn();
            this.colTaxPlan = new DataGridViewTextBoxColumn();
            this.btnClose = new XButton();
            this.mergeToolbar = new PmsToolbar();
            this._mergeButton = new ToolStripButton();
            this.toolbarAddEdDel = new AddEditDeletePanel();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            ((ISupportInitialize)(this.gridExtras)).BeginInit();
            this.mergeToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridExtras
            // 
            this.gridExtras.AllowUserToAddRows = false;
            this.gridExtras.AllowUserToDeleteRows = false;
            this.gridExtras.AllowUserToOrderColumns = true;
            this.gridExtras.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(244, 249, 255);
            this.gridExtras.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridExtras.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridExtras.BackgroundColor = SystemColors.Window;
            this.gridExtras.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.gridExtras.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridExtras.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridExtras.Columns.AddRange(new DataGridViewColumn[] {
                this.colExtraID,
                this.colExtraName,
                this.colExtraPrice,
                this.colExtraAvail,
                this.colRevenueAccount,
                this.colTaxPlan});
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.gridExtras.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridExtras.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridExtras.Location = new Point(12, 36);
            this.gridExtras.MultiSelect = false;
            this.gridExtras.Name = "gridExtras";
            this.controlPositionProvider.SetPersistLayout(this.gridExtras, true);
            this.gridExtras.ReadOnly = true;
            this.gridExtras.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.gridExtras.RowHeadersVisible = false;
            this.gridExtras.RowTemplate.Height = 17;
            this.gridExtras.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridExtras.ShowCellErrors = false;
            this.gridExtras.ShowCellToolTips = false;
            this.gridExtras.ShowEditingIcon = false;
            this.gridExtras.ShowRowErrors = false;
            this.gridExtras.Size = new Size(640, 270);
            this.gridExtras.TabIndex = 34;
            this.gridExtras.KeyDown += new KeyEventHandler(this.gridExtras_KeyDown);
            this.gridExtras.CellDoubleClick += new DataGridViewCellEventHandler(this.gridExtras_CellDoubleClick);
            this.gridExtras.CellFormatting += new DataGridViewCellFormattingEventHandler(this.gridExtras_CellFormatting);
            // 
            // colExtraID
            // 
            this.colExtraID.DataPropertyName = "ID";
            this.colExtraID.HeaderText = "ID";
            this.colExtraID.Name = "colExtraID";
            this.colExtraID.ReadOnly = true;
            this.colExtraID.Visible = false;
            // 
            // colExtraName
            // 
            this.colExtraName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colExtraName.DataPropertyName = "Name";
            this.colExtraName.FillWeight = 90F;
            this.colExtraName.HeaderText = "Name";
            this.colExtraName.MinimumWidth = 100;
            this.colExtraName.Name = "colExtraName";
            this.colExtraName.ReadOnly = true;
            // 
            // colExtraPrice
            // 
            this.colExtraPrice.DataPropertyName = "Price";
            dataGridViewCellStyle4.Format = "C2";
            this.colExtraPrice.DefaultCellStyle = dataGridViewCellStyle4;
            this.colExtraPrice.HeaderText = "Price";
            this.colExtraPrice.Name = "colExtraPrice";
            this.colExtraPrice.ReadOnly = true;
            this.colExtraPrice.Width = 85;
            // 
            // colExtraAvail
            // 
            this.colExtraAvail.DataPropertyName = "Availability";
            this.colExtraAvail.HeaderText = "Availability";
            this.colExtraAvail.Name = "colExtraAvail";
            this.colExtraAvail.ReadOnly = true;
            // 
            // colRevenueAccount
            // 
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            this.colRevenueAccount.DefaultCellStyle = dataGridViewCellStyle5;
            this.colRevenueAccount.HeaderText = "Revenue Account";
            this.colRevenueAccount.Name = "colRevenueAccount";
            this.colRevenueAccount.ReadOnly = true;
            // 
            // colTaxPlan
            // 
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.colTaxPlan.DefaultCellStyle = dataGridViewCellStyle6;
            this.colTaxPlan.HeaderText = "Tax Plan";
            this.colTaxPlan.Name = "colTaxPlan";
            this.colTaxPlan.ReadOnly = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Location = new Point(577, 312);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 33;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // mergeToolbar
            // 
            this.mergeToolbar.Dock = DockStyle.None;
            this.mergeToolbar.GripStyle = ToolStripGripStyle.Hidden;
            this.mergeToolbar.Items.AddRange(new ToolStripItem[] {
                this._mergeButton});
            this.mergeToolbar.Location = new Point(12, 9);
            this.mergeToolbar.Name = "mergeToolbar";
            this.mergeToolbar.Size = new Size(60, 25);
            this.mergeToolbar.TabIndex = 35;
            this.mergeToolbar.Text = "pmsToolbar1";
            // 
            // _mergeButton
            // 
            this._mergeButton.Image = Images.Merge;
            this._mergeButton.ImageTransparentColor = Color.Magenta;
            this._mergeButton.Margin = new Padding(0);
            this._mergeButton.Name = "_mergeButton";
            this._mergeButton.Size = new Size(57, 25);
            this._mergeButton.Text = "Merge";
            this._mergeButton.Click += new EventHandler(this._mergeButton_Click);
            // 
            // toolbarAddEdDel
            // 
            this.toolbarAddEdDel.AddEnabled = true;
            this.toolbarAddEdDel.AddVisible = true;
            this.toolbarAddEdDel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.toolbarAddEdDel.BackColor = SystemColors.Control;
            this.toolbarAddEdDel.DeleteEnabled = true;
            this.toolbarAddEdDel.DeleteVisible = true;
            this.toolbarAddEdDel.Dock = DockStyle.None;
            this.toolbarAddEdDel.EditEnabled = true;
            this.toolbarAddEdDel.EditVisible = true;
            this.toolbarAddEdDel.GripStyle = ToolStripGripStyle.Hidden;
            this.toolbarAddEdDel.Location = new Point(500, 8);
            this.toolbarAddEdDel.Name = "toolbarAddEdDel";
            this.toolbarAddEdDel.Size = new Size(152, 25);
            this.toolbarAddEdDel.TabIndex = 32;
            this.toolbarAddEdDel.UnbindableAddEnabled = true;
            this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
            this.toolbarAddEdDel.UnbindableEditEnabled = true;
            this.toolbarAddEdDel.DeleteClick += new EventHandler(this.toolbarAddEdDel_DeleteClick);
            this.toolbarAddEdDel.EditClick += new EventHandler(this.toolbarAddEdDel_EditClick);
            this.toolbarAddEdDel.AddClick += new EventHandler(this.toolbarAddEdDel_AddClick);
            // 
            // ExtraList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ClientSize = new Size(664, 345);
            this.Controls.Add(this.mergeToolbar);
            this.Controls.Add(this.gridExtras);
            this.Controls.Add(this.toolbarAddEdDel);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new Size(400, 300);
            this.Name = "ExtraList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Extras";
            this.FormClosing += new FormClosingEventHandler(this.ExtrasList_FormClosing);
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            ((ISupportInitialize)(this.gridExtras)).EndInit();
            this.mergeToolbar.ResumeLayout(false);
            this.mergeToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
