using System;
namespace Norvedex.Pms.Client
{
	partial class TaxList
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
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridTaxes = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colTaxID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTaxName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTaxAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            this.gridTaxPlans = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colTaxPlanID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTaxPlanName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTaxPlanTaxesApplied = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panTop = new Norvedex.Common.UI.Win.XPanel();
            this.lblTaxes = new Norvedex.Common.UI.Win.XLabel();
            this.toolbarTaxes = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.pnlBottom = new Norvedex.Common.UI.Win.XPanel();
            this.lblTaxPlans = new Norvedex.Common.UI.Win.XLabel();
            this.toolbarTaxPlans = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.xPanel1 = new Norvedex.Common.UI.Win.XPanel();
            this.chkPercentDisocunt = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxPlans)).BeginInit();
            this.panTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.xPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridTaxes
            // 
            this.gridTaxes.AllowUserToAddRows = false;
            this.gridTaxes.AllowUserToDeleteRows = false;
            this.gridTaxes.AllowUserToOrderColumns = true;
            this.gridTaxes.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridTaxes.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridTaxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gridTaxes.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTaxes.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridTaxes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridTaxes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTaxes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTaxID,
            this.colTaxName,
            this.colTaxAmount});
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTaxes.DefaultCellStyle = dataGridViewCellStyle7;
            this.gridTaxes.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridTaxes.FilterName = null;
            this.gridTaxes.Location = new System.Drawing.Point(10, 37);
            this.gridTaxes.MultiSelect = false;
            this.gridTaxes.Name = "gridTaxes";
            this.gridTaxes.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridTaxes, true);
            this.gridTaxes.ReadOnly = true;
            this.gridTaxes.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridTaxes.RowHeadersVisible = false;
            this.gridTaxes.RowTemplate.Height = 17;
            this.gridTaxes.SaveColumnFormatData = false;
            this.gridTaxes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridTaxes.ShowCellErrors = false;
            this.gridTaxes.ShowCellToolTips = false;
            this.gridTaxes.ShowEditingIcon = false;
            this.gridTaxes.ShowRowErrors = false;
            this.gridTaxes.Size = new System.Drawing.Size(472, 151);
            this.gridTaxes.TabIndex = 37;
            this.gridTaxes.User = null;
            this.gridTaxes.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTaxes_CellDoubleClick);
            this.gridTaxes.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridTaxes_CellFormatting);
            this.gridTaxes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridTaxes_KeyDown);
            // 
            // colTaxID
            // 
            this.colTaxID.DataPropertyName = "ID";
            this.colTaxID.HeaderText = "ID";
            this.colTaxID.Name = "colTaxID";
            this.colTaxID.ReadOnly = true;
            this.colTaxID.Visible = false;
            // 
            // colTaxName
            // 
            this.colTaxName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTaxName.DataPropertyName = "Name";
            this.colTaxName.HeaderText = "Name";
            this.colTaxName.Name = "colTaxName";
            this.colTaxName.ReadOnly = true;
            // 
            // colTaxAmount
            // 
            this.colTaxAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTaxAmount.HeaderText = "Amount";
            this.colTaxAmount.Name = "colTaxAmount";
            this.colTaxAmount.ReadOnly = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(405, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 36;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gridTaxPlans
            // 
            this.gridTaxPlans.AllowUserToAddRows = false;
            this.gridTaxPlans.AllowUserToDeleteRows = false;
            this.gridTaxPlans.AllowUserToOrderColumns = true;
            this.gridTaxPlans.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridTaxPlans.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.gridTaxPlans.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridTaxPlans.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTaxPlans.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridTaxPlans.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gridTaxPlans.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTaxPlans.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTaxPlanID,
            this.colTaxPlanName,
            this.colTaxPlanTaxesApplied});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTaxPlans.DefaultCellStyle = dataGridViewCellStyle5;
            this.gridTaxPlans.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridTaxPlans.FilterName = null;
            this.gridTaxPlans.Location = new System.Drawing.Point(10, 44);
            this.gridTaxPlans.MultiSelect = false;
            this.gridTaxPlans.Name = "gridTaxPlans";
            this.gridTaxPlans.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridTaxPlans, true);
            this.gridTaxPlans.ReadOnly = true;
            this.gridTaxPlans.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridTaxPlans.RowHeadersVisible = false;
            this.gridTaxPlans.RowTemplate.Height = 17;
            this.gridTaxPlans.SaveColumnFormatData = false;
            this.gridTaxPlans.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridTaxPlans.ShowCellErrors = false;
            this.gridTaxPlans.ShowCellToolTips = false;
            this.gridTaxPlans.ShowEditingIcon = false;
            this.gridTaxPlans.ShowRowErrors = false;
            this.gridTaxPlans.Size = new System.Drawing.Size(472, 187);
            this.gridTaxPlans.TabIndex = 38;
            this.gridTaxPlans.User = null;
            this.gridTaxPlans.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTaxPlans_CellDoubleClick);
            this.gridTaxPlans.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridTaxPlans_CellFormatting);
            this.gridTaxPlans.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridTaxPlans_KeyDown);
            // 
            // colTaxPlanID
            // 
            this.colTaxPlanID.DataPropertyName = "ID";
            this.colTaxPlanID.HeaderText = "ID";
            this.colTaxPlanID.Name = "colTaxPlanID";
            this.colTaxPlanID.ReadOnly = true;
            this.colTaxPlanID.Visible = false;
            // 
            // colTaxPlanName
            // 
            this.colTaxPlanName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTaxPlanName.DataPropertyName = "Name";
            this.colTaxPlanName.HeaderText = "Name";
            this.colTaxPlanName.Name = "colTaxPlanName";
            this.colTaxPlanName.ReadOnly = true;
            // 
            // colTaxPlanTaxesApplied
            // 
            this.colTaxPlanTaxesApplied.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTaxPlanTaxesApplied.HeaderText = "Taxes Applied";
            this.colTaxPlanTaxesApplied.Name = "colTaxPlanTaxesApplied";
            this.colTaxPlanTaxesApplied.ReadOnly = true;
            // 
            // panTop
            // 
            this.panTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panTop.BackColor = System.Drawing.Color.Transparent;
            this.panTop.Controls.Add(this.lblTaxes);
            this.panTop.Controls.Add(this.toolbarTaxes);
            this.panTop.Controls.Add(this.gridTaxes);
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(492, 191);
            this.panTop.TabIndex = 40;
            // 
            // lblTaxes
            // 
            this.lblTaxes.AutoSize = true;
            this.lblTaxes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaxes.Location = new System.Drawing.Point(9, 21);
            this.lblTaxes.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTaxes.Name = "lblTaxes";
            this.lblTaxes.Size = new System.Drawing.Size(48, 13);
            this.lblTaxes.TabIndex = 38;
            this.lblTaxes.Text = "1. Taxes";
            this.lblTaxes.UseMnemonic = false;
            this.lblTaxes.UseTransparentPainting = false;
            // 
            // toolbarTaxes
            // 
            this.toolbarTaxes.AddEnabled = true;
            this.toolbarTaxes.AddVisible = true;
            this.toolbarTaxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarTaxes.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarTaxes.DeleteEnabled = true;
            this.toolbarTaxes.DeleteVisible = true;
            this.toolbarTaxes.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarTaxes.EditEnabled = true;
            this.toolbarTaxes.EditVisible = true;
            this.toolbarTaxes.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarTaxes.Location = new System.Drawing.Point(331, 12);
            this.toolbarTaxes.Name = "toolbarTaxes";
            this.toolbarTaxes.Size = new System.Drawing.Size(152, 25);
            this.toolbarTaxes.TabIndex = 35;
            this.toolbarTaxes.UnbindableAddEnabled = true;
            this.toolbarTaxes.UnbindableDeleteEnabled = true;
            this.toolbarTaxes.UnbindableEditEnabled = true;
            this.toolbarTaxes.AddClick += new System.EventHandler(this.toolbarTaxes_AddClick);
            this.toolbarTaxes.EditClick += new System.EventHandler(this.toolbarTaxes_EditClick);
            this.toolbarTaxes.DeleteClick += new System.EventHandler(this.toolbarTaxes_DeleteClick);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottom.Controls.Add(this.lblTaxPlans);
            this.pnlBottom.Controls.Add(this.toolbarTaxPlans);
            this.pnlBottom.Controls.Add(this.gridTaxPlans);
            this.pnlBottom.Location = new System.Drawing.Point(0, 191);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(492, 234);
            this.pnlBottom.TabIndex = 41;
            // 
            // lblTaxPlans
            // 
            this.lblTaxPlans.AutoSize = true;
            this.lblTaxPlans.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaxPlans.Location = new System.Drawing.Point(9, 15);
            this.lblTaxPlans.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTaxPlans.Name = "lblTaxPlans";
            this.lblTaxPlans.Size = new System.Drawing.Size(66, 13);
            this.lblTaxPlans.TabIndex = 40;
            this.lblTaxPlans.Text = "2. Tax Plans";
            this.lblTaxPlans.UseMnemonic = false;
            this.lblTaxPlans.UseTransparentPainting = false;
            // 
            // toolbarTaxPlans
            // 
            this.toolbarTaxPlans.AddEnabled = true;
            this.toolbarTaxPlans.AddVisible = true;
            this.toolbarTaxPlans.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarTaxPlans.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarTaxPlans.DeleteEnabled = true;
            this.toolbarTaxPlans.DeleteVisible = true;
            this.toolbarTaxPlans.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarTaxPlans.EditEnabled = true;
            this.toolbarTaxPlans.EditVisible = true;
            this.toolbarTaxPlans.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarTaxPlans.Location = new System.Drawing.Point(330, 3);
            this.toolbarTaxPlans.Name = "toolbarTaxPlans";
            this.toolbarTaxPlans.Size = new System.Drawing.Size(152, 25);
            this.toolbarTaxPlans.TabIndex = 39;
            this.toolbarTaxPlans.UnbindableAddEnabled = true;
            this.toolbarTaxPlans.UnbindableDeleteEnabled = true;
            this.toolbarTaxPlans.UnbindableEditEnabled = true;
            this.toolbarTaxPlans.AddClick += new System.EventHandler(this.toolbarTaxPlans_AddClick);
            this.toolbarTaxPlans.EditClick += new System.EventHandler(this.toolbarTaxPlans_EditClick);
            this.toolbarTaxPlans.DeleteClick += new System.EventHandler(this.toolbarTaxPlans_DeleteClick);
            // 
            // xPanel1
            // 
            this.xPanel1.Controls.Add(this.chkPercentDisocunt);
            this.xPanel1.Controls.Add(this.btnClose);
            this.xPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.xPanel1.Location = new System.Drawing.Point(0, 424);
            this.xPanel1.Name = "xPanel1";
            this.xPanel1.Size = new System.Drawing.Size(492, 40);
            this.xPanel1.TabIndex = 42;
            // 
            // chkPercentDisocunt
            // 
            this.chkPercentDisocunt.AutoSize = true;
            this.chkPercentDisocunt.Location = new System.Drawing.Point(10, 11);
            this.chkPercentDisocunt.Name = "chkPercentDisocunt";
            this.chkPercentDisocunt.Size = new System.Drawing.Size(166, 17);
            this.chkPercentDisocunt.TabIndex = 38;
            this.chkPercentDisocunt.Text = "Do not include tax for manual discounts.";
            this.chkPercentDisocunt.UseVisualStyleBackColor = true;
            // 
            // TaxList
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(492, 464);
            this.Controls.Add(this.xPanel1);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.panTop);
            this.MinimumSize = new System.Drawing.Size(500, 491);
            this.Name = "TaxList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.VerticalFirst);
            this.Text = "Taxes";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaxList_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.TaxList_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxPlans)).EndInit();
            this.panTop.ResumeLayout(false);
            this.panTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.xPanel1.ResumeLayout(false);
            this.xPanel1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		
        private Norvedex.Pms.UI.Win.PmsDataGridView gridTaxes;
        private AddEditDeletePanel toolbarTaxes;
        private Norvedex.Common.UI.Win.XButton btnClose;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridTaxPlans;
        private AddEditDeletePanel toolbarTaxPlans;
        private Norvedex.Common.UI.Win.XPanel panTop;
        private Norvedex.Common.UI.Win.XLabel lblTaxes;
        private Norvedex.Common.UI.Win.XPanel pnlBottom;
        private Norvedex.Common.UI.Win.XLabel lblTaxPlans;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxPlanID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxPlanName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxPlanTaxesApplied;
        private Norvedex.Common.UI.Win.XPanel xPanel1;
        private System.Windows.Forms.CheckBox chkPercentDisocunt;
	}
}
