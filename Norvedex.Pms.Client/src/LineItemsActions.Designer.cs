namespace Norvedex.Pms.Client
{
    partial class LineItemsActions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_strikeFont != null)
                {
                    _strikeFont.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblCharges = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.gridLineItems = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.lblChargesLabel = new Norvedex.Common.UI.Win.XLabel();
            this.cbTaxExempt = new Norvedex.Common.UI.Win.XCheckBox();
            this.lblCharges = new Norvedex.Common.UI.Win.XLabel();
            this.lblDiscounts = new System.Windows.Forms.Label();
            this.tblLodgingTop = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbExpandLineItems = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbShowPostTax = new Norvedex.Common.UI.Win.XCheckBox();
            this.toolbarLineItems = new Norvedex.Pms.Client.LineItemsAddEditDeletePanel();
            this.colLineItemID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLineItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLineItemAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLineItemDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLineItemDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tblCharges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLineItems)).BeginInit();
            this.tblLodgingTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblCharges
            // 
            this.tblCharges.ColumnCount = 4;
            this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCharges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCharges.Controls.Add(this.gridLineItems, 0, 0);
            this.tblCharges.Controls.Add(this.lblChargesLabel, 0, 1);
            this.tblCharges.Controls.Add(this.cbTaxExempt, 3, 1);
            this.tblCharges.Controls.Add(this.lblCharges, 1, 1);
            this.tblCharges.Controls.Add(this.lblDiscounts, 2, 1);
            this.tblCharges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblCharges.Location = new System.Drawing.Point(0, 25);
            this.tblCharges.Margin = new System.Windows.Forms.Padding(0);
            this.tblCharges.Name = "tblCharges";
            this.tblCharges.RowCount = 2;
            this.tblCharges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCharges.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCharges.Size = new System.Drawing.Size(409, 195);
            this.tblCharges.TabIndex = 3;
            // 
            // gridLineItems
            // 
            this.gridLineItems.AllowUserToAddRows = false;
            this.gridLineItems.AllowUserToDeleteRows = false;
            this.gridLineItems.AllowUserToOrderColumns = true;
            this.gridLineItems.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridLineItems.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridLineItems.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridLineItems.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridLineItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLineItems.ColumnHeadersVisible = false;
            this.gridLineItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLineItemID,
            this.colLineItemName,
            this.colLineItemAmount,
            this.colLineItemDate,
            this.colLineItemDescription});
            this.tblCharges.SetColumnSpan(this.gridLineItems, 4);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridLineItems.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridLineItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridLineItems.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridLineItems.FilterName = null;
            this.gridLineItems.Location = new System.Drawing.Point(3, 0);
            this.gridLineItems.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.gridLineItems.MultiSelect = false;
            this.gridLineItems.Name = "gridLineItems";
            this.gridLineItems.ParentForm = null;
            this.gridLineItems.ReadOnly = true;
            this.gridLineItems.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridLineItems.RowHeadersVisible = false;
            this.gridLineItems.RowTemplate.Height = 17;
            this.gridLineItems.SaveColumnFormatData = true;
            this.gridLineItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridLineItems.ShowCellErrors = false;
            this.gridLineItems.ShowCellToolTips = false;
            this.gridLineItems.ShowEditingIcon = false;
            this.gridLineItems.ShowRowErrors = false;
            this.gridLineItems.Size = new System.Drawing.Size(403, 175);
            this.gridLineItems.TabIndex = 2;
            this.gridLineItems.User = null;
            this.gridLineItems.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridLineItems_CellDoubleClick);
            this.gridLineItems.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridLineItems_CellFormatting);
            this.gridLineItems.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridLineItems_CellPainting);
            this.gridLineItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridLineItems_KeyDown);
            this.gridLineItems.SelectionChanged += new System.EventHandler(this.gridLineItems_SelectionChanged);
            // 
            // lblChargesLabel
            // 
            this.lblChargesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblChargesLabel.AutoSize = true;
            this.lblChargesLabel.Location = new System.Drawing.Point(0, 178);
            this.lblChargesLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblChargesLabel.Name = "lblChargesLabel";
            this.lblChargesLabel.Size = new System.Drawing.Size(119, 13);
            this.lblChargesLabel.TabIndex = 0;
            this.lblChargesLabel.Text = "Total Charges with Tax:";
            this.lblChargesLabel.UseMnemonic = false;
            this.lblChargesLabel.UseTransparentPainting = false;
            // 
            // cbTaxExempt
            // 
            this.cbTaxExempt.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbTaxExempt.AutoSize = true;
            this.cbTaxExempt.Location = new System.Drawing.Point(324, 178);
            this.cbTaxExempt.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.cbTaxExempt.Name = "cbTaxExempt";
            this.cbTaxExempt.Size = new System.Drawing.Size(82, 17);
            this.cbTaxExempt.TabIndex = 2;
            this.cbTaxExempt.Text = "Tax Exempt";
            this.cbTaxExempt.UseVisualStyleBackColor = true;
            this.cbTaxExempt.CheckStateChanged += new System.EventHandler(this.cbTaxExempt_CheckStateChanged);
            // 
            // lblCharges
            // 
            this.lblCharges.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCharges.AutoSize = true;
            this.lblCharges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblCharges.Location = new System.Drawing.Point(122, 178);
            this.lblCharges.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCharges.Name = "lblCharges";
            this.lblCharges.Size = new System.Drawing.Size(39, 13);
            this.lblCharges.TabIndex = 1;
            this.lblCharges.Text = "$0.00";
            this.lblCharges.UseMnemonic = false;
            this.lblCharges.UseTransparentPainting = false;
            // 
            // lblDiscounts
            // 
            this.lblDiscounts.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDiscounts.AutoSize = true;
            this.lblDiscounts.Location = new System.Drawing.Point(167, 178);
            this.lblDiscounts.Name = "lblDiscounts";
            this.lblDiscounts.Size = new System.Drawing.Size(0, 13);
            this.lblDiscounts.TabIndex = 3;
            // 
            // tblLodgingTop
            // 
            this.tblLodgingTop.ColumnCount = 3;
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLodgingTop.Controls.Add(this.cbExpandLineItems, 0, 0);
            this.tblLodgingTop.Controls.Add(this.cbShowPostTax, 1, 0);
            this.tblLodgingTop.Controls.Add(this.toolbarLineItems, 2, 0);
            this.tblLodgingTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblLodgingTop.Location = new System.Drawing.Point(0, 0);
            this.tblLodgingTop.Margin = new System.Windows.Forms.Padding(0);
            this.tblLodgingTop.Name = "tblLodgingTop";
            this.tblLodgingTop.RowCount = 1;
            this.tblLodgingTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLodgingTop.Size = new System.Drawing.Size(409, 25);
            this.tblLodgingTop.TabIndex = 2;
            // 
            // cbExpandLineItems
            // 
            this.cbExpandLineItems.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbExpandLineItems.AutoSize = true;
            this.cbExpandLineItems.Checked = true;
            this.cbExpandLineItems.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbExpandLineItems.Location = new System.Drawing.Point(3, 4);
            this.cbExpandLineItems.Name = "cbExpandLineItems";
            this.cbExpandLineItems.Size = new System.Drawing.Size(108, 17);
            this.cbExpandLineItems.TabIndex = 30;
            this.cbExpandLineItems.Text = "Expand line items";
            this.cbExpandLineItems.UseVisualStyleBackColor = true;
            this.cbExpandLineItems.CheckedChanged += new System.EventHandler(this.cbExpandLineItems_CheckedChanged);
            // 
            // cbShowPostTax
            // 
            this.cbShowPostTax.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbShowPostTax.AutoSize = true;
            this.cbShowPostTax.Checked = true;
            this.cbShowPostTax.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowPostTax.Location = new System.Drawing.Point(117, 4);
            this.cbShowPostTax.Name = "cbShowPostTax";
            this.cbShowPostTax.Size = new System.Drawing.Size(125, 17);
            this.cbShowPostTax.TabIndex = 31;
            this.cbShowPostTax.Text = "Show after tax prices";
            this.cbShowPostTax.UseVisualStyleBackColor = true;
            this.cbShowPostTax.CheckedChanged += new System.EventHandler(this.cbShowPostTax_CheckedChanged);
            // 
            // toolbarLineItems
            // 
            this.toolbarLineItems.AddAddOnPackageEnabled = true;
            this.toolbarLineItems.AddDiscountEnabled = true;
            this.toolbarLineItems.AddEnabled = true;
            this.toolbarLineItems.AddExtraEnabled = true;
            this.toolbarLineItems.AddGCEnabled = true;
            this.toolbarLineItems.AddPrePaidAcctEnabled = true;
            this.toolbarLineItems.AddRoomEnabled = true;
            this.toolbarLineItems.AddRoomVisible = false;
            this.toolbarLineItems.AddVisible = false;
            this.toolbarLineItems.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolbarLineItems.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarLineItems.DeleteEnabled = true;
            this.toolbarLineItems.DeleteVisible = true;
            this.toolbarLineItems.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarLineItems.EditEnabled = true;
            this.toolbarLineItems.EditVisible = true;
            this.toolbarLineItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarLineItems.Location = new System.Drawing.Point(248, 0);
            this.toolbarLineItems.Name = "toolbarLineItems";
            this.toolbarLineItems.Size = new System.Drawing.Size(161, 25);
            this.toolbarLineItems.TabIndex = 29;
            this.toolbarLineItems.Text = "addEditDeletePanel3";
            this.toolbarLineItems.UnbindableAddEnabled = true;
            this.toolbarLineItems.UnbindableDeleteEnabled = true;
            this.toolbarLineItems.UnbindableEditEnabled = true;
            this.toolbarLineItems.AddAddOnPackageClick += new System.EventHandler(this.toolbarLineItems_AddAddOnPackageClick);
            this.toolbarLineItems.DeleteClick += new System.EventHandler(this.toolbarLineItems_DeleteClick);
            this.toolbarLineItems.AddGiftCertificateClick += new System.EventHandler(this.toolbarLineItems_AddGiftCertificateClick);
            this.toolbarLineItems.AddRoomClick += new System.EventHandler(this.toolbarLineItems_AddRoomClick);
            this.toolbarLineItems.EditClick += new System.EventHandler(this.toolbarLineItems_EditClick);
            this.toolbarLineItems.AddPrePaidAccountClick += new System.EventHandler(this.toolbarLineItems_AddPrePaidAccountClick);
            this.toolbarLineItems.AddExtraClick += new System.EventHandler(this.toolbarLineItems_AddExtraClick);
            this.toolbarLineItems.AddDiscountClick += new System.EventHandler(this.toolbarLineItems_AddDiscountClick);
            this.toolbarLineItems.AddGratuityClick += new System.EventHandler(this.toolbarLineItems_AddGratuityClick);
            // 
            // colLineItemID
            // 
            this.colLineItemID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colLineItemID.DataPropertyName = "ID";
            this.colLineItemID.HeaderText = "ID";
            this.colLineItemID.MinimumWidth = 2;
            this.colLineItemID.Name = "colLineItemID";
            this.colLineItemID.ReadOnly = true;
            this.colLineItemID.Visible = false;
            this.colLineItemID.Width = 2;
            // 
            // colLineItemName
            // 
            this.colLineItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLineItemName.DataPropertyName = "Name";
            this.colLineItemName.HeaderText = "Name";
            this.colLineItemName.Name = "colLineItemName";
            this.colLineItemName.ReadOnly = true;
            // 
            // colLineItemAmount
            // 
            this.colLineItemAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colLineItemAmount.DataPropertyName = "Amount";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "C2";
            dataGridViewCellStyle3.NullValue = null;
            this.colLineItemAmount.DefaultCellStyle = dataGridViewCellStyle3;
            this.colLineItemAmount.HeaderText = "Amount";
            this.colLineItemAmount.Name = "colLineItemAmount";
            this.colLineItemAmount.ReadOnly = true;
            this.colLineItemAmount.Width = 5;
            // 
            // colLineItemDate
            // 
            this.colLineItemDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            this.colLineItemDate.DataPropertyName = "Date";
            dataGridViewCellStyle4.NullValue = null;
            this.colLineItemDate.DefaultCellStyle = dataGridViewCellStyle4;
            this.colLineItemDate.HeaderText = "Date";
            this.colLineItemDate.Name = "colLineItemDate";
            this.colLineItemDate.ReadOnly = true;
            this.colLineItemDate.Width = 5;
            // 
            // colLineItemDescription
            // 
            this.colLineItemDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            this.colLineItemDescription.DataPropertyName = "Description";
            this.colLineItemDescription.HeaderText = "Description";
            this.colLineItemDescription.Name = "colLineItemDescription";
            this.colLineItemDescription.ReadOnly = true;
            this.colLineItemDescription.Width = 5;
            // 
            // LineItemsActions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblCharges);
            this.Controls.Add(this.tblLodgingTop);
            this.Name = "LineItemsActions";
            this.Size = new System.Drawing.Size(409, 220);
            this.tblCharges.ResumeLayout(false);
            this.tblCharges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLineItems)).EndInit();
            this.tblLodgingTop.ResumeLayout(false);
            this.tblLodgingTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Common.UI.Win.XTableLayoutPanel tblCharges;
        private Pms.UI.Win.PmsDataGridView gridLineItems;
        private Common.UI.Win.XLabel lblChargesLabel;
        private Common.UI.Win.XLabel lblCharges;
        private Common.UI.Win.XCheckBox cbTaxExempt;
        private Common.UI.Win.XTableLayoutPanel tblLodgingTop;
        private Common.UI.Win.XCheckBox cbExpandLineItems;
        private Common.UI.Win.XCheckBox cbShowPostTax;
        private LineItemsAddEditDeletePanel toolbarLineItems;
        private System.Windows.Forms.Label lblDiscounts;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLineItemDescription;
    }
}
