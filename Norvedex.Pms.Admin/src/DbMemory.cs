/*
 * Lets the user view and change the MaxServerMemory database configuration value, read and written
 * through DbHelper, either as unlimited or as a megabyte limit. The constructor builds the
 * controls, ties the spin box to the custom radio button, then loads the current value. OK writes
 * the chosen value and closes the dialog with an OK result.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Admin
{
	public class DbMemory : XForm
	{
		private System.ComponentModel.IContainer components;
		private XTableLayoutPanel tblTable;
		private XLabel lblInstructions;
		private XRadioButton rbUnlimited;
		private XRadioButton rbCustom;
		private XButton btnOk;
		private XButton btnCancel;
		private XNumericUpDown updnMegs;
		private XLabel lblMegs;

		public DbMemory()
		{
			InitializeComponent();

			// make the custom megs ctl fan of the radio btn
			updnMegs.DataBindings.Add("Enabled", rbCustom, "Checked", true, DataSourceUpdateMode.OnPropertyChanged);

			// Runs after the binding so that checking rbCustom here also enables the spin box.
			GetCurrentValues();
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DbMemory));
			this.tblTable = new XTableLayoutPanel();
			this.lblInstructions = new XLabel();
			this.rbUnlimited = new XRadioButton();
			this.updnMegs = new XNumericUpDown();
			this.rbCustom = new XRadioButton();
			this.lblMegs = new XLabel();
			this.btnOk = new XButton();
			this.btnCancel = new XButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tblTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updnMegs)).BeginInit();
			this.SuspendLayout();
			// 
			// tblTable
			// 
			this.tblTable.ColumnCount = 3;
			this.tblTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblTable.Controls.Add(this.lblInstructions, 0, 0);
			this.tblTable.Controls.Add(this.rbUnlimited, 0, 1);
			this.tblTable.Controls.Add(this.updnMegs, 1, 2);
			this.tblTable.Controls.Add(this.rbCustom, 0, 2);
			this.tblTable.Controls.Add(this.lblMegs, 2, 2);
			this.tblTable.Location = new System.Drawing.Point(8, 5);
			this.tblTable.Name = "tblTable";
			this.tblTable.RowCount = 3;
			this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblTable.Size = new System.Drawing.Size(323, 105);
			this.tblTable.TabIndex = 0;
			// 
			// lblInstructions
			// 
			this.lblInstructions.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblInstructions.AutoSize = true;
			this.tblTable.SetColumnSpan(this.lblInstructions, 3);
			this.lblInstructions.Location = new System.Drawing.Point(0, 4);
			this.lblInstructions.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.lblInstructions.Size = new System.Drawing.Size(323, 47);
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "This setting can used to reduce the amount of memory available to SQL Express. Changing this setting may reduce the performance of MelleRix GT and any other application that uses SQL Express.";
			this.lblInstructions.UseMnemonic = false;
			this.lblInstructions.UseTransparentPainting = false;
			// 
			// rbUnlimited
			// 
			this.rbUnlimited.AutoSize = true;
			this.tblTable.SetColumnSpan(this.rbUnlimited, 3);
			this.rbUnlimited.Location = new System.Drawing.Point(3, 58);
			this.rbUnlimited.Name = "rbUnlimited";
			this.rbUnlimited.Size = new System.Drawing.Size(229, 17);
			this.rbUnlimited.TabIndex = 1;
			this.rbUnlimited.TabStop = true;
			this.rbUnlimited.Text = "Do not limit SQL Express memory utilization.";
			this.rbUnlimited.UseVisualStyleBackColor = true;
			// 
			// updnMegs
			// 
			this.updnMegs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.updnMegs.Location = new System.Drawing.Point(216, 81);
			this.updnMegs.Maximum = new decimal(new int[] { 2147483646, 0, 0, 0 });
			this.updnMegs.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
			this.updnMegs.Name = "updnMegs";
			this.updnMegs.Size = new System.Drawing.Size(62, 20);
			this.updnMegs.TabIndex = 5;
			this.updnMegs.Value = new decimal(new int[] { 256, 0, 0, 0 });
			// 
			// rbCustom
			// 
			this.rbCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.rbCustom.AutoSize = true;
			this.rbCustom.Location = new System.Drawing.Point(3, 83);
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.Size = new System.Drawing.Size(207, 17);
			this.rbCustom.TabIndex = 2;
			this.rbCustom.TabStop = true;
			this.rbCustom.Text = "Limit SQL Express memory utilization to";
			this.rbCustom.UseVisualStyleBackColor = true;
			// 
			// lblMegs
			// 
			this.lblMegs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblMegs.AutoSize = true;
			this.lblMegs.Location = new System.Drawing.Point(281, 85);
			this.lblMegs.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMegs.Name = "lblMegs";
			this.lblMegs.Size = new System.Drawing.Size(39, 13);
			this.lblMegs.TabIndex = 6;
			this.lblMegs.Text = "MB.";
			this.lblMegs.UseMnemonic = false;
			this.lblMegs.UseTransparentPainting = false;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(175, 120);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(256, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// DbMemory
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(339, 147);
			this.Controls.Add(this.tblTable);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DbMemory";
			this.Padding = new System.Windows.Forms.Padding(8, 5, 8, 9);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Database Memory Utilization";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tblTable.ResumeLayout(false);
			this.tblTable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updnMegs)).EndInit();
			this.ResumeLayout(false);
		}

		private void GetCurrentValues()
		{
			string memMax = DbHelper.GetDatabaseConfigValue(DbConfig.MaxServerMemory);
			Norvedex.Common.Log.DebugFormat("DbConfig.MaxServerMemory: {0} MB", memMax);
			int icurr = memMax.ToInt();

			// Both Int32.MaxValue and -1 are shown as unlimited; any other value, such as 512,
			// selects the custom option and puts 512 in the spin box.
			if (icurr == Int32.MaxValue || icurr == -1)
			{
				rbUnlimited.Checked = true;
			}
			else
			{
				rbCustom.Checked = true;
				updnMegs.Value = icurr;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Unlimited is stored as Int32.MaxValue, which GetCurrentValues reads back as
			// unlimited.
			int newMax = Int32.MaxValue;

			if (rbCustom.Checked)
			{
				newMax = (int)updnMegs.Value;
			}

			DbHelper.UpdateDatabaseConfigValue(DbConfig.MaxServerMemory, newMax.ToString());

			this.DialogResult = DialogResult.OK;
		}
	}

    [Serializable]
    public class InvalidDemoDatabaseException : ApplicationException
    {
        public InvalidDemoDatabaseException() { }

        /// <summary>
        /// message is a format string whose placeholders are filled from messageArgs.
        /// </summary>
        public InvalidDemoDatabaseException(string message, params object[] messageArgs)
            : base(string.Format(message, messageArgs)) { }

        public InvalidDemoDatabaseException(string message, System.Exception inner, params object[] messageArgs)
            : base(string.Format(message, messageArgs), inner) { }

        public InvalidDemoDatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
