/*
 * A modal list of rate types: a read-only grid bound to a RateTypeCollection, plus a
 * copy/add/edit/delete toolbar whose enabled states follow the grid selection. ShowRateTypesList
 * creates the form and assigns RateTypes, which builds the selection helper and binds grid and
 * toolbar before the dialog opens. Add, copy and edit each open a RateTypeEdit dialog, and on OK
 * the whole collection is saved and the grid is rebound to the collection that Save returns. Copy
 * also copies the source rates, scaled by a net-rate markup factor. The Close button saves, and a
 * closing with a Cancel result cancels pending changes.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// A list form for Rate Types.
    /// </summary>
    public class RateTypeList : PmsForm
    {
        private System.ComponentModel.IContainer components;

        private CopyAddEditDeletePanel toolbarCopyAddEdDel;
        private Norvedex.Common.UI.Win.XButton btnClose;

        private PmsDataGridView gridRateTypes;
        private DataGridViewTextBoxColumn colRateTypeID;
        private DataGridViewTextBoxColumn colRateType;
        private DataGridViewTextBoxColumn colTaxPlan;
        private DataGridViewTextBoxColumn colMinStay;
        private DataGridViewTextBoxColumn colOnlineVia;

        /// <summary>
        /// Replaced by the result of each save and by SetCollection, so other code must read it
        /// afresh rather than keep a reference.
        /// </summary>
        private RateTypeCollection _rateTypes;
        /// <summary>
        /// Recreated whenever a different collection is assigned; it supplies the value that
        /// enables Delete.
        /// </summary>
        private BindingHelper _helper;

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            this.gridRateTypes = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colRateTypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTaxPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinStay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOnlineVia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolbarCopyAddEdDel = new Norvedex.Pms.Client.CopyAddEditDeletePanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRateTypes)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(445, 211);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gridRateTypes
            // 
            this.gridRateTypes.AllowUserToAddRows = false;
            this.gridRateTypes.AllowUserToDeleteRows = false;
            this.gridRateTypes.AllowUserToOrderColumns = true;
            this.gridRateTypes.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridRateTypes.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridRateTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRateTypes.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRateTypes.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridRateTypes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridRateTypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRateTypes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRateTypeID,
            this.colRateType,
            this.colTaxPlan,
            this.colMinStay,
            this.colOnlineVia});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRateTypes.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridRateTypes.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridRateTypes.Location = new System.Drawing.Point(12, 36);
            this.gridRateTypes.MultiSelect = false;
            this.gridRateTypes.Name = "gridRateTypes";
            this.controlPositionProvider.SetPersistLayout(this.gridRateTypes, true);
            this.gridRateTypes.ReadOnly = true;
            this.gridRateTypes.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridRateTypes.RowHeadersVisible = false;
            this.gridRateTypes.RowTemplate.Height = 17;
            this.gridRateTypes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRateTypes.ShowCellErrors = false;
            this.gridRateTypes.ShowCellToolTips = false;
            this.gridRateTypes.ShowEditingIcon = false;
            this.gridRateTypes.ShowRowErrors = false;
            this.gridRateTypes.Size = new System.Drawing.Size(507, 166);
            this.gridRateTypes.TabIndex = 28;
            this.gridRateTypes.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRateTypes_CellDoubleClick);
            this.gridRateTypes.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridRateTypes_CellFormatting);
            this.gridRateTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridRateTypes_KeyDown);
            // 
            // colRateTypeID
            // 
            this.colRateTypeID.DataPropertyName = "ID";
            this.colRateTypeID.HeaderText = "ID";
            this.colRateTypeID.Name = "colRateTypeID";
            this.colRateTypeID.ReadOnly = true;
            this.colRateTypeID.Visible = false;
            // 
            // colRateType
            // 
            this.colRateType.DataPropertyName = "Name";
            this.colRateType.HeaderText = "Rate Type";
            this.colRateType.Name = "colRateType";
            this.colRateType.ReadOnly = true;
            this.colRateType.Width = 80;
            // 
            // colTaxPlan
            // 
            this.colTaxPlan.DataPropertyName = "TaxPlanId";
            this.colTaxPlan.HeaderText = "Tax Plan";
            this.colTaxPlan.Name = "colTaxPlan";
            this.colTaxPlan.ReadOnly = true;
            this.colTaxPlan.Width = 72;
            // 
            // colMinStay
            // 
            this.colMinStay.DataPropertyName = "MinimumStay";
            this.colMinStay.HeaderText = "Min Stay";
            this.colMinStay.Name = "colMinStay";
            this.colMinStay.ReadOnly = true;
            this.colMinStay.Width = 71;
            // 
            // colOnlineVia
            // 
            this.colOnlineVia.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colOnlineVia.DefaultCellStyle = dataGridViewCellStyle4;
            this.colOnlineVia.HeaderText = "Enable Online Reservations via";
            this.colOnlineVia.Name = "colOnlineVia";
            this.colOnlineVia.ReadOnly = true;
            // 
            // toolbarCopyAddEdDel
            // 
            this.toolbarCopyAddEdDel.AddEnabled = true;
            this.toolbarCopyAddEdDel.AddVisible = true;
            this.toolbarCopyAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarCopyAddEdDel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarCopyAddEdDel.CopyEnabled = true;
            this.toolbarCopyAddEdDel.CopyVisible = true;
            this.toolbarCopyAddEdDel.DeleteEnabled = true;
            this.toolbarCopyAddEdDel.DeleteVisible = true;
            this.toolbarCopyAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarCopyAddEdDel.EditEnabled = true;
            this.toolbarCopyAddEdDel.EditVisible = true;
            this.toolbarCopyAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarCopyAddEdDel.Location = new System.Drawing.Point(329, 8);
            this.toolbarCopyAddEdDel.Name = "toolbarCopyAddEdDel";
            this.toolbarCopyAddEdDel.Size = new System.Drawing.Size(190, 25);
            this.toolbarCopyAddEdDel.TabIndex = 7;
            this.toolbarCopyAddEdDel.UnbindableAddEnabled = true;
            this.toolbarCopyAddEdDel.UnbindableDeleteEnabled = true;
            this.toolbarCopyAddEdDel.UnbindableEditEnabled = true;
            this.toolbarCopyAddEdDel.DeleteClick += new System.EventHandler(this.toolbarCopyAddEdDel_DeleteClick);
            this.toolbarCopyAddEdDel.CopyClick += new System.EventHandler(this.toolbarCopyAddEdDel_CopyClick);
            this.toolbarCopyAddEdDel.EditClick += new System.EventHandler(this.toolbarCopyAddEdDel_EditClick);
            this.toolbarCopyAddEdDel.AddClick += new System.EventHandler(this.toolbarCopyAddEdDel_AddClick);
            this.toolbarCopyAddEdDel.Items[0].Text = "Copy";
            this.toolbarCopyAddEdDel.Items[0].Image = global::Norvedex.Pms.Client.Images.Copy;
            this.toolbarCopyAddEdDel.Items[0].ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarCopyAddEdDel.Items[0].DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            // 
            // RateTypeList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(531, 249);
            this.Controls.Add(this.gridRateTypes);
            this.Controls.Add(this.toolbarCopyAddEdDel);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(539, 276);
            this.Name = "RateTypeList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Rate Types";
            this.Load += new System.EventHandler(this.RateTypeList_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RateTypesList_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRateTypes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the rate type collection.
        /// </summary>
        public RateTypeCollection RateTypes
        {
            get { return _rateTypes; }
            set {
                if (_rateTypes != value) {
                    _rateTypes = value;

                    // The helper must exist before AddBindings, because the Delete button binds to
                    // its RackIsNotSelected property.
                    _helper = new BindingHelper(this.gridRateTypes, this.colRateTypeID.Name);
                    AddBindings();
                }
            }
        }
        #endregion

        #region Constructors
        public RateTypeList()
		{
			InitializeComponent();

            gridRateTypes.User = Session.UserSettings;
            gridRateTypes.ParentForm = this.Name;

            // Restores saved sizes and positions under this key from the current user's settings.
            LoadFormPositions("RateTypesListPositions", Session.UserSettings);

            gridRateTypes.Select();
		}
        #endregion

        #region grid events
        private void gridRateTypes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows whose hidden ID cell is empty keep their default formatting, because there is
            // no rate type to look up.
            if(gridRateTypes[colRateTypeID.Index, e.RowIndex].Value==null)
                return;
            RateType rateType = _rateTypes.GetByID((double)gridRateTypes[colRateTypeID.Index, e.RowIndex].Value);

            // The column is bound to TaxPlanId, but the plan's name is shown instead, or an empty
            // string when the type has no plan.
            if (e.ColumnIndex == colTaxPlan.Index)
            {
                TaxPlan taxPlan = rateType.TaxPlan;
                if (taxPlan != null)
                    e.Value = taxPlan.Name;
                else
                    e.Value = "";
                return;
            }

            if (e.ColumnIndex == colOnlineVia.Index)
            {
                // Each enabled channel appends its name plus ", ". With only NetRate and GDS set,
                // this gives "NetRate, GDS, ", and the trailing delimiter is then trimmed off.
                string csv = "";
                string delimiter = ", ";
                if (rateType.IsAvailableOnNetRate)              csv += Messages.NetRate + delimiter;
                if (rateType.IsAvailableOnWebervations)         csv += Messages.Webervations + delimiter;
                if (rateType.IsAvailableOnAvailabilityOnline)   csv += Messages.AvailabilityOnline + delimiter;
                if (rateType.IsAvailableOnBookingEngine)        csv += Messages.BookingEngine + delimiter;
                if (rateType.IsAvailableOnGDS)                  csv += Messages.GDS + delimiter;

                if (csv.EndsWith(delimiter))
                    csv = csv.Remove(csv.Length - delimiter.Length, delimiter.Length);
                // No channel enabled leaves the string empty, so the None message is shown
                // instead.
                if (string.IsNullOrEmpty(csv))
                    csv = Messages.None;

                e.Value = csv;
            }
        }
        #endregion

        #region Methods
        private void AddBindings()
        {
            gridRateTypes.AutoGenerateColumns = false; // the designer's columns only
            gridRateTypes.DataSource = _rateTypes;
            
            // Copy and Edit need exactly one selected row. Delete is further blocked on the rack
            // rate through the helper.
            toolbarCopyAddEdDel.DataBindings.Add("CopyEnabled", gridRateTypes, "HasSingleSelectedRow");
            toolbarCopyAddEdDel.DataBindings.Add("EditEnabled", gridRateTypes, "HasSingleSelectedRow");
            toolbarCopyAddEdDel.DataBindings.Add("DeleteEnabled", _helper, "RackIsNotSelected");

            // Reuses the toolbar's actions as the grid's right-click menu.
            gridRateTypes.ContextMenuStrip = toolbarCopyAddEdDel.DerivedContextMenuStrip;
        }
        #endregion

        #region Events

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Saving here is what commits the changes when the user closes with this button.
            Save(_rateTypes);
        }

        /// <summary>
        /// Handles the FormClosing event to cancel the changes when the DialogResult is Cancel.
        /// </summary>
        private void RateTypesList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
                Cancel(_rateTypes);
        }

        private void toolbarCopyAddEdDel_AddClick(object sender, EventArgs e)
        {
            // Every add, copy and edit runs its dialog between the grid's BeginEdit and ApplyEdit
            // calls.
            gridRateTypes.BeginEdit();
            if (RateTypeEdit.ShowRateTypeAdd(_rateTypes, this) == DialogResult.OK)
                SaveAndUpdateDataSource();
            gridRateTypes.ApplyEdit();
        }

        private void gridRateTypes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report row index -1, so double-clicking a header does not open the
            // editor.
            if (e.RowIndex >= 0)
                EditRateType();
        }

        private void gridRateTypes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && gridRateTypes.SelectedRows.Count > 0)
            {
                // Marking the key handled stops the grid's own Enter handling, which would move
                // the selection to the next row.
                e.Handled = true;
                EditRateType();
            }
        }

        private void toolbarCopyAddEdDel_CopyClick(object sender, EventArgs e)
        {
            gridRateTypes.BeginEdit();
            // Reads the first selected row, which the Copy button's binding guarantees is present.
            RateType oldRateType = _rateTypes.GetByID((double)gridRateTypes.SelectedRows[0].Cells[colRateTypeID.Name].Value);
            RateType newRateType;
            if (RateTypeEdit.ShowRateTypeCopy(_rateTypes, oldRateType, out newRateType, this) == DialogResult.OK)
            {
                SaveAndUpdateDataSource();
                // The factor depends on the net-rate flags of both types, so it is computed after
                // the copy dialog has set up the new type.
                decimal factor = GetFactorForAdujustingRateTypesRates(oldRateType, newRateType);
                // Copies the old type's rates onto the new one for the window from now to
                // MatrixPopulationInterval days ahead, as a long-running GUI operation.
                BeginLongGuiOperation(() => RatesCopy.CopyRateTypes(oldRateType, newRateType, factor, true, DateTime.Now, DateTime.Now.AddDays(Session.State.Server.MatrixPopulationInterval), true));
            }
            gridRateTypes.ApplyEdit();
        }


        /// <summary>
        /// With a markup rate of 0.25, copying a non-net type to a net type gives 1 / 1.25 = 0.8,
        /// and copying a net type to a non-net type gives 1.25. Copies between types of the same
        /// kind keep a factor of 1.
        /// </summary>
        private decimal GetFactorForAdujustingRateTypesRates(RateType oldRateType, RateType newRateType)
        {
            decimal factor;
            if (IsNetRateType(oldRateType) && IsNetRateType(newRateType))
                factor = 1;
            else if (!IsNetRateType(oldRateType) && IsNetRateType(newRateType))
                factor = (decimal)(1.0 / (1.0 + Session.State.Distribution.EvdaRiaNetRateMarkupRate));
            else if (IsNetRateType(oldRateType) && !IsNetRateType(newRateType))
                factor = (decimal)(1.0 + Session.State.Distribution.EvdaRiaNetRateMarkupRate);
            else
                factor = 1;
            return factor;
        }

        private bool IsNetRateType(RateType type)
        {
            return type.IsAvailableOnNetRate;
        }

        private void toolbarCopyAddEdDel_EditClick(object sender, EventArgs e)
        {
            EditRateType();
        }

        private void EditRateType()
        {
            gridRateTypes.BeginEdit();
            // Reached from double-click, Enter or the Edit button, and it always uses the first
            // selected row.
            RateType rateType = _rateTypes.GetByID((double)gridRateTypes.SelectedRows[0].Cells[colRateTypeID.Name].Value);
            if (RateTypeEdit.ShowRateTypeEdit(_rateTypes, rateType, this) == DialogResult.OK)
                SaveAndUpdateDataSource();
            gridRateTypes.ApplyEdit();
        }

        private void toolbarCopyAddEdDel_DeleteClick(object sender, EventArgs e)
        {
            // Deletion runs through the base form's shared helper, using the hidden ID column to
            // find the entity.
            DeleteEntityFromGrid(gridRateTypes, colRateTypeID.Name, _rateTypes, Messages.RateType);
        }

        /// <summary>
        /// Performs a save of the RateType collection and updates the DataSource
        /// of the grid.
        /// </summary>
        private void SaveAndUpdateDataSource()
        {
            // Save returns a collection that replaces the field. The grid still points to the old
            // instance, so it has to be rebound.
            _rateTypes = (RateTypeCollection)_rateTypes.Save();
            gridRateTypes.DataSource = _rateTypes;
        }

        protected override void SetCollection(BusinessCollectionBase collection)
        {
            // Only the field is replaced here. The grid's DataSource and the toolbar bindings are
            // left as they are.
            _rateTypes = (RateTypeCollection)collection;
        }

        #endregion

        #region Static Entry Method

        public static void ShowRateTypesList(RateTypeCollection rateTypes, Control owner)
        {
            // The wait cursor covers form construction and the whole modal session, and is reset
            // once the dialog closes.
            owner.Cursor = Cursors.WaitCursor;

            // The using block disposes the form once ShowDialog returns.
            using (RateTypeList form = new RateTypeList())
            {
                form.RateTypes = rateTypes;
                form.ShowDialog(owner);
            }
            
            owner.Cursor = Cursors.Default;
        }
        #endregion

        private void RateTypeList_Load(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Exposes a bindable flag that is recomputed from the grid's selection, so the toolbar's
        /// Delete button can follow it.
        /// </summary>
        private class BindingHelper : System.ComponentModel.INotifyPropertyChanged
        {
            private DataGridView _rateTypesGrid;
            private string _idColumn;

            /// <summary>
            /// Initializes a new instance of the <see cref="BindingHelper"/> class.
            /// </summary>
            /// <param name="rateTypesGrid">The rate type grid.</param>
            /// <param name="idColumn">The ID column of the grid.</param>
            public BindingHelper(DataGridView rateTypesGrid, string idColumn)
            {
                _rateTypesGrid = rateTypesGrid;
                _idColumn = idColumn;

                rateTypesGrid.SelectionChanged += new EventHandler(rateTypes_SelectionChanged);
            }

            /// <summary>
            /// Evaluated whenever the selected row on the grid has changed. The value is only 
            /// true if a row is selected and it is not the Rack Rate.
            /// </summary>
            public bool RackIsNotSelected
            {
                get
                {
                    // False when no row is selected. Otherwise the selected row's ID is compared
                    // with the rack rate's ID fetched for the current session token.
                    return   _rateTypesGrid.SelectedRows.Count > 0 &&
                            ((double)_rateTypesGrid.SelectedRows[0].Cells[_idColumn].Value
                          != Business.SpecialEntities.RackRate.Get(Session.State.Token));
                }
            }

            /// <summary>
            /// Sends a notification to the ToolBar regarding the selection change. 
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
            private void rateTypes_SelectionChanged(object sender, EventArgs e)
            {
                // Announcing the change makes the toolbar's DeleteEnabled binding read
                // RackIsNotSelected again after each selection change.
                if (PropertyChanged != null)
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("RackIsNotSelected"));
            }

            #region INotifyPropertyChanged Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            #endregion
        }
    }
}
