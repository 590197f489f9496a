namespace Norvedex.Pms.Client
{
	partial class PackageRoomLinkEdit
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
			this.grpAdjust = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblAdjust = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.rbAdjustPerc = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjustFixed = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjustNightly = new Norvedex.Common.UI.Win.XRadioButton();
			this.updnPerc = new Norvedex.Common.UI.Win.XDomainUpDown();
			this.updnFixed = new Norvedex.Common.UI.Win.XDomainUpDown();
			this.txtPerc = new Norvedex.Common.UI.Win.XTextBox();
			this.txtFixed = new Norvedex.Common.UI.Win.XTextBox();
			this.txtNightly = new Norvedex.Common.UI.Win.XTextBox();
			this.ddlNightlyApply = new Norvedex.Common.UI.Win.XComboBox();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.grpRooms = new Norvedex.Common.UI.Win.XRadioGroupBox();
			this.rbAllRooms = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbSelectRoom = new Norvedex.Common.UI.Win.XRadioButton();
			this.listRooms = new Norvedex.Common.UI.Win.XListBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpAdjust.SuspendLayout();
			this.tblAdjust.SuspendLayout();
			this.grpRooms.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpAdjust
			// 
			this.grpAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.grpAdjust.AutosizeWidth = true;
			this.grpAdjust.Controls.Add(this.tblAdjust);
			this.grpAdjust.Location = new System.Drawing.Point(12, 189);
			this.grpAdjust.Name = "grpAdjust";
			this.grpAdjust.Size = new System.Drawing.Size(334, 108);
			this.grpAdjust.TabIndex = 4;
			this.grpAdjust.TabStop = false;
			this.grpAdjust.Text = "2. Set rate adjustment";
			// 
			// tblAdjust
			// 
			this.tblAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tblAdjust.ColumnCount = 4;
			this.tblAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.tblAdjust.Controls.Add(this.rbAdjustPerc, 0, 0);
			this.tblAdjust.Controls.Add(this.rbAdjustFixed, 0, 1);
			this.tblAdjust.Controls.Add(this.rbAdjustNightly, 0, 2);
			this.tblAdjust.Controls.Add(this.updnPerc, 1, 0);
			this.tblAdjust.Controls.Add(this.updnFixed, 1, 1);
			this.tblAdjust.Controls.Add(this.txtPerc, 2, 0);
			this.tblAdjust.Controls.Add(this.txtFixed, 2, 1);
			this.tblAdjust.Controls.Add(this.txtNightly, 2, 2);
			this.tblAdjust.Controls.Add(this.ddlNightlyApply, 3, 2);
			this.tblAdjust.Location = new System.Drawing.Point(7, 19);
			this.tblAdjust.Margin = new System.Windows.Forms.Padding(0);
			this.tblAdjust.Name = "tblAdjust";
			this.tblAdjust.RowCount = 3;
			this.tblAdjust.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblAdjust.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblAdjust.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblAdjust.Size = new System.Drawing.Size(321, 78);
			this.tblAdjust.TabIndex = 5;
			// 
			// rbAdjustPerc
			// 
			this.rbAdjustPerc.AutoSize = true;
			this.rbAdjustPerc.Checked = true;
			this.rbAdjustPerc.Location = new System.Drawing.Point(3, 3);
			this.rbAdjustPerc.Name = "rbAdjustPerc";
			this.rbAdjustPerc.Size = new System.Drawing.Size(79, 17);
			this.rbAdjustPerc.TabIndex = 6;
			this.rbAdjustPerc.TabStop = true;
			this.rbAdjustPerc.Text = "Adjust by %";
			this.rbAdjustPerc.UseVisualStyleBackColor = true;
			// 
			// rbAdjustFixed
			// 
			this.rbAdjustFixed.AutoSize = true;
			this.rbAdjustFixed.Location = new System.Drawing.Point(3, 29);
			this.rbAdjustFixed.Name = "rbAdjustFixed";
			this.rbAdjustFixed.Size = new System.Drawing.Size(77, 17);
			this.rbAdjustFixed.TabIndex = 9;
			this.rbAdjustFixed.Text = "Adjust by $";
			this.rbAdjustFixed.UseVisualStyleBackColor = true;
			// 
			// rbAdjustNightly
			// 
			this.rbAdjustNightly.AutoSize = true;
			this.tblAdjust.SetColumnSpan(this.rbAdjustNightly, 2);
			this.rbAdjustNightly.Location = new System.Drawing.Point(3, 55);
			this.rbAdjustNightly.Name = "rbAdjustNightly";
			this.rbAdjustNightly.Size = new System.Drawing.Size(126, 17);
			this.rbAdjustNightly.TabIndex = 12;
			this.rbAdjustNightly.Text = "Adjust to fixed nightly rate";
			this.rbAdjustNightly.UseVisualStyleBackColor = true;
			// 
			// updnPerc
			// 
			this.updnPerc.BackColor = System.Drawing.SystemColors.Window;
			this.updnPerc.Items.Add("+");
			this.updnPerc.Items.Add("-");
			this.updnPerc.Location = new System.Drawing.Point(88, 3);
			this.updnPerc.Name = "updnPerc";
			this.updnPerc.ReadOnly = true;
			this.updnPerc.Size = new System.Drawing.Size(41, 20);
			this.updnPerc.TabIndex = 7;
			this.updnPerc.Text = "-";
			this.updnPerc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// updnFixed
			// 
			this.updnFixed.BackColor = System.Drawing.SystemColors.Window;
			this.updnFixed.Items.Add("+");
			this.updnFixed.Items.Add("-");
			this.updnFixed.Location = new System.Drawing.Point(88, 29);
			this.updnFixed.Name = "updnFixed";
			this.updnFixed.ReadOnly = true;
			this.updnFixed.Size = new System.Drawing.Size(41, 20);
			this.updnFixed.TabIndex = 10;
			this.updnFixed.Text = "-";
			this.updnFixed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtPerc
			// 
			this.txtPerc.Location = new System.Drawing.Point(135, 3);
			this.txtPerc.Name = "txtPerc";
			this.txtPerc.Size = new System.Drawing.Size(41, 20);
			this.txtPerc.TabIndex = 8;
			this.txtPerc.Text = "0.00";
			this.ruleValidationProvider.SetValidateRules(this.txtPerc, true);
			this.txtPerc.Validating += new System.ComponentModel.CancelEventHandler(this.AdjustmentAmount_Validating);
			// 
			// txtFixed
			// 
			this.txtFixed.Location = new System.Drawing.Point(135, 29);
			this.txtFixed.Name = "txtFixed";
			this.txtFixed.Size = new System.Drawing.Size(41, 20);
			this.txtFixed.TabIndex = 11;
			this.txtFixed.Text = "0.00";
			this.ruleValidationProvider.SetValidateRules(this.txtFixed, true);
			this.txtFixed.Validating += new System.ComponentModel.CancelEventHandler(this.AdjustmentAmount_Validating);
			// 
			// txtNightly
			// 
			this.txtNightly.Location = new System.Drawing.Point(135, 55);
			this.txtNightly.Name = "txtNightly";
			this.txtNightly.Size = new System.Drawing.Size(41, 20);
			this.txtNightly.TabIndex = 13;
			this.txtNightly.Text = "0.00";
			this.ruleValidationProvider.SetValidateRules(this.txtNightly, true);
			this.txtNightly.Validating += new System.ComponentModel.CancelEventHandler(this.AdjustmentAmount_Validating);
			// 
			// ddlNightlyApply
			// 
			this.ddlNightlyApply.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlNightlyApply.FormattingEnabled = true;
			this.ddlNightlyApply.Location = new System.Drawing.Point(182, 55);
			this.ddlNightlyApply.Name = "ddlNightlyApply";
			this.ddlNightlyApply.Size = new System.Drawing.Size(121, 21);
			this.ddlNightlyApply.TabIndex = 14;
			this.ruleValidationProvider.SetValidateRules(this.ddlNightlyApply, true);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(190, 310);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 15;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(271, 310);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 16;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpRooms
			// 
			this.grpRooms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpRooms.Controls.Add(this.rbAllRooms);
			this.grpRooms.Controls.Add(this.rbSelectRoom);
			this.grpRooms.Controls.Add(this.listRooms);
			this.grpRooms.Location = new System.Drawing.Point(13, 13);
			this.grpRooms.Name = "grpRooms";
			this.grpRooms.SelectedIndex = 0;
			this.grpRooms.SelectedValue = null;
			this.grpRooms.Size = new System.Drawing.Size(333, 170);
			this.grpRooms.TabIndex = 0;
			this.grpRooms.TabStop = false;
			this.grpRooms.Text = "1. Make package available for the following room(s)";
			// 
			// rbAllRooms
			// 
			this.rbAllRooms.AutoSize = true;
			this.rbAllRooms.Checked = true;
			this.rbAllRooms.Location = new System.Drawing.Point(6, 19);
			this.rbAllRooms.Name = "rbAllRooms";
			this.rbAllRooms.Size = new System.Drawing.Size(124, 17);
			this.rbAllRooms.TabIndex = 1;
			this.rbAllRooms.TabStop = true;
			this.rbAllRooms.Text = "All unassigned rooms";
			this.rbAllRooms.UseVisualStyleBackColor = true;
			// 
			// rbSelectRoom
			// 
			this.rbSelectRoom.AutoSize = true;
			this.rbSelectRoom.Location = new System.Drawing.Point(6, 42);
			this.rbSelectRoom.Name = "rbSelectRoom";
			this.rbSelectRoom.Size = new System.Drawing.Size(96, 17);
			this.rbSelectRoom.TabIndex = 2;
			this.rbSelectRoom.Text = "Selected room:";
			this.rbSelectRoom.UseVisualStyleBackColor = true;
			// 
			// listRooms
			// 
			this.listRooms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listRooms.FormattingEnabled = true;
			this.listRooms.Location = new System.Drawing.Point(24, 65);
			this.listRooms.Name = "listRooms";
			this.listRooms.Size = new System.Drawing.Size(303, 95);
			this.listRooms.TabIndex = 3;
			this.ruleValidationProvider.SetValidateRules(this.listRooms, true);
			// 
			// PackageRoomLinkEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(358, 341);
			this.Controls.Add(this.grpAdjust);
			this.Controls.Add(this.grpRooms);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.MinimumSize = new System.Drawing.Size(366, 375);
			this.Name = "PackageRoomLinkEdit";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.Text = "Assign Room to Package";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PackageRoomLinkEdit_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpAdjust.ResumeLayout(false);
			this.tblAdjust.ResumeLayout(false);
			this.tblAdjust.PerformLayout();
			this.grpRooms.ResumeLayout(false);
			this.grpRooms.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private Norvedex.Common.UI.Win.XGroupBox grpAdjust;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblAdjust;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjustPerc;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjustFixed;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjustNightly;
		private Norvedex.Common.UI.Win.XDomainUpDown updnPerc;
		private Norvedex.Common.UI.Win.XButton btnOK;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpRooms;
		private Norvedex.Common.UI.Win.XListBox listRooms;
		private Norvedex.Common.UI.Win.XRadioButton rbSelectRoom;
		private Norvedex.Common.UI.Win.XRadioButton rbAllRooms;
		private Norvedex.Common.UI.Win.XDomainUpDown updnFixed;
		private Norvedex.Common.UI.Win.XTextBox txtPerc;
		private Norvedex.Common.UI.Win.XTextBox txtFixed;
		private Norvedex.Common.UI.Win.XTextBox txtNightly;
		private Norvedex.Common.UI.Win.XComboBox ddlNightlyApply;
		private Business.PackageRoomLink _link;
		private Business.RoomCollection _rooms;
	}
}
