/*
 * Shows a modal grid of products with one tab per rate type, where each row displays that
 * product's base rate for the selected tab's rate type, or "No Rate". ShowBaseRatesEdit builds the
 * form, assigns BaseRates, which splits the rates into per-rate-type buckets and creates the tabs,
 * and then assigns Products, which binds the grid rows. The rate cells are not data-bound;
 * CellFormatting resolves them on each paint through GetBaseRateForRow. Editing opens an add or
 * edit dialog and, when it is accepted, saves the whole collection as a long operation. Close
 * saves and a cancelled close calls Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System.Threading;

namespace Norvedex.Pms.Client
{
    public class BaseRateList : PmsForm
    {
        #region Private Variables

        #region Static Data

        // Used to identify class in logging messages
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

        #endregion

        #region Private Data

        
        private BaseRateCollection _baseRates;
        private ProductCollectionBase _products;
        /// <summary>
        /// Filled by AddBindings and keyed by rate type ID; lookups use the selected tab's Tag as
        /// the key.
        /// </summary>
        private Dictionary<double, List<BaseRate>> _sepBaseRates;   //sepeated BaseRate list by Rate Type

        /// <summary>
        /// Loaded in the constructor so it is ready before BaseRates is assigned, because
        /// AddBindings iterates it.
        /// </summary>
        private RateTypeCollection _rateTypes;

        #endregion

        #region Designer Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabRate;
        private XVirtualTabControl tabcontrolRates;
        private XButton btnClose;
        private PmsDataGridView gridRates;
        private AddEditDeletePanel toolbarEdit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRateWeekday;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRateWeekend;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRateExtraGuest;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRateMinStay;

        #endregion

        #endregion


        #region Public Properties

        /// <summary>
        /// Assigning a different collection rebuilds the buckets and tabs through AddBindings;
        /// assigning the same reference does nothing.
        /// </summary>
        public BaseRateCollection BaseRates
        {
            get { return _baseRates; }
            set
            {
                if (_baseRates != value)
                {
                    _baseRates = value;
                    AddBindings();
                }
            }
        }
        /// <summary>
        /// Each product becomes one grid row; only the ID and Name columns have a DataPropertyName,
        /// so the rate columns stay empty until CellFormatting fills them.
        /// </summary>
        public ProductCollectionBase Products
        {
            get { return _products; }
            set
            {
                if (_products != value)
                {
                    _products = value;
                    gridRates.AutoGenerateColumns = false; // the designer's columns only
                    gridRates.DataSource = _products;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Restores saved form positions and fetches the rate types with the session token before
        /// any data is assigned.
        /// </summary>
        public BaseRateList()
        {
            InitializeComponent();
            LoadFormPositions("BaseRatesEditPositions", Session.UserSettings);
            gridRates.User = Session.UserSettings;
            gridRates.ParentForm = Name;
            gridRates.Select();
            _rateTypes = RateTypeCollection.Get(Session.State.Token);
        }

        #endregion

        #region Private Functions

        #region Databinding

        /// <summary>
        /// Each distinct rate type gets one bucket and one tab, and the tab's Tag holds its ID as a
        /// double, which GetBaseRateForRow casts back; duplicate IDs are skipped.
        /// </summary>
        private void AddBindings()
        {
            //Seperate base rates by RateType to show in different pages
            _sepBaseRates = new Dictionary<double, List<BaseRate>>();
            foreach (RateType rt in _rateTypes)
            {
                if (!_sepBaseRates.ContainsKey(rt.ID))
                {
                    _sepBaseRates.Add(rt.ID, new List<BaseRate>());

                    // to make the designer work
                    if (rt == _rateTypes[0])
                    {
                        // The first rate type reuses the designer's page, which hosts the grid;
                        // later rate types get new empty pages.
                        tabcontrolRates.TabPages[0].Text = rt.Name;
                        tabcontrolRates.TabPages[0].Tag = rt.ID;
                    }
                    else
                    {
                        TabPage tpRate = new System.Windows.Forms.TabPage(rt.Name);
                        tpRate.Tag = rt.ID;
                        tpRate.UseVisualStyleBackColor = true;

                        tabcontrolRates.TabPages.Add(tpRate);
                    }

                }
            }

            foreach (BaseRate br in _baseRates)
            {
                // A base rate whose RateTypeID matches no loaded rate type has no bucket, so the
                // dictionary indexer throws KeyNotFoundException here.
                _sepBaseRates[br.RateTypeID].Add(br);
            }
            
            // Binding keeps the Edit button enabled only while the grid reports exactly one
            // selected row.
            toolbarEdit.DataBindings.Add("EditEnabled", gridRates, "HasSingleSelectedRow");

            gridRates.ContextMenuStrip = toolbarEdit.DerivedContextMenuStrip;
        }

        /// <summary>
        /// For example, on a tab whose bucket holds this product's rate with WeekdayRate 89.5, the
        /// Weekday cell receives 89.5 and the column's C2 format shows it as currency. When no rate
        /// exists, only the four rate columns get "No Rate"; ID and Name match none of the branches
        /// below, so br is never read while null.
        /// </summary>
        private void gridRates_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            BaseRate br = GetBaseRateForRow(e.RowIndex);
            if (br == null)
            {
                if (CollectionHelper.In(e.ColumnIndex, colRateWeekday.Index, colRateWeekend.Index, colRateExtraGuest.Index, colRateMinStay.Index))
                {
                    e.Value = "No Rate";
                    return;
                }
            }

            if (e.ColumnIndex == colRateWeekday.Index)
            {
                e.Value = br.WeekdayRate;
            }
            else if (e.ColumnIndex == colRateWeekend.Index)
            {
                e.Value = br.WeekendRate;
            }
            else if (e.ColumnIndex == colRateExtraGuest.Index)
            {
                e.Value = br.ExtraAdultFee;
            }
            else if (e.ColumnIndex == colRateMinStay.Index)
            {
                e.Value = br.MinimumStay;
            }
        }

        /// <summary>
        /// Switching tabs changes the rate type that GetBaseRateForRow keys on, so the grid
        /// repaints and CellFormatting runs again for the new tab.
        /// </summary>
        private void tabcontrolRates_VirtualTabChanged(object sender, XVirtualTabControl.VirtualTabChangedEventArgs e)
        {
            gridRates.Refresh();
        }

        /// <summary>
        /// Reads the rate type ID from the selected tab and the product ID from the hidden ID cell,
        /// then scans that bucket; if several entries match, the last one wins. The match is
        /// resolved by ID through _baseRates, so an entry added before a save still maps to the
        /// instance in the current collection.
        /// </summary>
        private BaseRate GetBaseRateForRow(int rowIndex)
        {
            double rtId = (double)(tabcontrolRates.SelectedTab.Tag);
            double pdId = (double)(gridRates.Rows[rowIndex].Cells[colProductID.Name].Value);

            BaseRate br = null;
            List<BaseRate> list = _sepBaseRates[rtId];
            foreach (BaseRate b in list)
            {
                if (b.ProductID == pdId)
                    br = _baseRates.GetByID(b.ID);
            }

            return br;
        }

        #endregion

        #region Events token

        


        private void toolbarEdit_EditClick(object sender, EventArgs e)
        {
            EditBaseRates();
        }

        /// <summary>
        /// A RowIndex below zero means the header was double-clicked, which does not open the
        /// editor.
        /// </summary>
        private void gridRates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                EditBaseRates();
        }

        private void gridRates_KeyDown(object sender, KeyEventArgs e)
        {
           if (e.KeyCode == Keys.Return && gridRates.SelectedRows.Count > 0)
           {
               // Marking the key handled prevents the grid's usual Enter handling from running
               // alongside the edit.
               e.Handled = true;
               EditBaseRates();
           }
        }

        /// <summary>
        /// When no rate exists for the selected row, the add dialog runs; otherwise the edit dialog
        /// runs. Either way, the whole collection is saved only when the dialog returns OK. The
        /// grid is MultiSelect false, so SelectedRows[0] is the single row.
        /// </summary>
        private void EditBaseRates()
        {
            gridRates.BeginEdit();

            BaseRate br = GetBaseRateForRow(gridRates.SelectedRows[0].Index);
            double rtId = (double)(tabcontrolRates.SelectedTab.Tag);
            double pdId = (double)(gridRates.SelectedRows[0].Cells[colProductID.Name].Value);

            DialogResult res;
            if (br == null)     // Add BaseRate mode
            {
                res = BaseRateEdit.ShowBaseRateAdd(_baseRates, _rateTypes.GetByID(rtId), _products.GetByID(pdId), this, out br);
                // The new rate is added to the tab's list only when the dialog is accepted.
                if (res == DialogResult.OK)
                    _sepBaseRates[rtId].Add(br);
            }
            else        // BaseRate Edit mode
            {
                res = BaseRateEdit.ShowBaseRateEdit(br, _rateTypes.GetByID(rtId), _products.GetByID(pdId), this);
            }

            if (res == DialogResult.OK)
            {
                ThreadStart work = delegate()
                {
                    ApplyThreadWork();
                };

                BeginLongOperation(work);
            }
            
            gridRates.ApplyEdit();
        }

        private void ApplyThreadWork()
        {
            // Save returns a collection that replaces _baseRates, so later lookups and the Save or
            // Cancel calls on closing use it.
            _baseRates = (BaseRateCollection)_baseRates.Save();
        }

        #endregion

        #region Events form

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing through this button saves the current collection.
            Save(_baseRates);
        }

        private void BaseRatesEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close whose DialogResult is Cancel reverts the collection.
            if (DialogResult == DialogResult.Cancel)
            {
                Cancel(_baseRates);
            }
        }

        #endregion

        #endregion

        #region Public Functions

        /// <summary>
        ///     Shows the base rates edit dialog for a given base rate collection.
        /// </summary>
        /// <param name="baseRates"></param>
        /// <param name="products"></param>
        /// <param name="owner"></param>
        public static void ShowBaseRatesEdit(BaseRateCollection baseRates, ProductCollectionBase products, Control owner)
        {
            // BaseRates must be assigned before Products, so the buckets exist by the time the
            // bound grid starts formatting cells; the wait cursor is reset after the form is
            // disposed.
            owner.Cursor = Cursors.WaitCursor;

            using (BaseRateList f = new BaseRateList())
            {
                f.BaseRates = baseRates;
                f.Products = products;

                f.ShowDialog(owner);
            }

            owner.Cursor = Cursors.Default;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabRate = new System.Windows.Forms.TabPage();
            this.toolbarEdit = new AddEditDeletePanel();
            this.gridRates = new PmsDataGridView();
            this.tabcontrolRates = new XVirtualTabControl();
            this.btnClose = new XButton();
            this.colProductID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateWeekday = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateWeekend = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateExtraGuest = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateMinStay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tabRate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRates)).BeginInit();
            this.tabcontrolRates.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabRate
            // 
            this.tabRate.Controls.Add(this.toolbarEdit);
            this.tabRate.Controls.Add(this.gridRates);
            this.tabRate.Location = new System.Drawing.Point(4, 22);
            this.tabRate.Name = "tabRate";
            this.tabRate.Padding = new System.Windows.Forms.Padding(3);
            this.tabRate.Size = new System.Drawing.Size(450, 310);
            this.tabRate.TabIndex = 0;
            this.tabRate.Text = "tabPage1";
            this.tabRate.UseVisualStyleBackColor = true;
            // 
            // toolbarEdit
            // 
            this.toolbarEdit.AddEnabled = true;
            this.toolbarEdit.AddVisible = false;
            this.toolbarEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarEdit.BackColor = System.Drawing.Color.Transparent;
            this.toolbarEdit.DeleteEnabled = true;
            this.toolbarEdit.DeleteVisible = false;
            this.toolbarEdit.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarEdit.EditEnabled = true;
            this.toolbarEdit.EditVisible = true;
            this.toolbarEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarEdit.Location = new System.Drawing.Point(396, 7);
            this.toolbarEdit.Name = "toolbarEdit";
            this.toolbarEdit.Size = new System.Drawing.Size(48, 25);
            this.toolbarEdit.TabIndex = 5;
            this.toolbarEdit.EditClick += new System.EventHandler(this.toolbarEdit_EditClick);
            // 
            // gridRates
            // 
            this.gridRates.AllowUserToAddRows = false;
            this.gridRates.AllowUserToDeleteRows = false;
            this.gridRates.AllowUserToOrderColumns = true;
            this.gridRates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridRates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridRates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRates.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridRates.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridRates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colProductID,
            this.colProductName,
            this.colRateWeekday,
            this.colRateWeekend,
            this.colRateExtraGuest,
            this.colRateMinStay});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRates.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridRates.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridRates.Location = new System.Drawing.Point(6, 35);
            this.gridRates.MultiSelect = false;
            this.gridRates.Name = "gridRates";
            this.controlPositionProvider.SetPersistLayout(this.gridRates, true);
            this.gridRates.ReadOnly = true;
            this.gridRates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridRates.RowHeadersVisible = false;
            this.gridRates.RowTemplate.Height = 17;
            this.gridRates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRates.ShowCellErrors = false;
            this.gridRates.ShowCellToolTips = false;
            this.gridRates.ShowEditingIcon = false;
            this.gridRates.ShowRowErrors = false;
            this.gridRates.Size = new System.Drawing.Size(438, 269);
            this.gridRates.TabIndex = 0;
            this.gridRates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridRates_KeyDown);
            this.gridRates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRates_CellDoubleClick);
            this.gridRates.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridRates_CellFormatting);
            // 
            // tabcontrolRates
            // 
            this.tabcontrolRates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabcontrolRates.Controls.Add(this.tabRate);
            this.tabcontrolRates.Location = new System.Drawing.Point(12, 12);
            this.tabcontrolRates.Name = "tabcontrolRates";
            this.tabcontrolRates.SelectedIndex = 0;
            this.tabcontrolRates.Size = new System.Drawing.Size(458, 336);
            this.tabcontrolRates.TabIndex = 0;
            this.tabcontrolRates.VirtualTabChanged += new System.EventHandler<XVirtualTabControl.VirtualTabChangedEventArgs>(this.tabcontrolRates_VirtualTabChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(395, 358);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // colProductID
            // 
            this.colProductID.DataPropertyName = "ID";
            this.colProductID.HeaderText = "ID";
            this.colProductID.Name = "colProductID";
            this.colProductID.ReadOnly = true;
            this.colProductID.Visible = false;
            // 
            // colProductName
            // 
            this.colProductName.DataPropertyName = "Name";
            this.colProductName.HeaderText = "Name";
            this.colProductName.Name = "colProductName";
            this.colProductName.ReadOnly = true;
            // 
            // colRateWeekday
            // 
            dataGridViewCellStyle4.Format = "C2";
            this.colRateWeekday.DefaultCellStyle = dataGridViewCellStyle4;
            this.colRateWeekday.HeaderText = "Weekday";
            this.colRateWeekday.Name = "colRateWeekday";
            this.colRateWeekday.ReadOnly = true;
            // 
            // colRateWeekend
            // 
            dataGridViewCellStyle5.Format = "C2";
            dataGridViewCellStyle5.NullValue = null;
            this.colRateWeekend.DefaultCellStyle = dataGridViewCellStyle5;
            this.colRateWeekend.HeaderText = "Weekend";
            this.colRateWeekend.Name = "colRateWeekend";
            this.colRateWeekend.ReadOnly = true;
            // 
            // colRateExtraGuest
            // 
            dataGridViewCellStyle6.Format = "C2";
            this.colRateExtraGuest.DefaultCellStyle = dataGridViewCellStyle6;
            this.colRateExtraGuest.HeaderText = "Extra Adult";
            this.colRateExtraGuest.Name = "colRateExtraGuest";
            this.colRateExtraGuest.ReadOnly = true;
            // 
            // colRateMinStay
            // 
            this.colRateMinStay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRateMinStay.HeaderText = "Min Stay";
            this.colRateMinStay.Name = "colRateMinStay";
            this.colRateMinStay.ReadOnly = true;
            // 
            // BaseRateList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(482, 396);
            this.Controls.Add(this.tabcontrolRates);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(490, 423);
            this.Name = "BaseRateList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Base Rates";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseRatesEdit_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tabRate.ResumeLayout(false);
            this.tabRate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRates)).EndInit();
            this.tabcontrolRates.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion


    }
}
