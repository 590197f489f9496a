namespace Norvedex.Pms.Client
{
	partial class ManageOutOfService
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
            this.panFill = new Norvedex.Common.UI.Win.XPanel();
            this.grpLabel = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.grpSelectAction = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbOpen = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbMark = new Norvedex.Common.UI.Win.XRadioButton();
            this.btnOk = new Norvedex.Common.UI.Win.XButton();
            this.grpSelectDates = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
            this.grpSelectRooms = new Norvedex.Common.UI.Win.XGroupBox();
            this.filterRooms = new Norvedex.Pms.Client.ReportFilterList();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panFill.SuspendLayout();
            this.grpLabel.SuspendLayout();
            this.grpSelectAction.SuspendLayout();
            this.xTableLayoutPanel1.SuspendLayout();
            this.grpSelectDates.SuspendLayout();
            this.grpSelectRooms.SuspendLayout();
            this.SuspendLayout();
            // 
            // panFill
            // 
            this.panFill.AutoSize = true;
            this.panFill.Controls.Add(this.grpLabel);
            this.panFill.Controls.Add(this.btnCancel);
            this.panFill.Controls.Add(this.grpSelectAction);
            this.panFill.Controls.Add(this.btnOk);
            this.panFill.Controls.Add(this.grpSelectDates);
            this.panFill.Controls.Add(this.grpSelectRooms);
            this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panFill.Location = new System.Drawing.Point(0, 0);
            this.panFill.Name = "panFill";
            this.panFill.Padding = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.panFill.Size = new System.Drawing.Size(407, 467);
            this.panFill.TabIndex = 0;
            // 
            // grpLabel
            // 
            this.grpLabel.AutoSize = true;
            this.grpLabel.Columns = 1;
            this.grpLabel.Controls.Add(this.txtLabel);
            this.grpLabel.Controls.Add(this.label1);
            this.grpLabel.Location = new System.Drawing.Point(10, 361);
            this.grpLabel.Name = "grpLabel";
            this.grpLabel.SelectedIndex = -1;
            this.grpLabel.SelectedValue = null;
            this.grpLabel.Size = new System.Drawing.Size(387, 59);
            this.grpLabel.TabIndex = 12;
            this.grpLabel.TabStop = false;
            this.grpLabel.Text = "4. Set Label";
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(149, 20);
            this.txtLabel.MaxLength = 100;
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(212, 20);
            this.txtLabel.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.txtLabel, true);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Reason for out of service:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(320, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpSelectAction
            // 
            this.grpSelectAction.AutoSize = true;
            this.grpSelectAction.Columns = 1;
            this.grpSelectAction.Controls.Add(this.xTableLayoutPanel1);
            this.grpSelectAction.Location = new System.Drawing.Point(10, 274);
            this.grpSelectAction.Name = "grpSelectAction";
            this.grpSelectAction.SelectedIndex = -1;
            this.grpSelectAction.SelectedValue = null;
            this.grpSelectAction.Size = new System.Drawing.Size(387, 85);
            this.grpSelectAction.TabIndex = 9;
            this.grpSelectAction.TabStop = false;
            this.grpSelectAction.Text = "3. Select Action";
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.AutoSize = true;
            this.xTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel1.ColumnCount = 1;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel1.Controls.Add(this.rbOpen, 0, 1);
            this.xTableLayoutPanel1.Controls.Add(this.rbMark, 0, 0);
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(17, 20);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 2;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(199, 46);
            this.xTableLayoutPanel1.TabIndex = 1;
            // 
            // rbOpen
            // 
            this.rbOpen.AutoSize = true;
            this.rbOpen.Location = new System.Drawing.Point(3, 26);
            this.rbOpen.Name = "rbOpen";
            this.rbOpen.Size = new System.Drawing.Size(193, 17);
            this.rbOpen.TabIndex = 1;
            this.rbOpen.TabStop = true;
            this.rbOpen.Text = "Open Days (remove Out of Service)";
            this.rbOpen.UseVisualStyleBackColor = true;
            // 
            // rbMark
            // 
            this.rbMark.AutoSize = true;
            this.rbMark.Checked = true;
            this.rbMark.Location = new System.Drawing.Point(3, 3);
            this.rbMark.Name = "rbMark";
            this.rbMark.Size = new System.Drawing.Size(120, 17);
            this.rbMark.TabIndex = 0;
            this.rbMark.TabStop = true;
            this.rbMark.Text = "Mark Out of Service";
            this.rbMark.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(239, 432);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(74, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grpSelectDates
            // 
            this.grpSelectDates.AutoSize = true;
            this.grpSelectDates.AutosizeWidth = true;
            this.grpSelectDates.Controls.Add(this.dateFilter);
            this.grpSelectDates.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSelectDates.Location = new System.Drawing.Point(10, 198);
            this.grpSelectDates.Name = "grpSelectDates";
            this.grpSelectDates.Size = new System.Drawing.Size(387, 73);
            this.grpSelectDates.TabIndex = 2;
            this.grpSelectDates.TabStop = false;
            this.grpSelectDates.Text = "2. Select Dates";
            // 
            // dateFilter
            // 
            this.dateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateFilter.AutoSize = true;
            this.dateFilter.EndDate = new System.DateTime(2009, 1, 1, 0, 0, 0, 0);
            this.dateFilter.FreezePainting = false;
            this.dateFilter.Location = new System.Drawing.Point(3, 16);
            this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.ShowQuickPicker = true;
            this.dateFilter.ShowTimePicker = false;
            this.dateFilter.Size = new System.Drawing.Size(359, 54);
            this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateFilter.StartDateEnable = true;
            this.dateFilter.TabIndex = 3;
            this.dateFilter.TextLabelDateFrom = "Date range:";
            this.dateFilter.TextLabelDateTo = "through";
            this.dateFilter.TextLabelTimeFrom = "Time range:";
            this.dateFilter.TextLabelTimeTo = "through";
            this.dateFilter.TimeOfDayEnabled = false;
            // 
            // grpSelectRooms
            // 
            this.grpSelectRooms.AutoSize = true;
            this.grpSelectRooms.AutosizeWidth = true;
            this.grpSelectRooms.Controls.Add(this.filterRooms);
            this.grpSelectRooms.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSelectRooms.Location = new System.Drawing.Point(10, 8);
            this.grpSelectRooms.Name = "grpSelectRooms";
            this.grpSelectRooms.Size = new System.Drawing.Size(387, 190);
            this.grpSelectRooms.TabIndex = 11;
            this.grpSelectRooms.TabStop = false;
            this.grpSelectRooms.Text = "1. Select Rooms";
            // 
            // filterRooms
            // 
            this.filterRooms.AutoSize = true;
            this.filterRooms.FreezePainting = false;
            this.filterRooms.Location = new System.Drawing.Point(10, 16);
            this.filterRooms.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.filterRooms.Name = "filterRooms";
            this.filterRooms.Size = new System.Drawing.Size(367, 171);
            this.filterRooms.TabIndex = 10;
            this.filterRooms.TabStop = false;
            // 
            // ManageOutOfService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(407, 467);
            this.Controls.Add(this.panFill);
            this.MaximumSize = new System.Drawing.Size(415, 494);
            this.MinimumSize = new System.Drawing.Size(415, 494);
            this.Name = "ManageOutOfService";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Logical);
            this.Text = "Manage Out Of Service";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panFill.ResumeLayout(false);
            this.panFill.PerformLayout();
            this.grpLabel.ResumeLayout(false);
            this.grpLabel.PerformLayout();
            this.grpSelectAction.ResumeLayout(false);
            this.grpSelectAction.PerformLayout();
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.grpSelectDates.ResumeLayout(false);
            this.grpSelectDates.PerformLayout();
            this.grpSelectRooms.ResumeLayout(false);
            this.grpSelectRooms.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

        private Common.UI.Win.XPanel panFill;
        private Common.UI.Win.XRadioGroupBox grpSelectAction;
        private Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
        private Common.UI.Win.XRadioButton rbOpen;
        private Common.UI.Win.XRadioButton rbMark;
        private Common.UI.Win.XGroupBox grpSelectDates;
        private ReportDateFilter dateFilter;
        private Common.UI.Win.XGroupBox grpSelectRooms;
        private ReportFilterList filterRooms;
        private Common.UI.Win.XButton btnOk;
        private Common.UI.Win.XButton btnCancel;
        private Common.UI.Win.XRadioGroupBox grpLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLabel;
	}
}
